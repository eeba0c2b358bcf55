// Stands in for DataEye's DCAgent: SDK start-up, the device's user id and the exit report.
public class DCAgent
{
	static readonly DCAgent instance = new DCAgent();

	public static DCAgent getInstance()
	{
		return instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		AnalyticsRecorder.Record("DCAgent.initWithAppIdAndChannelId " + appId + " " + channelId);
	}

	public static string getUID()
	{
		return UnityEngine.SystemInfo.deviceUniqueIdentifier;
	}

	public static void onKillProcessOrExit()
	{
		AnalyticsRecorder.Record("DCAgent.onKillProcessOrExit");
	}
}
