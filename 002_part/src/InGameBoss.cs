/*
 * Base class for bosses: pooled objects that fire on a cooldown, show health as a row of pip
 * sprites and play a spin-and-shrink death. Subclasses call SetUp to reset state on each spawn and
 * override FireProc, OnBombed and related hooks. Update drives the cooldown, which calls FireProc,
 * and the death animation. Death runs in stages: Dead stops movement and spawns effects,
 * RemoveThis unregisters from BossMgr after 0.1 s, and DeadEnd records the task and returns the
 * object to the pool after 2 s.
 */
using UnityEngine;
using System;

public class InGameBoss : MonoBehaviour
{
	public tk2dSpriteAnimator mySpr;
	public Monster monsterPrefab;

    public tk2dSpriteAnimator[] healthSprs;
    public GameObject yunObj;

    protected float startTime = 0;
    protected float searchRangeSqr = 300 * 300;   // radius = 300
    protected int maxHealth = 3;
    protected int health;
    protected int fireCount = 0;
    protected bool isDead = false;
    protected bool canHurt = true;
    protected float cdTime = 5;
    protected float speed = 300;
    protected float scale = 1f;
    protected bool canFire = true;
    protected float position = 1f;
    protected float oriY;
    protected Vector3 healthOriPos;

	//Boss Type
	protected BOSSTYPE myBossType;
	protected FIRETYPE myFireType;

	protected Monster mMonster;

    void Awake()
    {
        // The first pip's spawn-time local position is the anchor that SetHealthPos lays the row
        // out from.
        healthOriPos = healthSprs[0].transform.localPosition;
    }

    void OnSpawned()
    {
    }

    public void SetCanFire(bool can)
    {
        canFire = can;
    }

    protected virtual void SetUp(float _scale, int _maxHealth)
    {
        startTime = Time.time;
        isDead = false;
        canHurt = true;
        canFire = true;
        yunObj.SetActive(false);
        mySpr.Play("bidle");
        // The death animation's scale counter restarts at 1 here, independent of the _scale
        // applied to the transform below.
        scale = 1;
        position = 1;
        maxHealth = _maxHealth;
        health = maxHealth;
        SetHealthPos();
        UpdateHealthSpr();
        transform.localScale = Vector3.one * _scale;
        transform.rotation = Quaternion.identity;
    }

    protected void HideHealth(bool _hide)
    {
        for (int i = 0; i < maxHealth; ++i)
        {
            healthSprs[i].gameObject.SetActive(!_hide);
        }
        if (!_hide)
        {
            UpdateHealthSpr();
        }
    }

    protected void SetHealthPos()
    {
        // Pips are centred 42.5 apart. With 3 pips, pip 0 sits 42.5 right of its first spot,
        // pip 1 sits at that spot and pip 2 sits 42.5 left of it.
        Vector3 pos = healthOriPos + (maxHealth - 1) * 21.25f * Vector3.right;
        for (int i = 0; i < maxHealth; ++i)
        {
            healthSprs[i].gameObject.SetActive(true);
            healthSprs[i].transform.localPosition = pos + Vector3.left * (42.5f) * i;
        }
        // Spare pips beyond maxHealth stay hidden.
        for (int i = maxHealth; i < healthSprs.GetLength(0); ++i)
        {
            healthSprs[i].gameObject.SetActive(false);
        }
    }

    protected void Dead()
    {
        if (isDead)
            return;
        isDead = true;
        CancelInvoke("StartMove");
        try
        {
            iTween.StopByName(gameObject.name);
        }
        catch
        {

        }
        ExplosionMgr.Instance.MakeTimeAddPar(transform.position, 20, false);
        ExplosionMgr.Instance.MakeCoins(transform.position, 13, 0);

        Invoke("RemoveThis", 0.1f);
		Invoke("DeadEnd", 2.0f);
    }

    void RemoveThis()
    {
        BossMgr.Instance.RemoveBoss(this);

        if (LevelMgr.Instance.IsNormalLevel())
            Messenger.Broadcast("BossDead");
    }

    protected void UpdateHealthSpr()
    {
        // An inactive first pip means the row is hidden, so nothing is played. Example: maxHealth
        // 3 and health 1 light pip 0 and turn pips 1 and 2 off.
        if (!healthSprs[0].gameObject.activeSelf)
            return;
        for (int i = 0; i < maxHealth; i++)
        {
            if (i < health)
            {
                healthSprs[i].Play("on");
            }
            else
            {
                healthSprs[i].Play("off");
            }
        }
    }

    protected void DeadEnd()
    {
        ScoreMgr.Instance.RecordTask(TaskEnum.boss_num, 1);
        BossMgr.Instance.DespawnBoss(this);
    }
	public void OnCollision()
	{
	}

	public virtual void OnBombed()
	{
	}
    public virtual void CancelCanHurtInvoke()
    {
    }
    public virtual void CanHurt()
    {

    }
    public void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        // The handler detaches itself, so it returns the sprite to idle only once after each fire
        // clip.
        mySpr.AnimationCompleted = null;
        mySpr.Play("bidle");
    }
    protected void PreFire()
    {
        SoundMgr.Instance.PlaySound("发射",false);
        mySpr.Play("bfire");
        mySpr.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(HandleAnimationEvent);
    }
    protected virtual void FireProc()
    {
    }

    // Update is called once per frame
    void Update()
    {
		if (canHurt && myBossType == BOSSTYPE.STANDING)
		{
			// While hurtable, STANDING bosses bob 20 units around oriY; realtimeSinceStartup keeps
			// the bob going even when timeScale is 0.
			transform.localPosition = new Vector3(transform.localPosition.x, oriY + 20 * Mathf.Cos(Time.realtimeSinceStartup),
			                                      transform.localPosition.z);
		}
		if (Time.time - startTime > cdTime && !isDead && canHurt)
        {
			if (!MonsterListMgr.Instance.IsPushingBall())
			{
	            startTime = Time.time;
	            if (canFire)
	            {
	                FireProc();
	            }
			}
			else
			{
				// While a ball is being pushed the shot is postponed, and startTime is set so the
				// cooldown expires again one second later. Example: cdTime 5 at time 100 gives
				// startTime 96, so firing is retried once time passes 101.
				startTime =Time.time - cdTime + 1.0f;
			}
        }

        // dead effect
        if (isDead && scale > 0)
        {
            // These steps are per frame, not per second. From scale 1 the shrink lasts about 84
            // frames, while the drift left and up grows by 0.15 each frame and the boss turns 10
            // degrees per frame.
            scale -= 0.012f;
            position += 0.15f;
            transform.position = new Vector3(transform.position.x - position, transform.position.y + position * 2, 0);
            transform.localScale = new Vector3(scale, scale, scale);
            transform.Rotate(new Vector3(0, 0, 10));
        }

        if (Input.GetKeyDown("d") && Player.Instance.testMode)
        {
            Dead();
        }
    }
}
