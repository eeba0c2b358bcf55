// Stands in for tk2d's sprite animation: clips (tk2dSpriteAnimationClip) and the player (tk2dSpriteAnimator), run over the engine's frames. With no art, a clip is four frames played once.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public string name;
	public float fps = 30f;
	public int frameCount = 4;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	List<tk2dSpriteAnimationClip> mMadeClips = new List<tk2dSpriteAnimationClip>();
	tk2dSpriteAnimationClip mClip;
	float mFps;
	float mTime;
	bool mPlaying;
	bool mPaused;

	public tk2dSpriteAnimationClip CurrentClip { get { return mClip; } }

	public tk2dBaseSprite Sprite
	{
		get
		{
			tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
			if (sprite == null) sprite = gameObject.AddComponent<tk2dSprite>();
			return sprite;
		}
	}

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in mMadeClips)
			if (clip.name == name) return clip;
		// An unknown name gives a new four-frame clip at 30 fps here, where tk2d gives null. Any
		// clip plays once and then fires AnimationCompleted, whatever its wrap mode.
		tk2dSpriteAnimationClip made = new tk2dSpriteAnimationClip();
		made.name = name;
		mMadeClips.Add(made);
		return made;
	}

	public bool IsPlaying(string name)
	{
		return mPlaying && mClip != null && mClip.name == name;
	}

	public void Play()
	{
		if (mClip != null) Play(mClip, 0f, mClip.fps);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		Play(clip, 0f, clip.fps);
	}

	public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
	{
		if (clip == null) return;
		mFps = overrideFps;
		mPaused = false;
		if (clip == mClip && mPlaying) return;
		mClip = clip;
		mTime = clipStartTime;
		mPlaying = true;
	}

	public void Stop()
	{
		mPlaying = false;
	}

	public void Pause()
	{
		mPaused = true;
	}

	public void Resume()
	{
		mPaused = false;
	}

	public void SetFrame(int frame)
	{
		if (mClip == null) return;
		mTime = mFps > 0f ? Mathf.Clamp(frame, 0, mClip.frameCount - 1) / mFps : 0f;
	}

	void Update()
	{
		if (!mPlaying || mPaused || mClip == null) return;
		mTime += Time.deltaTime;
		if ((int)(mTime * mFps) < mClip.frameCount) return;
		mPlaying = false;
		if (AnimationCompleted != null) AnimationCompleted(this, mClip);
	}
}
