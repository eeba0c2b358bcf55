// Stands in for the engine's Application, Time, Screen, Input, SystemInfo and Debug statics.
using System;
using System.IO;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.LoadSceneAsync(name); }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Always local-area network here, whatever the device's real state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		/// <summary>
		/// This grows by FrameTime per stepped frame in this stub, not with wall-clock time as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }

		public static float timeScale
		{
			get { return Engine.timeScale; }
			set { Engine.timeScale = value; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 960 here, while Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse" + button); }
		/// <summary>
		/// Always zero here, unlike Unity's live mouse input.
		/// </summary>
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + (message == null ? "Null" : message.ToString())); }
	}
}
