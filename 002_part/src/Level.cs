using System.Collections.Generic;

/// <summary>
/// A player level: the reward for reaching it (1 gold, 2 diamond, 3 health) and its score bonus.
/// </summary>
public class Level
{
	public Dictionary<int, int> Reward;
	public float ScoreAddition;

	public Level(Dictionary<string, object> data)
	{
		Reward = ResourcesMgr.ToIntDic(data, "Reward");
		ScoreAddition = ResourcesMgr.ToFloat(data, "ScoreAddition");
	}
}
