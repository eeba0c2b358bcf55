/*
 * A pooled pickup that plays its animation when spawned and despawns itself after five seconds
 * unless a collision despawns it first.
 */
using UnityEngine;

public class Bonus : MonoBehaviour 
{
	public tk2dSpriteAnimator bonusSpr;
	
	void OnSpawned()
	{
		bonusSpr.Play();
		Invoke("SelfDespawn", 5f);
	}
	
	public void SelfDespawn()
	{
		// The IsSpawned check makes a second call harmless when both the timer and BonusTower's
		// collision call SelfDespawn.
		if(PoolManager.Pools["BonusPool"].IsSpawned(transform))
		{
			PoolManager.Pools["BonusPool"].Despawn(transform);
			BonusTower.RemoveBonus(this);
		}
	}
	
	void Update () 
	{
	}
}
