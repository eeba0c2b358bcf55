// Stands in for the engine's PlayerPrefs: keys kept in a file under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (values == null || path != file)
				{
					file = path;
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			// Values are kept as strings, so a digit string stored with SetString reads back as an
			// int here, whereas Unity returns defaultValue when the key holds another type.
			return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }

		static void Set(string key, string value)
		{
			Values[key] = value;
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
	}
}
