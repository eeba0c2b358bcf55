/*
 * Holds one owned cannon's record id, cannon id and level. ToJsonMap writes only cannonId and
 * level, leaving Id out.
 */
using System;

public class PlayerCannon {
	
	private int id;
	private int cannonId;
	private int level;
	
	public PlayerCannon() {
	}
	
	public int Id {
		get { return id; }
		set { id = value; }
	}
	
	public int CannonId {
		get { return cannonId; }
		set { cannonId = value; }
	}
	
	public int Level {
		get { return level; }
		set { level = value; }
	}
	
	public Map<String, int> ToJsonMap() {
		Map<String, int> map = new Map<String, int>();
		map.Put("cannonId", CannonId);
		map.Put("level", Level);
		return map;
	}
}
