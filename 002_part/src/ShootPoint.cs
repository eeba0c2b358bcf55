/*
 * Drives the player's cannon. It holds the current and next projectile Monster, aims from touch
 * and drag input, fires on finger-up, and refills the pair through CreateNew after each shot. It
 * also tracks a skill meter shown by InGameUI and counts shots in ring-run waves, ending the round
 * through scheduled Invoke callbacks. It handles jumps between CannonBase objects and timed states
 * such as boss freeze and rolling, and turns the loaded projectile into special kinds on request.
 * Several methods use nowMonster and nextMonster without null checks, so Start's RefreshMonster
 * must have filled them first.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShootPoint : SingletonDestroyable<ShootPoint>
{
    public Monster monsterPrefab;
    public tk2dSpriteAnimator cannon;
    public Transform firePoint;
    public Transform nextPoint;
    public FireBullet bulletPerfab;
    public ParticleSystem mySkillPar;
    public ParticleSystem myBallPar;
    public tk2dSprite raySpr;
    /// <summary>
    /// nowMonster sits at firePoint and is fired next; nextMonster waits at nextPoint at 0.4 scale.
    /// They swap in OnChangeMonster and shift forward in CreateNew.
    /// </summary>
    private Monster nowMonster, nextMonster;
    /// <summary>
    /// Progress needed for one skill cast; Start resets it to 200.
    /// </summary>
    private float maxSkillProg = 200;
    private Skill mySkill = Skill.FIRE;
    /// <summary>
    /// Set when a press lands on the cannon or a cannon base, so the matching finger-up swaps or
    /// jumps instead of firing.
    /// </summary>
    private bool buttonPressed = false;
    private bool canSkill = false;
    private float curSkillProg = 0;
    private Vector3 cannonOriPos;

    /// <summary>
    /// Shots fired in the current ring-run wave, compared with MonsterCreator's special-wave fire
    /// count to stop firing and end the round.
    /// </summary>
    private int ringShoot = 0;
    private List<int> skillList = new  List<int>();
    private int nowRound = 1 ; 
    /// <summary>
    /// posList and rList store the positions and skillList indices picked by RandomSkill for
    /// CreateBonus to read later.
    /// </summary>
    private List<Vector3> posList = new List<Vector3>();
    private List<int> rList = new List<int>();
    private int numSkill = 3 ;
    public static ShootPoint Instance
    {
        get { return ShootPoint.mInstance; }
        set { ShootPoint.mInstance = value; }
    }

    public int GetNowKind()
    {
        return nowMonster.GetKind();
    }

    public void SetNowKind(int kind)
    {
        nowMonster.SetKind(kind);
        nextMonster.SetKind(kind);
        raySpr.color = UtilAlgorithm.GetColorByKind( kind );
    }

    public void SetNextKind(int kind)
    { 
        nextMonster.SetKind(kind);
    }
    public void OnButtonPressed()
    {
        buttonPressed = true;
    }

    public void CancelButtonPress()
    {
        buttonPressed = false;
    }

    public bool CanSkill()
    {
        // Requires a full meter, no special tutorial and a normal-kind projectile loaded.
        return curSkillProg >= maxSkillProg && !SpecialTutorial.IsSpecialTutorial && UtilAlgorithm.IsNormalBird(nowMonster.GetKind());
    }

    public void AddSkillProg(float num)
    {
        curSkillProg += num;
        // Clamps at the maximum, so 190 plus 25 stores 200 and the UI gets 1.0.
        if (curSkillProg > maxSkillProg * 1f)
        {
            curSkillProg = maxSkillProg * 1f;
        }
        InGameUI.Instance.UpdateSkillProg(curSkillProg / maxSkillProg);
    }

    /// <summary>
    /// Progress still to be fed in gradually; Update moves it into the meter at 200 per second.
    /// </summary>
    private float skillAddTarget = 0;
    public void AddSkillTarget(float num)
    {
        skillAddTarget = num;
    }

    public void CastMySkill()
    {
        // Spends one full meter, then casts the skill using the current cannon's level.
        curSkillProg -= maxSkillProg;
        InGameUI.Instance.UpdateSkillProg(curSkillProg / maxSkillProg);
        InGameUI.Instance.UseSkillTutorial();
        SkillBonusMgr.Instance.CastSkill(mySkill,transform.position, Player.Instance.GetCurPlayerCannon().Level);
        mySkillPar.Play();
    }

    bool InArea(Vector2 pos)
    {
        return pos.y > Screen.height * 0.2f && pos.y < Screen.height * 0.9f;
    }

    public void OnFingerDown(FingerEvent e)
    {
        // Touches are ignored while a dialog or the special tutorial is showing, and while the
        // game is paused with a time scale of zero.
        if (TalkingPanel.IsShowing || SpecialTutorial.IsSpecialTutorial)
            return;
        if (Time.timeScale == 0)
            return;
        // A press on the cannon swaps the projectiles only when the loaded one is a normal kind.
        // The press flag is set either way, so the finger-up does not fire.
        if (e.Selection != null && e.Selection.name == "cannon")
        {
            OnButtonPressed();
            if (UtilAlgorithm.IsNormalBird(nowMonster.GetKind()))
            {
                OnChangeMonster();
            }
            // In the tutorial level, pressing the cannon advances the early steps.
            if (LevelMgr.Instance.IsTutorialLevel() && TutorialMgr.Step < 10)  
            {
                Messenger.Broadcast("StepAdd");
            }
        }


        // Tapping a different cannon base while not mid-jump moves the cannon there.
        if (e.Selection != null && e.Selection.name == "CannonBase" && e.Selection != curCannonBase && !isJumping)
        {
            OnButtonPressed();
            curCannonBase = e.Selection; 
            CannonJump(curCannonBase.transform.position + Vector3.back);
            SetMonsterPosition();
        }
    }
    private GameObject curCannonBase;
    private float jumpStartTime = 0;
    private bool isJumping = false;
    private float lastShootTime = 0;
    /// <summary>
    /// Tweens the cannon linearly to the target over 0.2 s. iTween calls OnCannonJumpUpdate every
    /// frame and OnCannonJumpEnd at the end by name, so renaming those methods breaks the jump.
    /// </summary>
    private void CannonJump(Vector3 disPos)
    {
        jumpStartTime = Time.time;
        isJumping = true;
        iTween.MoveTo(gameObject, iTween.Hash("position", disPos, "easetype", iTween.EaseType.linear, "time",0.2f,
                "onupdate", "OnCannonJumpUpdate", "oncomplete", "OnCannonJumpEnd"));
    }


    private void OnCannonJumpUpdate()
    {
        float delta = Time.time - jumpStartTime;
        // Scale rises linearly from 1 to 1.8 at 0.1 s and falls back to 1 at 0.2 s, matching the
        // tween time; at 0.05 s it is (0.1-0.05)*8+1 = 1.4.
        float scale = (0.1f - Mathf.Abs(delta - 0.1f)) * 8f + 1;
        cannon.transform.localScale = new Vector3(scale, scale, 1);
        // Re-placing the projectiles each frame keeps them on the fire and next points while the
        // cannon moves.
        SetMonsterPosition();
    }

    private void OnCannonJumpEnd()
    {
        isJumping = false;
        cannon.transform.localScale = Vector3.one;
        PlayWhitePar();
        SetMonsterPosition();
    }

    /// <summary>
    /// Demonstrates a jump. The base within 30 units becomes the current one, the cannon jumps to
    /// the first other base, and SecondJump brings it back after 0.6 s. Nothing happens when no
    /// CannonBase exists.
    /// </summary>
    public void JumpShow()
    {
        GameObject[] cannonBases = GameObject.FindGameObjectsWithTag("CannonBase");
        if (cannonBases.GetLength(0) < 1)
            return; 
        foreach (GameObject go in cannonBases)
        {
            // Comparing squared distance with 30*30 avoids a square root.
            if (Vector3.SqrMagnitude(go.transform.position - transform.position) < 30 * 30)
            {
                curCannonBase = go;
            }
        }
        foreach (GameObject go in cannonBases)
        {  
            if (go != curCannonBase)
            {
                CannonJump(go.transform.position + Vector3.back);
                isJumping = true;
                Invoke("SecondJump", 0.6f);
                break;
            }
        }
    }

    void PlayWhitePar()
    {
        myBallPar.startColor = Color.white;
        myBallPar.Play();
    }

    void SecondJump()
    {
        isJumping = false;
        CannonJump(curCannonBase.transform.position + Vector3.back);
    }


    /// <summary>
    /// Swaps the two projectiles, recolours the aim ray and ball particles to the new current kind,
    /// and moves each projectile to its slot.
    /// </summary>
    public void OnChangeMonster()
    {
        Monster tmp = nowMonster;
        nowMonster = nextMonster;
        nextMonster = tmp;
        raySpr.color =  UtilAlgorithm.GetColorByKind( nowMonster.GetKind());
        myBallPar.startColor = UtilAlgorithm.GetColorByKind(nowMonster.GetKind());
        myBallPar.Play();
        SetMonsterPosition();
    }

    public void OnFingerUp(FingerEvent e)
    {
        // While a dialog is showing, a finger-up only advances it.
        if (TalkingPanel.IsShowing)
        {
            Messenger.Broadcast("FingerMessage");
            return;
        } 
        // In the special tutorial, finger-ups after step 6 are ignored. Before that, a shot passes
        // only when aimed within 10 degrees of a fixed target: the monster at list index 4 on step
        // 4, otherwise a point 25 steps before the monster at index 10.
        if (SpecialTutorial.IsSpecialTutorial )
        {
            if (SpecialTutorial.Step > 6)
                return; 

            // Screen offset from centre, scaled to world units like in RotateToPos.
            Vector3 lookDir =    ( e.Position - new Vector2(Screen.width  / 2f  ,  Screen.height / 2f )) * ((BackgroundHeightAdaption.CameraHeight * 2) / Screen.height);
         
            Vector3 checkPos;
            if (SpecialTutorial.Step == 4)
            {
                checkPos = LevelMgr.Instance.GetPosByStep(MonsterListMgr.Instance.GetMyList()[4].GetStep(),0);
            } else {
                checkPos = LevelMgr.Instance.GetPosByStep(MonsterListMgr.Instance.GetMyList()[10].GetStep() - 25, 0);
                   
            }
            checkPos.z = 0;
            // Both angles are measured from the cannon, to the touch point and to the target.
            Vector3 dir1 = lookDir - Instance.transform.position;
            Vector3 dir2 = checkPos - Instance.transform.position;
            dir1.Normalize();
            dir2.Normalize();
            if (Vector3.Angle(dir1, dir2) < 10)
            {
            }
            else
            {
                Instance.CancelButtonPress();
                return;
            }
        }
        if (Time.timeScale == 0)
            return;
        // Firing stops once the ring-run wave's shot count is used up.
        if (ringShoot >= MonsterCreator.Instance.GetSpecialWaveFireCount())
            return; 
            // Fires only on a finger-up that did not start on the cannon or a base, when CanShoot
            // allows it and at least 0.2 s after the previous shot.
            if (!buttonPressed && CanShoot() && Time.time - lastShootTime > 0.2f)
            {
                lastShootTime = Time.time;
                Vector3 dir = RotateToPos(e.Position);
                cannon.Play(Player.Instance.CurCannonId + "fire");
                // HandleAnimationEvent returns the cannon to its idle clip after the fire clip and
                // unhooks itself.
                cannon.AnimationCompleted = HandleAnimationEvent;
                // With the aim line active, the shot flies at 1500 instead of 1000.
                if (raySpr.gameObject.activeSelf)
                {
                    ShootMonster(dir, 1500);
                }
                else
                {
                    ShootMonster(dir, 1000);
                }
                if (LevelMgr.Instance.IsTutorialLevel() && TutorialMgr.Step != 10)
                {
                    MonsterListMgr.Instance.DisFrozen();
                    Messenger.Broadcast("StepAdd");
                }
            }
        // Clearing the flag here means a press suppresses only the one finger-up that follows it.
        buttonPressed = false;
    }

    private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
    {
        cannon.AnimationCompleted = null;
        cannon.Play(Player.Instance.CurCannonId + "idle");
    }

    public void OnDrag(DragGesture gesture)
    {
        if (Time.timeScale == 0)
            return;
        if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
             RotateToPos(gesture.Position);
        }
    }
    private Vector3 myDir;
    private bool isRolling = false;
    /// <summary>
    /// Centres the screen point and scales it to world units by twice the camera height over the
    /// screen height. It points the cannon from its position toward that point and returns the unit
    /// direction. On a 1920x1080 screen with CameraHeight 540, the scale is 1, so a touch at (1060,
    /// 540) gives (100, 0). While rolling, input is ignored and the rolled direction is returned.
    /// </summary>
    public Vector3 RotateToPos(Vector2 tarPos)
    {
        if (isRolling)
            return myDir;
        Vector3 dir;
        Vector3 objectPos = this.transform.position;
        Vector2 realLook = tarPos - new Vector2(Screen.width / 2f, Screen.height / 2f);

        float scale = (BackgroundHeightAdaption.CameraHeight * 2) / Screen.height;
        realLook *= scale;

        dir = new Vector3(realLook.x - objectPos.x, realLook.y - objectPos.y, 0);
        dir.Normalize();
        myDir = dir;
        // Rotating from the up axis makes the cannon's local up point at the target.
        transform.rotation = Quaternion.FromToRotation(Vector2.up, dir);
        SetMonsterPosition();
        return dir;
    }

    /// <summary>
    /// Launches the current projectile with velocity dir times speed. The combo resets when
    /// MonsterListMgr's attract count is below 1. Ring-run counting is then updated and the queue
    /// advanced. Kinds 12 and 14 play an extra sound.
    /// </summary>
    private void ShootMonster(Vector3 dir, float speed = 1000)
    {
        SoundMgr.Instance.PlaySound("发射", false);
        if (nowMonster.GetKind() == 12)
        {
            SoundMgr.Instance.PlaySound("火球", false);       
        }
        else if (nowMonster.GetKind() == 14)
        {
            SoundMgr.Instance.PlaySound("闪电", false);       
        }
        nowMonster.OnShoot(dir * speed);
        if (MonsterListMgr.Instance.AttractCount() < 1)
        {
            ScoreMgr.Instance.ResetCombo();
        }
        RingShoot();
        CreateNew();
    }

    /// <summary>
    /// During RINGRUN each shot advances the UI counter, and the shot that reaches the wave's count
    /// schedules CheckChange. Outside ring-run the counter resets to 0.
    /// </summary>
    void RingShoot()
    {

        if (GameStateController.Instance.GetGameState() == GameState.RINGRUN)
        {
            InGameUI.Instance.AddBallShowerIndex();
            ringShoot++; 
            if (ringShoot >= MonsterCreator.Instance.GetSpecialWaveFireCount())
            {
                Debugger.Log("CheckChange");
                Invoke("CheckChange", 0.5f);
            }
        }
        else {
            ringShoot = 0;
        }
    }

    /// <summary>
    /// Starts a new round by recording RingRunPathChanger's round and cancelling pending
    /// end-of-round callbacks, so a previous wave cannot end this one.
    /// </summary>
    public void ClearRingShoot()
    {
        nowRound = RingRunPathChanger.Round;
        CancelInvoke("CheckChange");
        CancelInvoke("RingRoundOver");
        ringShoot = 0; 
    }
    /// <summary>
    /// Polls every 0.3 s until the attract count drops below 1. It then plays the praise effect and
    /// ends the round 0.6 s later.
    /// </summary>
    void CheckChange()
    {
        if (MonsterListMgr.Instance.AttractCount() < 1)
        {
            ExplosionMgr.Instance.PlayNice();
            Invoke("RingRoundOver", 0.6f);
        }
        else {
            Debugger.Log("CheckChange");
            Invoke("CheckChange", 0.3f);
        }
    }

    /// <summary>
    /// Normal levels broadcast the round number and the monster list size; other levels broadcast a
    /// path change. Any exception from listeners is caught and dropped.
    /// </summary>
    void RingRoundOver()
    {
        if (LevelMgr.Instance.IsNormalLevel())
        {
            try    
            {       
                Debugger.Log("RingRoundOver");
                Messenger<int, int>.Broadcast("RingRoundOver", nowRound, MonsterListMgr.Instance.GetMyList().Count); 
            }
            catch { }
        }
        else {
            try
            {
                Messenger<bool>.Broadcast("PathChange", false);  
            }
            catch { } 
        }
    }

    void ChangePath()
    {
    }

    /// <summary>
    /// The current projectile, and with _isDouble also the next one, becomes a colour-erase
    /// special; the aim ray turns white instead of a kind colour.
    /// </summary>
    public void OnColorErase(bool _isDouble = false)
    {
        nowMonster.ChangeToColorErase();
        if (_isDouble)
        {
            nextMonster.ChangeToColorErase();
        }
        raySpr.color = Color.white;
    }

    public void OnBomb()
    {
        nowMonster.ChangeToBomb();
        raySpr.color = Color.white;
    }

    /// <summary>
    /// Plays the fire effect now and spawns the burst 0.5 s later.
    /// </summary>
    public void OnFireBlast()
    {
        SoundMgr.Instance.PlaySound("火球", false);       
        ExplosionMgr.Instance.MakeFireBombPar();
        Invoke("FireBlast", 0.5f);
    }

    private void FireBlast()
    {
        SoundMgr.Instance.PlaySound("爆炸", false);       
        // Directions run clockwise from straight up in 15-degree steps; i = 0..11 gives 0 to 165
        // degrees, all on the +x side, and i = 6 gives (1, 0).
        for (int i = 0; i < 12; i++)
        {
            Transform tf = PoolManager.Pools["BulletPool"].Spawn(bulletPerfab.transform, transform.position, Quaternion.identity);
            Vector3 dir = new Vector3(Mathf.Sin(i * 15 / 180f * Mathf.PI), Mathf.Cos(i * 15 / 180f * Mathf.PI), 0);
            dir.Normalize();
            tf.GetComponent<FireBullet>().SetUp(1000, dir);
        }
    }

    public void OnFire()
    {
        nowMonster.ChangeToFire();
        raySpr.color = Color.white;
    }

    public void OnElc(int num = 5)
    {
        nowMonster.ChangeToElc(num);
        raySpr.color = Color.white;
    }

    public void OnAny()
    {
        nowMonster.ChangeToAny();
        raySpr.color = Color.white;
    }

    public void OnChange()
    {
        // The next projectile takes the kind returned by the current one's change.
        nextMonster.SetKind(nowMonster.ChangeToChange());
        raySpr.color = Color.white;
    }

    private bool isFrozenByBoss = false;
    public GameObject lockObj;
    /// <summary>
    /// Locks firing for 3 s; another hit restarts the 3 s instead of stacking.
    /// </summary>
    public void ShootedByBoss()
    {
        isFrozenByBoss = true;
        lockObj.SetActive(true);
        CancelInvoke("DisFrozenFromBoss");
        Invoke("DisFrozenFromBoss", 3);
    }

    private void DisFrozenFromBoss()
    {
        isFrozenByBoss = false;
        lockObj.SetActive(false);
    }
    /// <summary>
    /// Blocks shots while the monster list is adjusting or paused, during a boss freeze, or once
    /// the game state is END.
    /// </summary>
    private bool CanShoot()
    {
        bool can = true; 
            if (MonsterListMgr.Instance.IsAjusting() || MonsterListMgr.Instance.Pause || isFrozenByBoss || GameStateController.Instance.GetGameState() == GameState.END)
            {
                can = false;
            }
        return can;
    }

    /// <summary>
    /// The null checks allow calls before both slots have been filled.
    /// </summary>
    void SetMonsterPosition()
    {
        if (nowMonster != null)
        {
            nowMonster.transform.position = firePoint.position;
            nowMonster.transform.localScale = Vector3.one;
        }
        if (nextMonster != null)
        {
            nextMonster.transform.position = nextPoint.position;
            nextMonster.transform.localScale = Vector3.one * 0.4f;
        }
    }

    /// <summary>
    /// Shifts next into current and obtains a new next. During ring-run states or missions,
    /// MonsterCreator supplies it. Otherwise a pooled monster gets a random kind from the currently
    /// shootable kinds, and a normal current kind that is no longer shootable is re-rolled from the
    /// same list.
    /// </summary>
    void CreateNew()
    { 
        nowMonster = nextMonster;
        if (GameStateController.Instance.GetGameState() == GameState.RINGRUN || LevelConfig.IsRingRunMission)
        {
            nextMonster = MonsterCreator.Instance.GetSpecialWaveFireMonster();
        }
        else
        {
            nextMonster = PoolManager.Pools["MonsterPool"].Spawn(monsterPrefab.transform).GetComponent<Monster>();
            List<int> l = MonsterListMgr.Instance.GetShootableMonster(); 
            nextMonster.SetKind(l[Random.Range(0, l.Count)]);
            if (nowMonster != null && UtilAlgorithm.IsNormalBird(nowMonster.GetKind()) && !l.Contains(nowMonster.GetKind()))
            {
                nowMonster.SetKind(  l[Random.Range(0, l.Count)]);
            }

        }
        if (nowMonster != null)
        {
            raySpr.color = UtilAlgorithm.GetColorByKind(nowMonster.GetKind());
        }
        // The new next projectile is set to no special, the IDLE state and the normal look.
        nextMonster.SetSpecial(SpecialState.NULL);
        nextMonster.myState = MonsterState.IDLE;
        nextMonster.ChangeToNormal(false);
        SetMonsterPosition();
    }

    /// <summary>
    /// Despawns both projectiles and calls CreateNew twice. The first call fills next, and the
    /// second shifts it to current and fills next again.
    /// </summary>
    public void RefreshMonster()
    {
        if (nowMonster != null)
        {
            nowMonster.SelfDespawn();
        }
        if (nextMonster != null)
        {
            nextMonster.SelfDespawn();
        }
        CreateNew();
        CreateNew();
    }

    /// <summary>
    /// SkillFull and TutorialSkillAdd both queue the missing amount, so Update fills the meter
    /// gradually to full.
    /// </summary>
    public void SkillFull()
    {
        skillAddTarget =  maxSkillProg - curSkillProg;
    }

    public void TutorialSkillAdd()
    {
        skillAddTarget = maxSkillProg - curSkillProg;
    }

    /// <summary>
    /// Picks up to 5 distinct normal-kind monsters at random and sends a change bullet at each to
    /// make it a bomb. Fewer are picked when fewer exist.
    /// </summary>
    public void FireBombChange()
    {
        List<Monster> l = MonsterListMgr.Instance.GetMyList();
        List<Monster> canKindList = new List<Monster>();
        List<Monster> retList = new List<Monster>();
        foreach (Monster m in l)
        {
            if (UtilAlgorithm.IsNormalBird(m.GetKind()))
                canKindList.Add(m);
        }
        for (int i = 0; i < 5 && canKindList.Count > 0; i++)
        {
            int index = Random.Range(0, canKindList.Count);
            retList.Add(canKindList[index] );
            // Removing the picked monster keeps the same one from being chosen twice.
            canKindList.Remove(canKindList[index]);
        }
        foreach (Monster target in retList)
        {
            FireMagic(target);
        }

    }

    private GameObject changeBulletPre;
    private void FireMagic(Monster m)
    {
        if (changeBulletPre == null)
        {
            // Loaded once from Resources and reused on later calls.
            changeBulletPre = Resources.Load("Prefabs/ChangeBullet") as GameObject;
        }
        ChangeBullet shootBullet = PoolManager.Pools["BulletPool"].Spawn(changeBulletPre.transform, transform.position, Quaternion.identity).GetComponent<ChangeBullet>();
        shootBullet.FireTo(m, SpecialState.BOMB);
    }

    public void AddTime()
    {
        GameStateController.Instance.AddTime(15);
    }

    /// <summary>
    /// Spins the cannon for 2 s; another call restarts the 2 s.
    /// </summary>
    public void OnRoll()
    {
        isRolling = true;
        Debugger.Log(">>OnRoll!");
        CancelInvoke("UnRoll");
        Invoke("UnRoll", 2f);
    }
    void UnRoll()
    {
        isRolling = false;
    }

    public void BallBack()
    {
        MonsterListMgr.Instance.OnBack(); 
    }

    /// <summary>
    /// Chooses 3 random skill indices and 3 positions within the middle 60% of each screen axis,
    /// and shows a crystal effect at each. CreateBonus runs 0.3 s later and uses only the first
    /// numSkill picks. An empty free-skill list falls back to colour erase.
    /// </summary>
    public void RandomSkill( int _num = 3)
    {
        posList.Clear();
        rList.Clear();
        numSkill = _num;
        skillList =  UtilAlgorithm.GetCurStage().GetFreeSkillList();
        if (skillList.Count < 1)
        {
            skillList.Add((int)Skill.COLORERASE);
        }
        for (int i = 0; i < 3; i++)
        {
            rList.Add(Random.Range(0, skillList.Count));
            Vector3 createPos = new Vector3();
            createPos.x = Random.Range(-Screen.width / 2 + Screen.width * 0.2f, Screen.width / 2 - Screen.width * 0.2f);
            createPos.y = Random.Range(-Screen.height / 2 + Screen.height * 0.2f, Screen.height / 2 -Screen.height * 0.2f);  
            posList.Add(createPos);
            if (skillList.Count < 1)
            {
                return; 
            }
            ExplosionMgr.Instance.MakeCrystalPar(createPos);
        }
        Invoke("CreateBonus", 0.3f);
    }

    private void CreateBonus()
    {
        // Skipped when numSkill exceeds the number of picks stored.
        if (rList.Count >= numSkill && posList.Count >= numSkill)
        {
            for (int i = 0; i < numSkill; i++)
            {
                SkillBonusMgr.Instance.CreateBonusAt(posList[i], (Skill)skillList[rList[i]], true);
            }
        }    
    }

    /// <summary>
    /// Fills the projectile pair except in ring-run missions, preloads sounds, and resets the meter
    /// and ring counter. It shows the aim line only when the AIM item is owned. The cannon skill is
    /// the first match in a fixed order of the cannon's skill table, with ERASE2 as the default.
    /// </summary>
    void Start()
    {
        if (!LevelConfig.IsRingRunMission)
            RefreshMonster();
        SoundMgr.Instance.LoadSound("发射");
        SoundMgr.Instance.LoadSound("火球");
        SoundMgr.Instance.LoadSound("爆炸");
        curSkillProg = 0;
        maxSkillProg = 200;
        ringShoot = 0;
        // Straight down is the aim direction until input or rolling sets it.
        myDir = Vector3.down;
        if (PlayerTool.HasItem((int)PlayerTool.PlayerToolID.AIM))
        {
            raySpr.gameObject.SetActive(true);
        }
        else
        {
            raySpr.gameObject.SetActive(false);
        }
        // Owning the random-skill item spawns 2 bonuses and reports a per-level event.
        if (PlayerTool.HasItem((int)PlayerTool.PlayerToolID.RandomSkill))
        {
            RandomSkill( 2);
                    Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add(LevelMgr.Instance.GetCurLevel().ToString(), "瞄准镜");
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, map);
        }

        if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.FIRE))
        {
            mySkill = Skill.FIRE;
        }
         
        else if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.ERASE2))
        {
            mySkill =  Skill.ERASE2;
        }
        else if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.FROZEN))
        {
            mySkill = Skill.FROZEN;
        }
        else if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.COLORERASE))
        {
            mySkill =  Skill.COLORERASE;
        }
        else if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.COLORCHANGE))
        {
            mySkill =  Skill.COLORCHANGE;
        }
        else if (Player.Instance.GetCurCannonLevelInfo().GetSkillValueDic().ContainsKey((int)Skill.REPLACEBALL))
        {
            mySkill = Skill.REPLACEBALL;
        }else{
            mySkill =  Skill.ERASE2;
        }
        lockObj.SetActive(false);
        InGameUI.Instance.SetSkill(mySkill);
        InGameUI.Instance.UpdateSkillProg(curSkillProg / maxSkillProg);
        cannon.Play(Player.Instance.CurCannonId + "idle");
        cannonOriPos = cannon.transform.position;
    }
    private int ray_count = 0;
    void Update()
    {
        // Feeds queued progress at 200 per second, so a target of 50 takes about 0.25 s. The last
        // step may overshoot, and AddSkillProg's clamp caps the meter.
        if (skillAddTarget > 0)
        {
            float step = Time.deltaTime * 200;
            AddSkillProg(step);
            skillAddTarget -= step;
        }
        if (isRolling)
        {
            // Two full turns per second; the aim direction follows firePoint, so a shot goes
            // wherever the cannon points.
            transform.Rotate(Vector3.forward, Time.deltaTime * 360 * 2);
            myDir = this.firePoint.transform.position - transform.position;
            myDir.z = 0;
            myDir.Normalize();
            SetMonsterPosition();
        }
        if (raySpr.gameObject.activeSelf)
        {
            // ray_count runs from 0 to 6, so the ray is cast once every 7 frames.
            if (ray_count++ > 5)
            {
                ray_count = 0;
                Ray ray = new Ray(raySpr.transform.position, myDir);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.collider.name.Contains("Monster"))
                    {
                        Vector3 raySca = raySpr.transform.localScale;
                        // Stretches the aim line to the hit distance plus 30, in units of 200, so
                        // a hit 370 away gives a y scale of 2. A hit on something not named
                        // Monster leaves the scale unchanged, and no hit sets it to 6.
                        raySca.y = (Vector2.Distance(hit.point, raySpr.transform.position) + 30) / 200;
                        raySpr.transform.localScale = raySca;
                    }
                }
                else
                {
                    Vector3 raySca = raySpr.transform.localScale;
                    raySca.y = 6;
                    raySpr.transform.localScale = raySca;
                }
            }
        }
    }
}
