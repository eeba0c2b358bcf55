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
			MethodInfo method = Methods.Find(mTarget.GetType(), mMethodName, Messages.NoArg);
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

	/// <summary>
	/// NGUI also removes one-shot delegates from the list after they run; this stub has none and
	/// just calls each entry in turn.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}
}
