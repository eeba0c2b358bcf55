/*
 * Write-only properties that show or hide red-dot markers; a task status of 1 hides the task dot,
 * and any other value shows it.
 */
using UnityEngine;

public class DynamicButtonMgr : SingletonDestroyable<DynamicButtonMgr> {
	public GameObject starsRedPoint;
	public GameObject turntableRedPoint;
	public GameObject taskRedPoint;

	public bool IsStarsEnough {
		set { starsRedPoint.SetActive(value); }
	}

	public bool IsTurntableFree {
		set { turntableRedPoint.SetActive(value); }
	}

	public int TaskStatus {
		set { taskRedPoint.SetActive(value != 1); }
	}
}
