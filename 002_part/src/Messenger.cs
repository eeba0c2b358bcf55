/*
 * Three buses, for zero, one and two arguments, each keep a table from event name to one combined
 * delegate, and the generic ones reuse Add and Remove here. Listeners run in the order they were
 * added, and an exception in one stops the rest.
 */
using System;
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
		Add(eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Remove(eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType)
	{
		Callback d;
		if (eventTable.TryGetValue(eventType, out d))
			d();
	}

	internal static void Add<D>(Dictionary<string, D> table, string eventType, D handler) where D : Delegate
	{
		D d;
		table.TryGetValue(eventType, out d);
		// Combining with a null d, when the name has no entry yet, gives just the handler; adding
		// the same handler twice makes it run twice.
		table[eventType] = (D)Delegate.Combine(d, handler);
	}

	internal static void Remove<D>(Dictionary<string, D> table, string eventType, D handler) where D : Delegate
	{
		D d;
		if (!table.TryGetValue(eventType, out d))
			return;
		// Delegate.Remove takes off the last occurrence of the handler; a handler never added
		// leaves d as it is.
		d = (D)Delegate.Remove(d, handler);
		// Once the last handler is gone, the name is dropped, so Broadcast finds no entry instead
		// of calling null.
		if (d == null)
			table.Remove(eventType);
		else
			table[eventType] = d;
	}
}

/// <summary>
/// Each argument type T gets its own table, so Messenger&lt;int&gt; and Messenger&lt;string&gt;
/// share no listeners even under the same event name.
/// </summary>
public static class Messenger<T>
{
	private static Dictionary<string, Callback<T>> eventTable = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Messenger.Add(eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Messenger.Remove(eventTable, eventType, handler);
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
		Messenger.Add(eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		Messenger.Remove(eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2)
	{
		Callback<T, U> d;
		if (eventTable.TryGetValue(eventType, out d))
			d(arg1, arg2);
	}
}
