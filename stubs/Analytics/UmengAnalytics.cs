// Stands in for Umeng's Analytics: SDK start-up and custom events.
namespace Umeng
{
	public class Analytics
	{
		public static void SetLogEnabled(bool value)
		{
			AnalyticsRecorder.Record("Umeng.Analytics.SetLogEnabled " + value);
		}

		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AnalyticsRecorder.Record("Umeng.Analytics.StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		/// <summary>
		/// Only logs the call here; the Umeng SDK sends the event and label to Umeng's service.
		/// </summary>
		public static void Event(string eventId, string label)
		{
			AnalyticsRecorder.Record("Umeng.Analytics.Event " + eventId + " " + label);
		}
	}
}
