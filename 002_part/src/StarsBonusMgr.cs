/*
 * Dialog that shows the next star-milestone reward, using the player's total stars and the last
 * milestone already claimed. SetUp finds how many tiers of starList the star total has reached. It
 * then walks those tiers for the first one whose Amount is above the claimed value. That tier is
 * shown as claimable through CanGet. Otherwise the next tier is shown greyed out with the number
 * of stars still needed, through CanntGet. GetButton records the claim, grants the items and calls
 * SetUp again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarsBonusMgr : BaseDialog {

    public UILabel titleLabel;

    public UILabel surplusLabel;

    public StarBonus bonusPre;

    public UIGrid grid;

    public UIButton getButton;

    public UISprite buttonSprite;

    public UISprite titleSprite;

    public UILabel tipLabel;

    /// <summary>
    /// Reward tiers from ResourcesMgr; the code reads them in ascending Amount order, with index 0
    /// the lowest tier.
    /// </summary>
    private List<Star> starList = new List<Star>();

    private List<StarBonus> bonusList = new List<StarBonus>();

    private BonusDialog bonusDialog;

    private bool isInited = false;

    /// <summary>
    /// Amount of the last tier the player has claimed, copied from Player.StarBonus.
    /// </summary>
    private int starBonus;

    private int starNumber;

    /// <summary>
    /// Index into starList of the tier on display; GetButton claims this tier.
    /// </summary>
    private int chooseNumber ;

    public UISprite buttonMoveSprite;

    /// <summary>
    /// Open calls this too, so the lookups run even if the dialog was never activated; isInited
    /// keeps them to a single run.
    /// </summary>
    void Awake() {
        if (!isInited) {
            Body = this.transform.Find("Body").gameObject;
            isInited = true;

            bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
        }
    }

	// Use this for initialization
	void Start () {
		SetUp();
	}

    public void SetUp() {
        // 获取当前玩家领取到的符石奖励的级别
        starBonus = Player.Instance.StarBonus;
        // 获取玩家的星星模型
        starNumber = Player.Instance.GetTotalStar();
        // 得到星星模型列表
        starList = ResourcesMgr.Instance.StarList;
        // 参数：星星的数量，星星的级别, 星星等级总数
        int number = 0;
        // level ends as the count of tiers whose Amount the star total has reached; the loop below
        // walks only those tiers.
        int level = 0;
        chooseNumber = 0;
        // 当星星数小于第一项领取级别时，显示最低的级别模型
        if (starNumber < starList[0].Amount) {
            number = 30;// 星星的数量
            level = 0;// 星星的级别
            chooseNumber = 0;// 实际级别
            CanntGet(chooseNumber);
        // 当星星数大于最高级别时，显示最高的级别模型
        } else if (starNumber >= starList[starList.Count - 1].Amount) {
            // The all-tiers case starts out as "nothing left" (any number at or above Count hides
            // the reward), and the loop below then overrides it when a reached tier is still
            // unclaimed.
            chooseNumber = 10001;
            level = starList.Count;
            CanntGet(chooseNumber);
        // 当星星级别介于级别列表中则显示
        } else {
            for (int i = 0; i < starList.Count; i++) {
                // Finds the bracket holding the star total. Example: with Amounts 10, 20, 30 and
                // 25 stars, i = 1 matches, so level = 2.
                if (starNumber >= starList[i].Amount 
                    && starNumber < starList[i + 1].Amount) {
                    number = starList[i + 1].Amount;
                    level = i + 1;
                }
            }
        }
        // 当级别不超过等级总数时
        for (int i = 0; i < level; i++) {
            // 当玩家领取级别小于实际级别 （0 ， 10， 20， 30 ， 40， 50）
            if (starBonus < starList[i].Amount) {
                // 当领取级别小于等级总数时， 选择的模型索引为领取级别的索引 10 （索引1）， 
                chooseNumber = i;
                // starBonus 领取级别小于10 时显示10
                CanGet(chooseNumber);
                // Example with Amounts 10, 20, 30 and 25 stars. If starBonus is 10, i = 0 shows
                // tier 1 greyed out, then i = 1 finds 10 < 20 and shows tier 1 (20) as claimable.
                // If starBonus is 20, no tier is claimable and the loop ends on CanntGet(2): "need
                // 5 more" for 30.
                break;
            }
            // 当玩家领取级别大于实际级别时 starBonus 赋值实际级别
            chooseNumber = i;
            // 显示玩家能领取的接下来可以领取符石的数量 10
            CanntGet(chooseNumber + 1);
        }
        
    }

    private void CanGet(int number) {
        // Tells DynamicButtonMgr whether a reward is currently claimable; CanntGet sets the flag
        // back to false.
        DynamicButtonMgr.Instance.IsStarsEnough = true;
        ButtonMove();
        // 标题
        titleLabel.gameObject.SetActive(true);
        tipLabel.gameObject.SetActive(false);
        titleLabel.text = starList[number].Amount.ToString();
        // 还需要几颗星星
        surplusLabel.gameObject.SetActive(false);
        titleSprite.gameObject.SetActive(true);

        grid.gameObject.SetActive(true);
        Dictionary<int, int> dic = starList[number].ItemDic;
        // 领取按钮
        getButton.gameObject.SetActive(true);
        getButton.enabled = true;
        buttonSprite.spriteName = "btn-green";
        // 删除之间的图标
        Clear();
        foreach (KeyValuePair<int, int> keyValue in dic) {
            GameObject go = Instantiate(bonusPre.gameObject) as GameObject;
            go.transform.parent = grid.gameObject.transform;
            go.transform.localScale = bonusPre.gameObject.transform.localScale;
            go.transform.localPosition = Vector3.zero;
            StarBonus sb = go.GetComponent<StarBonus>();
            sb.ItemId = keyValue.Key;
            sb.Amount = keyValue.Value;
            bonusList.Add(sb);
        }
        // The short delay lays the grid out after the Destroy calls from Clear take effect, since
        // Unity defers those to the end of the frame.
        Invoke("Refresh", 0.01f);
    }

    private void CanntGet(int number) {
        DynamicButtonMgr.Instance.IsStarsEnough = false;
        StopButtonMove();
        // Past the last tier (every milestone claimed), the reward view is hidden and only the tip
        // label shows.
        if (number >= starList.Count) {
            // 标题
            titleLabel.gameObject.SetActive(false);
            getButton.gameObject.SetActive(false);
            // 还需要几颗星星
            surplusLabel.gameObject.SetActive(false);
            grid.gameObject.SetActive(false);
            titleSprite.gameObject.SetActive(false);
            tipLabel.gameObject.SetActive(true);
        } else {
            // 标题
            titleLabel.text = starList[number].Amount.ToString();
            getButton.gameObject.SetActive(true);
            // 领取按钮
            getButton.enabled = false;
            buttonSprite.spriteName = "btn-gray";
            // 还需要几颗星星
            surplusLabel.gameObject.SetActive(true);
            titleSprite.gameObject.SetActive(true);
            grid.gameObject.SetActive(true);
            // Example: tier Amount 30 with 25 stars shows a remaining count of 5.
            surplusLabel.text = "需要再收集" + (starList[number].Amount - starNumber) + "颗星星哦!";
            Dictionary<int, int> dic = starList[number].ItemDic;
            // 删除之前的图标
            Clear();
            foreach (KeyValuePair<int, int> keyValue in dic) {
                GameObject go = Instantiate(bonusPre.gameObject) as GameObject;
                go.transform.parent = grid.gameObject.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = bonusPre.gameObject.transform.localScale;
                StarBonus sb = go.GetComponent<StarBonus>();
                sb.ItemId = keyValue.Key;
                sb.Amount = keyValue.Value;
                bonusList.Add(sb);
            }
            Invoke("Refresh", 0.01f);
        }
    }

    private void ButtonMove() {
        ButtonAnimation button = buttonMoveSprite.gameObject.GetComponent<ButtonAnimation>();
    }

    private void StopButtonMove() {
    }

    private void Refresh() {
        grid.repositionNow = true;
    }

    private void Clear() {
        foreach (StarBonus star in bonusList) {
            if (star != null) {
                Destroy(star.gameObject);
            }
        }
        bonusList.Clear();
    }

    /// <summary>
    /// SetUp runs on every open, so the view reflects stars and claims changed since the last
    /// showing.
    /// </summary>
    public void Open() {
        if (!isInited) {
            Awake();
        }
        base.Open();
        PutToBaseDialogMgr();
        LevelChooseController.PutForbitDic(this.ToString(), 1);
        SetUp();
    }

    public void Close() {
        base.Close();
        RemoveFromBaseDialogMgr();
        LevelChooseController.RemoveForbitDic(this.ToString());
    }

    public void GetButton() {
        // Both branches save this tier's Amount as the claimed level, so the next SetUp looks for
        // the first tier above it.
        if (chooseNumber == starList.Count - 1) {
            Debugger.Log("if" + chooseNumber);
            Player.Instance.StarBonus = starList[chooseNumber].Amount;
        } else {
            Debugger.Log("else" + chooseNumber);
            Debugger.Log(starList[chooseNumber + 1].Amount);
            Player.Instance.StarBonus = starList[chooseNumber].Amount;
        }
        bonusDialog.Open(starList[chooseNumber].ItemDic);
        // Items are shown in the bonus dialog and then passed to the player DAO together with the
        // player.
        Player.Instance.GetPlayerDao().StarBonus(Player.Instance, starList[chooseNumber].ItemDic);
        // 重新刷新
        SetUp();
    }
}
