// Stands in for NGUI's layout parts: UIPanel (clip region), UIScrollView, UIGrid (one row of cells), UICenterOnChild, SpringPanel, UIAnchor and UIRoot.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;

	/// <summary>
	/// Does nothing in this stub, while NGUI's Refresh rebuilds the panel's draw calls at once.
	/// </summary>
	public void Refresh()
	{
	}

	internal Vector3 LocalOf(Transform t)
	{
		Vector3 p = new Vector3(0f, 0f, 0f);
		for (Transform c = t; c != null && c != transform; c = c.parent)
		{
			Vector3 s = c.localScale;
			p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + c.localPosition;
		}
		return p;
	}

	internal void MoveBy(Vector3 delta)
	{
		transform.localPosition = transform.localPosition + delta;
		clipRange.x -= delta.x;
		clipRange.y -= delta.y;
	}

	internal static UIPanel Find(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel p = t.GetComponent<UIPanel>();
			if (p != null) return p;
		}
		return null;
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// updateScrollbars is ignored in this stub; when it is true, NGUI also moves the view's scroll
	/// bars to the new position.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel == null) return;
		foreach (UIGrid grid in GetComponentsInChildren<UIGrid>()) grid.ApplyPending();
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (widgets.Length > 0)
		{
			foreach (UIWidget w in widgets)
			{
				Vector3 p = panel.LocalOf(w.transform);
				minX = Math.Min(minX, p.x - w.width * 0.5f);
				maxX = Math.Max(maxX, p.x + w.width * 0.5f);
				minY = Math.Min(minY, p.y - w.height * 0.5f);
				maxY = Math.Max(maxY, p.y + w.height * 0.5f);
			}
		}
		else
		{
			foreach (Transform t in GetComponentsInChildren<Transform>())
			{
				if (t == transform) continue;
				Vector3 p = panel.LocalOf(t);
				minX = Math.Min(minX, p.x);
				maxX = Math.Max(maxX, p.x);
				minY = Math.Min(minY, p.y);
				maxY = Math.Max(maxY, p.y);
			}
			if (minX > maxX) return;
		}
		Vector4 clip = panel.clipRange;
		Vector3 move = new Vector3(0f, 0f, 0f);
		if (maxX - minX > clip.z)
		{
			float left = minX + clip.z * 0.5f;
			float right = maxX - clip.z * 0.5f;
			move.x = clip.x - (left + (right - left) * x);
		}
		if (maxY - minY > clip.w)
		{
			float top = maxY - clip.w * 0.5f;
			float bottom = minY + clip.w * 0.5f;
			move.y = clip.y - (top + (bottom - top) * y);
		}
		panel.MoveBy(move);
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool sorted;
	public bool repositionNow;
	bool mStarted;

	void Start()
	{
		mStarted = true;
		repositionNow = false;
		Layout();
	}

	void Update()
	{
		ApplyPending();
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		Layout();
	}

	internal void ApplyPending()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Layout();
		}
	}

	void Layout()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; ++i)
			list[i].localPosition = new Vector3(cellWidth * i, 0f, list[i].localPosition.z);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		UIPanel panel = UIPanel.Find(transform);
		if (panel == null) return;
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null) grid.ApplyPending();
		Vector3 center = new Vector3(panel.clipRange.x, panel.clipRange.y, 0f);
		Transform closest = null;
		Vector3 closestPos = center;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			Vector3 p = panel.LocalOf(t);
			float d = (p.x - center.x) * (p.x - center.x) + (p.y - center.y) * (p.y - center.y);
			if (d < min)
			{
				min = d;
				closest = t;
				closestPos = p;
			}
		}
		if (closest == null) return;
		mCenteredObject = closest.gameObject;
		Vector3 offset = new Vector3(closestPos.x - center.x, closestPos.y - center.y, 0f);
		SpringPanel.Begin(panel.gameObject, panel.transform.localPosition - offset, 8f).onFinished = onFinished;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Vector3 before = transform.localPosition;
		float f = 1f - (float)Math.Exp(-strength * Engine.FrameTime);
		Vector3 after = before + (target - before) * f;
		bool done = Vector3.SqrMagnitude(after - target) < 0.01f;
		if (done) after = target;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.MoveBy(after - before);
		else transform.localPosition = after;
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

/// <summary>
/// Only holds its settings in this stub, while NGUI's UIAnchor keeps moving its object to the
/// chosen side of the container or screen.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public Side side = Side.Center;
	public GameObject container;
	public Vector2 relativeOffset;
	public Vector2 pixelOffset;
}

/// <summary>
/// Only holds scalingStyle in this stub, while NGUI's UIRoot rescales its transform to fit the
/// screen.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
		FixedSizeOnMobiles,
	}

	public Scaling scalingStyle = Scaling.PixelPerfect;
}
