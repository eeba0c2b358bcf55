using System.Collections.Generic;

/// <summary>
/// A preset ring-run wave: the balls on the ring and their buffs (one digit each), the balls the
/// cannon is handed in turn, the skill given for free and the combos that pass it.
/// </summary>
public class SpecialWave
{
	public int Id;
	public string ElementSeq;
	public string BuffList;
	public string FireElementList;
	public int FreeSkillId;
	public int ConditionA;
	public int ConditionB;
	private int fireIndex;

	public SpecialWave(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		ElementSeq = ResourcesMgr.ToText(data, "ElementSeq");
		BuffList = ResourcesMgr.ToText(data, "BuffList");
		FireElementList = ResourcesMgr.ToText(data, "FireElementList");
		FreeSkillId = ResourcesMgr.ToInt(data, "FreeSkillId");
		ConditionA = ResourcesMgr.ToInt(data, "ConditionA");
		ConditionB = ResourcesMgr.ToInt(data, "ConditionB");
	}

	/// <summary>
	/// Starts the cannon's balls over.
	/// </summary>
	public void Clear()
	{
		fireIndex = 0;
	}

	/// <summary>
	/// The next ball for the cannon; after the last one the list starts again.
	/// </summary>
	public int GetFireElement()
	{
		int element = int.Parse(FireElementList[fireIndex % FireElementList.Length] + string.Empty);
		fireIndex++;
		return element;
	}

	public int GetFireElementCount()
	{
		return FireElementList.Length;
	}
}
