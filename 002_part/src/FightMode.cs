/// <summary>
/// Fight modes; LoginScene passes SOLO when it opens the main scene.
/// </summary>
public enum FightMode
{
	SOLO
}
