using System.Collections.Generic;

/// <summary>
/// A player level: the experience that fills it, the reward for reaching it (1 gold, 2 diamond,
/// 3 health) and its score bonus.
/// </summary>
public class Level
{
	public int Exp;
	public Dictionary<int, int> Reward;
	public float ScoreAddition;

	public Level(Dictionary<string, object> data)
	{
		Exp = ResourcesMgr.ToInt(data, "Exp");
		Reward = ResourcesMgr.ToIntDic(data, "Reward");
		ScoreAddition = ResourcesMgr.ToFloat(data, "ScoreAddition");
	}
}
