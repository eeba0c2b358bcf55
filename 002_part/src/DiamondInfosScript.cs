/*
 * Rewrites the label with the player's diamonds every frame.
 */
using UnityEngine;

public class DiamondInfosScript : MonoBehaviour {
	public UILabel amountLabel;

	void Update() {
		amountLabel.text = Player.Instance.Diamond.ToString();
	}
}
