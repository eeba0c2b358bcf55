/// <summary>
/// The normal bird kinds 1 to 6; "b" + value is the bird's sprite name.
/// </summary>
public enum BIRDKIND
{
	ORANGE = 1,
	YELLOW = 2,
	BLUE = 3,
	RED = 4,
	PURPLE = 5,
	GREEN = 6
}
