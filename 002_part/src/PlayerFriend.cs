/*
 * Plain data record for one friend as held in the friend and ranking lists: identity, avatar,
 * scores, rank, cannon, latest stage and stars, plus whether vitality has been sent to them.
 */
using System;
using UnityEngine;

public class PlayerFriend
{
    /** 玩家id **/
    private String playerId;
    /** 玩家名 **/
    private String name;
    /** 玩家头像 **/
    private String headImg;
    /** 玩家排名 **/
    private int rank;
    /** 玩家积分 **/
    private int score;
    /** 炮台id **/
    private int cannonId;
    /** 炮台等级 **/
    private int cannonLevel;
    /** 上周积分 **/
    private int lastWeekScore;

    /** 玩家最近关卡积分 **/
    private int dailyScore;
    /** 是否赠送过活力值  0 1 2-已领取过 **/
    private int liveSendStatus;
    /** 玩家上次赠送关卡积分 **/
    private int lastDailyScore;
    /// <summary>
    /// Defaults to DateTime.MinValue until set.
    /// </summary>
    private DateTime sendTime;
    /** 星星 **/
    private int star;
    /** 玩家最近关卡 **/
    private int stage;

    public int Star
    {
        get { return star; }
        set { star = value; }
    }
    public int Stage
    {
        get { return stage; }
        set { stage = value; }
    }

    public String PlayerId
    {
        get { return playerId; }
        set { playerId = value; }
    }

    public String Name
    {
        get { return name; }
        set { name = value; }
    }

    public String HeadImg
    {
        get { return headImg; }
        set { headImg = value; }
    }

    public int Score
    {
        get { return score; }
        set { score = value; }
    }

    public int LastWeekScore
    {
        get { return lastWeekScore; }
        set { lastWeekScore = value; }
    }

    public int CannonId
    {
        get { return cannonId; }
        set { cannonId = value; }
    }

    public int CannonLevel
    {
        get { return cannonLevel; }
        set { cannonLevel = value; }
    }

    /// <summary>
    /// Reading turns a stored 0 into 1 and keeps it, so the getter never returns 0: a new friend
    /// reads as 1, setting 0 reads back as 1 on the next get, and 2 or any other value passes
    /// through unchanged.
    /// </summary>
    public int LiveSendStatus
    {
        get
        {
            if (liveSendStatus == 0)
            {
                liveSendStatus = 1;
            }
            return liveSendStatus;
        }
        // The setter stores any value, including 0 and values outside the 0, 1, 2 listed above.
        set { liveSendStatus = value; }
    }

    public int Rank
    {
        get { return rank; }
        set { rank = value; }
    }

    public DateTime SendTime
    {
        get { return sendTime; }
        set { sendTime = value; }
    }

    public int DailyScore
    {
        get { return dailyScore; }
        set { dailyScore = value; }
    }

    public int LastDailyScore
    {
        get { return lastDailyScore; }
        set { lastDailyScore = value; }
    }
}
