// Stands in for the engine's sound, particles and animation: they keep the values set on them and what plays;
// an Animator sends its clip's events.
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

	// Plays its clip's events: each "seconds:Method" entry is sent to its object once that long has run
	// since it was enabled or rebound.
	public class Animator : MonoBehaviour
	{
		public string[] events = new string[0];
		float clock;
		int next;

		public void Rebind() { clock = 0f; next = 0; }

		void OnEnable() { Rebind(); }

		void Update()
		{
			clock += Time.deltaTime;
			while (next < events.Length && clock >= float.Parse(events[next].Split(':')[0], System.Globalization.CultureInfo.InvariantCulture))
				gameObject.SendMessage(events[next++].Split(':')[1]);
		}
	}
}
