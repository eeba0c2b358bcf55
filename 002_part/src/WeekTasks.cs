using System.Collections.Generic;

/// <summary>
/// A day's task of the week: the stage to clear and the reward (item id to amount).
/// </summary>
public class WeekTasks
{
	public int Id;
	public string Day;
	public string Description;
	public int StageId;
	public Dictionary<int, int> ItemDic;

	public WeekTasks(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		Day = ResourcesMgr.ToText(data, "Day");
		Description = ResourcesMgr.ToText(data, "Description");
		StageId = ResourcesMgr.ToInt(data, "StageId");
		ItemDic = ResourcesMgr.ToIntDic(data, "ItemDic");
	}
}
