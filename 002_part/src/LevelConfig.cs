/*
 * Holds one level's inspector settings and copies them into static fields that other scripts read.
 * It also spawns the level's bosses and tracks progress on the level's missions. Awake loads the
 * common level prefab, applies the debugger values and then any saved XML stage file, creates the
 * bosses and resets the statics. Start registers messenger listeners, which OnDestroy removes. The
 * listeners count combos, clears and gold, redraw the mission list and decide win or loss. A win
 * runs OnWin, then WaitForShow 2 s later, then either the controller's time-to-score drain and
 * "CalcEnd", or WinEnd, and ends in ShowEndScore.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 该类包含了该关的配置,它让该关的配置暴露给LevelMgr
/// </summary>
public class LevelConfig:MonoBehaviour {

    //预置体
    GameObject commonObjPrefab;

    // 常规
    public bool NeedTiming;			// 该关需要计时
    /// <summary>
    /// When set, Awake creates the main boss from BossType, BossHeath, FireType, FireCD and
    /// FireCount.
    /// </summary>
    public bool HasBoss;			// 灾难关(有或无boss)
    public bool HideBossHealth;
    /// <summary>
    /// Each one is created at bossPos as a moving boss with normal fire, fire count 0, scale 0.6
    /// and health 1.
    /// </summary>
    public int NumLittleBoss;       //小怪的数量

    // 文字
    public string TheLevelName;		// 关卡名

    // 加载入游戏场景后，开始游戏前的设置
    public float LimitTimeConfig = 60f;     // 时间限制

    // 时间
    public float TimeDeltaConfig = 1f;      // 计时增加间隔

    // boss
    public int BossHeath = 3;               // boss 的血量
    /// <summary>
    /// BULL and TWEEN take their own BossMgr creation calls, which ignore bossPos and the fire
    /// settings; every other type is created at bossPos.
    /// </summary>
    public BOSSTYPE BossType = BOSSTYPE.STANDING;

    // boss
    public FIRETYPE FireType;       //发射模式
    public float FireCD = 5f;           // boss特有技能的CD
    public int FireCount = 1;           // boss一次能放几只

    // 任务目标
    public MISSIONTYPE[] MIssions;      //要完成的任务目标
    /// <summary>
    /// The combo length to count, used as the key into comboDic; ComboCountDist is how many combos
    /// of that length the COMBO mission needs. For example, 2 and 3 need three combos of length 2.
    /// </summary>
    public int ComboDist = 2;                   // 连击的次数
    public int ComboCountDist = 3;          //连击次数
    public int SpecialCountDist = 20;       //特别鸟的数量
    /// <summary>
    /// Needed count of the normalKindDist kind for the NORMALCLEAR mission.
    /// </summary>
    public int NormalCountDist = 10;        // 消除普通鸟的数量
    /// <summary>
    /// Needed count of the buffClearDist state for the BUFFCLEAR mission.
    /// </summary>
    public int BuffCountDist = 10;      // 消除buff鸟的数量
    public BIRDKIND normalKindDist = BIRDKIND.ORANGE;       //消除鸟的类型
    public SpecialState buffClearDist = SpecialState.EAT;   //消除buff的类型
    /// <summary>
    /// CheckUpdate replaces this when a saved stage file exists; the SCOREGET mission needs a score
    /// of at least this.
    /// </summary>
    public int ScoreDist = 1;       // 目标分数

    // 星级
    public int[] StarConditionScores = new int[]{ 0, 50000, 100000 };

    // 桃脱逃
    public int MinRushBalls = 10;
    /// <summary>
    /// Awake copies these rush-ball settings into the static fields below, which are what other
    /// scripts read.
    /// </summary>
    public int MaxRushBalls = 10;
    public int FirstMinRushBalls = 10;
    public int FirstMaxRushBalls = 30;
    public float BackToNomalTimeConfig = 1f;
    public float RushSpeedConfig = 2f;
    public float SlowSpeedConfig = 0.5f;
    public float BallSpeedConfig = 1f;

    //技能
    public Skill UnlockSkill = Skill.COMBOADD;

    //下一关信息
    public Sprite nealySpr;
    public Sprite farSpr;
    /// <summary>
    /// RefreshMissionText rebuilds both lists side by side, one entry per active mission, so index
    /// i in each refers to the same mission.
    /// </summary>
    public List<string> sprList = new List<string>();
    public List<string> textList = new List<string>();

    // combo
    private Dictionary<int, int> comboDic = new Dictionary<int, int>();

    // 普通鸟数量统计
    private Dictionary<BIRDKIND, int> normalDic = new Dictionary<BIRDKIND, int>();

    // buff鸟数量统计
    private Dictionary<SpecialState, int> buffDic = new Dictionary<SpecialState, int>();
    //计数提特殊鸟数量
    private int specialCount;

    //金木水火土关卡
    private int leftGold;
    /// <summary>
    /// Goes up by 2 for each "GoldCollected" and is clamped to leftGold, the gold still available
    /// in this stage.
    /// </summary>
    private int nowGold;

    // 胜利时记录的时间
    private int passedTime;

    //时间全局最终配置
    public static int Star = 1;
    /// <summary>
    /// Static copy of the gold gained this run; it is set before the clamp on nowGold.
    /// </summary>
    public static int NowGold;
    public static int MinNumRushBalls = 10;
    public static int MaxNumRushBalls = 10;
    public static int FirstMinNumRushBalls = 10;
    public static int FirstMaxNumRushBalls = 30;
    public static bool DoublePath = false;
    /// <summary>
    /// True when the level is timed or needs a boss kill; when false, CheckIfWin(true) cannot
    /// report a win.
    /// </summary>
    public static bool NeedEndless = false;
    /// <summary>
    /// Start resets this to 0 only when no skill unlocks in the level; otherwise the value from
    /// earlier code stays.
    /// </summary>
    public static int FreeTimes;            //关卡技能使用机会
    public static float BackToNomalTime = 1f;
    public static float RushSpeed = 2f;
    public static float SlowSpeed = 0.5f;
    public static float BallSpeed = 1f;
    private static bool isBossLevel;    //是否是boss关，BossDeadCondition中使用，如果是boss关，这个最后的判定在Boss死亡中做，如果是普通关，这个最后的判定在怪物列表结束时做
    public static bool IsGoldStage;
    public static bool FirstRushed;
    public static int UnlockSkillId;
    public static bool IsRingRunMission;//是否为特殊跑道任务的关卡

    /// <summary>
    /// Must be set when NumLittleBoss is above 0, or when the boss type is anything other than BULL
    /// or TWEEN.
    /// </summary>
    public Transform bossPos;
    public bool IsDoublePath;

    /// <summary>
    /// Count of entries RefreshMissionText showed last time.
    /// </summary>
    private int missionNum;		//此关任务目标的个数

    // Use this for initialization
    private void Awake() {
        // Every level scene spawns its own copy of the shared level objects before anything else
        // in Awake.
        commonObjPrefab = Resources.Load("Prefabs/LevelCommonObj") as GameObject;
        Instantiate(commonObjPrefab);

        // test 读取debuger的信息
        if (LevelDebuger.UseDebuger) {
            // Only these eight fields are taken from the debugger; CheckUpdate runs after this, so
            // a saved stage file still wins for the time limit.
            NeedTiming = LevelDebuger.NeedTiming;
            HasBoss = LevelDebuger.HasBoss;
            LimitTimeConfig = LevelDebuger.LimitTimeConfig;
            TimeDeltaConfig = LevelDebuger.TimeDeltaConfig;
            FireCD = LevelDebuger.FireCD;
            FireCount = LevelDebuger.FireCount;
            BossType = LevelDebuger.BossType;
            FireType = LevelDebuger.FireType;
        }

        // Hides the time bar on untimed levels; the controller's Update also skips the bar and the
        // clock text when its NeedTiming is false.
        InGameUI.Instance.HideTimePorg(!NeedTiming);
        GameStateController.Instance.NeedTiming = NeedTiming;

        // Must run before Start, which reads StarConditionScores and ScoreDist, and before
        // SetTimer, which reads LimitTimeConfig.
        CheckUpdate();

        // 根据配置产生Boss
        if (NumLittleBoss > 0) {
            for (int i = 0; i < NumLittleBoss; i++) {
                // 产生类型不变，只有血量为1
                BossMgr.Instance.CreateBossAt(bossPos.position, BOSSTYPE.MOVING, FIRETYPE.NORMAL, FireCD, 0, 0.6f, false, 1);
            }
        }

        // 产生boss
        if (HasBoss) {
            if (BossType == BOSSTYPE.BULL) {
                BossMgr.Instance.CreateBullBoss(BossHeath);
            }
            else if (BossType == BOSSTYPE.TWEEN) {
                BossMgr.Instance.CreateTweenBoss();
            }
            else {
                BossMgr.Instance.CreateBossAt(bossPos.position, BossType, FireType, FireCD, FireCount, 1f, HideBossHealth, BossHeath);
                // Level 10001 adds two moving bosses, each with fire count 0 and health 3, on top
                // of the main one.
                if (LevelMgr.Instance.GetCurLevel() == 10001) {
                    BossMgr.Instance.CreateBossAt(bossPos.position, BOSSTYPE.MOVING, FireType, FireCD, 0, 0.6f, false, 3);
                    BossMgr.Instance.CreateBossAt(bossPos.position, BOSSTYPE.MOVING, FireType, FireCD, 0, 0.6f, false, 3);
                }
            }
        }

        if (CheckContains(MISSIONTYPE.BOSSKILLER) || NeedTiming) NeedEndless = true;
        else NeedEndless = false;
        
        // 处理特殊跑道任务
        if (CheckContains(MISSIONTYPE.RINGRUNMISSION)) {
            IsRingRunMission = true;
            // GameStateController.ChangeToRun reads IsRingRunMission to pick RINGRUN over RUN.
            gameObject.AddComponent<RingRunPathChanger>();
        }
        else IsRingRunMission = false;

        // 金木水火土的配置信息
        IsGoldStage = false;

        // 配置信息
        NowGold = 0;
        // Static fields keep their values from one scene load to the next, so each level resets
        // them here.
        Star = 1;
        passedTime = 0;
        // The rush-ball counts set here are replaced a few lines below with the inspector values.
        MinNumRushBalls = 10;
        MaxNumRushBalls = 30;
        FirstMinNumRushBalls = 10;
        FirstMaxNumRushBalls = 30;
        BackToNomalTime = BackToNomalTimeConfig;
        RushSpeed = RushSpeedConfig;
        SlowSpeed = SlowSpeedConfig;
        BallSpeed = 1f;

        // 全局定义该任务是否包含boss的消除
        isBossLevel = CheckContains(MISSIONTYPE.BOSSKILLER);

        // 岔路
        DoublePath = IsDoublePath;

        // 桃脱逃的配置信息
        MinNumRushBalls = MinRushBalls;
        FirstMinNumRushBalls = FirstMinRushBalls;
        MaxNumRushBalls = MaxRushBalls;
        FirstMaxNumRushBalls = FirstMaxRushBalls;
        FirstRushed = false;
        BallSpeed = BallSpeedConfig;

        //技能
        UnlockSkillId = (int)UnlockSkill;

        // 星级条件
        ProgStarShower.scores = StarConditionScores;
    }

    // 是否因为 EnterRunZoneInGame 转 EnterRun的
    public static bool IsBossLevel() {
        return isBossLevel;
    }

    // 更新配置
    private void CheckUpdate() {
        // 打包配置
        string url = Application.persistentDataPath + "/stage-configs/stage-config-" + LevelMgr.Instance.GetCurLevel() + ".xml";
        if (File.Exists(url)) {
            StageConfig config = XmlUtil.LoadStageConfig("stage-configs/stage-config-" + LevelMgr.Instance.GetCurLevel());
            // Copies only the first three star scores, matching the three star levels that
            // ConditionStar checks.
            for (int i = 0; i < 3; i++) StarConditionScores[i] = config.StarConditionScores[i];
            LimitTimeConfig = config.TimeLimit;
            ScoreDist = config.ScoreDist;
        }
    }

    // 开始游戏
    private void Start() {
        // Every listener added here is removed in OnDestroy; they must stay matched so that a
        // destroyed config receives no events.
        Messenger.AddListener("BossDead", OnBossDead);
        Messenger<int>.AddListener("OnComboed", OnComboed);
        Messenger.AddListener("BallOver", OnBallOver);
        Messenger.AddListener("SpecialClear", OnSpecialClear);
        Messenger<SpecialState>.AddListener("buffClear", OnBuffClear);
        Messenger<BIRDKIND>.AddListener("normalClear", OnNormalClear);
        Messenger.AddListener("ConditionStar", ConditionStar);
        Messenger.AddListener("ScoreAdded", OnScoreAdded);
        Messenger.AddListener("TimeOver", OnTimeOver);
        Messenger.AddListener("CalcEnd", ClearAndWin);
        Messenger.AddListener("GoldCollected", OnGoldCollected);
        Messenger<bool>.AddListener("UploadLevelLog", UploadLevelLog);

        // 统计每次消的数量
        comboDic.Clear();
        specialCount = 0;

        // 重置技能机会
        if (UnlockSkillId == 0) FreeTimes = 0;

        // 金木水火土的配置信息,其余关卡为 null
        GoldStage curStage = ResourcesMgr.Instance.GetGoldStage(LevelMgr.Instance.GetCurLevel());
        if (curStage != null) {
            IsGoldStage = true;

            // Gold left is the stage total minus what the player already holds; for example 20 −
            // 14 = 6, and at 0 or below the level is not treated as a gold stage.
            if (Player.Instance.GetPlayerStage(LevelMgr.Instance.GetCurLevel()) != null) leftGold = curStage.Gold - Player.Instance.GetPlayerStage(LevelMgr.Instance.GetCurLevel()).Gold;
            else leftGold = curStage.Gold;

            if (leftGold <= 0) IsGoldStage = false;
        }

        // 刷新任务状态
        RefreshMissionText();

        // 更新mission进度显示，屏蔽
        InGameUI.Instance.SetMissionNum(0);

        // 游戏内的计时器每0.2s更新显示
        if (NeedTiming) Invoke("SetTimer", 0.2f);

        // 显示任务
        if (LevelMgr.Instance.GetCurLevel() > 0) Invoke("ShowMission", 0.2f);
        else if (LevelMgr.Instance.IsEndlessLevel()) Invoke("ShowLevelName", 0.2f);
    }

    // 上传数据
    private void UploadLevelLog(bool _isQuit) {
        Map<object, object> dic = new Map<object, object>();
        // The ContainsKey guards keep each statistic to one entry when MIssions lists a type more
        // than once.
        foreach (MISSIONTYPE mission in MIssions) {
            if (mission == MISSIONTYPE.SPECIALCLEAR) {
                if (!dic.ContainsKey(LogStageEnum.UFONUM)) dic.Put(LogStageEnum.UFONUM, specialCount);
            }
            if (mission == MISSIONTYPE.BUFFCLEAR) {
                if (buffDic.ContainsKey(buffClearDist)) {
                    if (buffClearDist == SpecialState.EAT) {
                        if (!dic.ContainsKey(LogStageEnum.PROTECTBALLNUM)) dic.Put(LogStageEnum.PROTECTBALLNUM, buffDic[buffClearDist]);
                    }
                    else if (buffClearDist == SpecialState.SHEILD) {
                        if (!dic.ContainsKey(LogStageEnum.ICEBALLNUM)) dic.Put(LogStageEnum.ICEBALLNUM, buffDic[buffClearDist]);
                    }
                    else if (buffClearDist == SpecialState.ROLL) {
                        if (!dic.ContainsKey(LogStageEnum.DIZZINESSBALLNUM)) dic.Put(LogStageEnum.DIZZINESSBALLNUM, buffDic[buffClearDist]);
                    }
                }
            }
            if (mission == MISSIONTYPE.NORMALCLEAR) {
                if (normalDic.ContainsKey(normalKindDist)) {
                    if (!dic.ContainsKey(LogStageEnum.BALLNUM)) dic.Put(LogStageEnum.BALLNUM, normalDic[normalKindDist]);
                }
            }
            if (mission == MISSIONTYPE.BOSSKILLER) {
                // Elapsed run time, truncated to whole seconds.
                if (!dic.ContainsKey(LogStageEnum.USETIME)) dic.Put(LogStageEnum.USETIME, (int)GameStateController.Instance.PassedTime);
            }
        }

        // Star is the static set by ConditionStar, and _isQuit comes from whoever broadcasts
        // "UploadLevelLog".
        LogFactory.LogStageEnd(LevelMgr.Instance.GetCurLevel(), Star, ScoreMgr.Instance.GetScore(), _isQuit, dic);
    }

    private void ShowLevelName() {
        Messenger<string>.Broadcast("SpecialReminder", TheLevelName);
    }

    // 显示任务
    private void ShowMission() {
        // 关卡开始显示要求
        Stage stage = ResourcesMgr.Instance.GetStage(LevelMgr.Instance.CurChapter, LevelMgr.Instance.GetCurLevel());

        string[] strs = stage.Description.Split(new char[] {'|'});
        string mDecription = string.Empty;
        if (strs.Length > 1) {
            for (int i = 0; i < strs.Length - 1; i = i + 2) {
                mDecription = strs[i] + "\n\n" + strs[i + 1];
            }
        }
        else {
            // A description with no '|' is used as it is.
            mDecription = stage.Description;
        }

        // The panel gets the sprite list from the last RefreshMissionText and the description
        // text.
        Messenger<List<string>, string>.Broadcast("MissionSetUp", sprList, mDecription);
    }

    // 刷新任务状态
    private void RefreshMissionText() {
        // Both lists are rebuilt from scratch on each call, so the order of the checks below sets
        // the display order.
        sprList.Clear();
        textList.Clear();
        string tmp = string.Empty;

        // 要求总分
        if (CheckContains(MISSIONTYPE.SCOREGET)) {
            // If reading the score throws, the plain target is shown with no "+".
            try {
                sprList.Add("ScoreSpr");

                tmp = ScoreDist.ToString();
                // "+" marks a goal that has been reached; a score of 3200 against 3000 shows
                // "3000+".
                if (ScoreMgr.Instance.GetScore() >= ScoreDist) tmp += "+";
                textList.Add(tmp);
            }
            catch (System.Exception e) {
                textList.Add(ScoreDist.ToString());
            }
        }

        // 要求连击次数
        if (CheckContains(MISSIONTYPE.COMBO)) {
            if (comboDic.ContainsKey(ComboDist)) {
                // Shows progress as count over needed, for example one combo of length 2 against 3
                // shows "1/3".
                tmp = comboDic[ComboDist] + "/" + ComboCountDist;
                if (comboDic[ComboDist] >= ComboCountDist) tmp += "+";
                textList.Add(tmp);
            }
            else {
                textList.Add("0/" + ComboCountDist);
            }

            // The sprite name uses the combo length minus one, so ComboDist 2 picks "BaoShi1".
            sprList.Add("BaoShi" + (ComboDist - 1).ToString());
        }

        // 要求消除某个种类
        if (CheckContains(MISSIONTYPE.NORMALCLEAR)) {
            if (normalDic.ContainsKey(normalKindDist)) {
                tmp = normalDic[normalKindDist] + "/" + NormalCountDist;
                if (normalDic[normalKindDist] >= NormalCountDist) tmp += "+";
                textList.Add(tmp);
            }
            else {
                textList.Add("0/" + NormalCountDist);
            }

            // The sprite name is "b" followed by the kind's enum number.
            sprList.Add("b" + (int)normalKindDist);
        }

        // 要求消除某个buff鸟
        if (CheckContains(MISSIONTYPE.BUFFCLEAR)) {
            if (buffDic.ContainsKey(buffClearDist)) {
                tmp = buffDic[buffClearDist] + "/" + BuffCountDist;
                if (buffDic[buffClearDist] >= BuffCountDist) tmp += "+";
                textList.Add(tmp);
            }
            else {
                textList.Add("0/" + BuffCountDist);
            }

            // The sprite name is the buff state's enum name.
            sprList.Add(buffClearDist.ToString());
        }

        // 要求消除一定数量的飞碟
        if (CheckContains(MISSIONTYPE.SPECIALCLEAR)) {
            sprList.Add("FeiDie");

            tmp = specialCount + "/" + SpecialCountDist;
            if (specialCount >= SpecialCountDist) tmp += "+";
            textList.Add(tmp);
        }

        // 要求击败boss
        if (CheckContains(MISSIONTYPE.BOSSKILLER)) {
            sprList.Add("Boss");
            textList.Add("击杀");
        }

        // 金木水火土
        if (IsGoldStage) {
            sprList.Add("gold");
            // Shows the gold gained this run over the gold still available.
            textList.Add(nowGold + "/" + leftGold);
        }

        // Counts the sprite entries; every mission block above adds exactly one.
        missionNum = sprList.Count;

        if (missionNum > 0) {
            InGameUI.Instance.SetMissionNum(missionNum);
            InGameUI.Instance.ShowMissions(sprList, textList);
        }
        else {
            InGameUI.Instance.SetMissionNum(0);
        }
    }

    // 设置时间
    private void SetTimer() {
        // SetMaxTime applies the skill and buff multipliers and refills the remaining time.
        GameStateController.Instance.SetMaxTime(LimitTimeConfig);
        GameStateController.Instance.SetTimeDeltaBase(TimeDeltaConfig);
    }

    // 刷新金木水火土数量
    private void OnGoldCollected() {
        nowGold += 2;
        NowGold = nowGold;
        // Clamps the shown count so it never goes past what is available.
        if (NowGold >= leftGold) nowGold = leftGold;
        RefreshMissionText();
    }

    private void OnDestroy() {
        // 移除监听
        Messenger.RemoveListener("BossDead", OnBossDead);
        Messenger<int>.RemoveListener("OnComboed", OnComboed);
        Messenger.RemoveListener("BallOver", OnBallOver);
        Messenger.RemoveListener("SpecialClear", OnSpecialClear);
        Messenger.RemoveListener("ConditionStar", ConditionStar);
        Messenger.RemoveListener("ScoreAdded", OnScoreAdded);
        Messenger.RemoveListener("TimeOver", OnTimeOver);
        Messenger.RemoveListener("CalcEnd", ClearAndWin);
        Messenger<SpecialState>.RemoveListener("buffClear", OnBuffClear);
        Messenger<BIRDKIND>.RemoveListener("normalClear", OnNormalClear);
        Messenger.RemoveListener("GoldCollected", OnGoldCollected);
        Messenger<bool>.RemoveListener("UploadLevelLog", UploadLevelLog);
    }

    // 当分数增加后
    private void OnScoreAdded() {
        if (CheckContains(MISSIONTYPE.SCOREGET)) RefreshMissionText();
        if (CheckContains(MISSIONTYPE.SCOREGET) && ScoreMgr.Instance.GetScore() > ScoreDist && NeedTiming) {}
    }

    // 当combo之后
    private void OnComboed(int comboTimes) {
        // Keeps a count for every combo length, whether or not it is the mission's target.
        if (comboDic.ContainsKey(comboTimes)) comboDic[comboTimes]++;
        else comboDic.Add(comboTimes, 1);

        // Redraws only for the mission's own combo length.
        if (CheckContains(MISSIONTYPE.COMBO) && comboTimes == ComboDist) RefreshMissionText();
    }

    // 当boss死亡时
    private void OnBossDead() {
        // Wins only after the last boss is gone, so several bosses need several deaths.
        if (CheckContains(MISSIONTYPE.BOSSKILLER)) {
            // 除了Boss已经没东西了
            if (!BossMgr.HasBoss) OnWin();
        }
    }

    // 当时间到
    private void OnTimeOver() {
        // Passes false, so the ball-clear rule is skipped; on a loss the bonus "4" shows, the list
        // freezes and the loss is reported 1.8 s later.
        if (CheckIfWin(false)) OnWin();
        else {
            Messenger<string>.Broadcast("ShowTimeBonus", "4");
            MonsterListMgr.Instance.OnFrozenByTutorial();
            Invoke("MonsterListGameLost", 1.8f);
        }
    }

    // 怪物列表宣布游戏结束
    private void MonsterListGameLost() {
        MonsterListMgr.Instance.OnGameLost(true);
    }

    // 当小球怪物全部通关
    private void OnBallOver() {
        // Cancelling first makes repeated "BallOver" events restart the delay, so only one check
        // runs; COMBO levels wait 2.5 s instead of 0.5 s.
        if (CheckContains(MISSIONTYPE.COMBO)) {
            CancelInvoke("BallOverCheck");
            Invoke("BallOverCheck", 2.5f);
        }
        else {
            CancelInvoke("BallOverCheck");
            Invoke("BallOverCheck", 0.5f);
        }
    }

    // 球球通关condition check
    private void BallOverCheck() {
        if (CheckIfWin(false)) OnWin();
        else MonsterListMgr.Instance.OnGameLost(false);
    }

    private void OnWin() {
        // Stops a second win, for example a boss death and a time-out in the same run.
        if (GameStateController.Instance.GetGameState() == GameState.END) return;
        
        // END stops the countdown and the clear counters.
        GameStateController.Instance.ChangeToState(GameState.END);
        
        MonsterListMgr.Instance.OnFrozenByTutorial();
        // passedTime records the elapsed seconds of the run. Under one second
        // remaining shows bonus "4"; otherwise it shows "2".
        if (GameStateController.Instance.GetLeftTime() < 1f) {
            passedTime = 0;
            Messenger<string>.Broadcast("ShowTimeBonus", "4");
        }
        else {
            passedTime = (int)GameStateController.Instance.PassedTime;
            Messenger<string>.Broadcast("ShowTimeBonus", "2");
        }

        // 显示时间奖励
        Invoke("WaitForShow", 2f);
    }

    // 等待显示完结
    private void WaitForShow() {
        // Timed levels convert the remaining time to score first, and its "CalcEnd" brings
        // ClearAndWin; untimed levels go straight to WinEnd.
        if (NeedTiming) GameStateController.Instance.CalcTime();
        else WinEnd();
    }

    // 判胜利
    private void WinEnd() {
        // With more than two monsters left, they are cleared before the score screen; otherwise
        // the score shows at once.
        if (MonsterListMgr.Instance.GetMyList().Count > 2) ClearAndWin();
        else MonsterListMgr.Instance.ShowEndScore();
    }

    // 清空怪物列表里的怪物
    private void ClearAndWin() {
        GameStateController.Instance.ChangeToState(GameState.END);
        MonsterListMgr.Instance.ClearBack(100);
        // Polls every 0.1 s until the monster list is empty, then shows the final score once.
        InvokeRepeating("CheckFinish", 0.1f, 0.1f);
    }

    // 检查怪物列表是否清空，清空将分数结算出来
    private void CheckFinish() {
        if (MonsterListMgr.Instance.GetMyList().Count < 1) {
            CancelInvoke("CheckFinish");
            MonsterListMgr.Instance.ShowEndScore();
        }
    }

    // 检查星级条件
    private void ConditionStar() {
        // Thresholds rise, so the last one met wins: 60000 against {0, 50000, 100000} gives Star
        // 2; a score below the first threshold leaves Star as it was.
        for (int i = 0; i < 3; i++)
            if (ScoreMgr.Instance.GetScore() >= StarConditionScores[i]) Star = i + 1;
    }

    // 消除特殊鸟(飞碟)
    private void OnSpecialClear() {
        if (!CheckContains(MISSIONTYPE.SPECIALCLEAR)) return;
        
        // Clears after END do not count toward the mission.
        if (GameStateController.Instance.GetGameState() != GameState.END) {
            specialCount++;
            RefreshMissionText();
        }
    }

    // 消除某种buff鸟
    private void OnBuffClear(SpecialState _buff) {
        if (!CheckContains(MISSIONTYPE.BUFFCLEAR)) return;
        
        if (GameStateController.Instance.GetGameState() == GameState.END) return;
        // Counts every buff state met, not only buffClearDist.
        if (buffDic.ContainsKey(_buff)) buffDic[_buff]++;
        else buffDic.Add(_buff, 1);
        RefreshMissionText();
    }

    // 消除主题kind
    private void OnNormalClear(BIRDKIND _kind) {
        if (!CheckContains(MISSIONTYPE.NORMALCLEAR))
            return;
        if (GameStateController.Instance.GetGameState() == GameState.END) return;
        // Counts every kind, not only normalKindDist.
        if (normalDic.ContainsKey(_kind)) normalDic[_kind]++;
        else normalDic.Add(_kind, 1);
        RefreshMissionText();
    }

    /// <summary>
    /// Returns true only if every mission in MIssions is met; an empty list returns true.
    /// </summary>
    private bool CheckIfWin(bool _checkBallClear = true) {
        bool allMet = true;
        foreach (MISSIONTYPE mType in MIssions) {
            if (mType == MISSIONTYPE.COMBO) {
                if (!comboDic.ContainsKey(ComboDist) || comboDic[ComboDist] < ComboCountDist) allMet = false;
            }
            if (mType == MISSIONTYPE.SPECIALCLEAR && specialCount < SpecialCountDist) allMet = false;
            // Inside the loop, with NeedEndless false and _checkBallClear true, the result is
            // false as soon as any mission exists.
            if (!NeedEndless) if (_checkBallClear) allMet = false;
            if (mType == MISSIONTYPE.SCOREGET && ScoreMgr.Instance.GetScore() < ScoreDist) allMet = false;
            if (mType == MISSIONTYPE.BUFFCLEAR) {
                if (!buffDic.ContainsKey(buffClearDist) || buffDic[buffClearDist] < BuffCountDist) allMet = false;
            }
            if (mType == MISSIONTYPE.NORMALCLEAR) {
                if (!normalDic.ContainsKey(normalKindDist) || normalDic[normalKindDist] < NormalCountDist) allMet = false;
            }
            // A boss-kill mission is met only when BossMgr reports no boss left.
            if (mType == MISSIONTYPE.BOSSKILLER && BossMgr.HasBoss) allMet = false;
        }
        return allMet;
    }

    /// <summary>
    /// Linear scan of MIssions; true if the type appears at least once.
    /// </summary>
    private bool CheckContains(MISSIONTYPE mtype) {
        bool found = false;
        foreach (MISSIONTYPE type in MIssions) {
            if (type == mtype) found = true;
        }
        return found;
    }

    /// <summary>
    /// Uses the ball-clear rule, so it can report a win only on timed or boss-kill levels.
    /// </summary>
    private void CheckMissions() {
        if (CheckIfWin(true)) OnWin();
    }
}
