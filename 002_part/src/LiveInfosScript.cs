/*
 * Rewrites the label with the player's lives every frame.
 */
using UnityEngine;

public class LiveInfosScript : MonoBehaviour {
	public UILabel amountLabel;

	void Update() {
		amountLabel.text = Player.Instance.Live.ToString();
	}
}
