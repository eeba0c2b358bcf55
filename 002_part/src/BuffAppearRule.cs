using System.Collections.Generic;

/// <summary>
/// Count balls with buff BuffId in every block of Scope balls of a wave.
/// </summary>
public class BuffAppearRule
{
	public int Scope;
	public int Count;
	public int BuffId;

	public BuffAppearRule(Dictionary<string, object> data)
	{
		Scope = ResourcesMgr.ToInt(data, "Scope");
		Count = ResourcesMgr.ToInt(data, "Count");
		BuffId = ResourcesMgr.ToInt(data, "BuffId");
	}
}
