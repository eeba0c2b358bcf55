/// <summary>
/// Values follow the fire toolbar of LevelDebuger.
/// </summary>
public enum FIRETYPE
{
	NORMAL = 0,
	ICE = 1
}
