// Stands in for the engine's Android bridge: each Java call is logged and answers a default value.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		protected static void Record(string what, object[] args)
		{
			Engine.Log("Java: " + what + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a is Array ? "[" + ((Array)a).Length + "]" : Convert.ToString(a))) + ")");
		}

		public void Call(string methodName, params object[] args) { Record(className + "." + methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Record(className + "." + methodName, args); }

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			// Any field that is not of object type reads as the type's default here, whatever the
			// Java field holds.
			return default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
