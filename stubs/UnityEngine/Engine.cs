// Stands in for the engine's player loop: the host's entry points, frames, lifecycle calls, Invoke, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Func<string, bool> SceneBuilder;
		public static Func<string, Object> PrefabLoader;
		public static float FrameTime = 1f / 30f;

		internal static bool loadingAsset;
		internal static int frame;
		internal static double time, realtime;
		internal static float deltaTime, timeScale = 1f;
		internal static string loadedLevel = "";
		internal static HashSet<string> keysDown = new HashSet<string>();

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static HashSet<string> keysPressed = new HashSet<string>();
		static List<GameObject> pendingWake;
		static string pendingScene;
		static AsyncOperation pendingOp;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double at;
			public float repeat;
		}

		public static void LoadScene(string name) { LoadSceneAsync(name); }

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			pendingScene = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		public static void PressKey(string key) { keysPressed.Add(key.ToLowerInvariant()); }

		public static GameObject[] Roots
		{
			get { return objects.FindAll(go => ReferenceEquals(go.transform.parent, null)).ToArray(); }
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationQuit", Messages.NoArg);
		}

		public static void Reset()
		{
			// An OnDestroy that reaches for a singleton makes a new object while the others go; it goes too.
			while (Roots.Length > 0)
				foreach (GameObject go in Roots) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			keysPressed.Clear();
			keysDown.Clear();
			pendingWake = null;
			pendingScene = null;
			pendingOp = null;
			loadedLevel = "";
			frame = 0;
			time = realtime = 0;
			deltaTime = 0;
			timeScale = 1f;
			Resources.Forget();
			PlayerPrefs.Forget();
		}

		static void Frame()
		{
			frame++;
			// Each frame lasts exactly FrameTime here, unlike Unity's measured frame time. With
			// the default 1/30 and timeScale 0.5, deltaTime is 1/60 and time grows by that, while
			// realtime still grows by 1/30.
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			realtime += FrameTime;
			keysDown = keysPressed;
			keysPressed = new HashSet<string>();

			RunStarts();
			// No FixedUpdate or OnGUI is called in this stub's frame, while Unity's player loop
			// calls both.
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Call(mb, "Update", Messages.NoArg);
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Call(mb, "LateUpdate", Messages.NoArg);

			RunDestroys();
			RunCoroutines(true);
			RunDestroys();
			if (pendingScene != null) ApplySceneLoad();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					object r = Call(mb, "Start", Messages.NoArg);
					if (r is IEnumerator) StartCoroutine(mb, (IEnumerator)r, null);
				}
		}

		// Objects, registration and the lifecycle.

		internal static List<GameObject> Objects() { return objects; }

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) objects.Add(go);
		}

		internal static void Track(MonoBehaviour mb)
		{
			if (!mb.gameObject.isAsset) behaviours.Add(mb);
		}

		// Awake and OnEnable for the scripts of an object that is active (or only for the one just added).
		internal static void Wake(GameObject go, MonoBehaviour only = null)
		{
			if (go.isAsset || go.destroyed || !go.activeInHierarchy) return;
			if (pendingWake != null)
			{
				if (!pendingWake.Contains(go)) pendingWake.Add(go);
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.destroyed || (!ReferenceEquals(only, null) && !ReferenceEquals(mb, only))) continue;
				if (!go.activeInHierarchy) return;
				if (!mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake", Messages.NoArg);
				}
				if (mb.enabled && !mb.live && !mb.destroyed && go.activeInHierarchy)
				{
					mb.live = true;
					Call(mb, "OnEnable", Messages.NoArg);
				}
			}
		}

		internal static void Sleep(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) Disable(mb);
			}
		}

		// A script that stops running with its object: its coroutines end and it gets OnDisable.
		static void Disable(MonoBehaviour mb)
		{
			StopCoroutines(mb, null, null);
			if (mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable", Messages.NoArg);
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (go.isAsset || !mb.awoken || !go.activeInHierarchy) return;
			if (mb.enabled && !mb.live)
			{
				mb.live = true;
				Call(mb, "OnEnable", Messages.NoArg);
			}
			else if (!mb.enabled && mb.live)
			{
				mb.live = false;
				Call(mb, "OnDisable", Messages.NoArg);
			}
		}

		// Destroy.

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!Object.Dead(obj)) destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in destroys.ToArray())
				if (d.Value <= time + 1e-4)
				{
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.Dead(obj)) return;
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null))
			{
				if (go.activeInHierarchy)
					foreach (GameObject a in go.ActiveTree()) Sleep(a);
				List<GameObject> tree = new List<GameObject>();
				CollectTree(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray()) Kill(c);
				foreach (GameObject g in tree)
				{
					objects.RemoveAll(o => ReferenceEquals(o, g));
					g.destroyed = true;
				}
				go.transform.SetParentRaw(null);
				return;
			}
			Component comp = obj as Component;
			// Destroying a Transform is ignored silently here, while Unity refuses it and logs an
			// error.
			if (comp is Transform) return;
			if (!ReferenceEquals(comp, null))
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (!ReferenceEquals(mb, null)) Disable(mb);
				comp.gameObject.components.RemoveAll(c => ReferenceEquals(c, comp));
				Kill(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) CollectTree(t.gameObject, list);
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				StopCoroutines(mb, null, null);
				if (mb.awoken) Call(mb, "OnDestroy", Messages.NoArg);
				CancelInvokes(mb, null);
				behaviours.RemoveAll(b => ReferenceEquals(b, mb));
			}
			c.destroyed = true;
		}

		// Scenes.

		static void ApplySceneLoad()
		{
			string name = pendingScene;
			AsyncOperation op = pendingOp;
			pendingScene = null;
			pendingOp = null;
			GameObject[] old = Array.FindAll(Roots, go => !go.keep);
			bool ok = false;
			pendingWake = new List<GameObject>();
			try
			{
				ok = SceneBuilder != null && SceneBuilder(name);
			}
			catch (Exception e)
			{
				LogException(e);
			}
			List<GameObject> wake = pendingWake;
			pendingWake = null;
			if (ok)
			{
				foreach (GameObject go in old) DestroyNow(go);
				destroys.RemoveAll(d => Object.Dead(d.Key));
				loadedLevel = name;
			}
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			foreach (GameObject go in wake) Wake(go);
			op.isDone = true;
		}

		// Invoke.

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { target = mb, method = method, at = time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => i.at <= time + 1e-4);
			due.Sort((a, b) => a.at.CompareTo(b.at));
			foreach (Invocation i in due)
			{
				if (!invokes.Contains(i)) continue;
				if (i.target.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.repeat > 0) i.at = Math.Max(i.at + i.repeat, time);
				else invokes.Remove(i);
				if (Methods.Find(i.target.GetType(), i.method, Messages.NoArg) == null)
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Call(i.target, i.method, Messages.NoArg);
			}
		}

		// Coroutines.

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = name };
			if (mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.isAsset)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, mb) && ((name == null && routine == null) || (name != null && co.methodName == name) || (routine != null && co.routine == routine)))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			bool more = false;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			if (!more || co.done)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object y = co.routine.Current;
			co.wait = y;
			co.resumeFrame = frame + 1;
			if (y is WaitForSeconds) co.resumeAt = (float)time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator) co.wait = StartCoroutine(co.owner, (IEnumerator)y, null);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return time + 1e-4 >= co.resumeAt;
			if (w is WWW) return ((WWW)w).Wait(FrameTime);
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return frame >= co.resumeFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		// Calls into the game's scripts, by name, as the engine makes them.

		internal static object Call(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo m = Methods.Find(mb.GetType(), method, arg);
			return m == null ? null : Run(mb, m, arg);
		}

		internal static object Run(object target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg == Messages.NoArg ? null : arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			string text = "Exception: ";
			for (; e != null; e = e.InnerException)
			{
				string trace = e.StackTrace ?? "";
				int nl = trace.IndexOf('\n');
				// Only the first stack frame of each exception goes into the log line here, while
				// Unity logs the whole trace.
				string top = (nl < 0 ? trace : trace.Substring(0, nl)).Trim();
				text += e.GetType().Name + ": " + e.Message + (top.Length > 0 ? " " + top : "") + (e.InnerException != null ? " ---> " : "");
			}
			Log(text);
		}

		internal static void Log(string text) { Console.WriteLine(text); }
	}

	static class Methods
	{
		static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> cache = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

		// The most derived method of that name for each parameter count, whatever its access.
		static List<MethodInfo> All(Type type, string name)
		{
			Dictionary<string, List<MethodInfo>> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, List<MethodInfo>>();
			List<MethodInfo> list;
			if (byName.TryGetValue(name, out list)) return list;
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n <= 1 && !list.Exists(x => x.GetParameters().Length == n)) list.Add(m);
				}
			byName[name] = list;
			return list;
		}

		internal static MethodInfo Find(Type type, string name, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in All(type, name))
				if (m.GetParameters().Length == 0) none = m;
				else one = m;
			if (arg != Messages.NoArg && one != null)
			{
				Type p = one.GetParameters()[0].ParameterType;
				if (arg == null ? !p.IsValueType : p.IsInstanceOfType(arg)) return one;
			}
			return none;
		}
	}

	static class Messages
	{
		internal static readonly object NoArg = new object();

		internal static void Send(GameObject go, string method, object arg, SendMessageOptions options)
		{
			if (!Deliver(go, method, arg) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		static bool Deliver(GameObject go, string method, object arg)
		{
			if (go.destroyed || go.isAsset || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.destroyed) continue;
				MethodInfo m = Methods.Find(mb.GetType(), method, arg);
				if (m == null) continue;
				any = true;
				Engine.Run(mb, m, arg);
			}
			return any;
		}
	}
}
