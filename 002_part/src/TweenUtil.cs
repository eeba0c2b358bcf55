using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a UI tween on an object from one value to another, calling back once when it ends. The
/// object's tween of that kind is reused, so a new call replaces the running one.
/// </summary>
public static class TweenUtil
{
	public static TweenPosition AddTweenPosition(GameObject go, Vector3 from, Vector3 to, float duration, EventDelegate.Callback onFinished)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>();
		if (tween == null)
			tween = go.AddComponent<TweenPosition>();
		tween.from = from;
		tween.to = to;
		Play(tween, duration, onFinished);
		return tween;
	}

	public static TweenScale AddTweenScale(GameObject go, Vector3 from, Vector3 to, float duration, EventDelegate.Callback onFinished)
	{
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null)
			tween = go.AddComponent<TweenScale>();
		tween.from = from;
		tween.to = to;
		Play(tween, duration, onFinished);
		return tween;
	}

	public static TweenRotation AddTweenRotation(GameObject go, Vector3 from, Vector3 to, float duration, EventDelegate.Callback onFinished)
	{
		TweenRotation tween = go.GetComponent<TweenRotation>();
		if (tween == null)
			tween = go.AddComponent<TweenRotation>();
		tween.from = from;
		tween.to = to;
		Play(tween, duration, onFinished);
		return tween;
	}

	private static void Play(UITweener tween, float duration, EventDelegate.Callback onFinished)
	{
		tween.duration = duration;
		tween.onFinished = new List<EventDelegate>();
		if (onFinished != null)
			tween.onFinished.Add(new EventDelegate(onFinished));
		tween.ResetToBeginning();
		tween.PlayForward();
	}
}
