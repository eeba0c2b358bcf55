/*
 * Each time the object is enabled it plays its scale tween and broadcasts "StarFull"; Punch adds a
 * one-second punch-scale.
 */
using UnityEngine;

public class StarPlayer : MonoBehaviour
{
	public TweenScale myScale;

	private void OnEnable()
	{
		this.myScale.Play();
		try
		{
			Messenger.Broadcast("StarFull");
		}
		catch
		{
		}
	}

	public void Punch()
	{
		iTween.PunchScale(base.gameObject, iTween.Hash(new object[]
		{
			"amount",
			new Vector3(0.5f, 0.5f, 0.1f),
			"time",
			1f
		}));
	}
}
