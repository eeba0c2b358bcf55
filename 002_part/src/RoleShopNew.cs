/*
 * Fills the cannon's sprite, name and description labels from its config row.
 */
using UnityEngine;

public class RoleShopNew : MonoBehaviour {
	public UISprite cannonSprite;
	public UILabel nameLabel;
	public UILabel descriptionLabel;

	public void OnRefresh(Cannon cannon) {
		cannonSprite.spriteName = cannon.Img;
		nameLabel.text = cannon.Name;
		descriptionLabel.text = cannon.Description;
	}
}
