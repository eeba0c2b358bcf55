/*
 * Plays the boss leaving its talk panel. The boss sprite starts at the talk panel boss's position,
 * shrinks while following the "BossMovePath" iTween path to a point under BossTopPosition, and the
 * chapter is recorded in the player's saved boss-move list. Move(chapterId, delay) stores the
 * chapter and schedules the parameterless Move. On arrival ITweenComplete stamps the time and sets
 * IsMoveMap, and if callbacks were added through AddOnFinished, it runs them 1.6 s later and
 * deactivates the object. Start caches the scene objects it needs, and Move calls it first if it
 * has not run yet.
 */
using System;
using AssemblyCSharp;
using System.Collections.Generic;
using UnityEngine;

public class BossMovePath : MonoBehaviour {
    iTweenPath path;
    /// <summary>
    /// 计算动画的增量时间
    /// </summary>
    float timeDelta;
    DateTime startDateTime;
    int chapterId;
    TweenPosition tweenPosition;
    LevelChooseController levelChooseController;
    private GameObject talkPanelBossObj;
    private GameObject bossObj;
    private bool isCallFinished = false;
    private bool isInited = false;//是否已经初始化
    private int distance;
    private float initPosY;
    // Use this for initialization
    void Start() {
        if (!isInited)
        {
            tweenPosition = gameObject.GetComponent<TweenPosition>();
            GameObject controller = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController");
            talkPanelBossObj = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/BossPanel").transform.Find("BossTalkPanel/Boss").gameObject;
            levelChooseController = controller.GetComponent<LevelChooseController>();
            bossObj = transform.Find("BossSprite").gameObject;
            isInited = true;
        }
    }

    // Update is called once per frame
    void Update() {
    }
    /// <summary>
    /// boss移动到是上面，老板出动的效果
    /// </summary>
    void PassAnim()
    {
        int lastLevelStar = Player.Instance.GetPlayerBossStage(Player.Instance.LastLevel).Star;
        levelChooseController.PassAnim(Player.Instance.LastLevel, lastLevelStar, true);
    }
    /// <summary>
    /// 开始移动
    /// </summary>
    public void Move()
    {
        if (!isInited) {
            Start();
        }
        gameObject.SetActive(true);

        GameObject controller = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController");
        timeDelta = initTimeDelta;
        startDateTime = DateTime.Now;

        Transform buttonTransform = controller.transform.Find("Buttons");
        // Move hides the "Boss" child under Buttons/Chapter{chapterId}, so chapterId must be set
        // before Move runs.
        Transform chapterTransform = buttonTransform.Find("Chapter" + chapterId);
        Transform bossTransform = chapterTransform.Find("Boss");

        bossTransform.gameObject.SetActive(false);
        //因为path根据opengl的坐标系定义的坐标点，所以转换操作
        Vector3 downPos = talkPanelBossObj.transform.position;
        Vector3 newDownPos = PositionConvert.DefaultNguiPosConvertTk2dPos(downPos);
        bossObj.transform.position = talkPanelBossObj.transform.position;
        initPosY = newDownPos.y;

        Vector3[] pathPoints = iTweenPath.GetPath("BossMovePath");
        // The stored path keeps its middle points; only its ends are replaced, and the start
        // becomes the boss's current position.
        pathPoints[0] = bossObj.transform.position;


        float x = PositionConvert.DefaultTk2dPosConvertNguiPos(downPos).x;
        Vector3 topPos = GameObject.Find("/UIRoot/Camera/Panel/TopAnchor/BossTopPosition").transform.position;
        Vector3 newTopPos = PositionConvert.DefaultNguiPosConvertTk2dPos(topPos);
        float y = newTopPos.y;
        // Vertical gap, truncated to int, between the chapter's boss button and the top target
        // converted to tk2d coordinates; it is read back through GetDistance.
        distance = Mathf.Abs((int)(bossTransform.position.y - y));
        // The end point takes x from the down position converted to NGUI coordinates, but y from
        // the unconverted top position.
        pathPoints[pathPoints.Length - 1] = new Vector3(x, topPos.y, 0);

        // Scale goes from 1 to 1.2 in 0.15 s, then from 1.2 to 0.47 in 1 s, so it finishes before
        // the 1.5 s move ends.
        TweenUtil.AddTweenScale(bossObj, Vector3.one, new Vector3(1.2f, 1.2f, 1.2f), 0.15f, delegate() {
            TweenUtil.AddTweenScale(bossObj, new Vector3(1.2f, 1.2f, 1.2f), new Vector3(0.47f, 0.47f, 0.47f), 1, delegate() {
            });
        });
        iTween.MoveTo(bossObj, iTween.Hash("path", pathPoints, "easetype", "linear", "time", 1.5f, "oncomplete", "ITweenComplete", "oncompletetarget", gameObject));
        // Each chapter is added and saved only once.
        if (!Player.Instance.GetBossMoveIdList().Contains(chapterId))
        {
            Player.Instance.GetBossMoveIdList().Add(chapterId);
            Player.Instance.GetPlayerDao().SaveData(Player.Instance);
        }
    }

    private bool isMoveMap = false;

    public bool IsMoveMap
    {
        get { return isMoveMap; }
    }

    private DateTime startTime;
    /// <summary>
    /// With no callbacks registered, the object stays active after arrival.
    /// </summary>
    void ITweenComplete()
    {
        if (onFinishList.Count > 0)
        {
            Invoke("InvokeOnFinish", 1.6f);//因为开始Boss发出后要停留1秒，然后回来又需要1s，所以1.6秒后执行回调
        }
        startTime = DateTime.Now;
        isMoveMap = true;
    }
    public delegate void OnFinished();

    static EventDelegate.Callback eh;
    List<OnFinished> onFinishList = new List<OnFinished>();
    float initTimeDelta = 2f;
    void InvokeOnFinish()
    {
        foreach (OnFinished onFinished in onFinishList)
        {
            onFinished();
        }
        gameObject.SetActive(false);
    }

    public void Move(int chapterId, float timeDelta)
    {
        this.chapterId = chapterId;
        // Unity's Invoke calls the parameterless Move by name after timeDelta seconds.
        Invoke("Move", timeDelta);
    }

    public void AddOnFinished(OnFinished onFinished)
    {
        onFinishList.Add(onFinished);
    }

    public Vector3 GetBossPosition()
    {
        return bossObj.transform.position;
    }

    public DateTime GetMoveStartTime()
    {
        return startTime;
    }

    public int GetDistance()
    {
        return distance;
    }
}
