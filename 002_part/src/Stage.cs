using System.Collections.Generic;

/// <summary>
/// A stage: its kind (1 plain, 2 timed, 3 gold, 4 boss, 5 ring run), the text shown at its
/// start ("title|text"), its goals, waves and colours, the goods offered and the skills that can
/// drop for free.
/// </summary>
public class Stage
{
	public int Type;
	public string Description;
	private List<Wave> waveList = new List<Wave>();
	private List<string> elementList = new List<string>();
	private List<int> freeSkillList = new List<int>();
	private List<StageGoods> goodsList = new List<StageGoods>();
	private List<VictoryCondition> victoryConditionList = new List<VictoryCondition>();

	public Stage(Dictionary<string, object> data)
	{
		Type = ResourcesMgr.ToInt(data, "Type");
		Description = ResourcesMgr.ToText(data, "Description");
		foreach (Dictionary<string, object> wave in ResourcesMgr.ToList(data, "WaveList"))
		{
			waveList.Add(new Wave(wave));
		}
		foreach (object element in ResourcesMgr.ToList(data, "ElementList"))
		{
			elementList.Add((string)element);
		}
		foreach (object skill in ResourcesMgr.ToList(data, "FreeSkillList"))
		{
			freeSkillList.Add(System.Convert.ToInt32(skill));
		}
		foreach (object goods in ResourcesMgr.ToList(data, "GoodsList"))
		{
			goodsList.Add(new StageGoods(System.Convert.ToInt32(goods)));
		}
		foreach (object condition in ResourcesMgr.ToList(data, "VictoryConditionList"))
		{
			victoryConditionList.Add(new VictoryCondition((string)condition));
		}
	}

	public List<Wave> GetWaveList()
	{
		return waveList;
	}

	public List<string> GetElementList()
	{
		return elementList;
	}

	public List<int> GetFreeSkillList()
	{
		return freeSkillList;
	}

	public List<StageGoods> GetGoodsList()
	{
		return goodsList;
	}

	public List<VictoryCondition> GetVictoryConditionList()
	{
		return victoryConditionList;
	}
}
