/// <summary>
/// Skill ids, shared with the config data (Item.SkillId, stage free skills, cannon skill values).
/// Ids 0 to 3 are the stock skills kept by the player; names double as clip and sprite names.
/// </summary>
public enum Skill
{
	COMBOADD = 0,
	FROZEN = 1,
	BOMB = 2,
	AJUST = 3,
	FIRE = 4,
	ERASE = 5,
	ERASE2 = 6,
	COLORERASE = 7,
	COLORCHANGE = 8,
	REPLACEBALL = 9,
	SLOW = 10,
	GOLDPOWER = 12,
	SCOREPOWER = 13,
	TIMEPOEWR = 14,
	TIMESPEEDREDUCE = 15,
	RANDOMSKILL = 21,
	SKILLFULL = 22,
	BOMBCHANGE = 23,
	ADDTIME = 24,
	BALLBACK = 25
}
