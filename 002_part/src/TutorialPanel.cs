/*
 * Init plays the overPar particle system; Start does nothing.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour
{
	public ParticleSystem overPar;

	private void Start()
	{
	}

	public void Init()
	{
		this.overPar.Play();
	}
}
