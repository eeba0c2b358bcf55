using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The balls a ring-run round gives to fire, in order; each shot takes the first one left off.
/// </summary>
public class BallShower : MonoBehaviour
{
	public UISprite[] ballSprs;

	private int index;

	public void SetUp(List<int> balls)
	{
		index = 0;
		for (int i = 0; i < ballSprs.Length; i++)
		{
			if (i < balls.Count)
			{
				ballSprs[i].gameObject.SetActive(true);
				ballSprs[i].spriteName = "b" + balls[i];
			}
			else
			{
				ballSprs[i].gameObject.SetActive(false);
			}
		}
	}

	public void AddIndex()
	{
		if (index < ballSprs.Length)
		{
			ballSprs[index].gameObject.SetActive(false);
		}
		index++;
	}
}
