// Stands in for the engine's Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return up; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParentRaw(value);
				position = p;
				rotation = r;
				localScale = Divide(s, ReferenceEquals(up, null) ? Vector3.one : up.lossyScale);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (!ReferenceEquals(up, null)) up.children.RemoveAll(c => ReferenceEquals(c, this));
			up = value;
			if (!ReferenceEquals(up, null)) up.children.Add(this);
		}

		public Transform root { get { return ReferenceEquals(up, null) ? this : up.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(up, null) ? localScale : Vector3.Scale(up.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return ReferenceEquals(up, null) ? localPosition : up.TransformPoint(localPosition); }
			set
			{
				if (ReferenceEquals(up, null)) localPosition = value;
				else localPosition = Divide(Quaternion.Inverse(up.rotation) * (value - up.position), up.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(up, null) ? localRotation : up.rotation * localRotation; }
			set { localRotation = ReferenceEquals(up, null) ? value : Quaternion.Inverse(up.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }
	}
}
