/*
 * Exercises the map scene's shops, bag, lives dialog and gift dialogs through GameHost command
 * lines, matching printed "path sprite:" and "path label:" lines, Player state and GameObject
 * components. Money purchases pass through BillingService, which refuses unless NextPurchasePays
 * is set before the tap, and each refusal raises a PurchaseFailed message that a listener can
 * count. Saved reads the db file under ResourcesMgr.dataPath so a test can show a refused purchase
 * wrote nothing, and Player.Instance.Clear() followed by LoadData rereads saved state to show that
 * a grant persisted.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Billing;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Path prefixes shared by the tests; printed output lines start with these full paths.
	/// </summary>
	const string P = "/UIRoot/Camera/Panel";
	const string Shop = P + "/CenterAnchor/Shop";
	const string Page = Shop + "/RoleShop/RoleObjMgr/Grid/RoleObjCollection1";
	const string GoldDialog = Shop + "/GoldShop";

	static string Saved()
	{
		// Whole saved player file; two equal reads show nothing was written between them.
		return File.ReadAllText(ResourcesMgr.dataPath + "/db");
	}

	[Fact]
	public void AShortPlayerIsSentToTheGoldShopAndWithGoldBuysAndEquipsTheGoldCannon()
	{
		// With no gold, the tap on RoleObj3 hides the role shop, opens the gold dialog instead and
		// leaves cannon 3 unowned.
		string output = GameHost.RunOnMap("tap " + P + "/BRAnchor/RoleShopButton", "step 30", "print " + Page, "tap " + Page + "/RoleObj3", "step 30");

		Assert.Contains(Page + "/RoleObj3/NameLabel label: 神杖\n", output);
		Assert.Contains(Page + "/RoleObj3/Button/PriceLabel label: 3000\n", output);
		Assert.False(GameHost.Shown(Shop + "/RoleShop"));
		Assert.True(GameHost.Shown(GoldDialog));
		Assert.Null(Player.Instance.GetPlayerCannon(3));

		// 3500 against the 3000 price leaves the 500 checked below.
		Player.Instance.AddGold(3500);
		// RoleObj3 is tapped twice with five steps between; the checks after it show cannon 3
		// bought, equipped and its price label gone.
		output = GameHost.Continue("tap " + P + "/BRAnchor/RoleShopButton", "step 30", "tap " + Page + "/RoleObj3", "step 5", "tap " + Page + "/RoleObj3", "step 30", "print " + Page, "print " + P);

		Assert.Equal(500, Player.Instance.Gold);
		Assert.Equal(3, Player.Instance.CurCannonId);
		Assert.Contains(P + "/TopAnchor/Gold label: 500\n", output);
		Assert.DoesNotContain(Page + "/RoleObj3/Button/PriceLabel", output);
		Assert.True(GameHost.Shown(Page + "/RoleObj3/Background/ChoiceFrame"));
		Assert.False(GameHost.Shown(Page + "/RoleObj1/Background/ChoiceFrame"));
		Assert.Contains(P + "/BRAnchor/RoleShopButton/Background sprite: btn_cannon_3\n", output);
		Assert.DoesNotContain("Exception:", output);

		// Clear returns the player that LoadData refills from saved data, so cannon 3 and the 500
		// gold must have been written.
		Player kept = Player.Instance.Clear();
		kept.LoadData();
		Assert.NotNull(kept.GetPlayerCannon(3));
		Assert.Equal(500, kept.Gold);
	}

	[Fact]
	public void ALevelsUpgradeCannonButtonOpensTheCannonShopOnTheMap()
	{
		// Enters level 1 from the map, waits 150 frames, sends UpgradeCannonButton to the in-game
		// UI, then 200 frames for mainScene to load with the role shop showing.
		string output = GameHost.RunOnMap("tap /UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton1", "tap /UIRoot/Camera/LevelChooseMoudule/PreparePanel/StartButton", "step 150",
			"send /UIRoot/InGameUI UpgradeCannonButton", "step 200", "print " + Page + "/RoleObj3");

		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Contains(Page + "/RoleObj3/NameLabel label: 神杖\n", output);
	}

	[Fact]
	public void TheGoldShopSwitchesTabsAndTheBillingStandInRefusesItsCards()
	{
		// Counts PurchaseFailed events; the two unpaid card taps below should raise exactly two.
		int refused = 0;
		Callback count = () => refused++;
		Messenger.AddListener("PurchaseFailed", count);
		try
		{
			string output = GameHost.RunOnMap("tap " + P + "/TopAnchor/Diamond/AddButton", "step 30", "print " + GoldDialog);
			Assert.Contains(GoldDialog + "/TitleSpr sprite: 购买钻石\n", output);
			Assert.Contains(GoldDialog + "/Contents/Grid/Diamond/Item1/Name label: 60钻石\n", output);
			Assert.Contains(GoldDialog + "/Contents/Grid/Diamond/Item1/PriceLabel label: 6 元\n", output);
			Assert.Contains(GoldDialog + "/Background/Button/Label label: 我的钻石\n", output);
			// Snapshot of the save file taken before any buy tap.
			string before = Saved();

			// Switches to the gold tab, waits 60 frames and prints, then taps one gold card and
			// one diamond card without payment.
			output = GameHost.Continue("tap " + GoldDialog + "/Tabs/GoldButton", "step 60", "print " + GoldDialog, "tap " + GoldDialog + "/Contents/Grid/Gold/Item3/Button", "tap " + GoldDialog + "/Contents/Grid/Diamond/Item1/Button", "step 5");

			Assert.Contains(GoldDialog + "/TitleSpr sprite: 购买金币\n", output);
			Assert.Contains(GoldDialog + "/Background/Button/Label label: 我的金币\n", output);
			Assert.Contains(GoldDialog + "/Contents/Grid/Gold/Item3/Name label: 15000金币\n", output);
			Assert.True(GameHost.Shown(GoldDialog + "/Tabs/GoldChoice"));
			Assert.False(GameHost.Shown(GoldDialog + "/Tabs/DiamondChoice"));
			// Label size 39 on the gold tab, with GoldChoice shown and DiamondChoice hidden, marks
			// the gold tab as the selected one.
			Assert.Equal(39, GameObject.Find(GoldDialog + "/Tabs/GoldButton/Label").GetComponent<UILabel>().fontSize);
			Assert.Equal(2, refused);
			// Zero gold and diamonds plus an unchanged save file show the refused cards granted
			// and saved nothing.
			Assert.Equal(0, Player.Instance.Gold);
			Assert.Equal(0, Player.Instance.Diamond);
			Assert.Equal(before, Saved());
			Assert.False(GameHost.Shown("/PlatformPay/BonusDialog"));
		}
		finally
		{
			Messenger.RemoveListener("PurchaseFailed", count);
		}
	}

	[Fact]
	public void TheBagShowsTheItemsHeldInItsSlots()
	{
		GameHost.RunOnMap();
		// Two of item 4 and one of item 10: the grid keeps 16 Prop slots, and only the two filled
		// ones print an amount label.
		Player.Instance.AddItem(4, 2);
		Player.Instance.AddItem(10, 1);

		string output = GameHost.Continue("tap " + P + "/BLAnchor/BagButton", "step 5", "print " + P + "/CenterAnchor/Bag");

		Assert.Equal(16, GameObject.Find(P + "/CenterAnchor/Bag/Body/Grid").GetComponentsInChildren<Prop>().Length);
		Assert.Contains(" sprite: FROZEN\n", output);
		Assert.Contains(" label: x2\n", output);
		Assert.Contains(" sprite: aim\n", output);
		Assert.Contains(" label: x1\n", output);
		// Exactly two " label: x" lines means the empty slots print no amount.
		Assert.Equal(2, Regex.Matches(output, " label: x").Count);
	}

	[Fact]
	public void TheLivesDialogCreditsLivesThatCameBackAndCountsDownToTheNext()
	{
		GameHost.RunOnMap();
		// 27 lives with the last update six minutes ago: opening the dialog credits one, giving 28
		// of 30, and the timer counts toward the next.
		Player.Instance.Live = 27;
		Player.Instance.LiveUpdateTime = DateTime.Now.AddMinutes(-6);

		string output = GameHost.Continue("tap " + P + "/TopAnchor/Live/AddButton", "step 30", "print " + Shop + "/BuyLiveDialog", "print " + P + "/TopAnchor/Live");

		Assert.Equal(28, Player.Instance.Live);
		// The dialog must sit at its parent's origin after the 30 steps.
		Assert.Equal(Vector3.zero, GameObject.Find(Shop + "/BuyLiveDialog").transform.localPosition);
		Assert.Contains(Shop + "/BuyLiveDialog/Live label: 28/30\n", output);
		Assert.Contains(P + "/TopAnchor/Live label: 28\n", output);
		// Either 09:00 or 08:59 is accepted, since a second may pass during the steps.
		Assert.Matches(Regex.Escape(Shop + "/BuyLiveDialog/TimeLabel label: ") + "00:(09:00|08:59)\n", output);
	}

	[Fact]
	public void TheBundlesAndGiftDialogsShowWhatTheySell()
	{
		// Opens every gift and bundle dialog in one run and prints the whole panel once.
		string output = GameHost.RunOnMap(
			"tap " + P + "/TLAnchor/ButtonGrid/FirstPayButton", "tap " + P + "/TRAnchor/LuckyGiftButton", "send " + P + "/CenterAnchor/MoneyShop Open",
			"send " + P + " OpenMist", "send " + Shop + " OpenGift 4", "tap " + P + "/TRAnchor/ButtonGrid/GoldListButton", "step 5", "print " + P);

		Assert.Contains(P + "/CenterAnchor/FirstPayBundle/Body/Price label: 1 元\n", output);
		Assert.Contains(P + "/CenterAnchor/FirstPayBundle/Body/Item2/Label label: x2000\n", output);
		Assert.Contains(P + "/CenterAnchor/LuckyGiftDialog/Body/Item1 sprite: FROZEN\n", output);
		Assert.True(GameHost.Shown(P + "/CenterAnchor/MoneyShop/Body"));
		Assert.Contains(Shop + "/BuyGiftDialog/Name label: 过关礼包6 元\n", output);
		Assert.Contains(Shop + "/GiftConfirmDialog/Name label: 红利礼包10 元\n", output);
		Assert.Contains(Shop + "/GiftConfirmDialog/Item1/Label label: x5000\n", output);
		Assert.False(GameHost.Shown(Shop + "/GiftConfirmDialog/Item3"));
		// Three gold list items priced in ￥; the parentheses of (Clone) are escaped because the
		// path is used as a regex.
		Assert.Equal(3, Regex.Matches(output, P + "/CenterAnchor/GoldItemMgr/Grid/GoldItem\\(Clone\\)/Price label: ￥").Count);
		Assert.True(GameHost.Shown(P + "/TLAnchor/ButtonGrid/RoleBundleButton"));
		Assert.True(GameHost.Shown(P + "/TLAnchor/ButtonGrid/FirstPayButton"));
		Assert.DoesNotContain("Exception:", output);

		// The value bundle button reuses BuyGiftDialog, which then prints a different name label.
		output = GameHost.Continue("tap " + P + "/TLAnchor/ButtonGrid/ValueBundleButton", "print " + Shop + "/BuyGiftDialog");
		Assert.Contains(Shop + "/BuyGiftDialog/Name label: 红利礼包10 元\n", output);
		output += GameHost.Continue("tap " + Shop + "/BuyGiftDialog/Close");
		Assert.False(GameHost.Shown(Shop + "/BuyGiftDialog"));

		// Unpaid, the lucky gift grants nothing and its dialog stays until closed.
		int diamond = Player.Instance.Diamond;
		// Unpaid, the lucky gift's buy tap adds no diamonds or item 4 and the dialog stays open.
		output += GameHost.Continue("tap " + P + "/CenterAnchor/LuckyGiftDialog/Body/BuyButton", "step 5");
		Assert.Equal(diamond, Player.Instance.Diamond);
		Assert.Null(Player.Instance.GetPlayerItem(4));
		Assert.True(GameHost.Shown(P + "/CenterAnchor/LuckyGiftDialog/Body"));
		output += GameHost.Continue("tap " + P + "/CenterAnchor/LuckyGiftDialog/Close");
		Assert.False(GameHost.Shown(P + "/CenterAnchor/LuckyGiftDialog/Body"));
		Assert.True(GameHost.Shown(P + "/TRAnchor/LuckyGiftButton"));
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void APaidFirstPayBundleOrLuckyGiftGrantsItsItemsAndHidesItsButton()
	{
		GameHost.RunOnMap("tap " + P + "/TLAnchor/ButtonGrid/FirstPayButton");

		// Set before each paid buy; the lucky gift below sets it again rather than relying on this
		// one.
		BillingService.NextPurchasePays = true;
		GameHost.Continue("tap " + P + "/CenterAnchor/FirstPayBundle/Body/BuyButton", "step 5");

		// The paid first-pay bundle grants 60 diamonds, 2000 gold and 3 of item 5, and hides both
		// its body and its map button.
		Assert.Equal(60, Player.Instance.Diamond);
		Assert.Equal(2000, Player.Instance.Gold);
		Assert.Equal(3, Player.Instance.GetPlayerItem(5).Amount);
		Assert.False(GameHost.Shown(P + "/CenterAnchor/FirstPayBundle/Body"));
		Assert.False(GameHost.Shown(P + "/TLAnchor/ButtonGrid/FirstPayButton"));
		// Reloading from the save shows that IsBuyFirstPayGift and the gold were written.
		Player kept = Player.Instance.Clear();
		kept.LoadData();
		Assert.True(kept.IsBuyFirstPayGift);
		Assert.Equal(2000, kept.Gold);

		GameHost.Continue("tap " + P + "/TRAnchor/LuckyGiftButton");
		BillingService.NextPurchasePays = true;
		string output = GameHost.Continue("tap " + P + "/CenterAnchor/LuckyGiftDialog/Body/BuyButton", "step 5");
		// 80 is the bundle's 60 plus the lucky gift's diamonds; item 4 goes from none to 2.
		Assert.Equal(80, Player.Instance.Diamond);
		Assert.Equal(2, Player.Instance.GetPlayerItem(4).Amount);
		Assert.False(GameHost.Shown(P + "/CenterAnchor/LuckyGiftDialog/Body"));
		Assert.False(GameHost.Shown(P + "/TRAnchor/LuckyGiftButton"));
		Assert.DoesNotContain("Exception:", output);
	}
}
