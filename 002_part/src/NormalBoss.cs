/*
 * Sets a boss up from its level's values, then runs two independent loops: firing, driven by the
 * base class through FireProc, and for MOVING bosses a wander loop. In the wander loop, StartMove
 * starts an iTween to a random point, and OnMoveEnd waits 1 s before calling StartMove again.
 * OnBombed breaks that loop by cancelling the pending Invoke and stopping the tween by name.
 * CanHurt restarts the loop after the 3 s stun, so cancel-then-start must stay paired in both
 * places.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Boss that fires into the chain every cd seconds: a ball of a wrong colour (NORMAL) or an ice
/// bullet that shields a ball and its neighbours (ICE). A MOVING boss wanders over the upper half
/// of the screen; a STANDING one bobs in place. A bomb takes one health and stuns it for 3 s.
/// </summary>
public class NormalBoss : InGameBoss
{
	private GameObject changeBulletPre;

	public void SetUp(BOSSTYPE _bossType, FIRETYPE _fireType, float _cd, int _fireCount, float _scale, bool _hideHealth, int _maxHealth)
	{
		base.SetUp(_scale, _maxHealth);
		myBossType = _bossType;
		myFireType = _fireType;
		cdTime = _cd;
		fireCount = _fireCount;
		oriY = transform.localPosition.y;
		HideHealth(_hideHealth);
		// Clears a wander loop left from an earlier SetUp, so a boss set up twice never runs two
		// loops at once.
		CancelInvoke("StartMove");
		if (myBossType == BOSSTYPE.MOVING)
		{
			Invoke("StartMove", 1f);
		}
	}

	private void StartMove()
	{
		if (isDead)
			return;
		// x is kept 100 in from each screen edge: on a 1280-wide screen, w = 640 - 100 = 540,
		// giving -540 to 540.
		float w = Screen.width / 2f - 100f;
		Vector3 pos = new Vector3(Random.Range(-w, w), Random.Range(0f, BackgroundHeightAdaption.CameraHeight - 100f), transform.position.z);
		// The tween is named after the game object so OnBombed can stop it with StopByName;
		// oncomplete calls OnMoveEnd, which keeps the loop going.
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "easetype", "linear", "speed", speed,
		                                      "oncomplete", "OnMoveEnd", "name", gameObject.name));
	}

	private void OnMoveEnd()
	{
		Invoke("StartMove", 1f);
	}

	public override void OnBombed()
	{
		if (isDead || !canHurt)
			return;
		health--;
		UpdateHealthSpr();
		if (health <= 0)
		{
			Dead();
			return;
		}
		// From here until CanHurt runs, further bombs are ignored, the stun object is shown and
		// movement is halted.
		canHurt = false;
		yunObj.SetActive(true);
		CancelInvoke("StartMove");
		// Any exception from stopping the tween is swallowed so that CanHurt below is still
		// scheduled.
		try
		{
			iTween.StopByName(gameObject.name);
		}
		catch
		{
		}
		Invoke("CanHurt", 3);
	}

	public override void CanHurt()
	{
		canHurt = true;
		yunObj.SetActive(false);
		// Only MOVING bosses resume; cancelling first prevents a second loop if a StartMove was
		// already pending.
		if (myBossType == BOSSTYPE.MOVING && !isDead)
		{
			CancelInvoke("StartMove");
			StartMove();
		}
	}

	public override void CancelCanHurtInvoke()
	{
		CancelInvoke("CanHurt");
	}

	protected override void FireProc()
	{
		List<Monster> targets = new List<Monster>();
		foreach (Monster m in MonsterListMgr.Instance.GetMyList())
		{
			if (UtilAlgorithm.IsNormalBird(m.GetKind()) && m.Special == SpecialState.NULL)
			{
				targets.Add(m);
			}
		}
		// With no plain, buff-free ball or a fireCount below 1, nothing fires and PreFire is not
		// called.
		if (targets.Count < 1 || fireCount < 1)
			return;
		PreFire();
		for (int i = 0; i < fireCount; i++)
		{
			// Targets are picked with replacement, so one ball can be hit several times in a
			// volley.
			Monster target = targets[Random.Range(0, targets.Count)];
			if (myFireType == FIRETYPE.ICE)
			{
				FireIce(target);
			}
			else
			{
				FireBall(target);
			}
		}
	}

	private void FireBall(Monster target)
	{
		List<int> kinds = new List<int>(MonsterListMgr.Instance.GetShootableMonster());
		// The target's own kind is removed only when another kind remains; with a single shootable
		// kind, the boss fires that kind.
		if (kinds.Count > 1)
		{
			kinds.Remove(target.GetKind());
		}
		Monster m = PoolManager.Pools["MonsterPool"].Spawn(monsterPrefab.transform).GetComponent<Monster>();
		m.SetKind(kinds[Random.Range(0, kinds.Count)]);
		m.SetSpecial(SpecialState.NULL);
		Vector3 start = transform.position;
		// Aims at the path point 5 steps lower than the target's step on the same path.
		Vector3 end = LevelMgr.Instance.GetPosByStep(target.GetStep() - 5, target.PathId);
		// Keeps the boss's x and y but uses the path's z, so the ball starts at the chain's depth.
		m.transform.position = new Vector3(start.x, start.y, end.z);
		// The direction is flattened to the xy plane and normalised, so the shot speed is always
		// 1000 whatever the distance.
		Vector3 dir = new Vector3(end.x - start.x, end.y - start.y, 0);
		dir.Normalize();
		m.OnShoot(dir * 1000);
		m.IsEnemy = true;
	}

	private void FireIce(Monster target)
	{
		// The prefab is loaded on first ice shot and kept in the field for later shots.
		if (changeBulletPre == null)
		{
			changeBulletPre = Resources.Load("Prefabs/ChangeBullet") as GameObject;
		}
		ChangeBullet bullet = PoolManager.Pools["BulletPool"].Spawn(changeBulletPre.transform, transform.position, Quaternion.identity).GetComponent<ChangeBullet>();
		bullet.FireTo(target, SpecialState.SHEILD);
	}
}
