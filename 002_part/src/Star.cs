using System.Collections.Generic;

/// <summary>
/// A star-reward tier: the stars it needs and its reward (item id to amount).
/// </summary>
public class Star
{
	public int Amount;
	public Dictionary<int, int> ItemDic;

	public Star(Dictionary<string, object> data)
	{
		Amount = ResourcesMgr.ToInt(data, "Amount");
		ItemDic = ResourcesMgr.ToIntDic(data, "ItemDic");
	}
}
