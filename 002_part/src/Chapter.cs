using System.Collections.Generic;

/// <summary>
/// A chapter and the stars its boss stage needs.
/// </summary>
public class Chapter
{
	public int Id;
	public int Star;

	public Chapter(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		Star = ResourcesMgr.ToInt(data, "Star");
	}
}
