/*
 * Reads one shop entry from parsed data by field name. ItemId links it to an Item, and Price is a
 * float that LocalPlayerDAOImpl rounds to a whole gold or diamond price.
 */
using System.Collections.Generic;

/// <summary>
/// A shop entry: what it sells, how many, and for what.
/// </summary>
public class Goods
{
	public int Id;
	public int ItemId;
	public string Name;
	public string Img;
	public int Amount;
	public float Price;
	public bool ShowInShop;
	public ItemType ItemType;
	public PaymentType PaymentType;

	public Goods(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		ItemId = ResourcesMgr.ToInt(data, "ItemId");
		Name = ResourcesMgr.ToText(data, "Name");
		Img = ResourcesMgr.ToText(data, "Img");
		Amount = ResourcesMgr.ToInt(data, "Amount");
		Price = ResourcesMgr.ToFloat(data, "Price");
		ShowInShop = ResourcesMgr.ToBool(data, "ShowInShop");
		// The number is cast straight to the enum, so a value with no named member, such as 4,
		// stays a plain number.
		ItemType = (ItemType)ResourcesMgr.ToInt(data, "ItemType");
		PaymentType = (PaymentType)ResourcesMgr.ToInt(data, "PaymentType");
	}
}
