using System.Collections.Generic;

/// <summary>
/// Anything the player can be given. ItemType: 1 gold, 2 diamond, 3 lives, 4 stored item,
/// 5 or 7 gift, 6 cannon. SkillId 0 means no skill.
/// </summary>
public class Item
{
	public int Id;
	public int ItemType;
	public string Img;
	public string Name;
	public string Description;
	public int SkillId;
	public float PowerValue;
	public int CannonId;
	public int GoodsId;

	public Item(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		ItemType = ResourcesMgr.ToInt(data, "ItemType");
		Img = ResourcesMgr.ToText(data, "Img");
		Name = ResourcesMgr.ToText(data, "Name");
		Description = ResourcesMgr.ToText(data, "Description");
		SkillId = ResourcesMgr.ToInt(data, "SkillId");
		PowerValue = ResourcesMgr.ToFloat(data, "PowerValue");
		CannonId = ResourcesMgr.ToInt(data, "CannonId");
		GoodsId = ResourcesMgr.ToInt(data, "GoodsId");
	}
}
