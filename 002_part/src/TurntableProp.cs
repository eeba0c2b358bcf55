using System.Collections.Generic;

/// <summary>
/// An item the wheel's prop slots can give, with its weight.
/// </summary>
public class TurntableProp
{
	public int Prob;
	public int ItemId;

	public TurntableProp(Dictionary<string, object> data)
	{
		Prob = ResourcesMgr.ToInt(data, "Prob");
		ItemId = ResourcesMgr.ToInt(data, "ItemId");
	}
}
