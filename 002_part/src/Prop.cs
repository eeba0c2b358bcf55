/*
 * Shows an item's sprite and its amount, e.g. "x3"; both are hidden when given no item.
 */
using UnityEngine;

public class Prop : MonoBehaviour {
	public UISprite itemSprite;
	public UILabel amountLabel;

	public void SetUp(PlayerItem playerItem) {
		itemSprite.gameObject.SetActive(playerItem != null);
		amountLabel.gameObject.SetActive(playerItem != null);
		if (playerItem != null) {
			itemSprite.spriteName = ResourcesMgr.Instance.GetItem(playerItem.ItemId).Img;
			amountLabel.text = "x" + playerItem.Amount;
		}
	}
}
