/*
 * Fills the loss screen's mission list from the scene's LevelConfig object. It plays the loss
 * music, shows the score, marks up to two missions passed or failed, passes each sprite and text
 * to a MissionShower, and picks a tip sprite by stage type.
 */
using UnityEngine;
using System.Collections.Generic;

public class LostShower : MonoBehaviour 
{
	public UILabel scoreLabel;
	public UISprite[] xSprs;
	public MissionShower[] myShowers;
	public UISprite tipTextSpr;
	
	public void SetUp()
	{
		InGameUI.Instance.ShowPaySkillHand(false);
		InGameUI.Instance.skillShower.hand.SetActive(false);
		InGameUI.Instance.skillShower.SetLightShow(false);

		SoundMgr.Instance.LoadMusic("失败音乐");
		SoundMgr.Instance.PlaySound("失败音乐", false);
		SoundMgr.Instance.SetVol("失败音乐", 0.4f);

		LevelConfig tempLevelConfig = GameObject.Find("LevelConfig").GetComponent<LevelConfig>();
		List<string>sprList = tempLevelConfig.sprList;
		List<string> textList = tempLevelConfig.textList;
		scoreLabel.text = "得分:" + ScoreMgr.Instance.GetScore();
		// With no missions, or with mismatched lists, only the score label is set.
		if(sprList.Count < 1 || sprList.Count != textList.Count)
		{
			return;
		}
		// A single mission is moved down together with the score label, and the second slot is
		// hidden.
		if(sprList.Count == 1)
		{
			myShowers[0].transform.localPosition = new Vector3(-24, -180, 0);
			scoreLabel.transform.localPosition += Vector3.down * 30;
			myShowers[1].gameObject.SetActive(false);
		}
		else
		{
			try
			{
				// Text "12/20" compares its two numbers and fails because 12 < 20. A plain target
				// such as "3000" has no second part, so the index throws and control falls to the
				// score comparison, where a score of 3500 succeeds. Unparsable text fails.
				string[] timeText = textList[1].Split('/');
				if(int.Parse(timeText[0]) < int.Parse(timeText[1]))
				{
					xSprs[1].spriteName = "failed";
				}
				else
				{
					xSprs[1].spriteName = "success";
				}
			}
			catch
			{
				int scoreText;
				if(!int.TryParse(textList[1], out scoreText) || ScoreMgr.Instance.GetScore() < scoreText)
				{
					xSprs[1].spriteName = "failed";
				}
				else
				{
					xSprs[1].spriteName = "success";
				}
			}
		}
		try
		{
			string[] timeText = textList[0].Split('/');
			if(int.Parse(timeText[0]) < int.Parse(timeText[1]))
			{
				xSprs[0].spriteName = "failed";
			}
			else
			{
				xSprs[0].spriteName = "success";
			}
		}
		catch
		{
			try
			{
				int scoreText = int.Parse(textList[0]);
				if(ScoreMgr.Instance.GetScore() < scoreText)
				{
					xSprs[0].spriteName = "failed";
				}
				else
				{
					xSprs[0].spriteName = "success";
				}
			}
			catch
			{
				xSprs[0].spriteName = "failed";
			}
		}
		for(int i = 0; i < sprList.Count && i< 2; i++)
		{
			myShowers[i].SetUp(sprList[i], textList[i]);
		}
		int stageType = ResourcesMgr.Instance.GetStageType(LevelMgr.Instance.GetCurLevel());
		if(stageType == 1)
		{
			tipTextSpr.spriteName = "t3";
		}
		else if(stageType == 4)
		{
			tipTextSpr.spriteName = "t2";
		}
		else
		{
			tipTextSpr.spriteName = "t1";
		}
    }
}
