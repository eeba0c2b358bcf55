/// <summary>
/// Values follow declaration order, so inserting a member renumbers every later state.
/// </summary>
public enum MonsterState
{
	MOVING,
	FLYING,
	PUSHING,
	BACKING,
	IDLE,
	RUNNING
}
