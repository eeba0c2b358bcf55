/*
 * Runs the game headless through GameHost with scripted commands (frame steps, finger input, taps,
 * prints), then checks the printed UI tree, the loaded scene, object positions and Player.Instance
 * state. Map tests start on the level map via RunOnMap. The theory opens a scene, sends a named
 * method to a button object, and expects the named target scene to load.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	const string Map = "/UIRoot/LevelChooseMap/LevelChooseController";
	const string Bar = "/UIRoot/Camera/Panel/TopAnchor";
	const string Prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel";
	const string MoreStar = "/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog";

	[Fact]
	public void AReturningPlayerReachesTheMapWithLivesGoldAndDiamondsShown()
	{
		string output = GameHost.Run("step 200", "print /UIRoot");

		Assert.Equal("mainScene", Application.loadedLevelName);
		// Values come from Player.Instance after the run. The trailing newline pins the whole
		// label, so a Live of 5 won't match a printed 50.
		Assert.Contains(Bar + "/Live label: " + Player.Instance.Live + "\n", output);
		Assert.Contains(Bar + "/Gold label: " + Player.Instance.Gold + "\n", output);
		Assert.Contains(Bar + "/Diamond label: " + Player.Instance.Diamond + "\n", output);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheMapScrollsOnADrag()
	{
		string output = GameHost.RunOnMap("finger down 320 700", "finger drag 320 650", "finger drag 320 350", "finger up 320 350", "step 30");

		Assert.True(GameObject.Find(Map).transform.position.y < 0);
		// The background must move by exactly as much as the map controller.
		Assert.Equal(GameObject.Find(Map).transform.position.y, GameObject.Find("/UIRoot/LevelChooseMap/BG").transform.position.y);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void ABossGateWithoutEnoughStarsOpensMoreStarDialog()
	{
		string output = GameHost.RunOnMap("tap " + Map + "/Buttons/Chapter1", "print " + MoreStar);
		int stars = Player.Instance.GetTotalStar();
		int need = ResourcesMgr.Instance.GetChapter(1).Star;
		// This guards the test's premise. A player with enough stars or the boss stage already
		// earned would not see the dialog.
		Assert.True(stars < need && Player.Instance.GetPlayerBossStage(10001) == null, "the player has not earned chapter 1's boss");

		Assert.Contains(MoreStar + " label: " + stars + "/" + need + "\n", output);
		Assert.Equal(new Vector3(0, 1000, 0), GameObject.Find(Prepare).transform.localPosition);
	}

	[Theory]
	[InlineData("MENU", "/MENU", "OnAdvantureButton", "LevelChooseScene")]
	[InlineData("MENU", "/MENU", "OnChallenge", "TestScene")]
	[InlineData("MENU", "/MENU/HouseButton", "OnClick", "CannonListSence")]
	[InlineData("LevelChooseScene", "/LevelChooseScene", "BackMenuScene", "MENU")]
	[InlineData("LevelChooseScene", "/LevelChooseScene", "BackChapterChooseScene", "ChapterChooseScene")]
	[InlineData("ChapterChooseScene", "/ChapterChooseScene", "Chapter1OnClick", "LevelChooseScene")]
	[InlineData("ChapterChooseScene", "/ChapterChooseScene", "BackButton", "MENU")]
	public void MenuAndChapterButtonsGoWhereTheySay(string scene, string button, string method, string target)
	{
		GameHost.Open(scene);
		GameHost.Send(button, method);

		Assert.Equal(target, Application.loadedLevelName);
		// Only the house button row uses OnClick, and it must record MENU as the scene to return
		// to.
		if (method == "OnClick") Assert.Equal(scene, Player.Instance.LastSceneName);
	}
}
