// Stands in for the engine's Resources and TextAsset: the host's prefabs, files under Assets/Resources, blank assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] extensions = { ".json", ".txt", ".bytes", ".xml", "" };

		internal static void Forget() { loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object obj;
			if (loaded.TryGetValue(key, out obj) && !Object.Dead(obj)) return obj;
			obj = Find(path, systemTypeInstance);
			if (obj != null) loaded[key] = obj;
			return obj;
		}

		static Object Find(string path, Type type)
		{
			Object obj = null;
			bool asset = Engine.loadingAsset;
			if (Engine.PrefabLoader != null)
			{
				Engine.loadingAsset = true;
				try { obj = Engine.PrefabLoader(path); }
				finally { Engine.loadingAsset = asset; }
			}
			if (obj != null)
			{
				if (obj is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)obj).GetComponent(type);
				if (type.IsInstanceOfType(obj)) return obj;
			}
			string dir = Folder();
			if (dir != null && type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in extensions)
				{
					string file = Path.Combine(dir, path + ext);
					if (File.Exists(file))
					{
						TextAsset t = new TextAsset(File.ReadAllBytes(file));
						t.name = Path.GetFileName(path);
						return t;
					}
				}
			// A path with no prefab and no file still gives a new blank object for most concrete
			// types in this stub (a component on a new GameObject, or a parameterless instance),
			// where Unity's Resources.Load gives null.
			return Blank(path, type, asset);
		}

		static Object Blank(string path, Type type, bool asset)
		{
			if (type.IsAbstract || type == typeof(Object) || type == typeof(TextAsset) || type == typeof(GameObject)) return null;
			string name = Path.GetFileName(path);
			if (typeof(Component).IsAssignableFrom(type))
			{
				Engine.loadingAsset = true;
				try { return new GameObject(name).AddComponent(type); }
				finally { Engine.loadingAsset = asset; }
			}
			if (type.GetConstructor(Type.EmptyTypes) == null) return null;
			Object obj = (Object)Activator.CreateInstance(type);
			obj.name = name;
			return obj;
		}

		static string Folder()
		{
			foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string dir = Path.Combine(d.FullName, "Assets", "Resources");
					if (Directory.Exists(dir)) return dir;
				}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in loaded.Values)
				if (!Object.Dead(o) && type.IsInstanceOfType(o) && !list.Contains(o)) list.Add(o);
			foreach (GameObject go in Engine.Objects())
			{
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed && !list.Contains(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> e in new List<KeyValuePair<string, Object>>(loaded))
				if (ReferenceEquals(e.Value, assetToUnload)) loaded.Remove(e.Key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is unloaded here and the operation is done at once, unlike Unity, which
			// frees unused assets.
			return new AsyncOperation { isDone = true };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return data; } }

		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public override string ToString() { return text; }
	}
}
