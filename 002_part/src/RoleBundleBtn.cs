/*
 * Shows the button only while some shown cannon is not yet owned.
 */
using UnityEngine;

public class RoleBundleBtn : MonoBehaviour {
	public void CheckBtnState() {
		gameObject.SetActive(ResourcesMgr.Instance.ShowCannonList.Exists(cannon => Player.Instance.GetPlayerCannon(cannon.Id) == null));
	}
}
