using System.Collections.Generic;

/// <summary>
/// The gold a gold stage holds in all.
/// </summary>
public class GoldStage
{
	public int Gold;

	public GoldStage(Dictionary<string, object> data)
	{
		Gold = ResourcesMgr.ToInt(data, "Gold");
	}
}
