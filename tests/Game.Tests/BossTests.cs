/*
 * Plays boss stage 10001 and the extra boss kinds through the game host, driving frames and taps
 * as text commands and collecting the console output of each call. Bosses are found among every
 * loaded InGameBoss, keeping only those active in the hierarchy, so a dead boss that is back in
 * its pool drops out. Damage is dealt by calling BossMgr.Instance.CheckBombed at a point, as a
 * bomb ball would. Health is counted as the boss's health sprites that are active and show the
 * clip named on. Each test ends by checking that no output mentions an exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BossTests
{
	const string UI = "/UIRoot/InGameUI";
	const string Map = "/UIRoot/LevelChooseMap/LevelChooseController";
	const string Prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel";

	static List<InGameBoss> Bosses()
	{
		return new List<InGameBoss>(Array.ConvertAll(Array.FindAll(Resources.FindObjectsOfTypeAll(typeof(InGameBoss)), o => ((InGameBoss)o).gameObject.activeInHierarchy), o => (InGameBoss)o));
	}

	// A bomb ball cleared at the boss: the chain's own blast call (MonsterListMgr.ClearAndCheck).
	static string Bomb(InGameBoss boss)
	{
		BossMgr.Instance.CheckBombed(boss.transform.position);
		return GameHost.Continue("step 1");
	}

	// A blast within reach of this boss alone; the bosses wander, so it waits until one is found.
	static string BombAlone(InGameBoss boss)
	{
		string output = "";
		// Up to 100 tries; after each failed scan the loop's increment steps one frame and keeps
		// its output, since the bosses move between tries. With no clear point after 100 tries it
		// returns without any blast.
		for (int i = 0; i < 100; i++, output += GameHost.Continue("step 1"))
			for (int a = 0; a < 360; a += 15)
			{
				// There are 24 candidate points, every 15 degrees on a circle of radius 230 around
				// the boss in the x-y plane.
				Vector3 p = boss.transform.position + 230 * new Vector3(Mathf.Cos(a * Mathf.Deg2Rad), Mathf.Sin(a * Mathf.Deg2Rad), 0);
				// A point is used only if every other boss is at least about 244.9 units away
				// (square distance 60000), so about 15 units farther than this boss is.
				if (Bosses().TrueForAll(b => b == boss || (b.transform.position - p).sqrMagnitude >= 60000))
				{
					BossMgr.Instance.CheckBombed(p);
					return output + GameHost.Continue("step 1");
				}
			}
		return output;
	}

	static int Pips(InGameBoss boss)
	{
		return Array.FindAll(boss.healthSprs, s => s.gameObject.activeSelf && s.CurrentClip.name == "on").Length;
	}

	[Fact]
	public void TheChapterGateOpensTheBossStageWhoseBossesShootIntoTheChainAndBombingThemAllWinsIt()
	{
		string output = GameHost.RunOnMap();
		// Chapter 1's sixteen stages are recorded as won and saved before the relaunch, so the map
		// starts from that progress.
		GameHost.WinStages(16);
		Player.Instance.MaxStageId = 16;
		Player.Instance.SaveData();
		output += LevelTests.Relaunch() + GameHost.Continue("tap " + Map + "/Buttons/Chapter1", "print " + Prepare);
		Assert.Contains(Prepare + "/Level label: Level  10001\n", output);
		Assert.Contains(Prepare + "/Task1 label: 击败Boss\n", output);

		output += GameHost.Continue("tap " + Prepare + "/StartButton") + GameHost.Continue("step 100") + LevelTests.Until(LevelTests.Running) + GameHost.Continue("print " + UI + "/Mission1");
		Assert.Equal("10001", Application.loadedLevelName);
		Assert.Contains(UI + "/Mission1 label: 击杀\n" + UI + "/Mission1 sprite: Boss\n", output);
		List<InGameBoss> bosses = Bosses();
		Assert.Equal(3, bosses.Count);
		// All three bosses start with three pips.
		Assert.All(bosses, b => Assert.Equal(3, Pips(b)));

		output += LevelTests.Until(() => LevelTests.Chain().Exists(m => m.IsEnemy));
		Assert.Contains(LevelTests.Chain(), m => m.IsEnemy);

		int gold = Player.Instance.Gold;
		// There are three rounds, each bombing every boss once: after round hit each boss has 3 -
		// hit pips, e.g. 1 after the second round. The 100 frames between rounds outlast the stun
		// a hit leaves, during which a further blast takes nothing (the next test checks this).
		for (int hit = 1; hit <= 3; hit++)
		{
			foreach (InGameBoss boss in bosses) output += Bomb(boss);
			Assert.All(bosses, b => Assert.Equal(3 - hit, Pips(b)));
			output += GameHost.Continue("step 100");
		}
		output += LevelTests.Until(() => GameHost.Shown(UI + "/LostPanel/Win")) + GameHost.Continue("step 100", "print " + UI + "/LostPanel");
		Assert.Contains(UI + "/LostPanel/Win/Title label: BOSS关\n", output);
		Assert.Contains(UI + "/LostPanel/Button label: 继续闯关\n", output);
		Assert.True(Player.Instance.GetPlayerBossStage(10001).Star > 0);
		// The boss stage pays exactly 20 gold on a win.
		Assert.Equal(gold + 20, Player.Instance.Gold);

		output += GameHost.Continue("tap " + UI + "/LostPanel/Button", "step 100");
		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Equal(2, Player.Instance.MaxChapterId);
		// The gate sprite on the map plays the clip named after the stage's star count, e.g. 3 for
		// three stars.
		Assert.Equal(Player.Instance.GetPlayerBossStage(10001).Star.ToString(), GameObject.Find(Map + "/Buttons/Chapter1/Gate/AnimatedSprite").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void ABlastOutOfReachOrOnAStunnedBossTakesNoHealthAndTheStageIsWonOnlyWhenTheLastBossDies()
	{
		string output = LevelTests.Play("10001");
		List<InGameBoss> bosses = Bosses();
		// This point lies far below the bosses, so no pip is lost.
		BossMgr.Instance.CheckBombed(new Vector3(0, -600, 0));
		Assert.All(bosses, b => Assert.Equal(3, Pips(b)));

		// The second blast comes one frame after the first, while the boss is stunned (yunObj
		// shown), so it keeps 2 pips; after 95 more frames a third blast takes one.
		output += BombAlone(bosses[0]) + BombAlone(bosses[0]);
		Assert.Equal(2, Pips(bosses[0]));
		Assert.True(bosses[0].yunObj.activeSelf);
		output += GameHost.Continue("step 95") + BombAlone(bosses[0]);
		Assert.Equal(1, Pips(bosses[0]));

		// Boss 0 has 1 pip and the others 3, so three rounds of waiting 95 frames and bombing each
		// live boss kill boss 0 in the first round and the last two in the third. Before each
		// round the stage must still be running.
		for (int round = 0; round < 3; round++)
		{
			Assert.True(BossMgr.HasBoss);
			Assert.True(LevelTests.Running());
			output += GameHost.Continue("step 95");
			foreach (InGameBoss boss in bosses) if (Pips(boss) > 0) output += BombAlone(boss);
		}
		// Five frames let the last death end the stage.
		output += GameHost.Continue("step 5");
		Assert.False(BossMgr.HasBoss);
		Assert.Equal(GameState.END, GameStateController.Instance.GetGameState());
		Assert.DoesNotContain("Exception:", output);
	}

	// A dead boss goes back to the pool; the next boss made takes it and is set up again, as LevelConfig sets up 10001's moving bosses.
	[Fact]
	public void ABossTakenAgainFromThePoolKeepsItsHealthPipsInPlace()
	{
		string output = LevelTests.Play("10001");
		InGameBoss boss = Bosses()[1];
		// These are the pips' local positions before the boss dies, compared again after the pool
		// hands the boss out.
		Vector3[] pips = Array.ConvertAll(boss.healthSprs, s => s.transform.localPosition);
		// Three blasts, 95 frames apart, kill it and deactivate its object.
		for (int hit = 0; hit < 3; hit++) output += BombAlone(boss) + GameHost.Continue("step 95");
		Assert.False(boss.gameObject.activeSelf);

		// This is expected to reuse the same object from the pool, since that object becomes
		// active again.
		BossMgr.Instance.CreateBossAt(Vector3.zero, BOSSTYPE.MOVING, FIRETYPE.NORMAL, 5, 0, 0.6f, false, 3);
		Assert.True(boss.gameObject.activeSelf);
		Assert.Equal(pips, Array.ConvertAll(boss.healthSprs, s => s.transform.localPosition));
		Assert.DoesNotContain("Exception:", output);
	}

	// The little bosses wander, each by its own move; a hit on one stops only its own.
	[Fact]
	public void AHitOnOneBossLeavesTheOtherBossesMoving()
	{
		string output = LevelTests.Play("10001");
		// A boss counts as moving while it carries an iTween component.
		Predicate<InGameBoss> moving = b => b.GetComponent<iTween>() != null;
		output += LevelTests.Until(() => Bosses().FindAll(moving).Count == 2);
		// With exactly two movers, Find and FindLast pick different bosses.
		InGameBoss hit = Bosses().Find(moving), other = Bosses().FindLast(moving);
		output += BombAlone(hit);
		Assert.Equal(2, Pips(hit));

		Vector3 at = other.transform.position;
		output += GameHost.Continue("step 45");
		// The boss that was not hit has moved within 45 frames.
		Assert.NotEqual(at, other.transform.position);
		Assert.DoesNotContain("Exception:", output);
	}

	// No shipped stage sets BossType BULL or TWEEN; these are LevelConfig's calls for them.
	[Fact]
	public void TheBullBossesShotLocksTheCannonTheTweenPairsIceBossShieldsBallsAndThePairIsHurtInTurn()
	{
		string output = LevelTests.Play("1");
		BossMgr.Instance.CreateBullBoss(1);
		BossMgr.Instance.CreateTweenBoss();
		List<InGameBoss> bosses = Bosses();
		// The two tween bosses are told apart by side: first is the one left of x = 0.
		InGameBoss bull = bosses.Find(b => b is BullBoss), first = bosses.Find(b => b is TweenBoss && b.transform.position.x < 0), second = bosses.Find(b => b is TweenBoss && b != first);
		output += LevelTests.Until(() => ShootPoint.Instance.lockObj.activeSelf);
		Assert.True(ShootPoint.Instance.lockObj.activeSelf);
		output += LevelTests.Until(() => LevelTests.Chain().Exists(m => m.Special == SpecialState.SHEILD));
		Assert.Contains(LevelTests.Chain(), m => m.Special == SpecialState.SHEILD);

		// The pair is hurt in turn: a blast on second before first takes nothing.
		output += BombAlone(second);
		Assert.Equal(3, Pips(second));
		// Then first, second and the bull each take one blast. The pair drop to 2 pips each and
		// the bull, made by CreateBullBoss(1), drops to 0, yet bosses remain.
		output += BombAlone(first) + BombAlone(second) + BombAlone(bull) + GameHost.Continue("step 5");
		Assert.Equal(2, Pips(first));
		Assert.Equal(2, Pips(second));
		Assert.Equal(0, Pips(bull));
		Assert.True(BossMgr.HasBoss);
		Assert.DoesNotContain("Exception:", output);
	}
}
