/*
 * Flies a particle effect from the time label to the score label in one second, along a slightly
 * jittered path. It then stops the effect and returns it to the "BombExp" pool. Unlike
 * TimeAddBonus, it adds no time.
 */
using System;
using UnityEngine;

public class TimeAddVFX : MonoBehaviour
{
	public ParticleSystem par;

	private float myAddTime;

	public void SetUp()
	{
		this.par.Play();
		Vector3[] path = new Vector3[3];
		path[0] = InGameUI.Instance.timeText.transform.position;
		path[1] = new Vector3(path[0].x + UnityEngine.Random.Range(-0.1f, 0.1f), path[0].y + UnityEngine.Random.Range(-0.1f, 0.1f), 0f);
		path[2] = InGameUI.Instance.myScoreText.transform.position;
		iTween.MoveTo(base.gameObject, iTween.Hash(new object[]
		{
			"path",
			path,
			"easetype",
			"linear",
			"time",
			1f,
			"oncomplete",
			"OnCollected"
		}));
	}

	public void OnCollected()
	{
		this.par.Stop();
		this.par.Clear();
		// Despawns only if that pool spawned this transform.
		if (PoolManager.Pools["BombExp"].IsSpawned(base.transform))
		{
			PoolManager.Pools["BombExp"].Despawn(base.transform);
		}
	}
}
