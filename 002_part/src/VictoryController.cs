/// <summary>
/// Told of each ball cleared in the level. The stage goals are counted by LevelConfig from the
/// "normalClear", "buffClear" and "SpecialClear" messages sent beside this call, so nothing is
/// kept here.
/// </summary>
public class VictoryController : SingletonDestroyable<VictoryController>
{
	public void OnBirdCleared(int kind)
	{
	}
}
