using System.Collections.Generic;

/// <summary>
/// String-keyed event bus for events without arguments. A broadcast reaches every listener added
/// under the name; with none it does nothing.
/// </summary>
public static class Messenger
{
	private static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

	public static void AddListener(string eventType, Callback handler)
	{
		Callback d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Callback d;
		if (!eventTable.TryGetValue(eventType, out d))
			return;
		d -= handler;
		if (d == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = d;
	}

	public static void Broadcast(string eventType)
	{
		Callback d;
		if (eventTable.TryGetValue(eventType, out d))
			d();
	}
}

public static class Messenger<T>
{
	private static Dictionary<string, Callback<T>> eventTable = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		if (!eventTable.TryGetValue(eventType, out d))
			return;
		d -= handler;
		if (d == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = d;
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Callback<T> d;
		if (eventTable.TryGetValue(eventType, out d))
			d(arg1);
	}
}

public static class Messenger<T, U>
{
	private static Dictionary<string, Callback<T, U>> eventTable = new Dictionary<string, Callback<T, U>>();

	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		Callback<T, U> d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		Callback<T, U> d;
		if (!eventTable.TryGetValue(eventType, out d))
			return;
		d -= handler;
		if (d == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = d;
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Callback<T, U> d;
		if (eventTable.TryGetValue(eventType, out d))
			d(arg1, arg2);
	}
}
