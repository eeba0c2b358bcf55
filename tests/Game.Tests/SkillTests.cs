using System;
using System.Collections.Generic;
using Billing;
using UnityEngine;
using Xunit;

public class SkillTests
{
	const string UI = "/UIRoot/InGameUI";
	// The level's gold shop, under a root whose name has spaces: host lines quote it.
	const string Shop = "/UI Root (2D)/InGameUI/Panel/GoldShop(Clone)";

	static List<Monster> Chain()
	{
		return LevelTests.Chain();
	}

	static bool Steady()
	{
		return Chain().Count > 12 && !MonsterListMgr.Instance.IsSpeedUp;
	}

	// How far the front ball runs in the given frames.
	static float Advance(int frames)
	{
		Monster front = Chain()[0];
		float step = front.GetStep();
		GameHost.Continue("step " + frames);
		return front.GetStep() - step;
	}

	static float Charge()
	{
		return GameObject.Find(UI + "/SkillShower").GetComponent<UISprite>().fillAmount;
	}

	[Fact]
	public void SkillButtonsUseAStockedSkillBuyOneWithDiamondsWhenNoneIsLeftAndOpenTheGoldShopWhenDiamondsAreShort()
	{
		// The player comes with 15 diamonds and one frozen (item 4) in the bag.
		string output = LevelTests.Play("1", () =>
		{
			Player.Instance.AddDiamond(15);
			Player.Instance.AddItem(4, 1);
		});
		output += LevelTests.Until(() => Steady() && Chain().Count > 20) + GameHost.Continue("print " + UI);
		Assert.Contains(UI + "/Skill1 sprite: FROZEN\n" + UI + "/Skill1/Number label: x1\n" + UI + "/Skill2 sprite: BOMB\n" + UI + "/Skill2/Price label: 10\n"
			+ UI + "/Skill3 sprite: AJUST\n" + UI + "/Skill3/Price label: 8\n", output);

		// The frozen is used and the chain stops; a second tap in the cooldown buys nothing.
		output += GameHost.Continue("tap " + UI + "/Skill1");
		float step = Chain()[0].GetStep();
		output += GameHost.Continue("step 30", "tap " + UI + "/Skill1", "print " + UI + "/Skill1");
		Assert.Equal(step, Chain()[0].GetStep());
		Assert.Contains(UI + "/Skill1/Number label: x0\n", output);
		Assert.True(GameHost.Shown(UI + "/Skill1/Cd"));
		Assert.Null(Player.Instance.GetPlayerItem(4));
		Assert.Equal(15, Player.Instance.Diamond);

		// No bomb left: one is bought for 10 diamonds and goes off.
		int count = Chain().Count, score = ScoreMgr.Instance.GetScore();
		output += GameHost.Continue("tap " + UI + "/Skill2", "step 60", "print " + UI + "/Diamond");
		Assert.Contains(UI + "/Diamond label: 5\n", output);
		Assert.Equal(5, Player.Instance.Diamond);
		Assert.Null(Player.Instance.GetPlayerItem(5));
		Assert.True(Chain().Count < count - 5);
		Assert.True(ScoreMgr.Instance.GetScore() > score);

		// The tidy-up costs 8: short of diamonds, the game stops on the gold shop until it is closed.
		output += GameHost.Continue("tap " + UI + "/Skill3", "print \"" + Shop + "\"");
		Assert.Contains("/GoldShop(Clone)/TitleSpr sprite: 购买钻石\n", output);
		Assert.Contains("/GoldShop(Clone)/Background/Button/DiamondNum label: 5\n", output);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(5, Player.Instance.Diamond);
		output += GameHost.Continue("tap \"" + Shop + "/CloseButton\"", "step 10");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameHost.Shown(Shop));
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void AFullChargeTurnsTheCannonsBallToLightningThatClearsBallsAlongTheChain()
	{
		string output = LevelTests.Play("1") + LevelTests.Until(() => Steady() && Chain().Count > 20);
		int kind = ShootPoint.Instance.GetNowKind();
		// Before the gauge is full a touch on it does nothing; a touch ends in a release that the cannon does not fire.
		output += GameHost.Continue("tap " + UI + "/SkillShower", "finger up 0 0");
		Assert.Equal(kind, ShootPoint.Instance.GetNowKind());

		// The charge that combo gems bring in.
		ShootPoint.Instance.AddSkillTarget(200);
		output += GameHost.Continue("step 40", "print " + UI + "/SkillShower");
		Assert.Contains(UI + "/SkillShower sprite: ERASE2\n", output);
		Assert.Equal(1f, Charge());
		Assert.True(GameHost.Shown(UI + "/SkillShower/Light"));

		output += GameHost.Continue("tap " + UI + "/SkillShower", "finger up 0 0");
		Assert.Equal(14, ShootPoint.Instance.GetNowKind());
		Assert.Equal(0f, Charge());
		Assert.False(GameHost.Shown(UI + "/SkillShower/Light"));

		int count = Chain().Count, score = ScoreMgr.Instance.GetScore();
		Monster target = Chain().Find(m => m.GetStep() > 100 && LevelTests.FirstHit(m.transform.position) == m);
		output += LevelTests.Shoot(target.transform.position) + GameHost.Continue("step 30");
		Assert.True(Chain().Count <= count - 3, count + " -> " + Chain().Count);
		Assert.True(ScoreMgr.Instance.GetScore() > score);
		Assert.DoesNotContain("Exception:", output);
	}

	// A cannon upgraded once (level 2) makes the lightning effect 10% larger. With the chain frozen, the lightning ball shot
	// off the screen is the next ball the pool gives the cannon; turned to lightning again, it keeps that size.
	[Fact]
	public void ALightningBallThePoolGivesBackToTheCannonIsTurnedToTheSameSize()
	{
		string output = LevelTests.Play("1", () =>
		{
			Player.Instance.GetCurPlayerCannon().Level = 2;
			Player.Instance.AddItem(4, 1);
		}) + LevelTests.Until(() => Steady() && Chain().Count > 20) + GameHost.Continue("tap " + UI + "/Skill1");
		// A point that a shot reaches without meeting a ball.
		Vector3 open = new Vector3(600, 0, 0);
		for (int a = 10; a < 360 && LevelTests.FirstHit(open) != null; a += 10)
			open = new Vector3(600 * Mathf.Cos(a * Mathf.Deg2Rad), 600 * Mathf.Sin(a * Mathf.Deg2Rad), 0);

		ShootPoint.Instance.AddSkillTarget(200);
		output += GameHost.Continue("step 40", "tap " + UI + "/SkillShower", "finger up 0 0");
		Monster ball = (Monster)Array.Find(Resources.FindObjectsOfTypeAll(typeof(Monster)), o => ((Monster)o).gameObject.activeInHierarchy && ((Monster)o).GetKind() == 14);
		Assert.Equal(1.1f, ball.elcBallPar.startSize, 4);
		output += LevelTests.Shoot(open);
		for (int i = 0; i < 300 && ball.gameObject.activeSelf; i++) output += GameHost.Continue("step 1");
		output += LevelTests.Shoot(open) + LevelTests.Shoot(open) + GameHost.Continue("step 20");
		Assert.Same(ball, LevelTests.BallAt(ShootPoint.Instance.firePoint));

		ShootPoint.Instance.AddSkillTarget(200);
		output += GameHost.Continue("step 40", "tap " + UI + "/SkillShower", "finger up 0 0");
		Assert.Equal(14, ball.GetKind());
		Assert.Equal(1.1f, ball.elcBallPar.startSize, 4);
		Assert.DoesNotContain("Exception:", output);
	}

	// Lightning shot at the front ball starts there: that ball and the balls behind it up to the lightning's count go, and the next, of
	// another colour, leads the chain.
	[Fact]
	public void LightningShotAtTheFrontBallClearsFromThatBall()
	{
		string output = "";
		int n = 0;
		List<Monster> list = null;
		for (int tries = 0; tries < 20 && (list == null || list[n].GetKind() == list[n - 1].GetKind()); tries++)
		{
			output += LevelTests.Play("1") + LevelTests.Until(() => Chain().Count > 8);
			n = (int)Player.Instance.GetSkillAdd(Skill.ERASE2);
			list = new List<Monster>(Chain());
		}
		ShootPoint.Instance.AddSkillTarget(200);
		output += GameHost.Continue("step 40", "tap " + UI + "/SkillShower", "finger up 0 0");
		Assert.Equal(14, ShootPoint.Instance.GetNowKind());
		Assert.Same(list[0], Chain()[0]);
		Assert.Same(list[0], LevelTests.FirstHit(list[0].transform.position));

		output += LevelTests.Shoot(list[0].transform.position) + GameHost.Continue("step 30");
		Assert.Same(list[n], Chain()[0]);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheRandomSkillItemLaysTwoOfTheStagesSkillOrbsAndAShotIntoOneFiresItsSkill()
	{
		// The random-skill item (8) in the bag.
		string output = LevelTests.Play("1", () => Player.Instance.AddItem(8, 1)) + LevelTests.Until(Steady);
		List<SkillBonus> orbs = new List<SkillBonus>();
		foreach (SkillBonus b in Resources.FindObjectsOfTypeAll(typeof(SkillBonus)))
			if (b.gameObject.activeInHierarchy) orbs.Add(b);
		Assert.Equal(2, orbs.Count);
		Assert.All(orbs, b => Assert.Contains(b.bonusSpr.CurrentClip.name, new[] { "ERASE", "COLORERASE", "SLOW" }));

		// The shot goes for the orb nearer the cannon, well inside the chain's track; the touch stays off the cannon, where it would swap the balls.
		Monster front = Chain()[0];
		float run = Advance(15);
		Vector3 from = ShootPoint.Instance.transform.position;
		SkillBonus orb = Vector3.Distance(orbs[0].transform.position, from) < Vector3.Distance(orbs[1].transform.position, from) ? orbs[0] : orbs[1];
		Vector3 to = orb.transform.position - from;
		output += LevelTests.Shoot(from + to * Math.Max(1f, 60f / Vector3.Distance(to, Vector3.zero))) + GameHost.Continue("step 10");

		SkillBonus taken = orbs.Find(b => !b.gameObject.activeInHierarchy);
		Assert.Equal(1, SkillBonusMgr.Instance.GetNumBonus());
		string skill = taken.bonusSpr.CurrentClip.name;
		if (skill == "ERASE") Assert.Equal(-1, MonsterListMgr.Instance.GetId(front));
		else if (skill == "COLORERASE") Assert.Equal(10, ShootPoint.Instance.GetNowKind());
		else Assert.True(Advance(15) < 0.8f * run);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void BoostsBoughtBeforeTheRoundFlyInAndTheTimeOneAddsThirtySeconds()
	{
		// The score boost (29) and the time boost (30) in the bag for the timed level 4, whose clock is 30 seconds.
		GameHost.Fresh();
		Player.Instance.AddItem(29, 1);
		Player.Instance.AddItem(30, 1);
		LevelMgr.Instance.LoadLevelByLoading("4");
		string output = LevelTests.Until(() => GameHost.Shown(UI + "/SpecialReminder/Prepare/Time"), "step 5");
		Assert.Equal(GameState.TALK, GameStateController.Instance.GetGameState());
		Assert.True(GameHost.Shown(UI + "/SpecialReminder/Prepare/Score"));

		output += LevelTests.Until(() => GameStateController.Instance.GetGameState() != GameState.TALK) + GameHost.Continue("print " + UI + "/Time");
		Assert.False(GameHost.Shown(UI + "/SpecialReminder/Prepare/Time"));
		Assert.False(GameHost.Shown(UI + "/SpecialReminder/Prepare/Score"));
		Assert.EndsWith(UI + "/Time label: 01:00\n", output);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheReviveUsesARevivePotionOrBuysOneAndADeclinedPaymentEndsTheGame()
	{
		// A revive potion (item 9) is used first, then one is bought and paid, then the payment is declined.
		string output = LevelTests.Play("1", () => Player.Instance.AddItem(9, 1));
		for (int round = 0; round < 3; round++)
		{
			output += LevelTests.Until(() => GameHost.Shown(UI + "/ReLifePanel"));
			float front = Chain()[0].GetStep();
			BillingService.NextPurchasePays = round == 1;
			output += GameHost.Continue("tap " + UI + "/ReLifePanel/ReLife", "step 60");
			Assert.Null(Player.Instance.GetPlayerItem(9));
			Assert.False(GameHost.Shown(UI + "/ReLifePanel"));
			if (round == 2) break;
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(GameState.RUN, GameStateController.Instance.GetGameState());
			Assert.True(Chain()[0].GetStep() < front - 100);
		}
		output += GameHost.Continue("step 60");
		Assert.Equal(GameState.END, GameStateController.Instance.GetGameState());
		Assert.True(GameHost.Shown(UI + "/LostPanel/Lost"));
		Assert.DoesNotContain("Exception:", output);
	}
}
