using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level's score: points for each clear, the combo of clears that follow one shot, the end
/// bonus and the week-task counters sent with the result.
/// </summary>
public class ScoreMgr : SingletonDestroyable<ScoreMgr>
{
	public tk2dTextMesh scoreTextPrefab;

	private int score;
	private int combo;
	private int baseSkillProb;
	private bool endShown;
	private Dictionary<string, int> taskDic = new Dictionary<string, int>();

	public int GetScore()
	{
		return score;
	}

	public void AddScore(int num)
	{
		score += num;
		InGameUI.Instance.UpdateScore(score);
		Messenger.Broadcast("ScoreAdded");
	}

	/// <summary>
	/// 100 per ball, times the combo, the caller's multiplier and the player's score bonuses. Each
	/// clear that is not a lightning removal raises the combo; from the second on, a gem of kind
	/// combo - 1 (at most 4) flies off for its own bonus.
	/// </summary>
	public void OnRemoved(int count, Vector3 pos, List<Monster> removed, bool isElc, float scoreMult = 1)
	{
		if (!isElc)
		{
			combo++;
		}
		float addition = (1f + Player.Instance.GetSkillAdd(Skill.SCOREPOWER)) * (1f + PlayerTool.GetBuffDelta(Skill.SCOREPOWER));
		int num = (int)(count * 100 * Mathf.Max(1, combo) * scoreMult * addition);
		AddScore(num);
		ShowScoreAt(pos, num);

		if (isElc)
		{
			return;
		}
		if (combo > 1)
		{
			ExplosionMgr.Instance.MakeCoins(pos, 1, Mathf.Min(combo - 1, 4));
			if (LevelConfig.IsRingRunMission)
			{
				Messenger<int>.Broadcast("RingRoundComboed", combo);
			}
		}
		if (Random.Range(0, 100) < baseSkillProb)
		{
			List<int> skills = UtilAlgorithm.GetCurStage().GetFreeSkillList();
			if (skills.Count > 0)
			{
				SkillBonusMgr.Instance.CreateBonusAt(pos, (Skill)skills[Random.Range(0, skills.Count)]);
			}
		}
	}

	public void ResetCombo()
	{
		combo = 0;
	}

	/// <summary>
	/// Percent chance that a clear drops one of the stage's free skills.
	/// </summary>
	public void ChangeBaseSkillProb(int prob)
	{
		baseSkillProb = prob;
	}

	public void ShowScoreAt(Vector3 pos, int num)
	{
		Transform t = PoolManager.Pools["BombExp"].Spawn(scoreTextPrefab.transform, pos + Vector3.back * 5, Quaternion.identity);
		tk2dTextMesh text = t.GetComponent<tk2dTextMesh>();
		text.text = num.ToString();
		text.Commit();
		iTween.MoveTo(t.gameObject, iTween.Hash("position", t.position + Vector3.up * 60, "time", 0.8f));
		StartCoroutine(DespawnLater(t, 0.8f));
	}

	private IEnumerator DespawnLater(Transform t, float time)
	{
		yield return new WaitForSeconds(time);
		if (PoolManager.Pools["BombExp"].IsSpawned(t))
		{
			PoolManager.Pools["BombExp"].Despawn(t);
		}
	}

	/// <summary>
	/// The win's last score: 100 for each ball length of track the front ball had still to run, the
	/// final star count, the win banner, then the result once the banner has played.
	/// </summary>
	public void ShowEndScore(float step)
	{
		if (endShown)
		{
			return;
		}
		endShown = true;
		int bonus = (int)(Mathf.Max(0f, LevelMgr.Instance.GetPathLength() - step) / MonsterListMgr.disStep) * 100;
		if (bonus > 0)
		{
			AddScore(bonus);
			ShowScoreAt(LevelMgr.Instance.GetPosByStep(step), bonus);
		}
		Messenger.Broadcast("ConditionStar");
		Messenger<bool>.Broadcast("ShowWinLose", true);
		Invoke("EndScoreShown", 2.3f);
	}

	private void EndScoreShown()
	{
		MonsterListMgr.Instance.OnGameWin();
	}

	public void RecordTask(TaskEnum task, int num)
	{
		string key = task.ToString();
		if (taskDic.ContainsKey(key))
		{
			taskDic[key] += num;
		}
		else
		{
			taskDic.Add(key, num);
		}
	}

	public Dictionary<string, int> GetTaskDic()
	{
		return taskDic;
	}
}
