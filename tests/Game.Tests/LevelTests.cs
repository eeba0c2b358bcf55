/*
 * Drives the game through GameHost commands (taps, finger gestures, frame steps and prints) and
 * checks how a level runs: starting from the map, the chain's movement, shooting and matches,
 * timed levels, wins and losses, boosts, pause and the way back to the map. The helpers form a
 * simple player bot. Chain reads the balls, FirstHit projects them onto a shot line to find what a
 * shot would meet, Target picks a reachable ball of a colour, Move chooses one action, PlayOn
 * repeats Move while the level runs and PlayToWin retries after losses. Most tests begin with
 * Play, which resets the host and lets a callback seed the player before the level loads. The
 * output of every command is concatenated so that tests can assert on printed labels and on the
 * absence of "Exception:".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Scene paths used in tap and print commands and in GameHost.Shown; a printed label shows up
	/// in the output as a "&lt;path&gt; label: &lt;text&gt;" line, which the asserts match.
	/// </summary>
	const string UI = "/UIRoot/InGameUI";
	const string Map = "/UIRoot/LevelChooseMap/LevelChooseController";
	const string Prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel";

	/// <summary>
	/// Runs the first commands once, then steps 5 frames at a time until done returns true, for at
	/// most 600 rounds. It returns without failing if done never holds, so callers check the state
	/// afterwards.
	/// </summary>
	internal static string Until(Func<bool> done, params string[] first)
	{
		string output = GameHost.Continue(first);
		// done is checked before each step, so a condition that already holds costs no frames; the
		// round cap keeps a condition that never comes true from hanging the test.
		for (int i = 0; i < 600 && !done(); i++) output += GameHost.Continue("step 5");
		return output;
	}

	internal static bool Running()
	{
		// The null check comes first, so Running is false rather than throwing before a level
		// scene has created the controller.
		return GameStateController.Instance != null && GameStateController.Instance.GetGameState() == GameState.RUN;
	}

	// A level started as the game starts it (PreparePanel's Play), up to its chain's run; held is what the player holds before.
	internal static string Play(string level, Action held = null)
	{
		// Fresh comes first so that the held callback changes the reset player, and those changes
		// are in place when the level loads and reads them.
		GameHost.Fresh();
		if (held != null) held();
		LevelMgr.Instance.LoadLevelByLoading(level);
		// Stepping continues through the intro (the level first sits in TALK, as the first test
		// shows) until the state is RUN.
		return Until(Running, "step 5");
	}

	// The game closed and started again on the same saved data, up to the map.
	internal static string Relaunch()
	{
		GameHost.Restart();
		Engine.LoadScene("LogoScene");
		// A fixed 405 frames are stepped rather than waiting on a condition, so callers rely on
		// the map scene being up by then.
		return GameHost.Continue("step 5", "step 400");
	}

	internal static List<Monster> Chain()
	{
		// Index 0 is the front ball and the last index is the newest one at the back; steps fall
		// toward the back of the list.
		return MonsterListMgr.Instance.GetMyList();
	}

	internal static string Finger(string kind, Vector3 world)
	{
		// The screen position is truncated to whole pixels for the finger command. A down and up
		// at Vector3.zero is how Move and the bomb test swap the loaded ball with the next one.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return "finger " + kind + " " + (int)p.x + " " + (int)p.y;
	}

	internal static string Shoot(Vector3 at)
	{
		// A press and release at the same point fires toward it; only six frames follow, so
		// callers poll for the result themselves.
		return GameHost.Continue(Finger("down", at), Finger("up", at), "step 6");
	}

	// The chain ball a shot toward target meets first, as the player sees the balls.
	internal static Monster FirstHit(Vector3 target)
	{
		Vector3 from = ShootPoint.Instance.transform.position;
		// (dx, dy) is the shot line from the cannon to the target in the XY plane; its length
		// normalises the dot and cross products below.
		float dx = target.x - from.x, dy = target.y - from.y, length = (float)Math.Sqrt(dx * dx + dy * dy);
		Monster first = null;
		float best = float.MaxValue;
		foreach (Monster m in Chain())
		{
			float mx = m.transform.position.x - from.x, my = m.transform.position.y - from.y;
			// along is the ball's distance along the shot line and off is its distance from the
			// line. Example: cannon at (0,0), target at (100,0), ball at (80,30) gives along = 80
			// and off = 30, so the ball counts.
			float along = (mx * dx + my * dy) / length, off = Math.Abs(mx * dy - my * dx) / length;
			// A ball counts if it lies ahead of the cannon, no more than 60 units past the target,
			// within 50 of the line and more than 200 steps short of the track's end. The nearest
			// one along the line wins, and null means open space to Move.
			if (along > 0 && along < length + 60 && off < 50 && along < best && m.GetStep() < LevelMgr.Instance.GetPathLength() - 200)
			{
				best = along;
				first = m;
			}
		}
		return first;
	}

	// The front-most ball a shot reaches first that has the given colour, next to another of it when pair is set.
	static Monster Target(int kind, bool pair)
	{
		// Walks the chain from front to back, so the first ball that qualifies is the one furthest
		// along the track.
		List<Monster> list = Chain();
		for (int i = 0; i < list.Count; i++)
		{
			Monster m = list[i];
			// Skips balls within the track's first 20 steps, balls of another colour and balls a
			// shot would not reach first.
			if (m.GetStep() < 20 || m.GetKind() != kind || FirstHit(m.transform.position) != m) continue;
			// For a pair, a same-coloured list neighbour (list[i-1] ahead or list[i+1] behind)
			// must be under 80 steps away. Example: same-coloured balls at steps 300 and 250 pair;
			// balls at 300 and 200 do not.
			if (!pair || (i > 0 && list[i - 1].GetKind() == kind && list[i - 1].GetStep() - m.GetStep() < 80)
				|| (i + 1 < list.Count && list[i + 1].GetKind() == kind && m.GetStep() - list[i + 1].GetStep() < 80)) return m;
		}
		return null;
	}

	// The ball waiting at the given point of the cannon.
	internal static Monster BallAt(Transform point)
	{
		// FindObjectsOfTypeAll also returns inactive objects, hence the activeInHierarchy filter.
		// The match is by X and Y within 0.01, and the result is null when no active ball sits at
		// the point.
		return (Monster)Array.Find(Resources.FindObjectsOfTypeAll(typeof(Monster)), o => ((Monster)o).gameObject.activeInHierarchy
			&& Math.Abs(((Monster)o).transform.position.x - point.position.x) < 0.01f && Math.Abs(((Monster)o).transform.position.y - point.position.y) < 0.01f);
	}

	// A player's move: shoot a pair of the cannon's colour; else swap when the next ball has a pair; else, while the chain
	// is short or far from its end, shoot one ball of the colour; else shoot into the open to spend the ball.
	internal static string Move()
	{
		// GetNowKind is the colour of the ball loaded to fire.
		int kind = ShootPoint.Instance.GetNowKind();
		Monster m = Target(kind, true), next = BallAt(ShootPoint.Instance.nextPoint);
		if (m != null) return Shoot(m.transform.position);
		// A swap is only tried when the loaded colour passes IsNormalBird. It fires nothing, so
		// the next call to Move sees the swapped ball.
		if (next != null && UtilAlgorithm.IsNormalBird(kind) && Target(next.GetKind(), true) != null) return GameHost.Continue(Finger("down", Vector3.zero), Finger("up", Vector3.zero));
		m = Target(kind, false);
		// Example: with a path length of 2000 and the front ball at step 1600, the check 1600 <
		// 1500 fails, so with 8 or more balls the ball is spent in the open instead.
		if (m != null && (Chain().Count < 8 || Chain()[0].GetStep() < LevelMgr.Instance.GetPathLength() - 500)) return Shoot(m.transform.position);
		// Tries directions every 10 degrees at radius 600 around the world origin and fires at the
		// first one FirstHit finds empty; if all 36 are blocked, 5 frames pass instead.
		for (int a = 0; a < 360; a += 10)
		{
			Vector3 open = new Vector3(600 * Mathf.Cos(a * Mathf.Deg2Rad), 600 * Mathf.Sin(a * Mathf.Deg2Rad), 0);
			if (FirstHit(open) == null) return Shoot(open);
		}
		return GameHost.Continue("step 5");
	}

	// No ball in flight or pushed into place, no gap being closed and no gem flying to the score.
	static bool Quiet()
	{
		// The three-of-a-colour test waits on this before its measured shot, so that the score it
		// measures comes from that shot alone. Inactive balls are ignored, and any active
		// FlyMonster makes the field not quiet.
		return Running() && !MonsterListMgr.Instance.IsSpeedUp && MonsterListMgr.Instance.AttractCount() == 0
			&& Array.TrueForAll(Resources.FindObjectsOfTypeAll(typeof(Monster)), o => !((Monster)o).gameObject.activeInHierarchy || (((Monster)o).myState != MonsterState.FLYING && ((Monster)o).myState != MonsterState.PUSHING))
			&& Array.TrueForAll(Resources.FindObjectsOfTypeAll(typeof(FlyMonster)), o => !((FlyMonster)o).gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Makes moves while the level runs and steps 10 frames otherwise. It stops when done holds,
	/// when timeScale is zero (the revive offer sets it to zero, as the revive test checks) or at
	/// END, and after 1000 rounds at most.
	/// </summary>
	static string PlayOn(Func<bool> done)
	{
		string output = "";
		for (int i = 0; i < 1000 && !done() && Time.timeScale > 0 && GameStateController.Instance.GetGameState() != GameState.END; i++)
			output += Running() ? Move() : GameHost.Continue("step 10");
		return output;
	}

	// Plays the level to its end, up to its result; a lost try is declined, restarted from the result panel and played again.
	static string PlayToWin()
	{
		string output = "";
		for (int tries = 0; tries < 4; tries++)
		{
			// PlayOn with a done that is never true plays until time stops or the game ends. Until
			// then waits for whichever result panel comes up.
			output += PlayOn(() => false) + Until(() => GameHost.Shown(UI + "/LostPanel") || GameHost.Shown(UI + "/ReLifePanel")) + GameHost.Continue("step 90");
			// A loss brings up the revive panel first; a win goes to LostPanel, which holds the
			// Win view, so the absence of the revive panel ends the loop.
			if (!GameHost.Shown(UI + "/ReLifePanel")) break;
			output += GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 100", "tap " + UI + "/LostPanel/Restart", "step 80") + Until(Running);
		}
		return output;
	}

	// The seconds on the level's clock as last printed.
	static int Clock(string output)
	{
		// Takes the five characters after the last printed Time label and reads them as mm:ss, so
		// a fresh print must come before each call. Example: "01:05" gives 1 * 60 + 5 = 65.
		string label = output.Substring(output.LastIndexOf(UI + "/Time label: ") + (UI + "/Time label: ").Length, 5);
		return int.Parse(label.Substring(0, 2)) * 60 + int.Parse(label.Substring(3));
	}

	[Fact]
	public void LevelOneStartsFromTheMapThroughItsPreparePanelAndLoadingAndShowsItsGoalBeforeTheChainRuns()
	{
		// The prepare panel at localPosition zero is how the tests see it open; the menu test
		// expects (0, 1000, 0) there instead.
		string output = GameHost.RunOnMap("tap " + Map + "/Buttons/LevelButton1", "print " + Prepare);
		Assert.Contains(Prepare + "/Level label: Level  1\n", output);
		Assert.Contains(Prepare + "/Skills/SkillInfo(Clone)/Name label: 瞄准镜\n", output);
		Assert.Equal(Vector3.zero, GameObject.Find(Prepare).transform.localPosition);

		// Moved an hour back so that the assert below can tell that pressing Start rewrote it.
		Player.Instance.LiveUpdateTime = DateTime.Now.AddHours(-1);
		output += GameHost.Continue("tap " + Prepare + "/StartButton", "step 10");
		Assert.Equal(29, Player.Instance.Live);
		Assert.True(DateTime.Now - Player.Instance.LiveUpdateTime < TimeSpan.FromMinutes(1));
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal("1", LevelMgr.Instance.LevelToLoad);

		List<string> asked = new List<string>();
		// Wraps the builder to record each scene the loading scene asks for, while still building
		// it through the previous builder, so the test can check that only "1" was built.
		Func<string, bool> build = Engine.SceneBuilder;
		Engine.SceneBuilder = name => { asked.Add(name); return build(name); };
		output += GameHost.Continue("step 90", "print " + UI);

		Assert.Equal(new[] { "1" }, asked);
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(GameState.TALK, GameStateController.Instance.GetGameState());
		Assert.Contains(UI + "/Score label: 0\n", output);
		Assert.Contains(UI + "/SpecialReminder/Text label: 第1关\n\n把所有小球消除在到达终点之前\n", output);

		output += Until(Running);
		Assert.True(Running());
		Assert.NotEmpty(Chain());
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheChainRollsForwardAlongTheLevelsTrack()
	{
		string output = Play("1");
		// The track file holds one "x,y,z" line per step, so each ball's position must equal the
		// line at its truncated step.
		string[] track = ((TextAsset)Resources.Load("GamePath/path11", typeof(TextAsset))).text.Split('\n');
		Monster front = Chain()[0];
		float step = front.GetStep();

		output += GameHost.Continue("step 60");

		// The same ball still at index 0 after 60 frames shows that nothing was put ahead of it
		// while it moved at least 30 steps.
		Assert.Same(front, Chain()[0]);
		Assert.True(front.GetStep() > step + 30, step + " -> " + front.GetStep());
		for (int i = 0; i < Chain().Count; i++)
		{
			string[] xyz = track[(int)Chain()[i].GetStep()].Split(',');
			Assert.Equal(new Vector3(float.Parse(xyz[0]), float.Parse(xyz[1]), float.Parse(xyz[2])), Chain()[i].transform.position);
			if (i > 0) Assert.True(Chain()[i - 1].GetStep() - Chain()[i].GetStep() >= 49);
		}
		Assert.DoesNotContain("Exception:", output);
	}

	// A level set to two paths splits its waves in half: the first path hands out the first half and the second the rest,
	// each ball once (no shipped level has two paths).
	[Fact]
	public void OnTwoPathsEachPathHandsOutItsOwnHalfOfTheWaves()
	{
		string output = Play("1");
		// Set after Play, so the running level was built on one path and only the wave read below
		// sees two. The finally block restores the static flag for later tests.
		LevelConfig.DoublePath = true;
		try
		{
			MonsterCreator.Instance.ReadWaveData(1, 1);
			int first = 0, second = 0;
			while (MonsterCreator.Instance.Next() != null) first++;
			while (MonsterCreator.Instance.List2Next() != null) second++;
			Assert.Equal(44, MonsterCreator.Instance.GetTotalCount());
			Assert.Equal(22, first);
			Assert.Equal(22, second);
		}
		finally
		{
			LevelConfig.DoublePath = false;
		}
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void ADragAimsTheCannonAndReleasingFiresTheBallIntoTheChain()
	{
		string output = Play("1");
		Monster target = null;
		int kind = 0;
		// Waits for a reachable ball past step 100 whose colour and both neighbours' colours
		// differ from the cannon's, and whose neighbours are not kind 0. The shot then goes in
		// without a match and stays in the chain to be found by id.
		output += Until(() =>
		{
			List<Monster> list = Chain();
			kind = ShootPoint.Instance.GetNowKind();
			target = list.Find(m =>
			{
				int i = list.IndexOf(m);
				return i > 0 && i + 1 < list.Count && m.GetStep() > 100 && FirstHit(m.transform.position) == m && m.GetKind() != kind
					&& list[i - 1].GetKind() != kind && list[i + 1].GetKind() != kind && list[i - 1].GetKind() != 0 && list[i + 1].GetKind() != 0;
			});
			return target != null && !MonsterListMgr.Instance.IsSpeedUp;
		});
		Monster ball = BallAt(ShootPoint.Instance.firePoint);

		Vector3 at = target.transform.position;
		// Press below the cannon, drag, then drag onto the target. With no release, the cannon
		// must turn to within 1 degree of the target while the loaded ball stays at the fire point
		// with no chain id (-1).
		output += GameHost.Continue(Finger("down", Vector3.down * 300), Finger("drag", Vector3.down * 200), Finger("drag", at));
		Assert.True(Vector3.Angle(ShootPoint.Instance.transform.rotation * Vector3.up, new Vector3(at.x, at.y, 0) - ShootPoint.Instance.transform.position) < 1);
		Assert.Same(ball, BallAt(ShootPoint.Instance.firePoint));
		Assert.Equal(-1, MonsterListMgr.Instance.GetId(ball));

		output += GameHost.Continue(Finger("up", target.transform.position), "step 20");

		Assert.Equal(kind, ball.GetKind());
		// After the release the fired ball keeps its colour and takes an id next to the target's.
		Assert.Equal(1, Math.Abs(MonsterListMgr.Instance.GetId(ball) - MonsterListMgr.Instance.GetId(target)));
		Assert.NotSame(ball, BallAt(ShootPoint.Instance.firePoint));
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void ThreeOfAColourClearForScoreAndTheGoldGoalCounts()
	{
		string output = Play("6") + GameHost.Continue("print " + UI + "/Mission1");
		Assert.Contains(UI + "/Mission1 label: 0/60\n" + UI + "/Mission1 sprite: gold\n", output);

		Monster target = null;
		// Makes moves until the field is quiet and a non-special ball with a same-coloured
		// neighbour is reachable for the loaded colour, so the next single shot makes a plain
		// match.
		for (int i = 0; i < 400 && !(Quiet() && (target = Target(ShootPoint.Instance.GetNowKind(), true)) != null && target.Special == SpecialState.NULL); i++)
			output += Quiet() ? Move() : GameHost.Continue("step 3");
		int score = ScoreMgr.Instance.GetScore();
		output += GameHost.Continue(Finger("down", target.transform.position), Finger("up", target.transform.position));
		// Steps frame by frame, up to 60 frames, until the score has risen by at least 300.
		for (int i = 0; i < 60 && ScoreMgr.Instance.GetScore() < score + 300; i++) output += GameHost.Continue("step 1");

		// An id of -1 means the target has left the chain.
		Assert.Equal(-1, MonsterListMgr.Instance.GetId(target));
		Assert.True(ScoreMgr.Instance.GetScore() >= score + 300);
		output += GameHost.Continue("print " + UI + "/Score");
		Assert.Contains(UI + "/Score label: " + ScoreMgr.Instance.GetScore() + "\n", output);

		// Plays on until any gold is collected; the expected label shows min(gold, 60) against 60.
		output += PlayOn(() => LevelConfig.NowGold > 0) + GameHost.Continue("step 60", "print " + UI + "/Mission1");
		Assert.True(LevelConfig.NowGold > 0);
		Assert.EndsWith(UI + "/Mission1 label: " + Math.Min(LevelConfig.NowGold, 60) + "/60\n" + UI + "/Mission1 sprite: gold\n", output);
		Assert.DoesNotContain("Exception:", output);
	}

	// Level 6's first wave has two blocks of ten for its gold rule (two gold balls a block); with one gold left to collect it
	// carries one gold ball.
	[Fact]
	public void WithOneGoldLeftToCollectLevelSixsFirstWaveCarriesOneGoldBall()
	{
		string output = Play("6", () =>
		{
			PlayerStage played = new PlayerStage();
			played.StageId = 6;
			played.ChapterId = 1;
			played.Gold = 59;
			// Seeded in the held callback so that the stage record is in place when level 6 builds
			// its first wave.
			Player.Instance.AddPlayerStage(1, played);
		}) + Until(() => Chain().Exists(m => m.GetKind() == 0));
		// The first wave is taken as every ball ahead of the first kind 0 ball in the chain.
		List<Monster> wave = Chain().GetRange(0, Chain().FindIndex(m => m.GetKind() == 0));

		Assert.Equal(24, wave.Count);
		Assert.Single(wave, m => m.Special == SpecialState.GOLD);
		Assert.DoesNotContain("Exception:", output);
	}

	// A match that takes a bomb ball (the chapter's boss stage brings them) sets it off once, and it is counted once.
	[Fact]
	public void AMatchThatTakesABombBallSetsItOffOnce()
	{
		string output = "";
		int bombs = 0, blasts = 0;
		// Counts buffClear messages that carry BOMB. bombs is reset before each shot at a bomb, so
		// blasts gets that shot's count alone.
		Callback<SpecialState> count = s => { if (s == SpecialState.BOMB) bombs++; };
		Messenger<SpecialState>.AddListener("buffClear", count);
		try
		{
			// Up to 3000 rounds. A new run of level 10001 starts on the first round and whenever a
			// revive or lost panel is up, since a run can end before a bomb comes within reach.
			for (int i = 0; i < 3000 && blasts == 0; i++)
			{
				if (i == 0 || GameHost.Shown(UI + "/ReLifePanel") || GameHost.Shown(UI + "/LostPanel")) output += Play("10001");
				Monster bomb = Chain().Find(m => m.Special == SpecialState.BOMB && m.GetStep() > 20 && FirstHit(m.transform.position) == m), next = BallAt(ShootPoint.Instance.nextPoint);
				// Ordinary moves are made while no bomb is reachable or while the chain is closing
				// a gap. A bomb of another colour is handled by a swap when the next ball matches
				// it, or else by a shot into the open.
				if (bomb == null || MonsterListMgr.Instance.IsSpeedUp || MonsterListMgr.Instance.AttractCount() > 0) output += Move();
				else if (bomb.GetKind() == ShootPoint.Instance.GetNowKind())
				{
					// Shots of its colour at the bomb until they make a match with it.
					bombs = 0;
					output += GameHost.Continue(Finger("down", bomb.transform.position), Finger("up", bomb.transform.position));
					// Steps frame by frame, up to 60 frames, for the first BOMB message. A
					// non-zero count ends the loop and must be exactly 1; a zero count lets play
					// go on.
					for (int f = 0; f < 60 && bombs == 0; f++) output += GameHost.Continue("step 1");
					blasts = bombs;
				}
				else if (next != null && next.GetKind() == bomb.GetKind()) output += GameHost.Continue(Finger("down", Vector3.zero), Finger("up", Vector3.zero));
				else output += Shoot(Array.Find(new[] { Vector3.up, Vector3.right, Vector3.left, Vector3.down }, v => FirstHit(v * 600) == null) * 600);
			}
		}
		finally
		{
			// The listener is removed even when an assert stops the loop, so later tests get no
			// stray counts.
			Messenger<SpecialState>.RemoveListener("buffClear", count);
		}
		Assert.Equal(1, blasts);
		Assert.DoesNotContain("Exception:", output);
	}

	// Shots onto the track, behind the last ball whenever it has room behind it: a new ball still comes in last, and
	// every replay of level 1 ends lost or won.
	[Fact]
	public void ReplaysWithShotsOntoTheTrackKeepTheNewestBallLastAndAllEnd()
	{
		// The fixed seed makes the random aims repeat on every run of the test.
		System.Random aim = new System.Random(20);
		for (int replay = 0; replay < 40; replay++)
		{
			string output = Play("1");
			// Each replay runs until a result panel shows, for at most 600 rounds; the assert
			// after the loop fails a replay that never ended.
			for (int i = 0; i < 600 && !GameHost.Shown(UI + "/ReLifePanel") && !GameHost.Shown(UI + "/LostPanel"); i++)
			{
				List<Monster> list = Chain();
				Monster last = list.Count > 0 ? list[list.Count - 1] : null;
				// Before every action, the last ball must have the lowest step of the chain; the
				// message lists every step if it fails.
				Assert.True(last == null || list.TrueForAll(m => m.GetStep() >= last.GetStep()), string.Join(",", list.ConvertAll(m => (int)m.GetStep())));
				// While the last ball is at step 70 or more and is not kind 0, the shot goes 40
				// steps behind it; otherwise it goes to a random step between 1 and 100 short of
				// the track's end. Example: a last ball at step 150 draws a shot at step 110.
				if (!Running()) output += GameHost.Continue("step 5");
				else if (last != null && last.GetStep() >= 70 && last.GetKind() != 0) output += Shoot(LevelMgr.Instance.GetPosByStep(last.GetStep() - 40));
				else output += Shoot(LevelMgr.Instance.GetPosByStep(aim.Next(1, LevelMgr.Instance.GetPathLength() - 100)));
			}
			Assert.True(GameHost.Shown(UI + "/ReLifePanel") || GameHost.Shown(UI + "/LostPanel"));
			Assert.DoesNotContain("Exception:", output);
		}
	}

	[Fact]
	public void ATimedLevelsClockRunsDownAndAtZeroWithTheGoalUnmetTheLevelIsLost()
	{
		string output = Play("4") + GameHost.Continue("step 30", "print " + UI + "/Time");
		int start = Clock(output);
		// 150 frames are expected to take 4 to 5 seconds off the shown clock; the range allows for
		// where the whole-second boundary falls.
		output += GameHost.Continue("step 150", "print " + UI + "/Time");
		Assert.InRange(start - Clock(output), 4, 5);

		// No moves are made, so the revive offer comes when the clock runs out.
		output += Until(() => GameHost.Shown(UI + "/ReLifePanel")) + GameHost.Continue("print " + UI);

		Assert.Contains(UI + "/Time label: 00:00\n", output);
		Assert.Contains(UI + "/GameOverReminder/TimeBonus sprite: 4\n", output);
		Assert.Contains(UI + "/ReLifePanel/Tip sprite: d3\n", output);
		Assert.NotEmpty(Chain());
		// The front ball is short of the track's end, so the loss came from the clock and not from
		// the chain arriving.
		Assert.True(Chain()[0].GetPercent() < 0.99f);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void WinningLevelOneGivesStarsGoldAndExpAndTheMapKeepsItPassedAfterARestart()
	{
		string output = GameHost.RunOnMap("tap " + Map + "/Buttons/LevelButton1", "tap " + Prepare + "/StartButton", "step 100");
		// Read after Start has been pressed, so that only the win's changes are compared below.
		int gold = Player.Instance.Gold, exp = Player.Instance.Exp;
		output += PlayToWin() + GameHost.Continue("print " + UI + "/LostPanel");
		int score = ScoreMgr.Instance.GetScore(), star = LevelConfig.Star;

		Assert.InRange(star, 1, 3);
		Assert.Contains(UI + "/LostPanel/Win/Title label: 第 1 关\n", output);
		Assert.Contains(UI + "/LostPanel/Win/Score label: 得分:" + score + "\n", output);
		// Exp is score / 100 in integer division; a score of 2550 gives +25.
		Assert.Contains(UI + "/LostPanel/Win/Exp label: +" + score / 100 + "\n", output);
		Assert.Contains(UI + "/LostPanel/Win/Gold label: 0\n", output);
		Assert.Equal(star, Array.FindAll(new[] { 1, 2, 3 }, n => GameHost.Shown(UI + "/LostPanel/Win/Stars/Star" + n)).Length);
		Assert.Equal(gold, Player.Instance.Gold);
		Assert.Equal(exp + score / 100, Player.Instance.Exp);
		Assert.Equal(star, Player.Instance.GetPlayerStage(1).Star);

		// The first win passes the furthest stage: the map plays its pass, then opens stage 2.
		string map = GameHost.Continue("tap " + UI + "/LostPanel/Button", "step 200", "print " + Prepare + "/Level");
		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Contains("PassAnim", map);
		Assert.EndsWith(Prepare + "/Level label: Level  2\n", map);
		Assert.Equal(star, GameObject.Find(Map + "/Buttons/LevelButton1").GetComponent<LevelButton>().NumStars);

		// A lost replay of the won stage plays no pass.
		output += map + GameHost.Continue("tap " + Prepare + "/CloseButton", "tap " + Map + "/Buttons/LevelButton1", "tap " + Prepare + "/StartButton", "step 100");
		// No moves are made, so the chain reaches the end and the revive offer comes.
		output += Until(() => GameHost.Shown(UI + "/ReLifePanel")) + GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 100");
		map = GameHost.Continue("tap " + UI + "/LostPanel/Button", "step 200", "print " + Prepare + "/Level");
		Assert.DoesNotContain("PassAnim", map);
		Assert.EndsWith(Prepare + "/Level label: Level  1\n", map);
		output += map;

		// After a relaunch, the stars, the furthest stage (1) and the exp must come back from
		// saved data.
		output += Relaunch();
		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Equal(star, GameObject.Find(Map + "/Buttons/LevelButton1").GetComponent<LevelButton>().NumStars);
		Assert.Equal(1, Player.Instance.MaxStageId);
		Assert.Equal(exp + score / 100, Player.Instance.Exp);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void WinningAStageAgainWithFewerStarsShowsItsBestStarsOnTheMap()
	{
		// Stage 1 held with three stars; the stage's config update raises its star scores, so this win gives one.
		string output = Play("1", () =>
		{
			GameHost.WinStages(1);
			// Written before Play loads the level, so level 1's star scores come from a
			// default-constructed StageConfig.
			Directory.CreateDirectory(Application.persistentDataPath + "/stage-configs");
			using (FileStream f = File.Create(Application.persistentDataPath + "/stage-configs/stage-config-1.xml")) new XmlSerializer(typeof(StageConfig)).Serialize(f, new StageConfig());
		}) + PlayToWin();
		Assert.Equal(1, LevelConfig.Star);

		// Back on the map, a small star appears at a fixed offset (-23.5, -24) from the stage's
		// button. No big star follows, and the button's animation stays on clip "3".
		output += Until(() => GameHost.Shown(Map + "/Buttons/UI/SmallStar"), "tap " + UI + "/LostPanel/Button");
		Assert.Equal(GameObject.Find(Map + "/Buttons/LevelButton1").transform.position + new Vector3(-23.5f, -24, 0), GameObject.Find(Map + "/Buttons/UI/SmallStar").transform.position);
		output += GameHost.Continue("step 60");
		Assert.False(GameHost.Shown(Map + "/Buttons/UI/BigStar"));
		Assert.Equal("3", GameObject.Find(Map + "/Buttons/LevelButton1/AnimatedSprite").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void WhenTheChainReachesTheEndTheReviveOfferComesDecliningItEndsTheGameAndRestartPlaysTheLevelAgainFromItsStart()
	{
		string output = Play("1");
		// No moves are made, so the chain reaches the end of the track.
		output += Until(() => GameHost.Shown(UI + "/ReLifePanel")) + GameHost.Continue("print " + UI + "/ReLifePanel");

		Assert.Equal(0f, Time.timeScale);
		Assert.Contains(UI + "/ReLifePanel/Timer sprite: s9\n", output);
		Assert.Contains(UI + "/ReLifePanel/Tip sprite: d2\n", output);
		// The timer sprite changes over 60 frames while timeScale is 0, so the offer's countdown
		// does not depend on Time.timeScale.
		output += GameHost.Continue("step 60", "print " + UI + "/ReLifePanel/Timer");
		Assert.EndsWith(UI + "/ReLifePanel/Timer sprite: s7\n", output);

		output += GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 100", "print " + UI);

		Assert.Equal(GameState.END, GameStateController.Instance.GetGameState());
		Assert.False(GameHost.Shown(UI + "/ReLifePanel"));
		Assert.False(GameHost.Shown(UI + "/LostPanel/Win"));
		Assert.Contains(UI + "/GameOverReminder/WinLose sprite: 3\n", output);
		Assert.Contains(UI + "/LostPanel/Button label: 再试一次\n", output);
		Assert.Contains(UI + "/LostPanel/Lost/Score label: 得分:" + ScoreMgr.Instance.GetScore() + "\n", output);
		// A loss records no stage for level 1.
		Assert.Null(Player.Instance.GetPlayerStage(1));

		output += GameHost.Continue("tap " + UI + "/LostPanel/Restart", "step 80");
		Assert.Equal("1", Application.loadedLevelName);
		Assert.Equal(0, ScoreMgr.Instance.GetScore());
		output += Until(Running);
		Assert.True(Running());
		// A front ball under step 600 shows that the chain started again from the beginning rather
		// than carrying on.
		Assert.True(Chain()[0].GetStep() < 600);
		Assert.DoesNotContain("Exception:", output);
	}

	// The aim (10) and the time boost (30) last the round that holds them; the frozen (4) that no button cast stays in the bag.
	[Fact]
	public void TheBoostsARoundHeldAreUsedUpAtItsEndAndTheNextRoundRunsWithoutThem()
	{
		string output = Play("4", () =>
		{
			GameHost.WinStages(3);
			Player.Instance.AddItem(10, 1);
			Player.Instance.AddItem(30, 1);
			Player.Instance.AddItem(4, 1);
		}) + GameHost.Continue("print " + UI + "/Time");
		// With the time boost held the clock opens at 58 to 60 seconds; after the win and Restart
		// it opens at 28 to 30, and the aim ray is off.
		Assert.InRange(Clock(output), 58, 60);
		Assert.True(ShootPoint.Instance.raySpr.gameObject.activeSelf);

		output += PlayToWin();
		Assert.True(GameHost.Shown(UI + "/LostPanel/Win"));
		output += GameHost.Continue("tap " + UI + "/LostPanel/Restart", "step 80") + Until(Running) + GameHost.Continue("print " + UI + "/Time");
		Assert.InRange(Clock(output), 28, 30);
		Assert.False(ShootPoint.Instance.raySpr.gameObject.activeSelf);

		// Relaunch reloads the bag from saved data, so these asserts read what was stored, not
		// only what is in memory.
		output += Relaunch();
		Assert.Null(Player.Instance.GetPlayerItem(10));
		Assert.Null(Player.Instance.GetPlayerItem(30));
		Assert.Equal(1, Player.Instance.GetPlayerItem(4).Amount);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TryAgainAfterALossOpensThatLevelsPreparePanel()
	{
		string output = Play("1") + Until(() => GameHost.Shown(UI + "/ReLifePanel")) + GameHost.Continue("tap " + UI + "/ReLifePanel/Cancel", "step 100");
		// On a loss, LostPanel/Button leads back to the map with that level's prepare panel open
		// at localPosition zero.
		output += GameHost.Continue("tap " + UI + "/LostPanel/Button", "step 100", "print " + Prepare + "/Level");

		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Equal(Vector3.zero, GameObject.Find(Prepare).transform.localPosition);
		Assert.EndsWith(Prepare + "/Level label: Level  1\n", output);
		Assert.DoesNotContain("Exception:", output);
	}

	// Level 1 of the player fills at 300 exp. The result panel's Over (InGameUI.OnOverButton) leads on to the level-up panel.
	[Fact]
	public void AWinThatPassesAPlayerLevelShowsTheNewLevelAndTheLevelUpPanelWithItsReward()
	{
		// Starting at 299 exp, any win worth at least 1 exp (a score of 100 or more) reaches 300.
		string output = Play("1", () => Player.Instance.Exp = 299) + PlayToWin() + GameHost.Continue("step 150", "print " + UI + "/LostPanel/Win/Level");
		Assert.Equal(2, Player.Instance.Level);
		Assert.EndsWith(UI + "/LostPanel/Win/Level label: LV.2\n", output);

		output += GameHost.Continue("tap " + UI + "/LostPanel/Over", "print " + UI + "/LevelUpPanel");
		Assert.Contains(UI + "/LevelUpPanel/Reward1 label:  X 200\n" + UI + "/LevelUpPanel/Reward1/Icon sprite: gold\n" + UI + "/LevelUpPanel/Reward2 label:  X 5\n", output);
		Assert.Contains(UI + "/LevelUpPanel/Level/Number1 sprite: 2\n", output);

		output += GameHost.Continue("tap " + UI + "/LevelUpPanel/OK", "step 100");
		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void PauseStopsTheChainAndTheClockUntilContinue()
	{
		string output = Play("4");
		Monster front = Chain()[0];
		output += GameHost.Continue("tap " + UI + "/PauseButton", "print " + UI + "/Time");
		// Step and clock are read after the pause tap, so motion on that frame is not counted.
		float step = front.GetStep();
		int clock = Clock(output);

		// 90 frames while paused must leave both unchanged, with timeScale at 0.
		output += GameHost.Continue("step 90", "print " + UI + "/Time");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(step, front.GetStep());
		Assert.Equal(clock, Clock(output));

		output += GameHost.Continue("tap " + UI + "/PauseMenu/Continue", "step 60", "print " + UI + "/Time");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(front.GetStep() > step);
		Assert.True(Clock(output) < clock);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void AWinIsSharedWithItsScreenshotAndNextPlaysLevelTwo()
	{
		string output = Play("1") + PlayToWin();
		Assert.True(GameHost.Shown(UI + "/LostPanel/Win"));

		output += GameHost.Continue("tap " + UI + "/LostPanel/Share", "step 2");
		// The output shows the shared image as its byte count in brackets, which the test matches
		// against the screenshot file written to persistentDataPath.
		Assert.Contains("Java: com.unity3d.player.UnityPlayer.currentActivity.wxShare(1, [" + File.ReadAllBytes(Application.persistentDataPath + "/screencapture.png").Length + "]", output);
		Assert.True(GameHost.Shown(UI + "/LostPanel/Win"));

		output += GameHost.Continue("tap " + UI + "/LostPanel/Win/Next", "step 80", "print " + UI + "/SpecialReminder");
		Assert.Equal("2", Application.loadedLevelName);
		Assert.Contains(UI + "/SpecialReminder/Text label: 第2关\n", output);
		output += Until(Running);
		Assert.True(Running());
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheMenuInThePauseMenuGoesBackToTheMap()
	{
		string output = Play("1");
		// The pause set timeScale to 0; leaving through the menu must bring it back to 1, with the
		// prepare panel at (0, 1000, 0) rather than open.
		output += GameHost.Continue("tap " + UI + "/PauseButton", "tap " + UI + "/PauseMenu/Menu", "step 100");

		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(new Vector3(0, 1000, 0), GameObject.Find(Prepare).transform.localPosition);
		Assert.DoesNotContain("Exception:", output);
	}
}
