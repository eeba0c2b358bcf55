// Stands in for NGUI's EventDelegate: a callback or a target's method called by name, as kept in the widgets' event lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCachedCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Execute()
	{
		if (mMethodName != null && mTarget == null) return false;
		if (mCachedCallback == null)
		{
			if (mMethodName == null) return false;
			MethodInfo method = null;
			for (Type type = mTarget.GetType(); type != null && method == null; type = type.BaseType)
				method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null)
			{
				Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
				return false;
			}
			mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		}
		mCachedCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		Add(list, callback);
	}
}
