using System.Collections.Generic;

/// <summary>
/// One wave of a stage: how many balls, their colours (one digit each; empty means the stage's
/// colours), the same-colour chances, the buffs placed among them, the chance of skills, the
/// speed, the time it adds and the pause before it comes.
/// </summary>
public class Wave
{
	public int Id;
	public int ElementNum;
	public List<string> ElementList = new List<string>();
	public List<BuffAppearRule> BuffAppearRuleList = new List<BuffAppearRule>();
	public float Speed = 1f;
	public float AddTime;
	private float appearTime;
	private int skillProb;
	private SameProb sameProb;
	private int skillAppearReduceCount;

	public Wave()
	{
	}

	public Wave(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		ElementNum = ResourcesMgr.ToInt(data, "ElementNum");
		foreach (object element in ResourcesMgr.ToList(data, "ElementList"))
		{
			ElementList.Add((string)element);
		}
		foreach (Dictionary<string, object> rule in ResourcesMgr.ToList(data, "BuffAppearRuleList"))
		{
			BuffAppearRuleList.Add(new BuffAppearRule(rule));
		}
		Speed = ResourcesMgr.ToFloat(data, "Speed");
		AddTime = ResourcesMgr.ToFloat(data, "AddTime");
		appearTime = ResourcesMgr.ToFloat(data, "AppearTime");
		skillProb = ResourcesMgr.ToInt(data, "SkillProb");
		sameProb = new SameProb((Dictionary<string, object>)data["SameProb"]);
	}

	/// <summary>
	/// Raised for a player who has played the stage many times.
	/// </summary>
	public int SkillAppearReduceCount
	{
		set { skillAppearReduceCount = value; }
	}

	public void Clear()
	{
		skillAppearReduceCount = 0;
	}

	public SameProb GetSameProb()
	{
		return sameProb;
	}

	/// <summary>
	/// The chance of skills in this wave, in percent.
	/// </summary>
	public int GetSkillProb()
	{
		return skillProb + skillAppearReduceCount;
	}

	/// <summary>
	/// Seconds the track waits before this wave comes on.
	/// </summary>
	public float GetAppearTime()
	{
		return appearTime;
	}
}
