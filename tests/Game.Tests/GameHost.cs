using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameHost
{
	// From LogoScene to the map; a player who has not met chapter 1's boss first sees its taunt, and a tap sends the boss off.
	static readonly string[] ToMap = { "step 200", "tap /UIRoot/Camera/Panel/CenterAnchor/BossPanel/BossTalkPanel", "step 200" };

	public static void Fresh()
	{
		// Player loads and writes a save when the class is first used: that goes to the folder before this one.
		RuntimeHelpers.RunClassConstructor(typeof(Player).TypeHandle);
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		Restart();
	}

	// The game closed and started again on the same saved data.
	public static void Restart()
	{
		Engine.Reset();
		Scenes.Install();
		Player.Instance.Clear().LoadData();
	}

	public static void Open(string scene)
	{
		Fresh();
		Engine.LoadScene(scene);
		Engine.Step(5);
	}

	// From LogoScene as a returning player, on the save the game's first start wrote, then the given lines.
	public static string Run(params string[] lines)
	{
		Fresh();
		Player.Instance.SaveData();
		Restart();
		Engine.LoadScene("LogoScene");
		Engine.Step(5);
		return Continue(lines);
	}

	// A returning player up to the map, then the given lines.
	public static string RunOnMap(params string[] lines)
	{
		return Run(ToMap) + Continue(lines);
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

	// Stages 1 to last of chapter 1 kept as won with three stars.
	public static void WinStages(int last)
	{
		for (int stage = 1; stage <= last; stage++)
		{
			PlayerStage won = new PlayerStage();
			won.StageId = stage;
			won.ChapterId = 1;
			won.Star = 3;
			Player.Instance.AddPlayerStage(1, won);
		}
	}

	public static string Send(string path, string method)
	{
		return Continue("send " + path + " " + method);
	}

	public static bool Shown(string path)
	{
		return GameObject.Find(path) != null;
	}
}
