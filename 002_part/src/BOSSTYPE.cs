/// <summary>
/// Values 0 to 2 follow the boss toolbar of LevelDebuger.
/// </summary>
public enum BOSSTYPE
{
	MOVING = 0,
	STANDING = 1,
	TWEEN = 2,
	BULL = 3
}
