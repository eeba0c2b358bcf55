using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the tutorial level (scene "-2"). Step counts the "StepAdd" messages: shots and cannon taps,
/// cleared wave markers and lost balls. A talk with the stage's text opens the level, and a touch anywhere
/// ends the intro as on other levels (PrepareSkillReminder: TutorialStart, then START). Below step 10
/// the chain stops once its front is halfway, a second after the last move, with the hand on a ball of
/// the cannon's colour until the next move; up to step 8 an emptied chain brings the talk back and a touch
/// anywhere lets the next wave in. At step 10 shots no longer count, and the next step ends the tutorial as
/// a lost level, which here shows the TutorialPanel.
/// </summary>
public class TutorialMgr : MonoBehaviour
{
	public static int Step;

	private bool playing;

	private float moveTime;

	private void Start()
	{
		Step = 0;
		Messenger.AddListener("StepAdd", OnStepAdd);
		Messenger.AddListener("TutorialStart", OnTutorialStart);
		Messenger.AddListener("FingerMessage", OnTalkClosed);
		// Shown as LevelConfig shows other levels' missions, after the panels have hidden themselves.
		if (LevelMgr.Instance.IsTutorialLevel())
		{
			Invoke("ShowTalk", 0.2f);
		}
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("StepAdd", OnStepAdd);
		Messenger.RemoveListener("TutorialStart", OnTutorialStart);
		Messenger.RemoveListener("FingerMessage", OnTalkClosed);
	}

	private void ShowTalk()
	{
		Stage stage = ResourcesMgr.Instance.GetStage(LevelMgr.Instance.CurChapter, LevelMgr.Instance.GetCurLevel());
		InGameUI.Instance.ShowTalkAt(Vector3.zero, stage.Description.Replace("|", "\n\n"));
	}

	private void OnTalkClosed()
	{
		if (!LevelMgr.Instance.IsTutorialLevel())
		{
			return;
		}
		if (GameStateController.Instance.GetGameState() == GameState.TALK)
		{
			FindObjectOfType<PrepareSkillReminder>().ShowSpr();
		}
		else
		{
			MonsterListMgr.Instance.WaveRest(0f);
		}
	}

	private void OnTutorialStart()
	{
		playing = LevelMgr.Instance.IsTutorialLevel();
	}

	private void Update()
	{
		if (!playing || Step >= 10 || TalkingPanel.IsShowing || InGameUI.Instance.inGameHand.gameObject.activeSelf
			|| GameStateController.Instance.GetGameState() != GameState.RUN || Time.time - moveTime < 1f)
		{
			return;
		}
		List<Monster> chain = MonsterListMgr.Instance.GetMyList();
		if (chain.Count < 1)
		{
			if (Step <= 8)
			{
				ShowTalk();
			}
			return;
		}
		if (chain[0].GetPercent() < 0.5f)
		{
			return;
		}
		foreach (Monster m in chain)
		{
			if (m.GetKind() == ShootPoint.Instance.GetNowKind())
			{
				MonsterListMgr.Instance.OnFrozenByTutorial();
				InGameUI.Instance.ShowHandAt(m.transform.position);
				return;
			}
		}
	}

	private void OnStepAdd()
	{
		Step++;
		moveTime = Time.time;
		MonsterListMgr.Instance.DisFrozen();
		InGameUI.Instance.DisHand();
		if (Step == 11)
		{
			MonsterListMgr.Instance.OnGameLost();
		}
	}
}
