/*
 * Declares the persistence calls for player data: saving, buying goods, item use, end-game
 * results, and daily, star, turntable and week-task rewards, each acting on the given player.
 */
using System.Collections.Generic;

public interface PlayerDAO {
	
	void SaveData(Player player);
	
	void BuyGoods(Player player, Goods goods);
	
	void UseItem(Player player, int level, int itemId, int amount);
	
	object EndGame(Player player, Dictionary<string, object> param);
	
	void DailyLogin(Player player, Dictionary<int, int> itemDic);
	
	void StarBonus(Player player, Dictionary<int, int> itemDic);
	
	void Turntable(Player player, int itemId, int amount);
	
	void WeekTasks(Player player, Dictionary<int, int> itemDic, bool restart);
}
