/*
 * Fills the level-up reward panel: SetUp clears its labels, appends a count for each positive
 * reward type, shows the score bonus to one decimal and refreshes lnc.
 */
using UnityEngine;

public class LevelUpPanel : MonoBehaviour 
{
	public UILabel rewardText1;
	public UILabel rewardText2;
	public UISprite rewardSpr1;
	public UISprite rewardSpr2;
	public UILabel addScoreText;

	public LevelNumberController lnc;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void SetUp(int numDimand, int numGold, int numHealth, float addScore)
	{
		rewardText1.text = string.Empty;
		rewardText2.text = string.Empty;
		addScoreText.text = string.Empty;

		if(numDimand > 0)
		{
			rewardSpr1.spriteName = "zuanshi";
			rewardText1.text += " X " + numDimand;
		}

		if(numGold > 0)
		{
			rewardSpr1.spriteName = "gold";
			rewardText1.text += " X " + numGold;
		}

		if(numHealth > 0)
		{
			rewardText2.text += " X " + numHealth;
		}

		// addScore arrives already scaled to percent, so 5 displays as 5.0%.
		addScoreText.text = "分数加成: " + addScore.ToString("F1") + "%";
		lnc.Refresh();
	}
}
