/*
 * Plays the assigned particle system when passed true and stops it when passed false.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
    public ParticleSystem myPar;

	void Start ()
    {
	
	}

    public void SetPlay(bool _play)
    {
        if (_play)
        {
            myPar.Play();
        }
        else
        {
            myPar.Stop();
        }
    }
}
