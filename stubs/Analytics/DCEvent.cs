// Stands in for DataEye's DCEvent: custom events, with or without key/value details.
using System.Collections.Generic;
using System.Linq;

public class DCEvent
{
	public static void onEvent(string eventId)
	{
		AnalyticsRecorder.Record("DCEvent.onEvent " + eventId);
	}

	public static void onEvent(string eventId, Dictionary<string, string> map)
	{
		AnalyticsRecorder.Record("DCEvent.onEvent " + eventId + " " + string.Join(",", map.Select(kv => kv.Key + "=" + kv.Value)));
	}
}
