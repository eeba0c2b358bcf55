/*
 * A gift popup shown after winning a level, offering up to three tiers in turn: two free packs and
 * then a paid pack. Start picks tier 1 on a level listed in Player.ShowFreeGiftLevel and uses up
 * that entry; otherwise it goes straight to the paid tier. Receive grants or pays for the current
 * tier, then moves to the next tier and replays the slide-in tween. The paid tier closes the popup
 * after 1.5 s.
 */
using UnityEngine;

public class WinLevelGiftPanel : MonoBehaviour
{
	public UISprite item1_sprite;

	public UILabel item1_label;

	public UISprite item2_sprite;

	public UILabel item2_label;

	public UISprite item3_sprite;

	public UILabel item3_label;

	public UILabel free_label;

	public UILabel price_label;

	/// <summary>
	/// The current tier, from 1 to 3, where 3 is the paid pack.
	/// </summary>
	private int itemIndex;

	private TweenPosition tweenPos;

	private GameObject receiveBtn;

	private void Start()
	{
		this.itemIndex = 3;
		int curLevel = LevelMgr.Instance.GetCurLevel();
		foreach (int giftLevel in Player.Instance.ShowFreeGiftLevel)
		{
			if (curLevel == giftLevel)
			{
				this.itemIndex = 1;
				Player.Instance.ReduceFreeGiftLevel(giftLevel);
				// The loop stops right after ReduceFreeGiftLevel, so at most one free-gift level
				// is used up per popup.
				break;
			}
		}
		this.tweenPos = base.GetComponent<TweenPosition>();
		this.receiveBtn = base.transform.FindChild("Body/Receive").gameObject;
		this.Refresh();
	}

	public void Receive()
	{
		switch (this.itemIndex)
		{
		case 1:
			Player.Instance.AddGold(100);
			Player.Instance.AddDiamond(1);
			Player.Instance.AddLive(1);
			Player.Instance.SaveData();
			break;
		case 2:
			Player.Instance.AddGold(200);
			Player.Instance.AddDiamond(2);
			Player.Instance.AddLive(2);
			Player.Instance.SaveData();
			// With AutoOpenBuyWinGift off the popup closes here, yet the index below still
			// advances to 3.
			if (!Player.Instance.AutoOpenBuyWinGift)
			{
				this.Close();
			}
			break;
		case 3:
			PlatformPay.INSTANCE.Pay(ResourcesMgr.Instance.GetGoods(57));
			break;
		}
		// Tiers 1 and 2 reset and replay the tween and go on to the next tier, as in 1 to 2 to 3.
		if (this.itemIndex == 3)
		{
			this.CloseDelay();
		}
		else
		{
			this.tweenPos.ResetToBeginning();
			this.itemIndex++;
			this.Refresh();
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	private void CloseDelay()
	{
		// Disabling the collider blocks further taps during the 1.5 s before Close.
		this.receiveBtn.GetComponent<BoxCollider>().enabled = false;
		base.Invoke("Close", 1.5f);
	}

	private void Refresh()
	{
		this.tweenPos.PlayForward();
		switch (this.itemIndex)
		{
		case 1:
			this.item1_sprite.spriteName = "diamond";
			this.item1_sprite.SetDimensions(60, 48);
			this.item1_label.text = "x1";
			this.item2_sprite.spriteName = "gold";
			this.item2_sprite.SetDimensions(48, 46);
			this.item2_label.text = "x100";
			this.item3_sprite.spriteName = "item-live";
			this.item3_sprite.SetDimensions(50, 50);
			this.item3_label.text = "x1";
			this.price_label.text = string.Empty;
			break;
		case 2:
			this.item1_sprite.spriteName = "diamond";
			this.item1_sprite.SetDimensions(60, 48);
			this.item1_label.text = "x2";
			this.item2_sprite.spriteName = "gold";
			this.item2_sprite.SetDimensions(48, 46);
			this.item2_label.text = "x200";
			this.item3_sprite.spriteName = "item-live";
			this.item3_sprite.SetDimensions(50, 50);
			this.item3_label.text = "x2";
			this.price_label.text = string.Empty;
			break;
		case 3:
			// Only tier 3 sets free_label; the free tiers empty the price label.
			this.free_label.text = "冲星包!!!";
			this.item1_sprite.spriteName = "item-ice";
			this.item1_sprite.SetDimensions(96, 94);
			this.item1_label.text = "x3";
			this.item2_sprite.spriteName = "item-bombchange";
			this.item2_sprite.SetDimensions(96, 94);
			this.item2_label.text = "x3";
			this.item3_sprite.spriteName = "item-bigfire";
			this.item3_sprite.SetDimensions(96, 94);
			this.item3_label.text = "x3";
			this.price_label.text = "20元购买";
			break;
		}
	}
}
