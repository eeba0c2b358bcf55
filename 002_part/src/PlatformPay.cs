using Billing;
using UnityEngine;

/// <summary>
/// Real-money payment, on the scene's "PlatformPay" object, which also holds the BonusDialog that
/// shows what was bought. Each purchase goes to the billing service. Once paid, the goods are
/// granted and saved, the dialogs waiting for the result are told, and the reward is shown; if not,
/// "PurchaseFailed" is sent. Scenes without the object get one made on first use.
/// </summary>
public class PlatformPay : MonoBehaviour
{
	private const int FIRST_PAY_GOODS = 87;
	private const int LUCKY_GIFT_GOODS = 63;

	private static PlatformPay instance;

	public static PlatformPay INSTANCE
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("PlatformPay").AddComponent<PlatformPay>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Pay(Goods goods)
	{
		BillingService.Purchase(goods.Id.ToString(), delegate(bool paid) {
			if (paid)
			{
				OnPaid(goods);
			}
			else
			{
				Messenger.Broadcast("PurchaseFailed");
			}
		});
	}

	private void OnPaid(Goods goods)
	{
		Player player = Player.Instance;
		int itemType = ResourcesMgr.Instance.GetItem(goods.ItemId).ItemType;
		player.AddItem(goods.ItemId, goods.Amount);
		if (itemType == 4)
		{
			player.AddPlayerGameItem(goods.ItemId, goods.Amount);
		}
		player.SaveData();

		DataEyeController.Instance.BuyItem(goods, 1, Mathf.RoundToInt(goods.Price), DataEyePayType.CNY, "PlatformPay");

		if (goods.Id == FIRST_PAY_GOODS)
		{
			Messenger.Broadcast(MessageDefine.BUY_FIRST_PAY_SUCCEED);
		}
		else if (goods.Id == LUCKY_GIFT_GOODS)
		{
			Messenger.Broadcast("LuckyGiftDialogClose");
		}
		else if (itemType == 5 || itemType == 7)
		{
			Messenger.Broadcast(MessageDefine.BUY_GIFT_IN_SHOP_SUCCEED);
		}
		if (goods.ItemType == ItemType.Cannon)
		{
			Messenger.Broadcast("OnCannonUnlocked");
			Messenger.Broadcast("RefreshRoleShop");
		}
		Messenger.Broadcast("RefreshText");
		Messenger.Broadcast("PurchaseSuccess");

		Transform bonusDialog = transform.Find("BonusDialog");
		if (bonusDialog != null)
		{
			bonusDialog.GetComponent<BonusDialog>().Open(goods.ItemId, goods.Amount);
		}
	}
}
