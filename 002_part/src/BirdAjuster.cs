using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tidy skill: recolours the chain's normal birds so that each colour sits together, in the
/// order the colours first appear from the front. One bird changes every changeTime seconds; the
/// cannon holds fire meanwhile.
/// </summary>
public class BirdAjuster : MonoBehaviour
{
	private const float changeTime = 0.05f;

	private List<Monster> birds = new List<Monster>();
	private List<int> kinds = new List<int>();
	private float lastTime;

	public bool IsAjusting
	{
		get { return birds.Count > 0; }
	}

	public void ReTideBirds(List<Monster> list)
	{
		birds.Clear();
		kinds.Clear();
		List<int> order = new List<int>();
		Dictionary<int, int> countDic = new Dictionary<int, int>();
		foreach (Monster m in list)
		{
			int kind = m.GetKind();
			if (!UtilAlgorithm.IsNormalBird(kind))
			{
				continue;
			}
			birds.Add(m);
			if (countDic.ContainsKey(kind))
			{
				countDic[kind]++;
			}
			else
			{
				countDic.Add(kind, 1);
				order.Add(kind);
			}
		}
		foreach (int kind in order)
		{
			for (int i = 0; i < countDic[kind]; i++)
			{
				kinds.Add(kind);
			}
		}
		lastTime = Time.time;
	}

	private void Update()
	{
		while (birds.Count > 0 && Time.time - lastTime >= changeTime)
		{
			lastTime += changeTime;
			Monster m = birds[0];
			int kind = kinds[0];
			birds.RemoveAt(0);
			kinds.RemoveAt(0);
			if (MonsterListMgr.Instance.GetId(m) >= 0 && UtilAlgorithm.IsNormalBird(m.GetKind()) && m.GetKind() != kind)
			{
				m.SetKind(kind);
				ExplosionMgr.Instance.MakeColorChangeExp(m.transform.position, kind);
			}
		}
	}
}
