/*
 * A full-screen BoxCollider whose object is shown or hidden through its scale. Awake records the
 * screen size and shrinks the object to zero. OpenShieldButton scales it to the screen and
 * activates it, and CloseShieldButton shrinks it and deactivates it.
 */
using UnityEngine;

public class ShieldButton : MonoBehaviour 
{	
	private Vector3 realScale;
	private BoxCollider box;

	// Use this for initialization
	void Awake () 
	{
		// The scale uses the screen size in pixels, so a 1280x720 screen gives a scale of 1280 by
		// 720.
		realScale = new Vector3(Screen.width, Screen.height, 1);
		box = GetComponent<BoxCollider>();
		gameObject.transform.localScale = Vector3.zero;
	}
	
	public BoxCollider BoxCollider{
		get{ return box; }
	}
	
	public void OpenShieldButton(){
		gameObject.transform.localScale = realScale;
		gameObject.SetActive(true);
		
	}
	
	public void CloseShieldButton(){
		gameObject.transform.localScale = Vector3.zero;
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
