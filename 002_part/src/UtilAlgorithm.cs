/*
 * Static helpers shared by gameplay code: a frame time capped at 33 ms, a lookup from ball kind to
 * tint colour, a check for normal kinds, a random choice from the shootable kinds, and a lookup of
 * the current stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilAlgorithm 
{
	private static Dictionary<int, Color> colorDic = new Dictionary<int, Color>();
	
	public static int PUSHKIND = 0;
	public static int RUNKIND = 1;
	
	public static int KINDCOUNT = 6;
	//每一帧的时间差，若大于33ms，按33ms计
	public static float GetDeltaTime()
	{
		// A 50 ms frame is returned as 0.033, so one long frame cannot move things further than a
		// 30 fps step.
		float rs = Time.deltaTime;
		if(rs > 0.033f)
		{
			rs = 0.033f;
		}
		return rs;
	}
	
	public static void InitDic()
	{
		// The dictionary is cleared before the entries are added, so InitDic can be called again
		// without a duplicate-key exception.
		colorDic.Clear();
		colorDic.Add(1, new Color(0.9f, 0.4f, 0.1f, 1f));
		colorDic.Add(2, Color.yellow);
		colorDic.Add(3, new Color(0, 0.8f, 1f, 1f));
		colorDic.Add(4, Color.red);
		colorDic.Add(5, new Color(0.9f, 0f, 1f, 1f));
		colorDic.Add(6, Color.green);
		colorDic.Add(9, Color.red);
	}
	
	public static Color GetColorByKind(int kind)
	{
		if(colorDic.ContainsKey(kind))
		{
			return colorDic[kind];
		}
		// Unknown kinds, and every kind before InitDic has run, get white.
		return Color.white;
	}
	
	public static bool IsNormalBird(int kind)
	{
		// Only kinds 1 to 6 count as normal; 0 and 9 do not.
		return (kind <= KINDCOUNT && kind > 0);
	}
	
	public static int GetRandomKind()
	{
		int target = 1;
		
		List<int> shootKinds = MonsterListMgr.Instance.GetShootableMonster();
		// The int Random.Range excludes its upper bound, so any index of the list can be chosen.
		target = shootKinds[UnityEngine.Random.Range(0, shootKinds.Count)];
		
		return target;
	}
	
	public static Stage GetCurStage()
	{
		Stage stage = null;
		if(LevelMgr.Instance.GetCurLevel() < 0)
		{
			// A negative current level loads chapter -1, level 1.
			stage = ResourcesMgr.Instance.GetStage(-1, 1);
		}
		else
		{
			stage = ResourcesMgr.Instance.GetStage(LevelMgr.Instance.CurChapter, LevelMgr.Instance.GetCurLevel());
		}
		if(stage == null)
		{
			// A missing stage is logged and null is returned to the caller.
			UnityEngine.Debug.LogError("Get stage failed!<<<<");
		}
		return stage;
	}
}
