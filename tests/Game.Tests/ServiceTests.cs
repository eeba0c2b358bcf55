/*
 * Drives the running game through GameHost lines against a GameServer.Server that each test starts
 * on a loopback port and stops on dispose, checking the daily login calendar, week task claims and
 * a money shop purchase. OwnServer finds a free port and starts the server, and Use must follow
 * each GameHost.RunOnMap so the player's address fields point at it. Tests tap UI paths, wait with
 * StepUntil for the reply to show, then match printed "path sprite: name" and "path label: text"
 * lines and Player fields. The purchase test listens on Messenger and sets
 * BillingService.NextPurchasePays, restoring both in finally.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Billing;
using Xunit;

// A game server stand-in of the test's own, on a free port of this machine.
public sealed class OwnServer : IDisposable
{
	readonly GameServer.Server server;
	readonly int port;

	public OwnServer()
	{
		// Binding to port 0 lets the OS pick a free loopback port, read back from LocalEndpoint;
		// the probe is stopped so the game server can bind that same port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new GameServer.Server(port);
		server.Start();
	}

	// Points the running game's player at this server, through the fields the game reads its address from.
	public void Use()
	{
		// Tests call Use again after every RunOnMap, before any tap that reaches the server.
		Player.Instance.gameserverIp = "127.0.0.1";
		Player.Instance.gameserverPort = port;
	}

	public void Dispose()
	{
		// Called when each test's using block ends, including when an assertion throws.
		server.Stop();
	}
}

public class ServiceTests
{
	/// <summary>
	/// Full GameObject paths; printed lines begin with them, so the Contains checks need them to
	/// match exactly.
	/// </summary>
	const string P = "/UIRoot/Camera/Panel";
	const string C = P + "/CenterAnchor";
	const string Daily = C + "/DailyLogin";
	const string Warn = C + "/WarnDialog";
	const string Card = C + "/WeekTasks/Body/Grid/Task(Clone)";
	const string Bonus = "/PlatformPay/BonusDialog";
	const string MoneyShop = C + "/MoneyShop";

	// Runs frames until the server's answer has shown.
	static void StepUntil(string path)
	{
		// At most 300 single-frame steps, ending early once the path shows; the Assert then fails
		// the test if the reply never arrived.
		for (int i = 0; i < 300 && !GameHost.Shown(path); i++) GameHost.Continue("step 1");
		Assert.True(GameHost.Shown(path));
	}

	[Fact]
	public void TodaysLoginRewardIsShownAndClaimedOnceAndTheServerRefusesASecondClaim()
	{
		using (OwnServer server = new OwnServer())
		{
			GameHost.RunOnMap();
			server.Use();

			GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/DailyLoginButton");
			StepUntil(Daily + "/Body");
			string output = GameHost.Continue("print " + Daily);
			// The trailing newline in each expected line keeps, for example, x500 from also
			// matching x5000.
			Assert.Contains(Daily + "/Body/ReceiveButton/Button/Background sprite: btn-orange\n", output);
			Assert.Contains(Daily + "/Body/Day1 sprite: dailyLogin_today\n", output);
			Assert.Contains(Daily + "/Body/Day1/amountLabel0 label: x500\n", output);
			Assert.DoesNotContain(Daily + "/Body/Day1/Received", output);

			GameHost.Continue("tap " + Daily + "/Body/ReceiveButton/Button");
			StepUntil(Bonus);
			// Gold is checked as exactly 500, the day-one amount, once the bonus dialog shows and
			// the calendar body is hidden.
			Assert.Equal(500, Player.Instance.Gold);
			Assert.False(GameHost.Shown(Daily + "/Body"));
			// Ten steps let the bonus dialog and the top gold label update before they are
			// printed.
			output = GameHost.Continue("step 10", "print " + Bonus, "print " + P + "/TopAnchor/Gold");
			Assert.Contains(Bonus + "/ItemSprite sprite: gold\n", output);
			Assert.Contains(Bonus + "/ItemSprite/Amount label: x500\n", output);
			Assert.Contains(P + "/TopAnchor/Gold label: 500\n", output);

			// The calendar still holds today as claimable until it is opened again; the server says no.
			GameHost.Send(Daily, "Receive");
			// The warning dialog carries the server's refusal, and gold still at 500 shows the
			// second claim granted nothing.
			StepUntil(Warn + "/Body");
			output = GameHost.Continue("print " + Warn);
			Assert.Contains(Warn + "/Body/Label label: 今天的奖励已经领取过了！\n", output);
			Assert.Equal(500, Player.Instance.Gold);

			// Reopening the calendar shows the claimed day: gray receive button and a Received
			// mark on Day1.
			GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/DailyLoginButton");
			StepUntil(Daily + "/Body");
			output = GameHost.Continue("print " + Daily);
			Assert.Contains(Daily + "/Body/ReceiveButton/Button/Background sprite: btn-gray\n", output);
			Assert.Contains(Daily + "/Body/Day1/Received sprite: ", output);
			Assert.DoesNotContain("Exception:", output);
		}
	}

	[Fact]
	public void AWeekTaskIsShownAndClaimedOnceItsStageIsPassedAndStaysClaimedOnTheServer()
	{
		using (OwnServer server = new OwnServer())
		{
			GameHost.RunOnMap();
			server.Use();
			// Stage 2 passed makes day one's task claimable, which the orange button below shows.
			Player.Instance.MaxStageId = 2;

			GameHost.Continue("tap " + P + "/TLAnchor/WeekTasks");
			StepUntil(Card + "/Content/Button");
			string output = GameHost.Continue("print " + Card);
			Assert.Contains(Card + "/Title/Day label: 第一天\n", output);
			Assert.Contains(Card + "/Content/Description label: 通过第2关\n", output);
			Assert.Contains(Card + "/Content/Button sprite: btn-orange\n", output);
			Assert.Contains(Card + "/Content/Bonus/Item1/Amount label: x500\n", output);

			GameHost.Continue("tap " + Card + "/Content/Button");
			StepUntil(Card + "/Content/CheckMark");
			output = GameHost.Continue("step 10", "print " + Bonus);
			Assert.Contains(Bonus + "/ItemSprite sprite: gold\n", output);
			Assert.Equal(500, Player.Instance.Gold);
			// The claim also adds one of item 4, and the red point on the week-task button is
			// hidden.
			Assert.Equal(1, Player.Instance.GetPlayerItem(4).Amount);
			Assert.False(GameHost.Shown(P + "/TLAnchor/WeekTasks/RedPoint"));
			Assert.DoesNotContain("Exception:", output);

			// The same player in a game started afresh: the task list comes from the server.
			GameHost.RunOnMap();
			// The restarted game needs the address again; the checkmark and WeekTasksDic[1] equal
			// to 1 then come from the server's record.
			server.Use();
			GameHost.Continue("tap " + P + "/TLAnchor/WeekTasks");
			StepUntil(Card);
			output = GameHost.Continue("print " + Card);

			Assert.Contains(Card + "/Content/CheckMark sprite: ", output);
			Assert.False(GameHost.Shown(Card + "/Content/Button"));
			Assert.Equal(1, Player.Instance.WeekTasksDic[1]);
		}
	}

	[Fact]
	public void APurchaseIsRefusedByBillingAndGrantedOnlyWhenBillingPays()
	{
		// Records Messenger events in order; the same delegate instances are kept so finally can
		// remove them.
		List<string> heard = new List<string>();
		Callback failed = () => heard.Add("PurchaseFailed");
		Callback succeeded = () => heard.Add("PurchaseSuccess");
		GameHost.RunOnMap();
		Messenger.AddListener("PurchaseFailed", failed);
		Messenger.AddListener("PurchaseSuccess", succeeded);
		try
		{
			// Baselines read after the run starts; later checks compare against them.
			int gold = Player.Instance.Gold, diamond = Player.Instance.Diamond;

			// With NextPurchasePays false, the buy tap raises only PurchaseFailed and changes no
			// currency.
			GameHost.Continue("send " + MoneyShop + " Open", "tap " + MoneyShop + "/Body/BuyButton", "step 5");

			Assert.Equal(new[] { "PurchaseFailed" }, heard);
			Assert.Equal(gold, Player.Instance.Gold);
			Assert.Equal(diamond, Player.Instance.Diamond);
			Assert.False(GameHost.Shown(Bonus));

			// The next buy then succeeds: gold rises by 5000 and diamonds by 50, e.g. from 0 and 0
			// to 5000 and 50.
			BillingService.NextPurchasePays = true;
			string output = GameHost.Continue("tap " + MoneyShop + "/Body/BuyButton", "step 10", "print " + Bonus);

			Assert.Equal(new[] { "PurchaseFailed", "PurchaseSuccess" }, heard);
			Assert.Equal(gold + 5000, Player.Instance.Gold);
			Assert.Equal(diamond + 50, Player.Instance.Diamond);
			Assert.Contains(Bonus + "/ItemSprite/Amount label: x5000\n", output);
			// Clear then LoadData rereads the saved player, so the extra 5000 gold must have been
			// written.
			Player.Instance.Clear().LoadData();
			Assert.Equal(gold + 5000, Player.Instance.Gold);
		}
		finally
		{
			// Reset here so a failed assertion leaves neither paying purchases nor listeners for
			// later tests.
			BillingService.NextPurchasePays = false;
			Messenger.RemoveListener("PurchaseFailed", failed);
			Messenger.RemoveListener("PurchaseSuccess", succeeded);
		}
	}
}
