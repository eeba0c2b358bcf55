/*
 * Confirmation dialog for buying a gift bundle from the shop. Open activates the object and Init
 * fills up to three item slots and the name-and-price label from the goods' ItemGift. Init also
 * turns off the ShopManager's tap recognizer while the dialog is up. Buy passes the stored goods
 * to PlatformPay, and the BUY_GIFT_IN_SHOP_SUCCEED message, subscribed in Start, closes the
 * dialog. Close turns the recognizer back on, so Open must have run first to set shopManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 礼包购买时的提示
/// </summary>
public class GiftConfirmDialog : MonoBehaviour {
	
	public UISprite itemSprite1;
	public UISprite itemSprite2;
	public UISprite itemSprite3;
	
	public UILabel itemLabel1;
	public UILabel itemLabel2;
	public UILabel itemLabel3;
	
	public GameObject item3;

	public UILabel newPriceLabel;
	
	public BoxCollider buttonCollider;

	private Goods goods;
	
	private ShopManager shopManager;
	
	public UILabel giftName;

	public GameObject closeBtn;
	public GameObject buyBtn;
	
	void Start () {
		Messenger.AddListener (MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED, Close);

		closeBtn.transform.localPosition = new Vector3 (267, 307, 0);
		closeBtn.transform.localScale = Vector3.one;
		closeBtn.GetComponentInChildren<UISprite> ().color = Color.white;
		buyBtn.transform.localPosition = new Vector3 (0, 75, 0);
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener (MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED, Close);
	}
	
	/// <summary>
	/// 初始化对话框内容
	/// </summary>
	private void Init(Goods _goods, ShopManager _shopManager)
	{
		buttonCollider.enabled = true;
		
		goods = _goods;
		
		shopManager = _shopManager;
		
		// Stops taps reaching the shop behind the dialog until Close re-enables the recognizer.
		shopManager.GetTapReconizer.enabled = false;
		
		ItemGift ig = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
		// A two-item bundle hides the third slot; any other count shows it.
		if (ig.ItemDic.Count == 2)
		{
			item3.SetActive(false);
		}
		else {
			item3.SetActive(true);
		}
		
		int index = 0;
		foreach (KeyValuePair<Item, int> kv in ig.ItemDic)
		{
			UISprite us = itemSprite1;
			UILabel ul = itemLabel1;
			switch (index)
			{
			case 1:
				us = itemSprite2;
				ul = itemLabel2;
				break;
			case 2:
				us = itemSprite3;
				ul = itemLabel3;
				break;
			default:
				break;
			}

			us.spriteName = kv.Key.Img;
			ul.text = "x" + kv.Value;
			UISpriteData sp = us.atlas.GetSprite (kv.Key.Img);
			// A sprite missing from the atlas ends Init here, leaving later slots and the gift
			// name as they were.
			if (sp == null) {
				return;
			}
			us.width = sp.width;
			us.height = sp.height;
			
			index ++;
		}
		
		//在_unity端隐藏原价格，游戏主场景总会显示文字“购买礼包”，为了不重复显示价格
		newPriceLabel.gameObject.SetActive (false);

		//生成礼物包名称
		giftName.text = _goods.Name + goods.Price.ToString() + " 元";
	}
	
	/// <summary>
	/// 打开对话框
	/// </summary>
	public void Open(Goods _goods, ShopManager _shopManager)
	{
		//使该对话框显示
		gameObject.SetActive(true);
		Init (_goods, _shopManager);
	}
	
	/// <summary>
	/// 购买
	/// </summary>
	public void Buy()
	{
        PlatformPay.INSTANCE.Pay(goods);
    }

    /// <summary>
    /// 关闭对话框
    /// </summary>
    public void Close()
	{
		gameObject.SetActive(false);
		
		shopManager.GetTapReconizer.enabled = true;
	}

}
