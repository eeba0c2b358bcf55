/*
 * A time bonus effect. It flies along a three-point path from where it spawned, through a random
 * midpoint, to (-200, CameraHeight - 40) in one second. It then adds its time to the game clock
 * and returns itself to the "BombExp" pool.
 */
using System;
using UnityEngine;

public class TimeAddBonus : MonoBehaviour
{
	public ParticleSystem par;

	private float myAddTime;

	private float oriSize;

	public void SetUp(float time)
	{
		// Bonuses under 0.3 use the smaller particle size, 30; all others use 55.
		if (time < 0.3f)
		{
			this.par.startSize = 30f;
		}
		else
		{
			this.par.startSize = 55f;
		}
		this.par.Play();
		this.myAddTime = time;
		Vector3[] path = new Vector3[3];
		path[0] = base.transform.position;
		// The midpoint is offset by -100 to 100 in x and -20 to 100 in y, with z fixed at -3.
		path[1] = new Vector3(path[0].x + UnityEngine.Random.Range(-100f, 100f), path[0].y + UnityEngine.Random.Range(-20f, 100f), -3f);
		path[2] = new Vector3(-200f, BackgroundHeightAdaption.CameraHeight - 40f, -3f);
		// The tag marks the object while it is in flight, and OnCollected clears it.
		base.gameObject.tag = "TimeAddBonus";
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
		base.gameObject.tag = "Untagged";
		this.par.Stop();
		this.par.Clear();
		GameStateController.Instance.AddTime(this.myAddTime);
		if (PoolManager.Pools["BombExp"].IsSpawned(base.transform))
		{
			PoolManager.Pools["BombExp"].Despawn(base.transform);
		}
	}
}
