using System.Collections.Generic;

/// <summary>
/// A skill's kind, by skill id: SkillType.SKILL for an in-game button, 2 for a card prepared
/// before the stage.
/// </summary>
public class SkillInfo
{
	public int Id;
	public int SkillType;

	public SkillInfo(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		SkillType = ResourcesMgr.ToInt(data, "SkillType");
	}
}
