/*
 * Moves a particle system along the nodes of an iTweenPath, going round the path once every
 * LifeTime seconds and starting again at the path's start.
 */
using UnityEngine;

public class PathParticle : MonoBehaviour 
{
	public ParticleSystem Par;
	public iTweenPath ParPath;
	public float LifeTime = 0f;
	
	private Vector3[] paths;
	private float pathPercent = 0.0f;
	private float speed;

	// Use this for initialization
	void Start () 
	{
		paths = this.ParPath.nodes.ToArray();
		// For example, a LifeTime of 2 gives a speed of 0.5, so pathPercent takes 2 seconds to go
		// from 0 to 1.
		speed = 1.0f / LifeTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		pathPercent += speed * Time.deltaTime;
		if(pathPercent > 1.0f)
		{
			// The percent goes back to 0 instead of carrying over the excess, so each lap starts
			// exactly at the first node.
			pathPercent = 0.0f;
		}
		
		Par.transform.position = iTween.PointOnPath(paths, pathPercent);
	}
}
