/*
 * A scene-scoped singleton that keeps a list of Towers with no duplicates, added and removed as
 * each tower starts and is destroyed. OnInScene forwards the call to every registered tower, and
 * GetTowerPos returns the position of the first tower registered.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerMgr : SingletonDestroyable<TowerMgr>
{
    private List<Tower> towerList = new List<Tower>();

    public static TowerMgr Instance
    {
        get { return SingletonDestroyable<TowerMgr>.mInstance; }
        set { SingletonDestroyable<TowerMgr>.mInstance = value; }
    }

    public void RegTower(Tower t)
    {
        if (!towerList.Contains(t))
        {
            towerList.Add(t);
        }
    }

    public void RemoveTower(Tower t)
    {
        if (towerList.Contains(t))
        {
            towerList.Remove(t);
        }
    }

    void Awake()
    {
		// The list is emptied on Awake, so any entry added before Awake runs is dropped.
		towerList.Clear();
    }
	
	public void OnInScene()
	{
		foreach (Tower t in towerList)
        {
            t.OnInScene();
        }
	}
	
	public Vector3 GetTowerPos()
	{
		if(towerList.Count > 0)
		{
			return towerList[0].transform.position;
		}
		// With no towers registered, the origin is returned instead of a tower position.
		return Vector3.zero;
	}
}
