/*
 * Plain data record for one mail: its id, type, time, sender player id and name, and the item id
 * and amount it carries.
 */
using System;

public class PlayerMail
{
    /** 邮件ID **/
    private int id;
    /** 邮件类型 **/
    private int type;
    /** 邮件时间 **/
    private DateTime time;
    /** 玩家id **/
    private String fromPlayerId;
    /** 物品ID **/
    private int itemId;
    /** 物品数量 **/
    private int amount;
    /** 好友姓名 **/
    private String name;

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    /// <summary>
    /// Time is DateTime.MinValue until set.
    /// </summary>
    public DateTime Time
    {
        get { return time; }
        set { time = value; }
    }

    /// <summary>
    /// FromPlayerId and Name stay null until assigned.
    /// </summary>
    public String FromPlayerId
    {
        get { return fromPlayerId; }
        set { fromPlayerId = value; }
    }

    public int ItemId
    {
        get { return itemId; }
        set { itemId = value; }
    }

    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    public String Name
    {
        get { return name; }
        set { name = value; }
    }

}
