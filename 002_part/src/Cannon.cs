/*
 * Builds a cannon from one data record: its fixed fields, then one CannonLevel per entry of its
 * Levels list, kept by that entry's level number.
 */
using System.Collections.Generic;

/// <summary>
/// A cannon the player can own, with its stats for each cannon level (levels start at 1).
/// </summary>
public class Cannon
{
	public int Id;
	public bool IsShow;
	public string Img;
	public string Name;
	public string Description;
	public int Order;
	private Dictionary<int, CannonLevel> cannonLevels = new Dictionary<int, CannonLevel>();

	public Cannon(Dictionary<string, object> data)
	{
		Id = ResourcesMgr.ToInt(data, "Id");
		IsShow = ResourcesMgr.ToBool(data, "IsShow");
		Img = ResourcesMgr.ToText(data, "Img");
		Name = ResourcesMgr.ToText(data, "Name");
		Description = ResourcesMgr.ToText(data, "Description");
		Order = ResourcesMgr.ToInt(data, "Order");
		foreach (Dictionary<string, object> levelData in ResourcesMgr.ToList(data, "Levels"))
		{
			CannonLevel cannonLevel = new CannonLevel(levelData);
			// Dictionary.Add throws on a repeated Level, so each level may appear only once in the
			// data.
			cannonLevels.Add(cannonLevel.Level, cannonLevel);
		}
	}

	public Dictionary<int, CannonLevel> GetCannonLevels()
	{
		// Callers get the stored dictionary itself, so any change they make alters this cannon.
		return cannonLevels;
	}
}
