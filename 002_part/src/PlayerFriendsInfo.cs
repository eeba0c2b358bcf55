/*
 * Carries two paged friend lists, the friend list and the ranking list, each with its current page
 * number and total page count.
 */
using System.Collections.Generic;
using UnityEngine;


	public class PlayerFriendsInfo
	{
		/** 好友 **/
		private IList<PlayerFriend> playerFriendList ;
		/** 玩家好友排行榜列表 **/
		private IList<PlayerFriend> sportFriendList ;
		/** 好友总页数 **/
		private int playerFriendTotalPage ;
		/** 好友页数 **/
		private int playerFriendPageNum ;
		/** 挑战榜总页数 **/
		private int sportFriendTotalPage ;
		/** 挑战榜页数 **/
		private int sportFriendPageNum ;

		/// <summary>
		/// Neither list is created here, so both read as null until a caller assigns one; the page
		/// fields start at 0.
		/// </summary>
		public IList<PlayerFriend> PlayerFriendList
		{
			get{return playerFriendList ;}
			// The setter keeps the caller's list object itself, so later changes to that list show
			// here.
			set{playerFriendList = value;}
		}

		public IList<PlayerFriend> SportFriendList
		{
			get{return sportFriendList ;}
			set{sportFriendList = value;}
		}
		public int PlayerFriendTotalPage
		{
			get{return playerFriendTotalPage ;}
			set{playerFriendTotalPage = value;}
		}

		public int PlayerFriendPageNum
		{
			get{return playerFriendPageNum ;}
			set{playerFriendPageNum = value;}
		}
		public int SportFriendTotalPage
		{
			get{return sportFriendTotalPage ;}
			set{sportFriendTotalPage = value;}
		}

		public int SportFriendPageNum
		{
			get{return sportFriendPageNum ;}
			set{sportFriendPageNum = value;}
		}

	}
