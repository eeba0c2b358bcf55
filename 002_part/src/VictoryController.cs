using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts the birds cleared in the level, by kind.
/// </summary>
public class VictoryController : SingletonDestroyable<VictoryController>
{
	private Dictionary<int, int> clearedDic = new Dictionary<int, int>();

	public void OnBirdCleared(int kind)
	{
		if (clearedDic.ContainsKey(kind))
		{
			clearedDic[kind]++;
		}
		else
		{
			clearedDic.Add(kind, 1);
		}
	}
}
