/*
 * Fills one skill card's icon sprite, name label and description label from the strings passed to
 * SetUp.
 */
using UnityEngine;

public class SkillInfos : MonoBehaviour {

    public UISprite skillSprite;

    public UILabel nameLabel;

    public UILabel infoLabel;

    public void SetUp(string spriteStr, string nameStr, string infoStr) {
        skillSprite.spriteName = spriteStr;
        nameLabel.text = nameStr;
        infoLabel.text = infoStr;
    }

	// Use this for initialization
	void Start () {
	
	}
	
}
