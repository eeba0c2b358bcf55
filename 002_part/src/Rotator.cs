using UnityEngine;

public class Rotator : MonoBehaviour 
{
	public Transform t;
	public float speed = 20.0f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Turns t by speed degrees per second around its local z axis.
		t.Rotate(Vector3.forward, Time.deltaTime * speed);
	}
}
