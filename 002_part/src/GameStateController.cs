/*
 * Runs one level's countdown and game-state timeline for a Unity scene, driven by its own Update
 * and by calls from other scripts. ChangeToState runs an entry handler for the new state and only
 * then stores it. Entering START places the towers, then chains timed Invokes through CannonJump
 * and MakePath to ChangeToRun, which starts RUN or RINGRUN. While timing runs, Update takes the
 * time step from GetRealDeltaTime off leftTime once per real second, unless the monster list is
 * frozen. When time runs out it reports the loss or time-over. After CalcTime it drains leftTime
 * into score until it broadcasts "CalcEnd".
 */
using UnityEngine;

/// <summary>
/// 游戏状态控制器
/// </summary>
public class GameStateController : SingletonDestroyable<GameStateController> {
    public new static GameStateController Instance {
        get {
            return mInstance;
        }
        set {
            mInstance = value;
        }
    }

    // 游戏状态
    private GameState gameState;

    /// <summary>
    /// LevelConfig.Awake overwrites this with the level's setting, so the true set in Awake only
    /// holds for scenes without one.
    /// </summary>
    [HideInInspector]
    public bool NeedTiming;		// 该关是否需要计时

    /// <summary>
    /// Counts real seconds while isTiming is set, frozen or not; OnEnterRun resets it, and
    /// LevelConfig reads it for the win log and the upload.
    /// </summary>
    public float PassedTime;     //计时

    // 最大时间
    private float maxTime = 100f;
    // 剩余时间
    private float leftTime = 100f;
    /// <summary>
    /// Time.time of the last one-second step; it is not advanced while the monster list is frozen,
    /// so the first unfrozen frame takes a step at once.
    /// </summary>
    private float lastTime;
    private bool isTiming;
    private bool isTicking;
    /// <summary>
    /// While set, Update turns leftTime into score, and the normal one-second countdown stops
    /// subtracting.
    /// </summary>
    private bool isCalcing;

    // 时间差基本值
    private float timeDeltaBase = 1f;

    // 爆炸特效计数
    private int count = 12;

    public ParticleSystem timePar;		// 计时滴答的粒子

    /// <summary>
    /// Rebuilds the player's in-game item list from only the owned items whose item type is 4,
    /// keeping each amount.
    /// </summary>
    private void Awake() {
        NeedTiming = true;
        isCalcing = false;
        Player.Instance.ClearPlayerGameItems();
        foreach (PlayerItem item in Player.Instance.GetPlayerItemDic().Values)
            if (ResourcesMgr.Instance.GetItem(item.ItemId).ItemType == 4) Player.Instance.AddPlayerGameItem(item.ItemId, item.Amount);
    }

    // Use this for initialization
    private void Start() {
        // 初始化加载时间警告音效
        SoundMgr.Instance.LoadSound("时间警告");

        // 进入游戏剧情状态
        ChangeToState(GameState.TALK);

        // 设置最大时间
        if (LevelMgr.Instance.IsTutorialLevel()) maxTime = 30f;
        else maxTime = 60f * (1f + Player.Instance.GetSkillAdd(Skill.TIMEPOEWR)) *
            (1f + PlayerTool.GetBuffDelta(Skill.TIMEPOEWR));
        // LevelConfig later calls SetMaxTime, which replaces this value; OnEnterStart also resets
        // leftTime from maxTime.
        leftTime = maxTime;

        lastTime = Time.time;
        isTiming = false;
        isTicking = false;
    }

    // 设置最大时间
    public void SetMaxTime(float _time) {
        // Scales the level limit by the time skill and the time buff; for example 60 s with skill
        // 0.1 and buff 0.2 gives 60 × 1.1 × 1.2 = 79.2 s.
        maxTime = _time * (1f + Player.Instance.GetSkillAdd(Skill.TIMEPOEWR)) *
        (1f + PlayerTool.GetBuffDelta(Skill.TIMEPOEWR));
        leftTime = maxTime;
    }

    // 设置时间增加基础值
    public void SetTimeDeltaBase(float _deltaTime) {
        timeDeltaBase = _deltaTime;
    }

    // 进入时间轴中游戏剧情状态
    private void OnEnterTalk() {
        MonsterListMgr.Instance.Pause = true;
    }

    // 进入时间轴中游戏准备状态
    private void OnEnterStart() {
        // 如果道具列表中含有时间延长30s的道具，则游戏时间加上30s
        if (PlayerTool.HasItem(30)) {
            // This adds to maxTime itself, so AddTime's cap and the progress bar's ratio both
            // include the extra 30 s.
            maxTime += 30f;
        }
        leftTime = maxTime;

        // 机关开始移动
        TowerMgr.Instance.OnInScene();

        //如果场景上没有小熊，则用移动方式放置
        GameObject[] objs = GameObject.FindGameObjectsWithTag("CannonBase");
        // With no "CannonBase" object the path starts at once and RUN follows 2.5 s later;
        // otherwise the jump plays first, making 0.5 + 1.2 + 2.5 = 4.2 s before RUN.
        if (objs.GetLength(0) < 1) MakePath();
        //否则用跳动的方式放置，加一个延时
        else Invoke("CannonJump", 0.5f);

        // 按钮显示
        InGameUI.Instance.DisMask();
    }

    // make a path
    private void MakePath() {
        ExplosionMgr.Instance.MakePath();
        Invoke("ChangeToRun", 2.5f);
    }

    /// <summary>
    /// 使炮台跳动
    /// </summary>
    private void CannonJump() {
        ShootPoint.Instance.JumpShow();

        Invoke("MakePath", 1.2f);
    }

    /// <summary>
    /// 切换到进入跑分状态
    /// </summary>
    private void ChangeToRun() {
        // The ring-run flag is a static set by LevelConfig.Awake from the mission list.
        if (LevelConfig.IsRingRunMission) ChangeToState(GameState.RINGRUN);
        else ChangeToState(GameState.RUN);
    }

    // 进入时间轴中游戏跑分状态
    private void OnEnterRun() {
        MonsterListMgr.Instance.Pause = false;
        // Starts both the countdown and PassedTime; before this, neither runs.
        isTiming = true;
        PassedTime = 0f;
    }

    /// <summary>
    /// 进入定制跑道状态
    /// </summary>
    private void OnEnterRingRun() {
        MonsterListMgr.Instance.Pause = false;
        if (!PlayerPrefs.HasKey(Player.Instance.Name + "Special")) {
        }
    }

    // 进入时间轴中游戏结束状态
    private void OnEnterEnd() {
        isTiming = false;
    }

    // 设置游戏状态
    public void SetState(GameState _State) {
        gameState = _State;
    }

    // 切换游戏状态
    public void ChangeToState(GameState nextState) {

        // This check is separate from the chain below, so TALK runs only its own handler;
        // gameState is set after the handlers, so inside them GetGameState still returns the
        // previous state.
        if (nextState == GameState.TALK)
            OnEnterTalk();

        if (nextState == GameState.START)
            OnEnterStart();
        else if (nextState == GameState.RUN) {
            OnEnterRun();
        }
        else if (nextState == GameState.END) {
            Debugger.Log(">>>GameState.END");
            OnEnterEnd();
        }
        else if (nextState == GameState.RINGRUN) OnEnterRingRun();

        gameState = nextState;
    }

    // 返回当前状态
    public GameState GetGameState() {
        return gameState;
    }

    // 加时
    public void AddTime(float delta) {
        leftTime += delta;
        // Caps added time at maxTime; a negative delta is not floored here, and Update handles
        // zero or less on its next one-second step.
        if (leftTime > 1f * maxTime) leftTime = 1f * maxTime;
    }

    // 设置是否计时
    public void SetTIming(bool _timing) {
        isTiming = _timing;
    }

    // 滴答
    private void Tick() {
        // No tick sound or particles once the game has reached END.
        if (gameState == GameState.END) return;
        SoundMgr.Instance.PlaySound("时间警告", false);
        timePar.Play();
    }

    // 设置是否滴答
    public void SetTicking(bool _isTick) {
        isTicking = _isTick;
    }

    // 得到剩余时间
    public float GetLeftTime() {
        return leftTime;
    }

    // 返回设定的时间差值
    public float GetRealDeltaTime() {
        // Normal levels always lose 1 s per step. Other levels scale the base by the wave: base 1,
        // wave 3 and skill 0.2 give 1 × (0.3 + 1.3 − 0.2) = 1.4 s per step.
        float ret = timeDeltaBase;
        if (LevelMgr.Instance.IsNormalLevel()) ret = 1f;
        else ret *= MonsterCreator.Instance.GetWaveIndex() * 0.1f +
            1.3f - Player.Instance.GetSkillAdd(Skill.TIMESPEEDREDUCE);
        return ret;
    }

    // 设置计算状态
    public void CalcTime() {
        isCalcing = true;
        // Starting at 12 makes the first explosion come on the second frame, because 12 > 12 fails
        // once; after that the counter runs 0 to 13, so there is one effect every 14 frames.
        count = 12;
    }

    // Update is called once per frame
    private void Update() {
        if (isCalcing) {
            // 剩余时间转为分数
            leftTime -= Time.deltaTime * 60f;
            ScoreMgr.Instance.AddScore((int)(Time.deltaTime * 60f * 1000f));
            //出爆炸特效
            if (count++ > 12) {
                ExplosionMgr.Instance.MakeTimeVFXPar();
                count = 0;
            }
            //Stop!
            if (leftTime <= 0f) {
                Messenger.Broadcast("CalcEnd");
                isCalcing = false;
                return;
            }
        }

        if (isTiming)
            PassedTime += Time.deltaTime;

        // A frozen monster list stops the countdown, ticking and the progress bar, but PassedTime
        // keeps counting.
        if (!MonsterListMgr.Instance.IsFrozen()) {
            if (isTiming && Time.time - lastTime >= 1f) {
                lastTime = Time.time;
                if (NeedTiming) {
                    // 时间减少
                    if (!isCalcing) leftTime -= GetRealDeltaTime();

                    // 时间剩余12秒，滴答
                    if (leftTime < 12f * GetRealDeltaTime() && !isTicking) Tick();

                    // 时间到
                    if (leftTime <= 0f) {
                        isTicking = false;
                        // A time-add bonus on screen or a monster still attracted keeps the level
                        // alive at 0 s. Timing stays on, so the check repeats each second until
                        // both are gone.
                        if (GameObject.FindWithTag("TimeAddBonus") != null || MonsterListMgr.Instance.AttractCount() > 0) {
                            leftTime = 0f;
                        }
                        else {
                            isTiming = false;
                            // 时间到，判断胜负
                            if (LevelMgr.Instance.IsTutorialLevel()) Messenger.Broadcast("StepAdd");
                            else if (LevelMgr.Instance.IsEndlessLevel()) MonsterListMgr.Instance.OnGameLost(true);
                            else
                                try {
                                    // Exceptions from TimeOver listeners are swallowed here, so
                                    // Update goes on in the same frame.
                                    Messenger.Broadcast("TimeOver");
                                }
                                catch {
                                }
                        }
                    }

                }

                // isTicking is only set from outside through SetTicking, and it is cleared when
                // time runs out; while set, the tick plays on every one-second step.
                if (isTicking) Tick();
            }

            // Eases the bar toward leftTime/maxTime with a 0.01 dead band. It rises at 0.3 per
            // second and falls at 0.1 per second, so it trails sudden changes.
            if (NeedTiming && !LevelMgr.Instance.IsNormalLevel()) {
                // 计算时间刻度
                float progNum = leftTime / maxTime;

                // 修改时间刻度
                if (progNum - InGameUI.Instance.GetTimeProg() > 0.01f) InGameUI.Instance.UpdateTimeProg(InGameUI.Instance.GetTimeProg() + Time.deltaTime * 0.3f);
                else if (InGameUI.Instance.GetTimeProg() - progNum > 0.01f) InGameUI.Instance.UpdateTimeProg(InGameUI.Instance.GetTimeProg() - Time.deltaTime * 0.1f);
            }
        }

        if (NeedTiming && LevelMgr.Instance.IsNormalLevel()) {
            if (leftTime <= 0) leftTime = 0;
            // The cast comes before the division: 75.8 s gives 1 and 15, shown as "01:15".
            int mMin = (int)leftTime / 60;
            int mSec = (int)leftTime % 60;
            string str = mMin.ToString("D2");
            str += ":";
            str += mSec.ToString("D2");

            InGameUI.Instance.RefreshTimeText(str);
        }
    }
}
