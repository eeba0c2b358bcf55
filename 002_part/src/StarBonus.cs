/*
 * Shows a reward: ItemId sets the item's icon, Amount writes "x" and the count.
 */
using UnityEngine;

public class StarBonus : MonoBehaviour {
	public UISprite itemSprite;
	public UILabel amountLabel;

	public int ItemId {
		set { itemSprite.spriteName = ResourcesMgr.Instance.GetItem(value).Img; }
	}

	public int Amount {
		set { amountLabel.text = "x" + value; }
	}
}
