/*
 * Spawns, tracks and despawns the bosses of a level. Each Create method loads its prefab from
 * Resources on first use, spawns it from the "BombExp" pool, sets it up and adds it to myBosses.
 * The bomb, collision, fire and tutorial helpers then walk that list. The static HasBoss flag
 * turns true on any creation and false when RemoveBoss empties the list; Awake and OnDestroy also
 * clear it so a new scene starts without a stale value. A dying boss calls RemoveBoss first and
 * DespawnBoss later, so leaving the list and returning to the pool are separate steps.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BossMgr : SingletonDestroyable<BossMgr>
{
	#region Singleton
	public static new BossMgr Instance
	{
		get { return mInstance; }
		set { mInstance = value; }
	}
	#endregion
	
	#region Prefabs
	private GameObject bossPrefab;
    private GameObject bullBossPrefab;
    private GameObject tweenBossPrefab;
	#endregion

	#region BossLists
	private List<InGameBoss> myBosses = new List<InGameBoss>();
	#endregion

    public static bool HasBoss;
	#region Methods
    void Awake()
    {
        HasBoss = false;
    }
    void OnDestroy()
    {
        HasBoss = false;
    }
	public void SetCanFire(bool can)
	{
		foreach (InGameBoss boss in myBosses)
		{
			boss.SetCanFire(can);
		}
	}

	public void CreateBossAt(Vector3 pos, BOSSTYPE bossType, FIRETYPE fireType = FIRETYPE.NORMAL, float _cd = 5, int _fireCount = 1,float scale = 1,bool hideHealth = false,int _maxHealth = 3)
	{
        HasBoss = true;
		if (bossPrefab == null)
		{
			bossPrefab = Resources.Load("Prefabs/InGameBoss") as GameObject;
		}
		// The prefab is spawned as NormalBoss, so the InGameBoss prefab must carry that component,
		// or GetComponent returns null and SetUp throws.
		NormalBoss boss = (PoolManager.Pools["BombExp"].Spawn(bossPrefab.transform, pos, Quaternion.identity)).
			GetComponent<NormalBoss>();
		boss.SetUp(bossType, fireType, _cd,_fireCount,scale,hideHealth, _maxHealth);
		myBosses.Add(boss);
	}

	public void CancelCanHurtByTutorial()
	{
		foreach (InGameBoss boss in myBosses)
		{
			boss.CancelCanHurtInvoke();
		}
	}
	public void CanHurtByTutorial()
	{
		foreach (InGameBoss boss in myBosses)
		{
			boss.CanHurt();
		}
	}
	public Vector3 GetBossPosTutorial()
	{
		Vector3 pos = Vector3.zero;
		// With no boss, the origin is returned instead of failing.
		if(myBosses.Count > 0)
			pos = myBosses[0].transform.position;
		return pos;
	}
    public void CreateBullBoss(int health = 3)
    {
        HasBoss = true;
        if (bullBossPrefab == null)
        {
            bullBossPrefab = Resources.Load("Prefabs/BullBoss") as GameObject;
        }
        BullBoss boss = (PoolManager.Pools["BombExp"].Spawn(bullBossPrefab.transform)).
            GetComponent<BullBoss>();
        boss.SetUp(1, health);

        myBosses.Add(boss);
    }

    public void CreateTweenBoss()
    {
        HasBoss = true;
        if (tweenBossPrefab == null)
        {
            tweenBossPrefab = Resources.Load("Prefabs/TweenBoss") as GameObject;
        }
        // The shared TweenBoss counters are zeroed before the pair spawns, so each pair starts
        // from a fresh count.
        TweenBoss.canHurtId = 0;
        TweenBoss.totalNum = 0;
        TweenBoss boss = (PoolManager.Pools["BombExp"].Spawn(tweenBossPrefab.transform)).
            GetComponent<TweenBoss>();
        TweenBoss boss2 = (PoolManager.Pools["BombExp"].Spawn(tweenBossPrefab.transform)).
            GetComponent<TweenBoss>();
        boss.SetUp(BOSSTYPE.MOVING, FIRETYPE.NORMAL, 5, 1,1,false,3);
		// Level 10006 gives the ice-firing twin a 30-second cooldown instead of 10.
		if (LevelMgr.Instance.GetCurLevel() == 10006)
		{
	        boss2.SetUp(BOSSTYPE.MOVING, FIRETYPE.ICE, 30, 1,1,false,3);
		}
		else
		{
			boss2.SetUp(BOSSTYPE.MOVING, FIRETYPE.ICE, 10, 1,1,false,3);
		}

        boss.SetTweenBoss(boss2);
        boss2.SetTweenBoss(boss);
        myBosses.Add(boss);
        myBosses.Add(boss2);
    }

	public void RemoveBoss(InGameBoss boss)
	{
		if (myBosses.Contains(boss))
		{
			myBosses.Remove(boss);
		}
        if (myBosses.Count < 1)
        {
            HasBoss = false;
        }
	}

	public void DespawnBoss(InGameBoss boss)
	{
		if (PoolManager.Pools["BombExp"].IsSpawned(boss.transform))
			PoolManager.Pools["BombExp"].Despawn(boss.transform);
	}

	public void CheckBombed(Vector3 pos)
	{
		foreach(InGameBoss boss in myBosses)
		{
			Vector3 posBoss = boss.transform.position;
			posBoss.z = pos.z;
			// 60000 is a squared distance, so bosses within about 245 units of the blast are hit;
			// distance is measured in the x-y plane because z was copied from pos. InGameBoss.Dead
			// defers RemoveBoss with Invoke, so a kill here does not change myBosses during this
			// loop.
			if (Vector3.SqrMagnitude(pos - posBoss) < 60000f)
			{
				boss.OnBombed();
			}
		}
	}

	public bool CheckCollision(Vector3 pos)
	{
		Vector3 posBoss;
		bool result = false;
		foreach (InGameBoss boss in myBosses)
		{
			posBoss = boss.transform.position;
			posBoss.z = pos.z;
			// Every boss within 80 units is notified, not just the first; the result only says
			// whether any was.
			if (Vector3.SqrMagnitude(pos - posBoss) < (80 * 80))
			{
				result = true;
				boss.OnCollision();
			}
		}
		return result;
	}
	#endregion
}
