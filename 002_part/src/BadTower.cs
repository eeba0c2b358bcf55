/*
 * An enemy tower that fires balls into the moving chain at intervals and can be worn down to end
 * the level in a win. Instances join the static btList on Start and leave it on destroy or death,
 * and IfBadTowerCollision checks a monster against every tower still in that list. Update runs the
 * fire cooldown, delays it while MonsterListMgr reports pushing, and once the tower is dead it
 * drives a shrinking, spinning drift. AddHealth redraws the clipped health bar, and at zero it
 * pauses the chain and schedules OnDeath, which calls OnGameWin.
 */
using UnityEngine;
using System.Collections.Generic;

public class BadTower : Tower 
{
	public Monster monsterPrefab = null;
	public tk2dSpriteAnimator myAnim = null;
	public tk2dClippedSprite mySlider = null;
	/// <summary>
	/// Static and shared by every BadTower, so it holds towers from every live instance until each
	/// removes itself.
	/// </summary>
	public static List<BadTower> btList = new List<BadTower>();
	
	private float startTime = 0;
	private float searchRangeSqr = 90000;
	private float cdTime = 5;
	private Monster mMonster = null;
	private float maxHp = 3;
	private float myHp = 3;
	private bool isDead = false;
	private float scale = 1;
	private float driftStep = 1;
	
	protected void Start()
	{
		base.Start();
		
		startTime = Time.time;
		
		maxHp = 3;
		myHp = 3;
		isDead = false;
		
		// The clip width is the health fraction, so full health at 3 of 3 shows the whole bar.
		mySlider.ClipRect = new Rect(0, 0, myHp/maxHp, 1);
		
		if(!btList.Contains(this))
		{
			btList.Add(this);
		}
	}
	
	protected new void OnDestroy()
	{
		base.OnDestroy();
		
		if(btList.Contains(this))
		{
			btList.Remove(this);
		}
	}
	
	public static bool IfBadTowerCollision(Monster m)
	{
		bool result = false;
		foreach(BadTower bt in btList)
		{
			// The squared distance is compared to 80*80 (6400), which avoids a square root; a
			// monster within 80 units of any listed tower counts as a hit.
			if(Vector3.SqrMagnitude(bt.transform.position - m.transform.position) < 80*80)
			{
				result = true;
				break;
			}
		}
		return result;
	}
	
	public void AddHealth(float delta)
	{
		myHp += delta;
		
		// After one hit of -1, the fraction is 2/3 and the bar is clipped to two thirds of its
		// width.
		mySlider.ClipRect = new Rect(0, 0, myHp/maxHp, 1);
		// The 0.01 margin treats float leftovers just above zero as death.
		if(myHp <= 0.01f)
		{
			// The win is delayed 0.8 seconds while Update plays the death drift; isDead also stops
			// further firing.
			Invoke("OnDeath", 0.8f);
			isDead = true;
			MonsterListMgr.Instance.Pause = true; 
			// Leaving the list at once means a dying tower no longer counts in
			// IfBadTowerCollision.
			if(btList.Contains(this))
			{
				btList.Remove(this);
			}
		}
	}
	
	private void OnDeath()
	{
		MonsterListMgr.Instance.OnGameWin();
	}
	
	public bool isRunMonster = false;
	private void SearchAndFire()
	{
		List<Monster> allMonster = MonsterListMgr.Instance.GetMyList();
		// Each check looks at a ball and the one after it, so at least two balls are needed.
		if(allMonster.Count < 2)return;
		// The int Random.Range excludes its upper bound, so with 5 balls index is 1 to 3, and the
		// loop stops at Count-2 so i+1 always exists.
		int index = Random.Range(1, allMonster.Count-1);
		Vector3 pos = transform.position;
		for (int i = index; i < allMonster.Count-1; i++)
		{
			int myColor = allMonster[i].GetKind();
			if(isRunMonster)
			{
				// When isRunMonster is set, the shot is kind 9; otherwise it is a random kind from
				// 1 to 3.
				myColor = 9;
			}
			else
			{
				myColor = Random.Range(1, 4);
			}
			
			int toShootColor = allMonster[i].GetKind();
			int nextnext = allMonster[i+1].GetKind();
			// A shot is fired only when its kind differs from both the target ball and the next
			// ball and neither of them is kind 0; otherwise the loop tries the next pair.
			if(myColor != toShootColor && myColor != nextnext && toShootColor != 0 && nextnext != 0)
			{
				PreFire();
				FireTo(allMonster[i], myColor);
				break;
			}
		}
	}

	private void FireTo(Monster m, int kind)
	{
		mMonster = PoolManager.Pools["MonsterPool"].Spawn(monsterPrefab.transform).GetComponent<Monster>();
        mMonster.SetKind(kind);
		mMonster.SetSpecial(SpecialState.NULL);
		mMonster.myState = MonsterState.FLYING;
		Vector3 start = transform.position;
		
		// The aim point is the path position 5 steps behind the target ball's step.
		Vector3 end = LevelMgr.Instance.GetPosByStep(m.GetStep() - 5 , 0);
		
		mMonster.transform.position = start;
		Vector3 dir = new Vector3(end.x - start.x, end.y - start.y, 0);
		dir.Normalize();
		
		// dir is a unit vector, so the shot speed is 1000 in the direction of the aim point.
		mMonster.OnShoot(dir*1000);
		
		mMonster.IsEnemy = true;
		
		SoundMgr.Instance.PlaySound("发射", false);
	}
	
	public void HandleAnimationEvent( tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
		myAnim.AnimationCompleted = null;
	}

	private void PreFire()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time - startTime > this.cdTime && !isDead)
		{
			if(!MonsterListMgr.Instance.IsPushingBall())
			{
				startTime = Time.time;
				SearchAndFire();
			}
			else
			{
				// This backdates startTime so that only 1 second of the cooldown remains: with
				// cdTime 5, the elapsed time becomes 4, and firing is retried one second later.
				startTime = Time.time - this.cdTime + 1;
			}
		}
		
		if(isDead && scale > 0)
		{
			// The scale drops by 0.01 each frame, so the drift lasts about 100 frames, while a
			// growing driftStep speeds the move up and to the left.
			scale -= 0.01f;
			driftStep += 0.2f;
			transform.position = new Vector3(transform.position.x-driftStep, transform.position.y+driftStep*2, 0);
			transform.localScale = new Vector3(scale, scale, scale);
			transform.Rotate(new Vector3(0, 0, 10));
		}
	}
}
