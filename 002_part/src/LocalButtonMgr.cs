/*
 * Manages buttons on the main scene. Start caches the role-shop button, the gift dialog, the head
 * sprite and the weekly task button, and gives both button sprites the current cannon's image. It
 * then subscribes to the heartbeat, show/hide task and head-sprite messages, and OnDestroy
 * unsubscribes all four. The public Open methods only forward to BuyGiftDialog or to the
 * StarsBonusMgr under CenterAnchor/Shop.
 */
using UnityEngine;

/// <summary>
/// 界面本地按钮管理
/// </summary>
public class LocalButtonMgr : MonoBehaviour
{
    //礼包
    private BuyGiftDialog buyGiftDialog;

    //每日礼包按钮对象
    private GameObject luckyButtonObj;

    //星级奖励按钮对象
    private GameObject starButtonObj;

    //地图机器商场按钮对象
    private GameObject roleShopButtonObj;

    //角色头像按钮对象
    private GameObject headSpriteObj;

    //邮件按钮对象
    private GameObject messageButtonObj;

    //任务按钮对象
    private GameObject taskButtonObj;
    // Use this for initialization
    void Start()
    {
        roleShopButtonObj = transform.Find("BRAnchor/RoleShopButton").gameObject;
        buyGiftDialog = transform.Find("CenterAnchor/Shop/BuyGiftDialog").GetComponent<BuyGiftDialog>();
        // Found by absolute scene path, unlike the other objects, which are looked up under this
        // transform.
        headSpriteObj = GameObject.Find("UIRoot/LevelChooseMap/LevelChooseController/Buttons/UI/HeadSprite/headSprite");
        taskButtonObj = this.transform.Find("TLAnchor/WeekTasks").gameObject;
        UISprite sprite = roleShopButtonObj.GetComponentInChildren<UISprite>();
        // The sprite name is built from the cannon id: id 3 gives "btn_cannon_3".
        sprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
        UISprite sp = headSpriteObj.GetComponentInChildren<UISprite>();
        sp.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
        Messenger<int>.AddListener("OnHeartBeatSuccess", OnHeartBeatSuccess);
        Messenger.AddListener("ShowTaskButton", ShowTaskButton);
        Messenger.AddListener("HideTaskButton", HideTaskButton);
        Messenger.AddListener("RefreshHeadSprite", RefreshHeadSprite);
    }

    void OnDestroy()
    {
        // Only the heartbeat removal is wrapped, so an exception there is swallowed and the three
        // removals below still run.
        try
        {
            Messenger<int>.RemoveListener("OnHeartBeatSuccess", OnHeartBeatSuccess);
        }
        catch { }
        Messenger.RemoveListener("ShowTaskButton", ShowTaskButton);
        Messenger.RemoveListener("HideTaskButton", HideTaskButton);
        Messenger.RemoveListener("RefreshHeadSprite", RefreshHeadSprite);
    }

    /// <summary>
    /// A positive mail count shows the message button; zero or a negative count hides it.
    /// </summary>
    void OnHeartBeatSuccess(int mailAmount)
    {
        if (mailAmount > 0)
        {
            messageButtonObj.SetActive(true);
        }
        else
        {
            messageButtonObj.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// 点击稳住迷雾礼包
    /// </summary>
    public void OpenMist()
    {
        OpenGiftDilog(3);
    }

    /// <summary>
    /// 点击满溢大礼包
    /// </summary>
    public void OpenOverFlowGiftDialog()
    {
        OpenGiftDilog(2);
    }

    /// <summary>
    /// 打开角色大礼包. type=1角色礼包，2满溢大礼包，3稳住迷雾礼包
    /// </summary>
    private void OpenGiftDilog(int type)
    {

        buyGiftDialog.Open(type);
    }

    /// <summary>
    /// 打开星级奖励对话框
    /// </summary>
    public void OpenStarRewardDialog()
    {
        // The star dialog is looked up by path on each call rather than cached.
        transform.Find("CenterAnchor/Shop/StarGiftDialog").GetComponent<StarsBonusMgr>().Open();
    }

    public void ShowTaskButton()
    {
        taskButtonObj.gameObject.SetActive(true);
    }
    public void HideTaskButton()
    {
        taskButtonObj.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only the role-shop button is updated here, not the head sprite set in Start.
    /// </summary>
    public void RefreshHeadSprite()
    {
        UISprite sprite = roleShopButtonObj.GetComponentInChildren<UISprite>();
        sprite.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
    }
}
