/*
 * Rewrites the label with the player's gold every frame.
 */
using UnityEngine;

public class GoldInfosScript : MonoBehaviour {
	public UILabel amountLabel;

	void Update() {
		amountLabel.text = Player.Instance.Gold.ToString();
	}
}
