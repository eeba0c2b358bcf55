/*
 * Plays two special stages to their end through GameHost: the endless level, whose waves have a
 * ring round between them, and stage 8 with five graded ring rounds. PlayUntil drives play: while
 * the state is RUN or RINGRUN, a chain exists and Calm reports nothing flying, pushing or being
 * attracted, it fires one LevelTests.Move, and otherwise steps five frames. It stops when done
 * holds, the revive panel shows or 1500 turns pass. State reads TALK while no GameStateController
 * exists, so loops keep stepping through scene loads.
 */
using System;
using UnityEngine;
using Xunit;

public class SpecialLevelTests
{
	const string UI = "/UIRoot/InGameUI";

	static GameState State()
	{
		return GameStateController.Instance == null ? GameState.TALK : GameStateController.Instance.GetGameState();
	}

	// No ball in flight or being pulled together.
	static bool Calm()
	{
		// Both must hold: no attraction in progress, and every active Monster in neither FLYING
		// nor PUSHING; inactive pooled balls are skipped.
		return MonsterListMgr.Instance.AttractCount() == 0
			&& Array.TrueForAll(Resources.FindObjectsOfTypeAll(typeof(Monster)), o => !((Monster)o).gameObject.activeInHierarchy || (((Monster)o).myState != MonsterState.FLYING && ((Monster)o).myState != MonsterState.PUSHING));
	}

	// Shoots while the chain runs, on a track or on the ring, until done.
	static string PlayUntil(Func<bool> done)
	{
		string output = "";
		// Shooting only when calm starts each Move after the previous shot has settled.
		for (int i = 0; i < 1500 && !done() && !GameHost.Shown(UI + "/ReLifePanel"); i++)
			output += (State() == GameState.RUN || State() == GameState.RINGRUN) && LevelTests.Chain().Count > 0 && Calm() ? LevelTests.Move() : GameHost.Continue("step 5");
		return output;
	}

	[Fact]
	public void TheEndlessLevelShowsItsNameRunsWavesWithARingRoundBetweenAndEndsOnItsResultWithoutARival()
	{
		// Nothing in the game loads scene "-1"; the host's line does, as LevelMgr's loader takes it.
		string output = GameHost.Run("step 200", "send /LevelMgr LoadLevelByLoading -1", "step 100", "print " + UI + "/SpecialReminder/Text");
		// The expected label keeps its leading spaces exactly as printed.
		Assert.Contains(UI + "/SpecialReminder/Text label:     无尽模式\n", output);

		output += LevelTests.Until(LevelTests.Running) + GameHost.Continue("print " + UI + "/Wave");
		Assert.Contains(UI + "/Wave label: 波次:1\n", output);
		Assert.True(GameHost.Shown(UI + "/Friend"));

		// A chain lost before the first ring round is declined and the level restarted from its result.
		for (int tries = 0; tries < 3 && (State() != GameState.RINGRUN || GameHost.Shown(UI + "/ReLifePanel")); tries++)
		{
			// From the second try on, the revive is cancelled and the level restarted from the
			// lost panel before play resumes; three tries at most.
			if (tries > 0) output += GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 200", "tap " + UI + "/LostPanel/Restart", "step 100") + LevelTests.Until(LevelTests.Running);
			output += PlayUntil(() => State() == GameState.RINGRUN);
		}
		output += LevelTests.Until(Calm, "step 40");
		Assert.Equal(GameState.RINGRUN, State());
		// Wave index 2 once the ring round runs; a path length equal to path00's line count shows
		// that path is loaded.
		Assert.Equal(2, MonsterCreator.Instance.GetWaveIndex());
		Assert.Equal(LevelMgr.Instance.GetPathLength(), ((TextAsset)Resources.Load("GamePath/path00", typeof(TextAsset))).text.Trim().Split('\n').Length);
		Assert.True(GameHost.Shown(UI + "/BallShower"));
		// Unshot, the round's chain takes in no wave's ball.
		int roundBalls = LevelTests.Chain().Count;
		// 120 frames without shooting leave the ring chain's ball count unchanged.
		output += GameHost.Continue("step 120");
		Assert.Equal(roundBalls, LevelTests.Chain().Count);

		output += PlayUntil(() => State() == GameState.RUN) + GameHost.Continue("step 30");
		Assert.Equal(GameState.RUN, State());
		Assert.False(GameHost.Shown(UI + "/BallShower"));
		Assert.Equal(Vector3.zero, GameObject.Find(UI + "/Friend").transform.localPosition);

		// Steps until the chain is lost, lifting a finger whenever a talking panel shows so play
		// continues.
		for (int i = 0; i < 600 && !GameHost.Shown(UI + "/ReLifePanel"); i++)
			output += GameHost.Continue(TalkingPanel.IsShowing ? LevelTests.Finger("up", Vector3.zero) : "step 5");
		// Cancelling the revive ends the run; the result's points and best score are then matched
		// against ScoreMgr and MaxScore.
		output += GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 200", "print " + UI);
		int score = ScoreMgr.Instance.GetScore();
		Assert.Contains(UI + "/GameOverReminder/TimeBonus sprite: 4\n", output);
		Assert.Contains(UI + "/LostPanel/Win/Points label: " + score + "\n", output);
		Assert.Contains(UI + "/LostPanel/Win/Title label: 历史最高分:" + Player.Instance.MaxScore + "\n", output);
		Assert.True(Player.Instance.MaxScore >= score);
		int best = Player.Instance.MaxScore;

		output += GameHost.Continue("tap " + UI + "/LostPanel/Over", "step 100");
		Assert.False(GameHost.Shown(UI + "/OverFriendPanel"));
		Assert.Equal("mainscene", Application.loadedLevelName.ToLowerInvariant());
		Assert.DoesNotContain("Exception:", output);
		// Relaunching and comparing MaxScore shows the best score was saved.
		LevelTests.Relaunch();
		Assert.Equal(best, Player.Instance.MaxScore);
	}

	[Fact]
	public void TheRingRunStagePlaysFiveGradedRoundsOnItsRingAndIsWon()
	{
		GameHost.Fresh();
		LevelMgr.Instance.LoadLevelByLoading("8");
		string output = GameHost.Continue("step 100", "print " + UI + "/SpecialReminder");
		Assert.Contains(UI + "/SpecialReminder/Title sprite: RingRun\n", output);

		// Each round ends on the remind panel, where Grade1 to GradeN show for the rounds done,
		// the current grade is A, B or C, and ShieldButton moves on.
		for (int round = 1; round <= 5; round++)
		{
			output += PlayUntil(() => GameHost.Shown(UI + "/RingRunRemindPanel/bank")) + GameHost.Continue("print " + UI + "/RingRunRemindPanel");
			Assert.Equal(LevelMgr.Instance.GetPathLength(), ((TextAsset)Resources.Load("GamePath/path08", typeof(TextAsset))).text.Trim().Split('\n').Length);
			Assert.Contains(UI + "/RingRunRemindPanel/bank/roundNum sprite: round" + round + "\n", output);
			for (int n = 1; n <= 5; n++)
				Assert.Equal(n <= round, GameHost.Shown(UI + "/RingRunRemindPanel/bank/Grade" + n));
			Assert.Matches("Grade" + round + " sprite: [ABC]\n", output);
			output += GameHost.Continue("tap " + UI + "/RingRunRemindPanel/ShieldButton", "step 30");
		}

		output += LevelTests.Until(() => GameHost.Shown(UI + "/LostPanel")) + GameHost.Continue("step 200", "print " + UI + "/LostPanel");
		Assert.True(GameHost.Shown(UI + "/LostPanel/Win"));
		Assert.Contains(UI + "/LostPanel/Win/Title label: 第 8 关\n", output);
		// The stage 8 win stores LevelConfig.Star as the stage's stars.
		Assert.Equal(LevelConfig.Star, Player.Instance.GetPlayerStage(8).Star);
		Assert.DoesNotContain("Exception:", output);
	}
}
