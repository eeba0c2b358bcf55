/*
 * Holds an owned item's id and amount only in the string form returned by Coder.Encoder; every
 * read of ItemId or Amount runs Coder.Decoder and int.Parse again.
 */
using System;
using System.Text;

public class PlayerItem
{
    /** 道具Id **/
    private string itemId;
    /** 道具数量 **/
    private string amount;

    public PlayerItem(int itemId, int amount)
    {
        this.itemId = Coder.Encoder(itemId + "");
        this.amount = Coder.Encoder(amount + "");
    }

    public int ItemId
    {
        get { return int.Parse(Coder.Decoder(this.itemId)); }
        set { this.itemId = Convert.ToString(Coder.Encoder(value + "")); }
    }

    public int Amount
    {
        get { return int.Parse(Coder.Decoder(this.amount)); }
        set { amount = Convert.ToString(Coder.Encoder(value + "")); }
    }

    public String ToJsonString()
    {
        // For ItemId 5 and Amount 3 this gives {"itemId":5,"amount":3}.
        return "{\"itemId\":" + ItemId + ",\"amount\":" + this.Amount + "}";
    }

    /// <summary>
    /// Uses the same two keys, decoded again on this call.
    /// </summary>
    public Map<String, int> ToJsonMap()
    {
        Map<String, int> map = new Map<String, int>();
        map.Put("itemId", ItemId);
        map.Put("amount", this.Amount);
        return map;
    }
}
