// Stands in for FingerGestures, the touch gesture library: the host's finger input becomes the gesture messages the game's scripts receive.
using System.Reflection;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public class FingerList
	{
		public int Count
		{
			get { return fingersDown; }
		}
	}

	static FingerGestures instance;
	static int fingersDown;
	static bool dragging;
	static Vector2 downPosition;
	static Vector2 lastPosition;
	static float downTime;

	void Awake()
	{
		instance = this;
	}

	static bool Listening
	{
		get { return instance == null || instance.enabled; }
	}

	/// <summary>
	/// A tap on the given object: OnTap to the receivers (see Handles). The selection is the collider that the
	/// touch hits: the object's own, else its nearest parent's, else the object itself.
	/// </summary>
	public static void SendTap(GameObject selection)
	{
		if (!Listening)
		{
			return;
		}
		Camera camera = PickCamera();
		Vector2 position = camera == null || selection == null ? Vector2.zero : (Vector2)camera.WorldToScreenPoint(selection.transform.position);
		Transform hit = selection == null ? null : selection.transform;
		while (hit != null && hit.GetComponent<BoxCollider>() == null)
		{
			hit = hit.parent;
		}
		Deliver("OnTap", new TapGesture { Selection = hit != null ? hit.gameObject : selection, Position = position });
	}

	/// <summary>
	/// One finger going "down", moving ("drag") or going "up" at a screen point.
	/// </summary>
	public static void SendFinger(string kind, Vector2 screenPos)
	{
		if (!Listening)
		{
			return;
		}
		switch (kind)
		{
		case "down":
			fingersDown = 1;
			dragging = false;
			downPosition = screenPos;
			lastPosition = screenPos;
			downTime = Time.time;
			Deliver("OnFingerDown", new FingerEvent { Selection = Pick(screenPos), Position = screenPos });
			break;
		case "drag":
			DragGesture drag = Drag(dragging ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Started, screenPos);
			dragging = true;
			Deliver("OnDrag", drag);
			break;
		case "up":
			fingersDown = 0;
			if (dragging)
			{
				dragging = false;
				Deliver("OnDrag", Drag(ContinuousGesturePhase.Ended, screenPos));
			}
			Deliver("OnFingerUp", new FingerEvent { Selection = Pick(screenPos), Position = screenPos });
			break;
		}
	}

	static DragGesture Drag(ContinuousGesturePhase phase, Vector2 screenPos)
	{
		DragGesture drag = new DragGesture
		{
			Phase = phase,
			Position = screenPos,
			DeltaMove = screenPos - lastPosition,
			TotalMove = screenPos - downPosition,
			ElapsedTime = Time.time - downTime
		};
		lastPosition = screenPos;
		return drag;
	}

	static void Deliver(string message, object gesture)
	{
		foreach (GameObject root in Engine.Roots)
		{
			Deliver(root.transform, message, gesture);
		}
	}

	static void Deliver(Transform t, string message, object gesture)
	{
		GameObject go = t.gameObject;
		if (go == null || !go.activeSelf)
		{
			return;
		}
		if (Detects(go, message) && Handles(go, message, gesture))
		{
			go.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
		}
		foreach (Transform child in t)
		{
			Deliver(child, message, gesture);
		}
	}

	/// <summary>
	/// The library sends a gesture to the objects that carry its detector or recognizer, and the host's table
	/// lists none: an object whose script has a handler taking the gesture stands for one. A method of the same
	/// name without the parameter (TalkingPanel's OnFingerUp, a Messenger callback) does not make a receiver.
	/// </summary>
	static bool Handles(GameObject go, string message, object gesture)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = Methods.Find(mb.GetType(), message, gesture);
			if (m != null && m.GetParameters().Length == 1)
			{
				return true;
			}
		}
		return false;
	}

	static bool Detects(GameObject go, string message)
	{
		Behaviour detector = null;
		if (message == "OnFingerUp")
		{
			detector = go.GetComponent<FingerUpDetector>();
		}
		else if (message == "OnFingerDown")
		{
			detector = go.GetComponent<FingerDownDetector>();
		}
		return detector == null || detector.enabled;
	}

	static Camera PickCamera()
	{
		ScreenRaycaster raycaster = FindObjectOfType<ScreenRaycaster>();
		if (raycaster != null && raycaster.Cameras != null && raycaster.Cameras.Length > 0)
		{
			return raycaster.Cameras[0];
		}
		return Camera.main;
	}

	/// <summary>
	/// The nearest active object whose box collider covers the point.
	/// </summary>
	static GameObject Pick(Vector2 screenPos)
	{
		Camera camera = PickCamera();
		if (camera == null)
		{
			return null;
		}
		Vector3 point = camera.ScreenToWorldPoint(screenPos);
		GameObject picked = null;
		foreach (GameObject root in Engine.Roots)
		{
			foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
			{
				Vector3 center = box.transform.position;
				Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
				if (box.enabled && Mathf.Abs(point.x - center.x) <= Mathf.Abs(half.x) && Mathf.Abs(point.y - center.y) <= Mathf.Abs(half.y)
					&& (picked == null || center.z < picked.transform.position.z))
				{
					picked = box.gameObject;
				}
			}
		}
		return picked;
	}
}
