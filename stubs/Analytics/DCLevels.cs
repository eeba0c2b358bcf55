// Stands in for DataEye's DCLevels: level start, completion and failure.
public class DCLevels
{
	public static void begin(string levelId)
	{
		AnalyticsRecorder.Record("DCLevels.begin " + levelId);
	}

	public static void complete(string levelId)
	{
		AnalyticsRecorder.Record("DCLevels.complete " + levelId);
	}

	public static void fail(string levelId, string failPoint)
	{
		AnalyticsRecorder.Record("DCLevels.fail " + levelId + " " + failPoint);
	}
}
