/*
 * Holds the friend list and the competitive ranking list; both lists exist from construction and
 * have no setters, so callers fill them in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRankInfos
{
    /** 玩家朋友列表 **/
    private List<PlayerFriend> playerFriendList = new List<PlayerFriend>();
    /** 玩家竞技朋友列表 **/
    private List<PlayerFriend> sportFriendList = new List<PlayerFriend>();

    public List<PlayerFriend> PlayerFriendList
    {
        get { return playerFriendList; }
    }

    public List<PlayerFriend> SportFriendList
    {
        get { return sportFriendList; }
    }
}
