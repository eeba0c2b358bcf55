/*
 * Data record for one player's profile: name, level, avatar, best score, medal counts, current
 * cannon, whether they are a friend, and the list of cannons they own.
 */
using System;
using System.Collections.Generic;


	public class PlayerInfo
	{
		/** 玩家id **/
		private String playerId ;
		/** 玩家名 **/
		private String name ;
		/** 玩家等级  **/
		private int level ;
		/** 玩家头像 **/
		private String headImg ;
		/** 玩家最高积分 **/
		private int maxScore ;
		/** 金牌 **/
		private int goldMedal ;
		/** 银牌 **/
		private int silverMedal ;
		/** 铜牌 **/
		private int cuMedal ;
		/** 当前炮台 **/
		private int curCannonId ;
		/** 玩家炮台列表 **/
		private List<PlayerCannon> playerCannonList = new List<PlayerCannon>();
		/** 是否是好友 **/
		private Boolean isFriend ;

		public int MaxScore
		{
			get{return maxScore ;}
			set{maxScore = value;}
		}
		public int GoldMedal
		{
			get{return goldMedal ;}
			set{goldMedal = value;}
		}
		
		public int SilverMedal
		{
			get{return cuMedal ;}
			set{cuMedal = value;}
		}
		
		public int CuMedal
		{
			get{return silverMedal ;}
			set{silverMedal = value;}
		}
		
		public int CurCannonId
		{
			get{return curCannonId ;}
			set{curCannonId = value;}
		}
		public String PlayerId
		{
			get{return playerId ;}
			set{playerId = value;}
		}
		public String Name
		{
			get{return name ;}
			set{name = value;}
		}
		public String HeadImg
		{
			get{return headImg ;}
			set{headImg = value;}
		}
		public int Level
		{
			get{return level ;}
			set{level = value;}
		}
		/// <summary>
		/// The list is created with the object and has no setter, so it is never null and callers
		/// change it in place.
		/// </summary>
		public List<PlayerCannon> PlayerCannonList
		{
			get{return playerCannonList ;}
		}
		
		/// <summary>
		/// Starts false until set.
		/// </summary>
		public Boolean IsFriend
		{
			get{return isFriend ;}
			set{isFriend = value;}
		}
		
		/// <summary>
		/// Appends without checking for a cannon already in the list, so the same cannon can appear
		/// twice.
		/// </summary>
		public void AddPlayerCannon(PlayerCannon playerCannon)
        {
  			playerCannonList.Add(playerCannon);
        }
	}
