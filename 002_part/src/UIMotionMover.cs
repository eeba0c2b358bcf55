/*
 * Makes a tilt parallax: the device's x acceleration shifts the star sprite one way and the
 * background the other way. Only the x of each local position changes.
 */
using UnityEngine;

public class UIMotionMover : MonoBehaviour 
{
	public GameObject starSpr;
	public GameObject backGroundSpr;
	private Vector3 oriStar;
	private Vector3 oribackGround;
	
	private float detalX;
	
	void Start()
	{
		detalX = 0;	
		oriStar = starSpr.transform.position;
		oribackGround = backGroundSpr.transform.position;
	}
	
	void Update()
	{
		// An acceleration.x of 0.5 gives 10, putting the stars at x 10 and the background at x
		// -10; values beyond ±1 are clamped to ±20.
		detalX = Input.acceleration.x*20;
		detalX = Mathf.Clamp(detalX, -20, 20);
		
		Vector3 v = starSpr.transform.localPosition;
		v.x = detalX;
		starSpr.transform.localPosition = v;
		
		v = backGroundSpr.transform.localPosition;
		v.x = -detalX;
		backGroundSpr.transform.localPosition = v;
	}
}
