/*
 * Exercises the player's data layer through GetPlayerDao without any scene: buying goods, ending a
 * won game and using an item, then checking gold, diamonds, owned goods and stage records. Win
 * builds the parameter dictionary that EndGame takes for a won chapter 1 stage, with no game gold
 * and the given stage gold. The save test clears the player and reloads both stored and local data
 * to see what was kept.
 */
using System.Collections.Generic;
using Xunit;

public class PlayerSaveTests
{
	static Dictionary<string, object> Win(int stageId, int star, int score, int stageGold)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["chapterId"] = 1;
		param["verifystr"] = Player.Instance.GameId;
		param["gold"] = 0;
		param["waveAmount"] = 2;
		param["stageId"] = stageId;
		param["star"] = star;
		param["score"] = score;
		param["taskProcessDic"] = new Dictionary<string, int>();
		param["stageGold"] = stageGold;
		return param;
	}

	[Fact]
	public void GoodsBoughtWithGoldAndAWonStageSurviveAFreshLoad()
	{
		GameHost.Fresh();
		Player player = Player.Instance;
		// Adding the difference sets gold to exactly 5000, whatever the fresh player starts with.
		player.AddGold(5000 - player.Gold);
		Goods cannon = ResourcesMgr.Instance.GetGoods(21);
		int cannonId = ResourcesMgr.Instance.GetItem(cannon.ItemId).CannonId;

		player.GetPlayerDao().BuyGoods(player, cannon);
		player.GetPlayerDao().EndGame(player, Win(1, 3, 2500, 40));

		// Example: a price of 2000 leaves 3000, and the won stage's stageGold of 40 brings it to
		// 3040.
		Assert.Equal(5000 - (int)cannon.Price + 40, player.Gold);
		Player fresh = player.Clear();
		fresh.LoadData();
		fresh.LoadLocalData();
		Assert.Equal(player.Gold, fresh.Gold);
		Assert.Equal(player.Diamond, fresh.Diamond);
		Assert.Equal(player.Live, fresh.Live);
		Assert.NotNull(fresh.GetPlayerCannon(cannonId));
		Assert.Equal(3, fresh.GetPlayerStage(1).Star);
		Assert.Equal(2500, fresh.GetPlayerStage(1).Score);
		Assert.Equal(1, fresh.MaxStageId);
	}

	[Fact]
	public void APurchaseThePlayerCannotAffordIsRefusedAndNothingIsCharged()
	{
		GameHost.Fresh();
		Player player = Player.Instance;
		player.AddGold(100 - player.Gold);
		Goods cannon = ResourcesMgr.Instance.GetGoods(21);
		int cannonId = ResourcesMgr.Instance.GetItem(cannon.ItemId).CannonId;

		// The refusal is a ResponseException whose code maps to a non-empty message; gold and
		// cannons must be unchanged afterwards.
		ResponseException refused = Assert.Throws<ResponseException>(() => player.GetPlayerDao().BuyGoods(player, cannon));

		Assert.NotEmpty(ResourcesMgr.Instance.GetErrorMsg(refused.ErrorCode, refused.ErrorMsg));
		Assert.Equal(100, player.Gold);
		Assert.Null(player.GetPlayerCannon(cannonId));
	}

	[Fact]
	public void ASkillBoughtWithDiamondsIsChargedInDiamondsAndUsedUp()
	{
		GameHost.Fresh();
		Player player = Player.Instance;
		player.AddDiamond(50 - player.Diamond);
		int gold = player.Gold;
		Goods frozen = ResourcesMgr.Instance.GetGoods(10);

		player.GetPlayerDao().BuyGoods(player, frozen);
		player.GetPlayerDao().UseItem(player, 1, frozen.ItemId, 1);

		Assert.Equal(50 - (int)frozen.Price, player.Diamond);
		Assert.Equal(gold, player.Gold);
		Assert.Null(player.GetPlayerItem(frozen.ItemId));
	}
}
