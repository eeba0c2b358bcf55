/// <summary>
/// Command names sent as the "cmd" parameter by CommandExecutor; LogFactory uploads the two log
/// commands.
/// </summary>
public class CommandConstants
{
	public const string QUERYDAILYLOGIN = "queryDailyLogin";
	public const string COMMITDAILYLOGIN = "commitDailyLogin";
	public const string QUERYTASK = "queryTask";
	public const string COMMITTASK = "commitTask";
	public const string LOGSTAGEEND = "logStageEnd";
	public const string LOGLOTTERY = "logLottery";
}
