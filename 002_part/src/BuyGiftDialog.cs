/*
 * Shows the gift whose goods id sits at giftGoodsIds[type - 1], so type 1 is the first entry; Buy
 * pays for the goods Open looked up, so Open must come first.
 */
using UnityEngine;

public class BuyGiftDialog : MonoBehaviour {
	public int[] giftGoodsIds;
	public UILabel giftName;
	private Goods goods;

	public void Open(int type) {
		goods = ResourcesMgr.Instance.GetGoods(giftGoodsIds[type - 1]);
		giftName.text = goods.Name + goods.Price + " 元";
		gameObject.SetActive(true);
	}

	public void Buy() {
		PlatformPay.INSTANCE.Pay(goods);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
