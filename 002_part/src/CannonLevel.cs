using System.Collections.Generic;

/// <summary>
/// A cannon's stats at one level: the value of each of its skills (keyed by skill id; 11 is the
/// accuracy) and its real level, which rises every five levels.
/// </summary>
public class CannonLevel
{
	public int Level;
	public int Factor;
	private Dictionary<int, float> skillValueDic = new Dictionary<int, float>();

	public CannonLevel(Dictionary<string, object> data)
	{
		Level = ResourcesMgr.ToInt(data, "Level");
		Factor = ResourcesMgr.ToInt(data, "Factor");
		foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)data["SkillValues"])
		{
			skillValueDic.Add(int.Parse(kv.Key), System.Convert.ToSingle(kv.Value));
		}
	}

	public Dictionary<int, float> GetSkillValueDic()
	{
		return skillValueDic;
	}
}
