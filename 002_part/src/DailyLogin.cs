using System.Collections.Generic;

/// <summary>
/// A day of the login calendar and its reward (item id to amount).
/// </summary>
public class DailyLogin
{
	public int Id;
	public Dictionary<int, int> ItemDic;

	public DailyLogin(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		ItemDic = ResourcesMgr.ToIntDic(data, "ItemDic");
	}
}
