using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameHost
{
	// From LogoScene to the map; a new player first sees the boss's taunt, and a tap sends the boss off.
	public static readonly string[] ToMap = { "step 200", "tap /UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel", "step 200" };

	public static string Fresh()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		Engine.Reset();
		Scenes.Install();
		Player.Instance.Clear().LoadData();
		return dir;
	}

	public static void Open(string scene)
	{
		Fresh();
		Engine.LoadScene(scene);
		Engine.Step(5);
	}

	public static string Run(params string[] lines)
	{
		Open("LogoScene");
		return Continue(lines);
	}

	public static string Continue(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in lines) Program.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static string Send(string path, string method)
	{
		return Continue("send " + path + " " + method);
	}
}
