// Stands in for tk2d's sprite animation: clips (tk2dSpriteAnimationClip), their library (tk2dSpriteAnimation) and the player (tk2dSpriteAnimator), run over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name;
	public float fps = 30f;
	public int frameCount = 1;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	List<tk2dSpriteAnimationClip> mMadeClips = new List<tk2dSpriteAnimationClip>();
	tk2dSpriteAnimationClip mClip;
	float mFps;
	float mTime;
	int mFrame;
	bool mPlaying;
	bool mPaused;

	public tk2dSpriteAnimationClip CurrentClip { get { return mClip; } }

	public bool Playing { get { return mPlaying; } }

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
		if (Library != null)
			foreach (tk2dSpriteAnimationClip clip in Library.clips)
				if (clip.name == name) return clip;
		foreach (tk2dSpriteAnimationClip clip in mMadeClips)
			if (clip.name == name) return clip;
		tk2dSpriteAnimationClip made = new tk2dSpriteAnimationClip();
		made.name = name;
		made.frameCount = 4;
		made.wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
		mMadeClips.Add(made);
		return made;
	}

	public bool IsPlaying(string name)
	{
		return Playing && mClip != null && mClip.name == name;
	}

	public void Play()
	{
		if (mClip != null) Play(mClip, 0f, mClip.fps);
		else if (Library != null && Library.clips.Count > 0) Play(Library.clips[0], 0f, Library.clips[0].fps);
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
		mFrame = (int)(mTime * mFps);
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
		mFrame = Mathf.Clamp(frame, 0, mClip.frameCount - 1);
		mTime = mFps > 0f ? mFrame / mFps : 0f;
	}

	void Update()
	{
		if (!mPlaying || mPaused || mClip == null) return;
		mTime += Time.deltaTime;
		int frame = (int)(mTime * mFps);
		if (mClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			mFrame = mClip.frameCount > 0 ? frame % mClip.frameCount : 0;
			return;
		}
		if (frame < mClip.frameCount)
		{
			mFrame = frame;
			return;
		}
		mFrame = Math.Max(mClip.frameCount - 1, 0);
		mPlaying = false;
		if (AnimationCompleted != null) AnimationCompleted(this, mClip);
	}
}
