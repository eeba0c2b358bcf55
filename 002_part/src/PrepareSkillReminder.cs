/*
 * Plays the pre-round item animation. For each owned item, 30 and 29, ShowSpr punches a sprite,
 * flies it to the time or score text while shrinking it, and logs an analytics event. Done then
 * hides both sprites, starts the tutorial or the skill reminder, and moves the game to START.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrepareSkillReminder : MonoBehaviour 
{
	public UISprite timeSpr;
	public UISprite scoreSpr;
	// Use this for initialization
	void Start () 
	{
		timeSpr.gameObject.SetActive(false);
		scoreSpr.gameObject.SetActive(false);
	}
	
	public void ShowSpr()
	{
		bool hasItem = false;
		if(PlayerTool.HasItem(30))
		{
			timeSpr.gameObject.SetActive(true);
			hasItem = true;
			// Starts at 0.8 scale; the punch plays during the 1.7 s delay before the move and the
			// shrink to 0.3.
			timeSpr.transform.localScale = Vector3.one * 0.8f;
			iTween.PunchScale(timeSpr.gameObject, iTween.Hash(
							"amount", new Vector3(0.8f,0.8f, 1f),
							"time", 1f			
						));
			Vector3 targetPos = InGameUI.Instance.timeText.transform.position;
			iTween.MoveTo(timeSpr.gameObject, iTween.Hash(
				"position", targetPos,
				"easetype", "linear", 
				"time", 0.8f,
				"delay", 1.7f
			));
			iTween.ScaleTo(timeSpr.gameObject, iTween.Hash(
				"scale", Vector3.one * 0.3f,
				"time", 0.8f, 
				"delay", 1.7f
			));
			Dictionary<string, string> currentLevelDict = new Dictionary<string, string>();
			currentLevelDict.Add(LevelMgr.Instance.GetCurLevel().ToString(), "时间增加");
			DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, currentLevelDict);
		}
		if(PlayerTool.HasItem(29))
		{
			scoreSpr.gameObject.SetActive(true);
			hasItem = true;
			scoreSpr.transform.localScale = Vector3.one * 0.8f;
			iTween.PunchScale(scoreSpr.gameObject, iTween.Hash(
							"amount", new Vector3(0.8f, 0.8f, 1f),
							"time", 1f			
						));
			Vector3 targetPos = InGameUI.Instance.myScoreText.transform.position;
			iTween.MoveTo(scoreSpr.gameObject, iTween.Hash(
				"position", targetPos,
				"easetype", "linear", 
				"time", 0.8f,
				"delay", 1.7f
			));
			iTween.ScaleTo(scoreSpr.gameObject, iTween.Hash(
				"scale", Vector3.one * 0.3f,
				"time", 0.8f, 
				"delay", 1.7f
			));
			Dictionary<string, string> currentLevelDict = new Dictionary<string, string>();
			currentLevelDict.Add(LevelMgr.Instance.GetCurLevel().ToString(), "积分增加");
			DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, currentLevelDict);
		}
		if(hasItem)
		{
			// 2.5 s matches the 1.7 s delay plus the 0.8 s flight, so Done fires when the sprites
			// arrive; with no item, Done runs at once.
			Invoke("Done", 2.5f);
		}
		else
		{
			Done();
		}
	}

	void Done () 
	{
		timeSpr.gameObject.SetActive(false);
		scoreSpr.gameObject.SetActive(false);
		// Any exception from the tutorial or reminder is swallowed, so the state change below
		// still happens.
		try
		{
			if(LevelConfig.UnlockSkillId == 0)
			{
				Messenger.Broadcast("TutorialStart");
			}
			else
			{
				InGameUI.Instance.ShowSkillReminder();
			}
		}
		catch {}
		GameStateController.Instance.ChangeToState (GameState.START);
	}
}
