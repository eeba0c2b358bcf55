// Stands in for the engine's GameObject: name, tag, layer, active flag, components and the scene lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool keep;
		bool active = true;
		Transform tr;

		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer here, whereas Unity accepts only layers 0 to 31 and rejects
		/// other values with an error.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.loadingAsset;
			tr = new Transform();
			tr.Attach(this);
			components.Add(tr);
			Engine.Register(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (ReferenceEquals(tr.parent, null) || tr.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			List<GameObject> before = was ? ActiveTree() : null;
			active = value;
			if (was && !activeInHierarchy)
				foreach (GameObject go in before) Engine.Sleep(go);
			else if (!was && activeInHierarchy)
				foreach (GameObject go in ActiveTree()) Engine.Wake(go);
		}

		internal void SetActiveRaw(bool value) { active = value; }

		internal List<GameObject> ActiveTree()
		{
			List<GameObject> list = new List<GameObject>();
			CollectActive(this, list);
			return list;
		}

		static void CollectActive(GameObject go, List<GameObject> list)
		{
			if (!go.active || go.destroyed) return;
			list.Add(go);
			foreach (Transform t in go.tr.children.ToArray()) CollectActive(t.gameObject, list);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour)
			{
				Engine.Track((MonoBehaviour)c);
				Engine.Wake(this, (MonoBehaviour)c);
			}
			return c;
		}

		internal void AddCopy(Component c)
		{
			c.Attach(this);
			components.Add(c);
			if (c is MonoBehaviour) Engine.Track((MonoBehaviour)c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectComponents(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			foreach (Transform t in go.tr.children) CollectComponents(t.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, Messages.NoArg, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, Messages.NoArg, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, options); }

		// "/A/B": B under the root object A; "A/B": B under any object named A.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split(new char[] { '/' }, 2);
			foreach (GameObject go in Engine.Objects())
				if ((!rooted || ReferenceEquals(go.tr.parent, null)) && go.name == parts[0])
				{
					Transform t = parts.Length > 1 ? go.tr.Find(parts[1]) : go.tr;
					if (!Dead(t) && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			return null;
		}

		/// <summary>
		/// A tag not defined in the project just finds nothing here, in this method and in
		/// FindGameObjectsWithTag, whereas Unity throws an exception for an undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.Objects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.Objects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
