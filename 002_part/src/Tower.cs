/*
 * Base class for towers: Start registers the tower with TowerMgr and OnDestroy removes it.
 * Subclasses must call base.Start and base.OnDestroy to keep that registration in step.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{
	private Vector3 oriPos;

    protected virtual void Start()
    {
		oriPos = transform.position;
        TowerMgr.Instance.RegTower(this);
    }

    protected virtual void OnDestroy()
    {
        TowerMgr.Instance.RemoveTower(this);
    }
	
	public void OnInScene()
	{
	}
}
