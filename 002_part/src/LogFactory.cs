/// <summary>
/// Uploads play logs to the game server. Nothing waits for the answer.
/// </summary>
public class LogFactory
{
	/// <summary>
	/// Sends the level, star, score and quit flag together with the caller's detail map under the
	/// logStageEnd command.
	/// </summary>
	public static void LogStageEnd(int level, int star, int score, bool isQuit, Map<object, object> detail)
	{
		Map<string, object> request = new Map<string, object>();
		request.Put("level", level);
		request.Put("star", star);
		request.Put("score", score);
		request.Put("isQuit", isQuit);
		request.Put("detail", detail);
		Upload(CommandConstants.LOGSTAGEEND, request);
	}

	public static void LogLottery(bool isFree)
	{
		Map<string, object> request = new Map<string, object>();
		request.Put("isFree", isFree);
		Upload(CommandConstants.LOGLOTTERY, request);
	}

	private static void Upload(string cmd, Map<string, object> request)
	{
		// keepReply is false and each callback is empty, so success, failure and error replies
		// alike are dropped.
		CommandExecutor.Execute(cmd, request, delegate(int cmdOrder) {
		}, delegate(int cmdOrder) {
		}, delegate(int cmdOrder) {
		}, false);
	}
}
