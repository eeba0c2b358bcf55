/*
 * Static helpers that link the player's owned items, from Player.Instance.GetPlayerGameItemDic, to
 * skills, item data and cannons looked up through ResourcesMgr.Instance. Several scan the item
 * dictionary and match on each item's SkillId. The count, buff and add helpers build on
 * GetPlayerItemBySkill and treat a null result as having nothing.
 */
using System;
using System.Collections.Generic;


	public class PlayerTool
	{
		/** 道具对应的技能id **/
		public enum PlayerToolID
		{
			AIM = 11,
			RandomSkill = 21
		}
	
		public PlayerTool()
		{

		}
		
		/**
		 * 通过技能获取该技能对应的物品
		 * @param _skill
		 * @return
		 */
		public static PlayerItem GetPlayerItemBySkill(Skill _skill)
		{
			PlayerItem playerItem = null ;
			Dictionary<int, PlayerItem> gameItemDic =Player.Instance.GetPlayerGameItemDic() ;
			if(gameItemDic.Count>0){
				// The loop does not stop at a match, so when several items share the skill the
				// last one in dictionary order wins; null means no item matches.
				foreach(KeyValuePair<int,PlayerItem> map in gameItemDic){
					PlayerItem temp = map.Value ;
					if(ResourcesMgr.Instance.GetItem( temp.ItemId ).SkillId == (int)_skill){
						playerItem=temp ;
					}
				}
			}
			return playerItem ;
		}
		
		/**
		 * 通过技能获取该技能加成
		 * @param _skill
		 * @return
		 */
		public static float GetBuffDelta(Skill _skill)
		{
			float delta = 0f ;
			PlayerItem playerItem = GetPlayerItemBySkill(_skill) ;
			if(playerItem!=null){
				delta= ResourcesMgr.Instance.GetItem(playerItem.ItemId).PowerValue ;
			}
			return delta ;
		}
		
		/**
		 * 通过道具id判断是否有该道具
		 * @param id
		 * @return
		 */
		public static Boolean HasItem(int id)
		{
			Boolean hasItem = false ;
			Player player = Player.Instance ;
			foreach(KeyValuePair<int,PlayerItem> map in player.GetPlayerGameItemDic()){
				// Looks up item data by the dictionary key rather than the stored ItemId, and
				// compares the item's SkillId, not its item id, with id.
				Item item = ResourcesMgr.Instance.GetItem(map.Key) ;
				if(item.SkillId==id){
					hasItem = true ;
				}
			}
			return hasItem ;
		}
		
		public static void UseAllSkillItem()
		{
			Player player = Player.Instance ;
			foreach(PlayerItem playerItem in player.GetPlayerGameItemDic().Values){
				Item item = ResourcesMgr.Instance.GetItem(playerItem.ItemId) ;
				// Uses one of each item whose skill is not of type SKILL, plus the RandomSkill
				// item (21) whatever its type, against the current level.
				if(ResourcesMgr.Instance.GetSkillInfo(item.SkillId).SkillType != SkillType.SKILL || item.SkillId == (int)PlayerToolID.RandomSkill){
					player.GetPlayerDao().UseItem(player, LevelMgr.Instance.GetCurLevel(), playerItem.ItemId, 1) ;
				}
			}
		}
		
		
		/**
		 * 获取玩家对应技能个数
		 * @param skill
		 * @return
		 */
		public static int GetSkillNum(Skill _skill)
		{
			int num = 0 ;
			PlayerItem playerItem = GetPlayerItemBySkill(_skill) ;
			if(playerItem!=null){
				num = playerItem.Amount ;
			}
			
			return num ;
		}
		
		/**
		 * 增加技能对应道具的数量
		 * @param skill
		 */
		public static void AddSkillNum(Skill _skill,int num){
			PlayerItem playerItem = GetPlayerItemBySkill(_skill) ;
			if(playerItem!=null){
				Player.Instance.AddPlayerGameItem(playerItem.ItemId,num);
			}
		}
		
		/** 根据关卡类型获取关卡加乘  **/
		public static float GetLevelScoreAdd(int level){
			return ResourcesMgr.Instance.GetLevel(level).ScoreAddition ;	
		}
		
		/**  炮台id获取炮信息 **/
		public static Cannon GetCannonById(int cannonId){
			Cannon cannonResource = null ;
			// The last cannon with a matching id wins; null if none matches.
			foreach(Cannon cannon in ResourcesMgr.Instance.CannonList){
				if(cannon.Id==cannonId){
					cannonResource=cannon ;
				}
			}
			return cannonResource ;
		}
		
}
