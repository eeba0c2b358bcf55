// Stands in for iTween, the tweening library: each tween is a component on its target, run over the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutBounce
	}

	static readonly List<iTween> tweens = new List<iTween>();

	string type;
	string tweenName;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	float lastRealTime;
	bool isLocal;
	bool ignoreTimeScale;
	bool running;
	bool done;
	bool fixedEnds;
	Vector3 from;
	Vector3 to;
	Vector3[] path;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, "move");
		tween.to = tween.GetPosition();
		tween.from = (Vector3)args["position"];
		tween.fixedEnds = true;
		tween.SetPosition(tween.from);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		iTween tween = Launch(target, Hash("time", time), "scale");
		tween.to = target.transform.localScale;
		tween.from = scale;
		tween.fixedEnds = true;
		target.transform.localScale = scale;
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotateby");
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		Launch(target, args, "punch");
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "shake");
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	public static void Stop(GameObject target)
	{
		StopWhere(tween => tween.gameObject == target);
	}

	public static void StopByName(string name)
	{
		StopWhere(tween => tween.tweenName == name);
	}

	public static void StopByName(GameObject target, string name)
	{
		StopWhere(tween => tween.gameObject == target && tween.tweenName == name);
	}

	static void StopWhere(Predicate<iTween> match)
	{
		foreach (iTween tween in tweens.ToArray())
		{
			if (match(tween))
			{
				tween.Finish();
			}
		}
	}

	public static float PathLength(Vector3[] path)
	{
		float length = 0f;
		int samples = path.Length * 20;
		Vector3 last = PointOnPath(path, 0f);
		for (int i = 1; i <= samples; i++)
		{
			Vector3 point = PointOnPath(path, (float)i / samples);
			length += Vector3.Distance(last, point);
			last = point;
		}
		return length;
	}

	/// <summary>
	/// A Catmull-Rom curve through the points, each segment taking an equal share of percent.
	/// </summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		int segments = path.Length - 1;
		if (segments < 1)
		{
			return path[0];
		}
		float u = Mathf.Clamp01(percent) * segments;
		int i = Mathf.Min((int)u, segments - 1);
		u -= i;
		Vector3 p0 = path[Mathf.Max(i - 1, 0)];
		Vector3 p1 = path[i];
		Vector3 p2 = path[i + 1];
		Vector3 p3 = path[Mathf.Min(i + 2, segments)];
		float u2 = u * u;
		float u3 = u2 * u;
		return (p0 * (-u3 + 2f * u2 - u) + p1 * (3f * u3 - 5f * u2 + 2f) + p2 * (-3f * u3 + 4f * u2 + u) + p3 * (u3 - u2)) * 0.5f;
	}

	static iTween Launch(GameObject target, Hashtable args, string type)
	{
		tweens.RemoveAll(t => t == null);
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.lastRealTime = Time.realtimeSinceStartup;
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		if (done)
		{
			return;
		}
		if (ignoreTimeScale)
		{
			float now = Time.realtimeSinceStartup;
			elapsed += now - lastRealTime;
			lastRealTime = now;
		}
		else
		{
			elapsed += Time.deltaTime;
		}
		if (elapsed < delay)
		{
			return;
		}
		if (!running)
		{
			Begin();
		}
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		object value = Apply(t);
		if (args.Contains("onupdate"))
		{
			if (type == "value")
			{
				gameObject.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage((string)args["onupdate"], SendMessageOptions.DontRequireReceiver);
			}
		}
		if (t >= 1f)
		{
			Finish();
			if (args.Contains("oncomplete"))
			{
				GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				receiver.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnDestroy()
	{
		tweens.Remove(this);
	}

	void Finish()
	{
		done = true;
		tweens.Remove(this);
		Destroy(this);
	}

	void Begin()
	{
		running = true;
		foreach (iTween other in tweens.ToArray())
		{
			if (other != this && other.running && other.gameObject == gameObject && other.type == type)
			{
				other.Finish();
			}
		}
		if (fixedEnds)
		{
			return;
		}
		float distance = 0f;
		switch (type)
		{
		case "move":
			from = GetPosition();
			if (args.Contains("path"))
			{
				path = (Vector3[])args["path"];
				distance = PathLength(path);
			}
			else
			{
				to = (Vector3)args["position"];
				distance = Vector3.Distance(from, to);
			}
			break;
		case "scale":
			from = transform.localScale;
			to = (Vector3)args["scale"];
			distance = Vector3.Distance(from, to);
			break;
		case "rotate":
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			to = from;
			// Only the x, y and z arguments set the target here; iTween's rotation argument (a
			// Vector3 or Transform) is not read.
			if (args.Contains("x")) to.x = from.x + Mathf.DeltaAngle(from.x, Convert.ToSingle(args["x"]));
			if (args.Contains("y")) to.y = from.y + Mathf.DeltaAngle(from.y, Convert.ToSingle(args["y"]));
			if (args.Contains("z")) to.z = from.z + Mathf.DeltaAngle(from.z, Convert.ToSingle(args["z"]));
			distance = Vector3.Distance(from, to);
			break;
		case "rotateby":
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			to = from + (Vector3)args["amount"] * 360f;
			distance = Vector3.Distance(from, to);
			break;
		case "punch":
			from = transform.localScale;
			break;
		case "shake":
			from = GetPosition();
			break;
		}
		if (args.Contains("speed"))
		{
			time = distance / Convert.ToSingle(args["speed"]);
		}
	}

	object Apply(float t)
	{
		switch (type)
		{
		case "move":
			SetPosition(path != null ? PointOnPath(path, t) : Between(from, to, t));
			break;
		case "scale":
			transform.localScale = Between(from, to, t);
			break;
		case "rotate":
		case "rotateby":
			if (isLocal)
			{
				transform.localEulerAngles = Between(from, to, t);
			}
			else
			{
				transform.eulerAngles = Between(from, to, t);
			}
			break;
		case "punch":
			transform.localScale = from + (Vector3)args["amount"] * (Mathf.Sin(t * Mathf.PI * 4f) * (1f - t));
			break;
		case "shake":
			Vector3 amount = (Vector3)args["amount"] * (1f - t);
			SetPosition(from + new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y), UnityEngine.Random.Range(-amount.z, amount.z)));
			break;
		case "value":
			object start = args["from"];
			object end = args["to"];
			if (start is Vector3)
			{
				return Between((Vector3)start, (Vector3)end, t);
			}
			if (start is Color)
			{
				return t >= 1f ? end : Color.Lerp((Color)start, (Color)end, t);
			}
			return t >= 1f ? Convert.ToSingle(end) : Mathf.Lerp(Convert.ToSingle(start), Convert.ToSingle(end), t);
		}
		return null;
	}

	/// <summary>
	/// Every tween here moves linearly and runs once. The easetype and looptype arguments are never
	/// read, whereas iTween eases with easeOutExpo by default and can loop or ping-pong.
	/// </summary>
	static Vector3 Between(Vector3 a, Vector3 b, float t)
	{
		return t >= 1f ? b : Vector3.Lerp(a, b, t);
	}

	Vector3 GetPosition()
	{
		return isLocal ? transform.localPosition : transform.position;
	}

	void SetPosition(Vector3 position)
	{
		if (isLocal)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}
}
