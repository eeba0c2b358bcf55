using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
	const string Map = "/UIRoot/LevelChooseMap/LevelChooseController";
	const string Bar = "/UIRoot/Camera/Panel/TopAnchor";
	const string Prepare = "/UIRoot/Camera/LevelChooseMoudule/PreparePanel";
	const string MoreStar = "/UIRoot/Camera/Panel/CenterAnchor/MoreStarDialog";

	static string[] After(params string[] lines)
	{
		List<string> all = new List<string>(GameHost.ToMap);
		all.AddRange(lines);
		return all.ToArray();
	}

	[Fact]
	public void NewPlayerReachesTheMapWithLivesGoldAndDiamondsShown()
	{
		string output = GameHost.Run("step 200", "print /UIRoot");

		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Contains(Bar + "/Live label: " + Player.Instance.Live + "\n", output);
		Assert.Contains(Bar + "/Gold label: " + Player.Instance.Gold + "\n", output);
		Assert.Contains(Bar + "/Diamond label: " + Player.Instance.Diamond + "\n", output);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TheMapScrollsOnADrag()
	{
		string output = GameHost.Run(After("finger down 320 700", "finger drag 320 650", "finger drag 320 350", "finger up 320 350", "step 30"));

		Assert.True(GameObject.Find(Map).transform.position.y < 0);
		Assert.Equal(GameObject.Find(Map).transform.position.y, GameObject.Find("/UIRoot/LevelChooseMap/BG").transform.position.y);
		Assert.DoesNotContain("Exception:", output);
	}

	[Fact]
	public void TappingLevelOneOpensItsPreparePanelAndItsStartLoadsSceneOneThroughLoading()
	{
		string output = GameHost.Run(After("tap " + Map + "/Buttons/LevelButton1", "print " + Prepare));

		Assert.Contains(Prepare + "/Level label: Level  1\n", output);
		Assert.Equal(Vector3.zero, GameObject.Find(Prepare).transform.localPosition);

		GameHost.Send(Prepare, "Play");
		Engine.Step(10);
		Assert.Equal("loading", Application.loadedLevelName);
		Assert.Equal("1", LevelMgr.Instance.LevelToLoad);

		List<string> asked = new List<string>();
		System.Func<string, bool> build = Engine.SceneBuilder;
		Engine.SceneBuilder = name => { asked.Add(name); return build(name); };
		Engine.Step(60);
		Assert.Equal(new[] { "1" }, asked);
	}

	[Fact]
	public void ABossGateWithoutEnoughStarsOpensMoreStarDialog()
	{
		int stars = Player.Instance.GetTotalStar();
		int need = ResourcesMgr.Instance.GetChapter(1).Star;
		Assert.True(stars < need && Player.Instance.GetPlayerBossStage(10001) == null, "the player has not earned chapter 1's boss");

		string output = GameHost.Run(After("tap " + Map + "/Buttons/Chapter1", "print " + MoreStar));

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
		if (method == "OnClick") Assert.Equal(scene, Player.Instance.LastSceneName);
	}
}
