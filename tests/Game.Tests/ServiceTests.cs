using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Billing;
using UnityEngine;
using Xunit;

// A game server stand-in of the test's own, on a free port of this machine.
public sealed class OwnServer : IDisposable
{
	readonly GameServer.Server server;
	readonly int port;

	public OwnServer()
	{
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
		Player.Instance.gameserverIp = "127.0.0.1";
		Player.Instance.gameserverPort = port;
	}

	public void Dispose()
	{
		server.Stop();
	}

	// Runs frames until the server's answer has shown.
	public static void StepUntil(Func<bool> shown)
	{
		for (int i = 0; i < 300 && !shown(); i++) GameHost.Continue("step 1");
		Assert.True(shown());
	}

	public static bool Active(string path)
	{
		return GameObject.Find(path) != null;
	}
}

public class ServiceTests
{
	const string P = "/UIRoot/Camera/Panel";
	const string C = P + "/CenterAnchor";
	const string Daily = C + "/DailyLogin";
	const string Warn = C + "/WarnDialog";
	const string Tasks = C + "/WeekTasks";
	const string Bonus = "/PlatformPay/BonusDialog";
	const string MoneyShop = C + "/MoneyShop";

	[Fact]
	public void TodaysLoginRewardIsClaimedOnceAndTheServerRefusesASecondClaim()
	{
		using (OwnServer server = new OwnServer())
		{
			GameHost.Run(GameHost.ToMap);
			server.Use();
			int gold = Player.Instance.Gold;

			GameHost.Continue("tap " + P + "/TRAnchor/ButtonGrid/DailyLoginButton");
			OwnServer.StepUntil(() => OwnServer.Active(Daily + "/Body"));
			GameHost.Continue("tap " + Daily + "/Body/ReceiveButton/Button");
			OwnServer.StepUntil(() => OwnServer.Active(Bonus));

			Assert.Equal(gold + 500, Player.Instance.Gold);
			Assert.False(OwnServer.Active(Daily + "/Body"));

			// The calendar still holds today as claimable until it is opened again; the server says no.
			GameHost.Send(Daily, "Receive");
			OwnServer.StepUntil(() => OwnServer.Active(Warn + "/Body"));
			string output = GameHost.Continue("print " + Warn);

			Assert.Contains(Warn + "/Body/Label label: 今天的奖励已经领取过了！\n", output);
			Assert.Equal(gold + 500, Player.Instance.Gold);
			Assert.DoesNotContain("Exception:", output);
		}
	}

	[Fact]
	public void AWeekTaskClaimedThroughItsCardStaysClaimedOnTheServer()
	{
		using (OwnServer server = new OwnServer())
		{
			GameHost.Run(GameHost.ToMap);
			server.Use();
			Player.Instance.MaxStageId = 2;
			int gold = Player.Instance.Gold;

			GameHost.Continue("tap " + P + "/TLAnchor/WeekTasks");
			OwnServer.StepUntil(() => OwnServer.Active(Tasks + "/Body/Grid/Task(Clone)/Content/Button"));
			GameHost.Continue("tap " + Tasks + "/Body/Grid/Task(Clone)/Content/Button");
			OwnServer.StepUntil(() => OwnServer.Active(Bonus));
			Assert.Equal(gold + 500, Player.Instance.Gold);

			// The same player in a game started afresh: the task list comes from the server.
			GameHost.Run(GameHost.ToMap);
			server.Use();
			GameHost.Continue("tap " + P + "/TLAnchor/WeekTasks");
			OwnServer.StepUntil(() => OwnServer.Active(Tasks + "/Body/Grid/Task(Clone)"));
			string output = GameHost.Continue("print " + Tasks + "/Body/Grid/Task(Clone)");

			Assert.Contains(Tasks + "/Body/Grid/Task(Clone)/Content/CheckMark sprite: ", output);
			Assert.False(OwnServer.Active(Tasks + "/Body/Grid/Task(Clone)/Content/Button"));
			Assert.Equal(1, Player.Instance.WeekTasksDic[1]);
		}
	}

	[Fact]
	public void APurchaseIsRefusedByBillingAndGrantedOnlyWhenBillingPays()
	{
		List<string> heard = new List<string>();
		Callback failed = () => heard.Add("PurchaseFailed");
		Callback succeeded = () => heard.Add("PurchaseSuccess");
		GameHost.Run(GameHost.ToMap);
		Messenger.AddListener("PurchaseFailed", failed);
		Messenger.AddListener("PurchaseSuccess", succeeded);
		try
		{
			int gold = Player.Instance.Gold, diamond = Player.Instance.Diamond;

			GameHost.Continue("send " + MoneyShop + " Open", "send " + MoneyShop + " Buy", "step 5");

			Assert.Equal(new[] { "PurchaseFailed" }, heard);
			Assert.Equal(gold, Player.Instance.Gold);
			Assert.Equal(diamond, Player.Instance.Diamond);
			Assert.False(OwnServer.Active(Bonus));

			BillingService.NextPurchasePays = true;
			string output = GameHost.Continue("send " + MoneyShop + " Buy", "step 10", "print " + Bonus);

			Assert.Equal(new[] { "PurchaseFailed", "PurchaseSuccess" }, heard);
			Assert.Equal(gold + 5000, Player.Instance.Gold);
			Assert.Equal(diamond + 50, Player.Instance.Diamond);
			Assert.Contains(Bonus + "/ItemSprite/Amount label: x5000\n", output);
			Player.Instance.Clear().LoadData();
			Assert.Equal(gold + 5000, Player.Instance.Gold);
		}
		finally
		{
			BillingService.NextPurchasePays = false;
			Messenger.RemoveListener("PurchaseFailed", failed);
			Messenger.RemoveListener("PurchaseSuccess", succeeded);
		}
	}
}
