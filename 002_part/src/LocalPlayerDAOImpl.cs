using System;
using System.Collections.Generic;
using System.IO;
using PlayerProto;
using UnityEngine;

/// <summary>
/// Keeps the player's progress on this device: each change is applied to the player and the whole
/// player is written to the save file that Player.LoadData reads.
/// </summary>
public class LocalPlayerDAOImpl : PlayerDAO {
	
	public const int DIAMOND_NOT_ENOUGH = 3001;
	public const int GOLD_NOT_ENOUGH = 3002;
	public const int CASH_ONLY = 3004;
	
	private const int restartTaskPrice = 20;
	private const int threeStarLive = 5;
	private const int scorePerExp = 100;
	
	public LocalPlayerDAOImpl() {
	}
	
	public void SaveData(Player player) {
		Directory.CreateDirectory(ResourcesMgr.dataPath);
		File.WriteAllText(ResourcesMgr.dataPath + "/db", Coder.Encoder(player.ToJsonString()));
	}
	
	/// <summary>
	/// Diamond goods are paid in diamonds and gold goods in gold.
	/// Cash goods are sold only through PlatformPay. Nothing is charged when the price is not
	/// covered. A stored item bought here is also ready for use in the running stage.
	/// </summary>
	public void BuyGoods(Player player, Goods goods) {
		int price = Mathf.RoundToInt(goods.Price);
		if (goods.PaymentType == PaymentType.Cash) {
			throw new ResponseException(CASH_ONLY, "该商品需要充值购买");
		} else if (goods.PaymentType == PaymentType.Diamond) {
			if (player.Diamond < price) {
				throw new ResponseException(DIAMOND_NOT_ENOUGH, "钻石不足，是否前往商场购买?");
			}
			player.AddDiamond(-price);
		} else {
			if (player.Gold < price) {
				throw new ResponseException(GOLD_NOT_ENOUGH, "金币不足，是否前往商场购买?");
			}
			player.AddGold(-price);
		}
		player.AddItem(goods.ItemId, goods.Amount);
		if (ResourcesMgr.Instance.GetItem(goods.ItemId).ItemType == 4) {
			player.AddPlayerGameItem(goods.ItemId, goods.Amount);
		}
		SaveData(player);
	}
	
	/// <summary>
	/// An item the player does not hold in that amount is left as it is.
	/// </summary>
	public void UseItem(Player player, int level, int itemId, int amount) {
		PlayerItem playerItem = player.GetPlayerItem(itemId);
		if (playerItem != null && playerItem.Amount >= amount) {
			player.AddPlayerItem(itemId, -amount);
		}
		SaveData(player);
	}
	
	/// <summary>
	/// A lost game comes with chapterId -1 and keeps no stage record. A won stage keeps its best
	/// star and score, banks the stage gold, and opens the next stage, or the next chapter after a
	/// boss stage (ids above 10000). Every game pays its gold and gives one exp per 100 points;
	/// each level passed pays that level's reward (1 gold, 2 diamond, 3 lives).
	/// </summary>
	public object EndGame(Player player, Dictionary<string, object> param) {
		int chapterId = Convert.ToInt32(param["chapterId"]);
		int stageId = Convert.ToInt32(param["stageId"]);
		int star = Convert.ToInt32(param["star"]);
		int score = Convert.ToInt32(param["score"]);
		int gold = Convert.ToInt32(param["gold"]);
		int stageGold = Convert.ToInt32(param["stageGold"]);
		
		ResponseMsgProto.ResponseEndGameCmd reply = new ResponseMsgProto.ResponseEndGameCmd();
		int bestScore = player.MaxScore;
		player.isMaxStage = false;
		if (chapterId != -1 && stageId > 10000) {
			PlayerBossStage bossStage = player.GetPlayerBossStage(stageId);
			if (bossStage == null) {
				bossStage = new PlayerBossStage();
				bossStage.StageId = stageId;
				player.AddPlayerBossStage(bossStage);
			}
			bestScore = bossStage.Score;
			bossStage.Star = Mathf.Max(bossStage.Star, star);
			bossStage.Score = Mathf.Max(bossStage.Score, score);
			bossStage.Count++;
			if (star > 0 && player.MaxChapterId <= stageId - 10000) {
				player.MaxChapterId = stageId - 10000 + 1;
				player.isMaxStage = true;
			}
		} else if (chapterId != -1 && stageId > 0) {
			PlayerStage playerStage = player.GetPlayerStage(stageId);
			if (playerStage == null) {
				playerStage = new PlayerStage();
				playerStage.StageId = stageId;
				playerStage.ChapterId = (stageId - 1) / Constants.chapterStageNum + 1;
				player.AddPlayerStage(playerStage.ChapterId, playerStage);
			}
			bestScore = playerStage.Score;
			playerStage.Star = Mathf.Max(playerStage.Star, star);
			playerStage.Score = Mathf.Max(playerStage.Score, score);
			playerStage.Gold += stageGold;
			playerStage.Count++;
			if (star > 0 && stageId > player.MaxStageId) {
				player.MaxStageId = stageId;
				player.isMaxStage = true;
			}
		}
		if (chapterId != -1) {
			player.LastLevel = stageId;
			player.LastLevelStar = star;
			if (star >= 3) {
				player.AddLive(threeStarLive);
			}
		}
		reply.is_historymaxscore = bestScore > 0 && score > bestScore;
		player.MaxScore = Mathf.Max(player.MaxScore, score);
		player.PlayStageCount++;
		
		reply.gold = gold;
		player.AddGold(gold + stageGold);
		
		reply.add_exp = score / scorePerExp;
		player.Exp += reply.add_exp;
		int levelExp = ResourcesMgr.Instance.GetLevelExp(player.Level);
		while (levelExp > 0 && player.Exp >= levelExp) {
			player.Exp -= levelExp;
			foreach (KeyValuePair<int, int> kvp in ResourcesMgr.Instance.GetLevel(player.Level).Reward) {
				switch (kvp.Key) {
					case 1:
						player.AddGold(kvp.Value);
						break;
					case 2:
						player.AddDiamond(kvp.Value);
						break;
					case 3:
						player.AddLive(kvp.Value);
						break;
				}
			}
			player.Level++;
			levelExp = ResourcesMgr.Instance.GetLevelExp(player.Level);
		}
		SaveData(player);
		return reply;
	}
	
	public void DailyLogin(Player player, Dictionary<int, int> itemDic) {
		AddItems(player, itemDic);
		SaveData(player);
	}
	
	public void StarBonus(Player player, Dictionary<int, int> itemDic) {
		AddItems(player, itemDic);
		SaveData(player);
	}
	
	public void Turntable(Player player, int itemId, int amount) {
		player.AddItem(itemId, amount);
		SaveData(player);
	}
	
	/// <summary>
	/// Restarting a missed task costs 20 diamonds; the task's reward is granted either way.
	/// </summary>
	public void WeekTasks(Player player, Dictionary<int, int> itemDic, bool restart) {
		if (restart) {
			player.AddDiamond(-restartTaskPrice);
		}
		AddItems(player, itemDic);
		SaveData(player);
	}
	
	private void AddItems(Player player, Dictionary<int, int> itemDic) {
		foreach (KeyValuePair<int, int> kvp in itemDic) {
			player.AddItem(kvp.Key, kvp.Value);
		}
	}
}
