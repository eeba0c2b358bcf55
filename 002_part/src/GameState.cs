/// <summary>
/// The states a running game can be in.
/// </summary>
public enum GameState
{
	START,
	RUN,
	TALK,
	RINGRUN,
	PAUSE,
	END
}
