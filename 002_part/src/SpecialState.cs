/// <summary>
/// Ball buffs; the values are the buff ids of the wave config. Names double as clip and sprite names.
/// </summary>
public enum SpecialState
{
	NULL = 0,
	ROLL = 1,
	EAT = 2,
	SHEILD = 3,
	BOMB = 4,
	SPECIAL = 5,
	GOLD = 6
}
