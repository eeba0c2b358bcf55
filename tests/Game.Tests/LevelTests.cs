using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelTests
{
	readonly ITestOutputHelper log;
	public LevelTests(ITestOutputHelper log) { this.log = log; }

	static string Finger(string kind, Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return "finger " + kind + " " + (int)p.x + " " + (int)p.y;
	}

	// The first chain ball a shot toward target meets on its way from the cannon.
	static Monster FirstHit(Vector3 target)
	{
		Vector3 from = ShootPoint.Instance.transform.position;
		float dx = target.x - from.x, dy = target.y - from.y, length = (float)Math.Sqrt(dx * dx + dy * dy);
		Monster first = null;
		float best = float.MaxValue;
		foreach (Monster m in MonsterListMgr.Instance.GetMyList())
		{
			float mx = m.transform.position.x - from.x, my = m.transform.position.y - from.y;
			float along = (mx * dx + my * dy) / length, off = Mathf.Abs(mx * dy - my * dx) / length;
			if (along > 0 && along < length + 60 && off < 50 && along < best && m.GetStep() < LevelMgr.Instance.GetPathLength() - 200)
			{
				best = along;
				first = m;
			}
		}
		return first;
	}

	// A ball of the cannon's colour next to another of it, which the shot reaches first; else any ball it reaches first.
	static Monster Target()
	{
		List<Monster> list = MonsterListMgr.Instance.GetMyList();
		int kind = ShootPoint.Instance.GetNowKind();
		Monster any = null;
		for (int i = 0; i < list.Count; i++)
		{
			Monster m = list[i];
			if (m.GetStep() < 20 || FirstHit(m.transform.position) != m) continue;
			bool pair = (i > 0 && list[i - 1].GetKind() == kind) || (i + 1 < list.Count && list[i + 1].GetKind() == kind);
			if (m.GetKind() == kind && pair) return m;
			if (any == null || m.GetKind() == kind) any = m;
		}
		return any;
	}

	[Fact]
	public void Explore()
	{
		GameHost.Fresh();
		LevelMgr.Instance.LoadLevelByLoading("1");
		string output = GameHost.Continue("step 80");
		int shots = 0;
		for (int i = 0; i < 400 && Time.timeScale > 0; i++)
		{
			if (GameStateController.Instance.GetGameState() != GameState.RUN) { output += GameHost.Continue("step 10"); continue; }
			Monster t = Target();
			if (t == null) { output += GameHost.Continue("step 10"); continue; }
			output += GameHost.Continue(Finger("down", t.transform.position), Finger("up", t.transform.position), "step 12");
			shots++;
			List<Monster> list = MonsterListMgr.Instance.GetMyList();
			StringBuilder sb = new StringBuilder();
			sb.Append(Time.time.ToString("F1") + " score " + ScoreMgr.Instance.GetScore() + " n=" + list.Count + ": ");
			foreach (Monster m in list) sb.Append(m.GetKind() + "@" + (int)m.GetStep() + " ");
			log.WriteLine(sb.ToString());
		}
		output += GameHost.Continue("step 200", "print /UIRoot/InGameUI");
		log.WriteLine("shots " + shots);
		log.WriteLine(output);
	}
}
