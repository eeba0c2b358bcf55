/*
 * Runs the game from a console. Main installs the scene table, loads LogoScene, runs five frames,
 * then reads one command per line until input ends or "quit" is typed. Every command except step
 * is followed by one frame, so its effects show before the next line is read. Any exception is
 * printed with the help text, and the loop goes on.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

// The host: builds the first scene, runs frames and passes typed input on; the game's log goes to the console.
public static class Program
{
	const string Help = "commands: tap PATH, send PATH Method [arg], finger down|up|drag X Y, key K, step N, print PATH, quit";

	public static void Main()
	{
		Scenes.Install();
		Engine.LoadScene("LogoScene");
		Engine.Step(5);
		string line;
		while ((line = Console.ReadLine()) != null && Run(line)) { }
		Engine.Quit();
	}

	public static bool Run(string line)
	{
		string[] p = Scenes.Tokens(line).ToArray();
		if (p.Length == 0) return true;
		if (p[0] == "quit") return false;
		try
		{
			// With no count, step runs one frame; a count that is not a whole number throws and is
			// reported like any other failure.
			if (p[0] == "step") Engine.Step(p.Length > 1 ? int.Parse(p[1]) : 1);
			else
			{
				Command(p);
				Engine.Step(1);
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(e.Message + " (" + Help + ")");
		}
		return true;
	}

	static void Command(string[] p)
	{
		if (p[0] == "key") { Engine.PressKey(p[1]); return; }
		if (p[0] == "finger")
		{
			FingerGestures.SendFinger(p[1], new Vector2(float.Parse(p[2], CultureInfo.InvariantCulture), float.Parse(p[3], CultureInfo.InvariantCulture)));
			return;
		}
		// Find is only given active objects, so a hidden panel must be opened first; a missing
		// path argument throws an index error here.
		GameObject go = GameObject.Find(p[1]);
		if (go == null) throw new Exception("no active object " + p[1]);
		if (p[0] == "tap")
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			FingerGestures.SendTap(go);
		}
		else if (p[0] == "send" && p.Length > 3) go.SendMessage(p[2], int.TryParse(p[3], out int n) && !TakesText(go, p[2]) ? (object)n : p[3]);
		else if (p[0] == "send") go.SendMessage(p[2]);
		else if (p[0] == "print") Print(go.transform);
		else throw new Exception("unknown command " + p[0]);
	}

	// A method written to take text gets the argument as typed, digits or not (a level's scene name "-1").
	static bool TakesText(GameObject go, string method)
	{
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			if (mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null) != null) return true;
		return false;
	}

	static void Print(Transform t)
	{
		// An inactive object is skipped along with everything under it; each active one prints its
		// full path once for each enabled label or sprite it has.
		if (!t.gameObject.activeInHierarchy) return;
		string path = "";
		for (Transform a = t; a != null; a = a.parent) path = "/" + a.name + path;
		foreach (UILabel l in t.gameObject.GetComponents<UILabel>()) if (l.enabled) Console.WriteLine(path + " label: " + l.text);
		foreach (UISprite s in t.gameObject.GetComponents<UISprite>()) if (s.enabled) Console.WriteLine(path + " sprite: " + s.spriteName);
		foreach (Transform c in t) Print(c);
	}
}
