using System.Collections.Generic;

/// <summary>
/// A slot of the prize wheel, in wheel order: its weight and its prize.
/// </summary>
public class Turntable
{
	public int Id;
	public int Prob;
	public int ItemId;
	public int Amount;

	public Turntable(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		Prob = ResourcesMgr.ToInt(data, "Prob");
		ItemId = ResourcesMgr.ToInt(data, "ItemId");
		Amount = ResourcesMgr.ToInt(data, "Amount");
	}
}
