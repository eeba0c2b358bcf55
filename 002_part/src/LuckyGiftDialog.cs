/*
 * Dialog for the daily lucky bundle. Awake caches the body and close button into BaseDialog's Body
 * and CloseButton and subscribes CloseAndHideButton to "LuckyGiftDialogClose". Open registers the
 * dialog, opens it and shows the three item images of ItemGift 33. Buy charges goods 63 at most
 * once per calendar day, going by LuckyTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 幸运礼包购买对话框
/// </summary>
public class LuckyGiftDialog : BaseDialog
{

    public UISprite itemSprite1;
    public UISprite itemSprite2;
    public UISprite itemSprite3;
    private List<Item> itemList = new List<Item>();

    private GameObject bodyObj;
    private GameObject closeButtonObj;

    private bool isInit = false;

    void Awake()
    {
        if (!isInit)
        {
            bodyObj = transform.Find("Body").gameObject;
            closeButtonObj = transform.Find("Close").gameObject;
            Messenger.AddListener("LuckyGiftDialogClose", CloseAndHideButton);
            isInit = true;
            Body = bodyObj;
            CloseButton = closeButtonObj;
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("LuckyGiftDialogClose", CloseAndHideButton);
    }

    void Update()
    {
    }

    /// <summary>
    /// 购买礼包
    /// </summary>
    public void Buy()
    {
        DateTime nowTime = DateTime.Now;
        // Only the day of the year is compared; the year is not.
        if (nowTime.DayOfYear != Player.Instance.LuckyTime.DayOfYear)
        {
            Goods goods = ResourcesMgr.Instance.GetGoods(63);

            PlatformPay.INSTANCE.Pay(goods);
            // LuckyTime is set as soon as Pay returns, not when a success message arrives.
            Player.Instance.LuckyTime = DateTime.Now;
        }
    }

    /// <summary>
    /// 打开对话框
    /// </summary>
    public void Open()
    {
        if (!isInit) Awake();

        LevelChooseController.PutForbitDic(this.ToString(), 1);

        base.Open();

        PutToBaseDialogMgr();

        ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftByItemId(33);
        Dictionary<Item, int> itemDic = itemGift.ItemDic;
        itemList.Clear();
        foreach (KeyValuePair<Item, int> kv in itemDic)
        {
            itemList.Add(kv.Key);
        }
        // The sprites change only when the gift holds exactly three items; any other count leaves
        // them as they were.
        if (itemList.Count == 3)
        {
            itemSprite1.spriteName = itemList[0].Img;
            itemSprite2.spriteName = itemList[1].Img;
            itemSprite3.spriteName = itemList[2].Img;
        }
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void Close()
    {
        LevelChooseController.RemoveForbitDic(this.ToString());
        base.Close();

        RemoveFromBaseDialogMgr();
    }
    /// <summary>
    /// 关闭对话框并隐藏主场景中的按钮
    /// </summary>
	public void CloseAndHideButton()
	{
		// The main-scene button is found by absolute path and hidden before the dialog closes.
		GameObject.Find ("/UIRoot/Camera/Panel/TRAnchor/LuckyGiftButton").SetActive(false);
		Close();
	}
}
