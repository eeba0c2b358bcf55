// Stands in for the analytics services' collection: every SDK call is logged.
using UnityEngine;

public static class AnalyticsRecorder
{
	public static void Record(string call)
	{
		Debug.Log("analytics: " + call);
	}
}
