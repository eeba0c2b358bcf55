// Stands in for the engine's sound, particles and animation: they keep the values set on them and what plays.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1f;
		public float startRotation { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public bool Play() { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public void Rebind() { }
	}
}
