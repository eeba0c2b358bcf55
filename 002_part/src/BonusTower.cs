/*
 * A tower that spawns a pooled Bonus above itself every 9 seconds. The bonuses go into a static
 * list shared by all instances, and CheckBonusCollsion gives 1000 points for the first bonus
 * within 60 units of a monster and despawns it. Whenever the static isBonusTowerMoving flag is
 * false, Update holds the tower animation on frame 1; CreateBonus sets the flag and plays the
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusTower : Tower 
{
	public Bonus bonusPrefab;
	public tk2dSpriteAnimator BonusTowerAnim;
	
	private float startTime = 0f;
	private float lastBonusTime = 0f;
	private float bonusTimeCD = 9f;
	
	private static List<Bonus> bonusList = new List<Bonus>();
	
	public static bool isBonusTowerMoving = false;

	// Use this for initialization
	protected void Start () 
	{
		base.Start();
		
		startTime = 0f;
		lastBonusTime = Time.time;
		// The list is static and outlives this object, so it is cleared here to drop bonuses left
		// from an earlier tower.
		bonusList.Clear();
		BonusTowerAnim.SetFrame(1);
		BonusTowerAnim.Stop();
	}
	
	private void OnDestroy()
	{
		base.OnDestroy();
		bonusList.Clear();
	}
	
	private void CreateBonus()
	{
		Bonus b = PoolManager.Pools["BonusPool"].Spawn(bonusPrefab.transform).GetComponent<Bonus>();
		// The bonus appears 50 units above the tower and one unit along -z.
		b.transform.position = transform.position + Vector3.up*50 + Vector3.back;
		bonusList.Add(b);
		ExplosionMgr.Instance.ShowGoldCoinEffect(this.transform.position);
		ExplosionMgr.Instance.FlashOfLightEffect();
		BonusTowerAnim.Play();
		isBonusTowerMoving = true;
	}
	
	public static void RemoveBonus(Bonus b)
	{
		bonusList.Remove(b);
	}
	
	public static bool CheckBonusCollsion(Monster m)
	{
		bool result = false;
		
		if(bonusList.Count < 1)
			return false;
		
		Vector3 monsterPos = m.transform.position;
		for(int i=0; i<bonusList.Count; i++)
		{
			Vector3 bonusPos = bonusList[i].transform.position;
			// 60*60 is 3600, the squared radius, so no square root is needed.
			if(Vector3.SqrMagnitude(monsterPos - bonusPos) < 60 * 60)
			{
				result = true;
				ScoreMgr.Instance.AddScore(1000);
				ScoreMgr.Instance.ShowScoreAt(bonusPos, 1000);
				// SelfDespawn removes this entry from bonusList while the loop is running, so the
				// break right after it is required.
				bonusList[i].SelfDespawn();
				break;
			}
		}
		return result;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time - lastBonusTime > bonusTimeCD)
		{
			lastBonusTime = Time.time;
			CreateBonus();
		}
		
		if(!isBonusTowerMoving)
		{
			BonusTowerAnim.SetFrame(1);
			BonusTowerAnim.Stop();
		}
	}
}
