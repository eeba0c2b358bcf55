using UnityEngine;
using System.Collections.Generic;

public class SlowTower : MonoBehaviour 
{
	private float lastSlowTime;
	private float slowCheckInterval = 0.3f;
	private float slowRangeSqr = 90000;
	private float slowCD = 10;
	private float slowLastTime = 5;
	private bool isSlowing = false;
	private static List<SlowTower> stList = new List<SlowTower>();

	
	// Use this for initialization
	void Start () 
	{
		lastSlowTime = Time.time;
		stList.Add(this);
		// Runs every 0.3 seconds instead of every frame. Each check rewrites IsSlowed on every
		// ball that no other tower slows.
		InvokeRepeating("CheckSlow", 0, slowCheckInterval);
	}
	
	private void CheckSlow()
	{
		List<Monster> allMonster = MonsterListMgr.Instance.GetMyList();
		Vector3 towerPos = transform.position;
		foreach(Monster m in allMonster)
		{
			Vector3 mPos = m.transform.position;
			if(isSlowing && Vector3.SqrMagnitude(mPos - towerPos) < slowRangeSqr)
			{
				m.IsSlowed = true;
			}
			else if(!stList.Exists(t => t.isSlowing && Vector3.SqrMagnitude(mPos - t.transform.position) < slowRangeSqr))
			{
				// Balls out of every slowing tower's range are reset too, so leaving range or the
				// window ending clears the slow on the next check.
				m.IsSlowed = false;
			}
		}
	}
	
	void OnDestroy()
	{
		stList.Remove(this);
	}
	
	private void StopSlow()
	{
		isSlowing = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Every 10 seconds, slowing lasts 5. The first window opens 10 seconds after Start.
		if(Time.time - lastSlowTime > slowCD)
		{
			lastSlowTime = Time.time;
			isSlowing = true;
			Invoke("StopSlow", slowLastTime);
		}
	}
}
