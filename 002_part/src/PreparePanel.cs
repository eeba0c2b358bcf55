/*
 * Shows the pre-stage panel for the current chapter. Start loads the chapter's thumbnail atlas.
 * OpenPreparedPanel moves this panel to the origin and the main UI panel away, swaps camera
 * depths, and raises the background widget. It also lists the stage's victory conditions, sets up
 * skill info and blocks finger gestures. Close undoes each of these and restores the background
 * depth saved at opening, so it expects OpenPreparedPanel to have run first. Play spends a life
 * and loads the stage through LevelMgr.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreparePanel : MonoBehaviour {
    public UILabel levelLabel;
    public UISprite map;
    private int level;
    /// <summary>
    /// Position used to hide this panel, and also where the UI panel is moved while this panel
    /// shows.
    /// </summary>
    private Vector3 orgPosition = new Vector3(0, 1000, 0);
    public GameObject background;
    private int depth;
    private Camera foregroundCamera;
    private Camera backgroundCamera;
    private GameObject uiPanel;
    public FingerGestures gestures;
    public ShieldButton shieldButton;
    public GameObject task1;
    public GameObject task2;
    public GameObject task3;
    private UIAtlas atlas;
    private void Start() {
        // Cameras and panels are found by name here, so OpenPreparedPanel must not run before
        // Start.
        foregroundCamera = GameObject.Find("ForegroundCamera").GetComponent<Camera>();
        backgroundCamera = GameObject.Find("BackgroundCamera").GetComponent<Camera>();
        uiPanel = GameObject.Find("UIPanel");
        Debugger.Log("MapThumbnail/Chapter" + Player.Instance.CurChapter + "Thumbnail-Atlas");
        map.atlas = Resources.Load("MapThumbnail/Chapter" + Player.Instance.CurChapter + "Thumbnail-Atlas", typeof(UIAtlas)) as UIAtlas;
        UIWidget widget = GameObject.Find("TaskBottom").GetComponent<UIWidget>();
        widget.width = Screen.width;
    }

    private void Update() {
    }
    public void SetUp(int level, int stars) {
        OpenPreparedPanel(level);
    }

    /// <summary>
    /// 打开preparedPanel
    /// </summary>
    public void OpenPreparedPanel(int stageId) {
        int chapterId = Player.Instance.CurChapter;
        Stage stage = ResourcesMgr.Instance.GetStage(chapterId, stageId);
        // The sprite name follows "chapter{chapter}-{stage}"; chapter 2, stage 5 gives
        // "chapter2-5" in the atlas loaded in Start.
        map.spriteName = "chapter" + chapterId + "-" + stageId;
        //设置前景相机和后景相机的优先级，使准备界面能够显示在最前面
        foregroundCamera.depth = 0;
        backgroundCamera.depth = 1;
        transform.localPosition = Vector3.zero;
        uiPanel.transform.localPosition = orgPosition;
        level = stageId;
        levelLabel.text = "Level  " + stageId;
        //改变背景UIWidget的优先级，使准备界面能够显示在最前面
        depth = background.GetComponent<UIWidget>().depth;
        background.GetComponent<UIWidget>().depth = 50;
        ShowConditionVictory(stage);
        SkillInfoMgr.Instance.SetUp(chapterId, stageId);
        FingerGesturesDisable();
        shieldButton.OpenShieldButton();
    }

    private void ShowConditionVictory(Stage stage) {
        List<VictoryCondition> vcList = stage.GetVictoryConditionList();
        // One to three conditions fill the task slots in order; any other count leaves the slots
        // as they were.
        switch (vcList.Count) {
            case 1:
                task1.SetActive(true);
                task1.GetComponentInChildren<UILabel>().text = vcList[0].Description;
                task2.SetActive(false);
                task3.SetActive(false);
                break;
            case 2:
                task1.SetActive(true);
                task1.GetComponentInChildren<UILabel>().text = vcList[0].Description;
                task2.SetActive(true);
                task2.GetComponentInChildren<UILabel>().text = vcList[1].Description;
                task3.SetActive(false);
                break;
            case 3:
                task1.SetActive(true);
                task1.GetComponentInChildren<UILabel>().text = vcList[0].Description;
                task2.SetActive(true);
                task2.GetComponentInChildren<UILabel>().text = vcList[1].Description;
                task3.SetActive(true);
                task3.GetComponentInChildren<UILabel>().text = vcList[2].Description;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 启用fg
    /// </summary>
    private void FingerGesturesEnable() {
        if (gestures != null) {
            gestures.enabled = true;
        }
    }
    /// <summary>
    /// 禁用fg
    /// </summary>
    private void FingerGesturesDisable() {
        if (gestures != null) {
            gestures.enabled = false;
        }
    }
    /// <summary>
    /// 点击开始按钮
    /// </summary>
    public void Play() {
        // Starting costs one life before loading; from the cap, the regeneration clock starts now. The
        // stage number doubles as the scene name, so scene "5" is stage 5.
        if (Player.Instance.Live >= Constants.maxLiveAmount) Player.Instance.LiveUpdateTime = System.DateTime.Now;
        Player.Instance.AddLive(-1);
        LevelMgr.Instance.LoadLevelByLoading("" + level);
    }
    /// <summary>
    /// 关闭preparedpanel，并且设置camera的优先级
    /// </summary>
    public void Close() {
        // Each step mirrors one in OpenPreparedPanel, putting positions, depths, gestures and the
        // shield button back.
        transform.localPosition = orgPosition;
        uiPanel.transform.localPosition = Vector3.zero;
        background.GetComponent<UIWidget>().depth = depth;
        foregroundCamera.depth = 1;
        backgroundCamera.depth = 0;
        FingerGesturesEnable();
        shieldButton.CloseShieldButton();
    }
}
