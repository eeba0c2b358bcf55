using System.Collections.Generic;

/// <summary>
/// The contents of a gift item: each item with its amount.
/// </summary>
public class ItemGift
{
	public int Id;
	public Dictionary<Item, int> ItemDic = new Dictionary<Item, int>();

	public ItemGift(Dictionary<string, object> data, Dictionary<int, Item> items)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		foreach (KeyValuePair<int, int> kv in ResourcesMgr.ToIntDic(data, "ItemDic"))
		{
			ItemDic.Add(items[kv.Key], kv.Value);
		}
	}
}
