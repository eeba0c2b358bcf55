// Stands in for the analytics services' collection: every SDK call is logged and kept here for tests to read.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsRecorder
{
	public static readonly List<string> Calls = new List<string>();

	public static void Record(string call)
	{
		Debug.Log("analytics: " + call);
		Calls.Add(call);
		if (Calls.Count > 200)
		{
			Calls.RemoveAt(0);
		}
	}
}
