using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name, one AudioSource per loaded clip, on an object kept across scenes.
/// Sounds are loaded from Resources/Sound, music from Resources/Music.
/// </summary>
public class SoundMgr : Singleton<SoundMgr>
{
	private Dictionary<string, AudioSource> sources = new Dictionary<string, AudioSource>();

	public void LoadSound(string name)
	{
		Load(name, "Sound/");
	}

	public void LoadMusic(string name)
	{
		Load(name, "Music/");
	}

	private AudioSource Load(string name, string folder)
	{
		AudioSource source;
		if (!sources.TryGetValue(name, out source))
		{
			source = gameObject.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>(folder + name);
			sources.Add(name, source);
		}
		return source;
	}

	public void PlaySound(string name, bool loop = false)
	{
		AudioSource source = Load(name, "Sound/");
		source.loop = loop;
		source.Play();
	}

	public void StopSound(string name)
	{
		AudioSource source;
		if (sources.TryGetValue(name, out source))
			source.Stop();
	}

	public void StopAllSound()
	{
		foreach (AudioSource source in sources.Values)
			source.Stop();
	}

	public void SetVol(string name, float vol)
	{
		Load(name, "Sound/").volume = vol;
	}
}
