/*
 * Drives the map's reward features through GameHost: the turntable's free and paid spins, the
 * star-gift tiers, the red points that flag them and the complaint dialog. Rewards are read from
 * the printed BonusDialog, which DiamondsShown parses so that diamond balances can be checked
 * against what was shown. Tests start from a fresh map or a fresh player and use WinStages to
 * reach star tiers.
 */
using System;
using Xunit;

public class RewardDialogTests
{
	const string P = "/UIRoot/Camera/Panel";
	const string C = P + "/CenterAnchor";
	const string Bonus = "/PlatformPay/BonusDialog";
	const string Wheel = C + "/Turntable";
	const string Stars = C + "/Shop/StarGiftDialog";
	const string Complaint = C + "/Complaint";
	const string Dialog = C + "/Dialog";

	// The reward the dialog shows first, as what it adds to the player's diamonds.
	static int DiamondsShown(string output)
	{
		// Returns 0 when the reward is not diamonds, so the expected balance stays the same;
		// otherwise it parses the number after "x" up to the end of the line, so "x25" gives 25.
		if (!output.Contains(Bonus + "/ItemSprite sprite: diamond\n")) return 0;
		int at = output.IndexOf(Bonus + "/ItemSprite/Amount label: x") + (Bonus + "/ItemSprite/Amount label: x").Length;
		return int.Parse(output.Substring(at, output.IndexOf('\n', at) - at));
	}

	[Fact]
	public void TheWheelSpinsFreeOnceADayAndThenFor20Diamonds()
	{
		GameHost.RunOnMap();
		Player player = Player.Instance;
		// Added so that the paid spin after the free one can be afforded.
		player.AddDiamond(20);

		string output = GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/TurntableButton", "print " + Wheel);
		Assert.Contains(Wheel + "/Body/body/GoSprite/Label sprite: label_free\n", output);

		output = GameHost.Continue("tap " + Wheel + "/Body/body/GoSprite", "step 110", "print " + Bonus, "print " + Wheel);
		Assert.Contains(Bonus + "/ItemSprite/Amount label: x", output);
		Assert.Equal(20 + DiamondsShown(output), player.Diamond);
		// The free spin is used up for today: the flag is cleared and its time is today's date.
		Assert.False(player.IsFreeLottery);
		Assert.Equal(DateTime.Today, player.FreeLotteryTime.Date);
		Assert.DoesNotContain(Wheel + "/Body/body/GoSprite/Label sprite: label_free\n", output);

		int diamonds = player.Diamond;
		output = GameHost.Continue("tap " + Wheel + "/Body/body/GoSprite", "step 110", "print " + Bonus);
		Assert.Contains(Bonus + "/ItemSprite/Amount label: x", output);
		// The second spin costs 20 and then adds whatever diamonds it shows.
		Assert.Equal(diamonds - 20 + DiamondsShown(output), player.Diamond);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void AnOwnerOfTheCannonOnTheWheelWinsAnotherPrize()
	{
		GameHost.RunOnMap();
		Player.Instance.AddItem(20, 1);
		Turntable cannonSlot = ResourcesMgr.Instance.TurntableList.Find(t => t.Id == 1);
		int prob = cannonSlot.Prob;
		// Raised so that most rolls would land on the owned cannon's slot, which the draw skips.
		cannonSlot.Prob = 1000000;
		try
		{
			string output = GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/TurntableButton", "tap " + Wheel + "/Body/body/GoSprite", "step 110", "print " + Bonus);

			Assert.Contains(Bonus + "/ItemSprite/Amount label: x", output);
			Assert.DoesNotContain("Exception:", output);
		}
		finally
		{
			// Restores the shared slot's probability so later tests see the loaded value.
			cannonSlot.Prob = prob;
		}
	}

	[Fact]
	public void TheMapStartsWithTheWheelsAndTheStarTiersRedPointsAsThePlayerStands()
	{
		GameHost.RunOnMap();
		Assert.True(GameHost.Shown(P + "/TRAnchor/ButtonGrid/TurntableButton/RedPoint"));
		Assert.False(GameHost.Shown(P + "/TLAnchor/ButtonGrid/StarGiftButton/RedPoint"));

		// After the free spin is spent and four stages are won, the state is saved and the game
		// relaunched, so the red points are worked out again from loaded data.
		GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/TurntableButton", "tap " + Wheel + "/Body/body/GoSprite", "step 110");
		GameHost.WinStages(4);
		Player.Instance.SaveData();
		string output = LevelTests.Relaunch();

		Assert.False(GameHost.Shown(P + "/TRAnchor/ButtonGrid/TurntableButton/RedPoint"));
		Assert.True(GameHost.Shown(P + "/TLAnchor/ButtonGrid/StarGiftButton/RedPoint"));
		Assert.DoesNotContain("Exception:", output);
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void TheFreeSpinComesBackOnTheNextDay(int daysSinceFreeSpin, bool free)
	{
		GameHost.Fresh();
		// With 0 days the time is now and no free spin is expected; with 1 day the time is a day
		// back and the free spin must be back.
		Player.Instance.FreeLotteryTime = DateTime.Now.AddDays(-daysSinceFreeSpin);
		Player.Instance.SaveData();

		// Player.Instance is read afterwards, so IsFreeLottery comes from the reloaded data.
		Player.Instance.Clear().LoadData();

		Assert.Equal(free, Player.Instance.IsFreeLottery);
	}

	[Fact]
	public void AStarTierIsClaimedOnceEnoughStarsAreHeld()
	{
		// With no stages won, pressing Get is refused: the Surplus label and the gray button show
		// the tier is out of reach, and no bonus is recorded.
		string output = GameHost.RunOnMap("tap " + P + "/TLAnchor/ButtonGrid/StarGiftButton", "tap " + Stars + "/Body/GetButton", "print " + Stars);
		Assert.Contains(Stars + "/Body/Surplus label: 需要再收集10颗星星哦!\n", output);
		Assert.Contains(Stars + "/Body/GetButton sprite: btn-gray\n", output);
		Assert.Equal(0, Player.Instance.StarBonus);

		// Four won stages reach the first tier (10), whose reward is 1000 gold.
		GameHost.WinStages(4);
		output = GameHost.Continue("tap " + P + "/TLAnchor/ButtonGrid/StarGiftButton", "print " + Stars);
		Assert.Contains(Stars + "/Body/Title/Label label: 10\n", output);
		Assert.Contains(Stars + "/Body/Grid/StarBonus(Clone)/Amount label: x1000\n", output);
		Assert.Contains(Stars + "/Body/GetButton sprite: btn-green\n", output);
		Assert.True(GameHost.Shown(P + "/TLAnchor/ButtonGrid/StarGiftButton/RedPoint"));

		output = GameHost.Continue("tap " + Stars + "/Body/GetButton", "step 10", "print " + Bonus, "print " + Stars);
		Assert.Contains(Bonus + "/ItemSprite/Amount label: x1000\n", output);
		Assert.Equal(1000, Player.Instance.Gold);
		// StarBonus records the claimed tier (10), and the dialog moves on to the 20 tier with the
		// red point off.
		Assert.Equal(10, Player.Instance.StarBonus);
		Assert.Contains(Stars + "/Body/Title/Label label: 20\n", output);
		Assert.Contains(Stars + "/Body/Surplus label: 需要再收集8颗星星哦!\n", output);
		Assert.False(GameHost.Shown(P + "/TLAnchor/ButtonGrid/StarGiftButton/RedPoint"));
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void EveryTierReachedAndNoneClaimedShowsTheFirstTierWithItsButton()
	{
		GameHost.RunOnMap();
		// With every tier reached and none claimed, the dialog still opens on the first tier.
		GameHost.WinStages(14);

		string output = GameHost.Continue("tap " + P + "/TLAnchor/ButtonGrid/StarGiftButton", "print " + Stars);

		Assert.Contains(Stars + "/Body/Title/Label label: 10\n", output);
		Assert.Contains(Stars + "/Body/GetButton sprite: btn-green\n", output);
		Assert.True(GameHost.Shown(Stars + "/Body/GetButton"));
	}

	[Fact]
	public void AComplaintIsSentAndThePlayerIsToldItWent()
	{
		GameHost.RunOnMap("tap " + P + "/BLAnchor/ComplaintButton");
		Assert.True(GameHost.Shown(Complaint + "/Body"));

		// Sending closes the complaint body and opens a dialog with no Cancel button, which OK
		// then closes.
		string output = GameHost.Continue("tap " + Complaint + "/Body/SendButton", "print " + Dialog);

		Assert.Contains(Dialog + "/Label label: 发送成功。\n", output);
		Assert.False(GameHost.Shown(Complaint + "/Body"));
		Assert.False(GameHost.Shown(Dialog + "/CancelButton"));
		GameHost.Continue("tap " + Dialog + "/OkButton");
		Assert.False(GameHost.Shown(Dialog));
	}
}
