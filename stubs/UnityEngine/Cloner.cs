// Stands in for the engine's Instantiate: copies an object with its children and its scripts' serialized values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = original as GameObject ?? (comp != null ? comp.gameObject : null);
			if (ReferenceEquals(src, null)) return original.Copy();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(src, null, map, sources);
			copy.name = src.name + "(Clone)";
			foreach (Component c in sources) CopyFields(c, (Component)map[c], map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy)
				foreach (GameObject go in copy.ActiveTree()) Engine.Wake(go);
			return comp != null ? (Object)map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.SetActiveRaw(src.activeSelf);
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null) dt.SetParentRaw(parent);
			map[src] = dst;
			map[st] = dt;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.AddCopy(n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in st.children.ToArray())
				if (!child.destroyed) CopyTree(child.gameObject, dt, map, sources);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclared(t, src, dst, map, 0);
		}

		// Stand-ins keep every field; the game's own classes keep what the engine serializes.
		static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map, int depth)
		{
			bool all = t.Assembly == typeof(Object).Assembly;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!all && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
				object v = CopyValue(f.GetValue(src), all, map, depth);
				if (v != Skip) f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, bool all, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy here, while Unity's serializer fills a null
			// field of a serializable class type with a new instance.
			if (v == null) return null;
			object mapped;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 7) return all ? v : Skip;
			if (v is Array)
			{
				Array a = (Array)v;
				if (a.Rank != 1) return all ? v : Skip;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), all, map, depth + 1);
					n.SetValue(e == Skip ? null : e, i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v)
				{
					object e = CopyValue(o, all, map, depth + 1);
					n.Add(e == Skip ? null : e);
				}
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is IEnumerable) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object n = Activator.CreateInstance(t);
				for (Type b = t; b != null && b != typeof(object); b = b.BaseType) CopyDeclared(b, v, n, map, depth + 1);
				return n;
			}
			return all ? v : Skip;
		}
	}
}
