/*
 * Opens the gift confirm dialog for the goods looked up by id, and exposes the tap recognizer.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	public Behaviour tapRecognizer;
	public GiftConfirmDialog giftConfirmDialog;

	public Behaviour GetTapReconizer {
		get { return tapRecognizer; }
	}

	public void OpenGift(int goodsId) {
		giftConfirmDialog.Open(ResourcesMgr.Instance.GetGoods(goodsId), this);
	}
}
