/*
 * Refresh shows the player's lives out of a fixed 30.
 */
using UnityEngine;

public class BuyLiveDialog : MonoBehaviour {
	public UILabel liveLabel;

	public void Refresh() {
		liveLabel.text = Player.Instance.Live + "/30";
	}
}
