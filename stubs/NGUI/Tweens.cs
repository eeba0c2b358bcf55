// Stands in for NGUI's tweens (UITweener, TweenPosition, TweenRotation, TweenScale, TweenAlpha): run over the engine's frames, then call onFinished and disable themselves.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mAmountPerDelta = 1000f;
	float mFactor;

	float amountPerDelta
	{
		get
		{
			float a = duration > 0f ? 1f / duration : 1000f;
			return mAmountPerDelta < 0f ? -a : a;
		}
	}

	protected void Start()
	{
		Update();
	}

	protected void Update()
	{
		float delta = mStarted ? Engine.FrameTime : 0f;
		mStarted = true;
		mAmountPerDelta = amountPerDelta;
		mFactor += mAmountPerDelta * delta;
		// Each tween plays once along a straight line from 0 to 1 here. NGUI's tweener also offers
		// looping and ping-pong styles, a start delay and an animation curve.
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = forward ? 1f : -1f;
		mAmountPerDelta = amountPerDelta;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mAmountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}
}
