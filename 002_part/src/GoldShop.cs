/*
 * Two-tab store for diamonds and gold in one scroll view. Start caches child widgets and the
 * GoldShopItem cards under Grid/Diamond and Grid/Gold, fills them from ResourcesMgr.GoodsList and
 * selects the diamond tab. It also sets a centering callback, so swiping the pages switches tabs
 * too. The isInited flag lets Open run Start before Unity does. Open and Close can also be reached
 * through the "GoldShopOpen" and "GoldShopCloseAll" messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShop : BaseDialog
{
    private UILabel diamondBtnLabel;
    private UILabel goldBtnLabel;
    private GameObject diamondChoiceObj;
    private GameObject goldChoiceObj;
    private UILabel diamondNumLabel;
    private UILabel diamondDispLabel;
    private UISprite diamondSpr;
    private bool isInited = false;
    private List<GoldShopItem> diamondItemLIst = new List<GoldShopItem>();
    private List<GoldShopItem> goldItemList = new List<GoldShopItem>();
    private UIScrollView scrollView;
    private UICenterOnChild uiCenter;
    private UISprite titleSpr;
    void Start()
    {
        if (!isInited)
        {
            scrollView = transform.Find("Contents").GetComponent<UIScrollView>();
            uiCenter = transform.Find("Contents/Grid").GetComponent<UICenterOnChild>();
            Messenger.AddListener("GoldShopCloseAll", Close);
            Messenger.AddListener("GoldShopOpen", Open);
            titleSpr = transform.Find("TitleSpr").GetComponent<UISprite>();
            diamondBtnLabel = transform.Find("Tabs/DiamondButton/Label").GetComponent<UILabel>();
            goldBtnLabel = transform.Find("Tabs/GoldButton/Label").GetComponent<UILabel>();
            diamondChoiceObj = transform.Find("Tabs/DiamondChoice").gameObject;
            goldChoiceObj = transform.Find("Tabs/GoldChoice").gameObject;
            diamondNumLabel = transform.Find("Background/Button/DiamondNum").GetComponent<UILabel>();
            diamondDispLabel = transform.Find("Background/Button/Label").GetComponent<UILabel>();
            diamondSpr = transform.Find("Background/Button/Sprite").GetComponent<UISprite>();
            // GetComponentsInChildren skips inactive objects, so the shop is switched on while its
            // cards are collected and hidden again below.
            gameObject.SetActive(true);
            diamondItemLIst = new List<GoldShopItem>(uiCenter.transform.Find("Diamond").GetComponentsInChildren<GoldShopItem>());
            goldItemList = new List<GoldShopItem>(uiCenter.transform.Find("Gold").GetComponentsInChildren<GoldShopItem>());
			
            Debug.Log(uiCenter.transform.Find("Diamond").GetComponentsInChildren<Transform>().GetLength(0));
            RefreshContent();
            ChoiceDiamond();
            // When centering settles, a page named "Diamond" selects the diamond tab; any other
            // name selects gold.
            uiCenter.onFinished = () =>
            {
                if ("Diamond".Equals(uiCenter.centeredObject.name))
                {
                    ChoiceDiamond();
                }
                else
                {
                    ChoiceGold();
                }
            };
            gameObject.SetActive(false);
            isInited = true;
        }
    }

    void OnDestroy()
    {
        try
        {
            Messenger.RemoveListener("GoldShopCloseAll", Close);
            Messenger.RemoveListener("GoldShopOpen", Open);
        }
        catch { }
    }

    /// <summary>
    /// The first three shown diamond goods, in list order, fill the diamond cards. Shown gold goods
    /// fill gold cards with no cap, so there must be no more of them than cards under Grid/Gold.
    /// </summary>
    private void RefreshContent()
    {
        List<Goods> listG = ResourcesMgr.Instance.GoodsList;

        ItemType type = ItemType.Diamond;
        int index = 0;
        foreach (Goods tempG in listG)
        {
            if (tempG.ShowInShop && tempG.ItemType == type)
            {
                diamondItemLIst[index].Refresh(tempG);
                index++;
                if (index == 3)
                {
                    break;
                }
            }
        }
        index = 0;
        type = ItemType.Gold;
        foreach (Goods tempG in listG)
        {
            if (tempG.ShowInShop && tempG.ItemType == type)
            {
                goldItemList[index].Refresh(tempG);
                index++;
            }
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Resets the position and registers in the forbid dictionary on every open, then shows the
    /// diamond tab.
    /// </summary>
    public void Open()
    {

        if (!isInited)
        {
            Start();
        }
        this.gameObject.SetActive(true);
        //赋初始值
        this.gameObject.transform.localPosition = Vector3.zero;
        LevelChooseController.PutForbitDic(this.ToString(), 1);
        ChoiceDiamond();
    }


    public void Close()
    {
        //继续计时
        Time.timeScale = 1;
        // Any exception from removing the forbid entry is swallowed, so the shop still hides.
        try
        {
            LevelChooseController.RemoveForbitDic(this.ToString());
        }
        catch { }
        this.gameObject.SetActive(false);
    }

    public void OpenGold()
    {
        Open();
        ChoiceGold();
    }

    /// <summary>
    /// Shows the diamond balance and springs the content back to x 0 at strength 13.
    /// </summary>
    public void ChoiceDiamond()
    {
        titleSpr.spriteName = "购买钻石";
        diamondDispLabel.text = "我的钻石";
        diamondSpr.spriteName = "diamond";
        diamondNumLabel.text = Player.Instance.Diamond.ToString();
        ChoiceType(0);
        SpringPanel.Begin(scrollView.gameObject, new Vector3(0, 0, 0), 13);
    }
    public void ChoiceGold()
    {
        titleSpr.spriteName = "购买金币";

        diamondDispLabel.text = "我的金币";
        diamondSpr.spriteName = "gold";
        diamondNumLabel.text = Player.Instance.Gold.ToString();
        // Moves the content 620 units left to bring the gold page into view.
        SpringPanel.Begin(scrollView.gameObject, new Vector3(-620, 0, 0), 13);
        ChoiceType(1);
    }

    /// <summary>
    /// 0 selects diamond, 1 selects gold; any other value acts as diamond. The chosen tab's label
    /// is 39 pt in RGB 230,21,168 and the other is 30 pt in RGB 0,255,251.
    /// </summary>
    private void ChoiceType(int choiceType)
    {
        UILabel chosenLabel = diamondBtnLabel;
        UILabel otherLabel = goldBtnLabel;
        GameObject chosenMark = diamondChoiceObj;
        GameObject otherMark = goldChoiceObj;
        if (choiceType == 1)
        {
            chosenLabel = goldBtnLabel;
            otherLabel = diamondBtnLabel;
            chosenMark = goldChoiceObj;
            otherMark = diamondChoiceObj;
        }
        chosenMark.SetActive(true);
        otherMark.SetActive(false);
        chosenLabel.fontSize = 39;
        chosenLabel.color = new Color(230f / 255, 21f / 255f, 168f / 255f, 1);
        otherLabel.fontSize = 30;
        otherLabel.color = new Color(0f / 255, 255f / 255f, 251f / 255f, 1);
    }

    /// <summary>
    /// The label shows gold rather than diamonds while the gold tab is selected.
    /// </summary>
    public UILabel DiamondNumLabel
    {
        get
        {
            return diamondNumLabel;
        }
    }

    private void OnTap(TapGesture gesture)
    {

    }
}
