/// <summary>
/// Week task counters; the names are the keys sent to the server.
/// </summary>
public enum TaskEnum
{
	boss_num,
	special_stage_num
}
