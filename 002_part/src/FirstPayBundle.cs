/*
 * Dialog for the first-purchase bundle tied to goods 87. Start, run once by Unity or by Open, lays
 * out the body, shows each item of the bundle's ItemGift with its count, and writes the price. It
 * also subscribes CloseAndHideButton to the first-pay success message. Open and Close pair the
 * BaseDialog calls with registration in LevelChooseController's forbid dictionary and the dialog
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 首充礼包
/// </summary>
public class FirstPayBundle : BaseDialog {
	
	public UISprite itemSprite1;
	public UISprite itemSprite2;
	public UISprite itemSprite3;
	public UISprite itemSprite4;
	
	public UILabel itemLabel1;
	public UILabel itemLabel2;
	public UILabel itemLabel3;
	public UILabel itemLabel4;

	public UILabel newPriceLabel;
	
	public UISprite closeBtnSprite;
	
	private Goods goods;
	
	private bool isInit = false;
	
	void Start () {
		if(!isInit){
			Body = transform.Find("Body").gameObject;
			CloseButton = transform.Find("Close").gameObject;

			goods = ResourcesMgr.Instance.GetGoods(87);
			
			UISprite background = transform.FindChild("Body/Background").GetComponent<UISprite>();
			background.SetDimensions(539, 500);
			background.transform.localPosition = new Vector3(0, 80, 0);
			
			ItemGift ig = ResourcesMgr.Instance.GetItemGiftByItemId(goods.ItemId);
			int index = 0;
			// Entries fill the four sprite/label slots in dictionary order; index picks the slot
			// and each sprite is resized to its atlas size.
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
				case 3:
					us = itemSprite4;
					ul = itemLabel4;
					break;
				default:
					break;
				}
				
				us.spriteName = kv.Key.Img;
				ul.text = "x" + kv.Value;
				UISpriteData sp = us.atlas.GetSprite (kv.Key.Img);
				// A sprite missing from the atlas ends Start here, before the price label, the
				// listener and isInit are set.
				if (sp == null) {
					return;
				}
				us.width = sp.width;
				us.height = sp.height;
				
				index ++;
			}
			
			newPriceLabel.text = goods.Price + " 元";
			
			Messenger.AddListener(MessageDefine.BUY_FIRST_PAY_SUCCEED, CloseAndHideButton);

			isInit = true;
		}
	}
	
	void OnDestroy()
	{
		Messenger.RemoveListener(MessageDefine.BUY_FIRST_PAY_SUCCEED, CloseAndHideButton);
	}
	
	/// <summary>
	/// 打开对话框
	/// </summary>
	public void Open()
	{
		if(!isInit){
			Start ();
		}

		// The dialog is registered under its ToString name; Close removes the same key.
		LevelChooseController.PutForbitDic (this.ToString(), 1);

		base.Open ();
		
		PutToBaseDialogMgr();
	}
	
	/// <summary>
	/// 购买礼包
	/// </summary>
	public void Buy()
	{
        goods = ResourcesMgr.Instance.GetGoods(87);
        PlatformPay.INSTANCE.Pay(goods);
    }
	
	/// <summary>
	/// 关闭对话框
	/// </summary>
	public void Close()
	{
		LevelChooseController.RemoveForbitDic (this.ToString ());

		base.Close();
		
		RemoveFromBaseDialogMgr();
	}
	
	/// <summary>
	/// Close runs first, then the flag is saved; RefreshButtons then sees IsBuyFirstPayGift and
	/// hides firstPayButton.
	/// </summary>
	public void CloseAndHideButton()
	{
		Close();
		
		Player.Instance.IsBuyFirstPayGift = true;
		Player.Instance.SaveData ();
		MainScenesBtnsMgr.Instance.RefreshButtons();
	}
}
