/*
 * A loading overlay with a screen-sized blocking collider and a spinner. Open() shows the spinner
 * at once. Open(second) first shows the overlay with a different background and no spinner. After
 * the delay, it switches to the spinner form unless Close has cleared show in the meantime. Update
 * turns the spinner 30 degrees every fifth frame and closes the overlay 15 s after the last Open.
 */
using UnityEngine;
using System;

public class Load : MonoBehaviour
{
	public UISprite rollSprite;
	public BoxCollider maskCollider;
	bool show;
	public UISprite background;
	DateTime startTime;
	bool isCalled;
	// Use this for initialization
	void Start ()
	{
		maskCollider.size = new Vector3 (Screen.width, Screen.height, -50);
		// Start runs the first time the object is active. If nothing has opened the overlay yet,
		// it hides itself; an Open called before Start keeps it visible.
		if (!isCalled) {
			this.gameObject.SetActive (false);
		}
	}
	
	int count;
	// Update is called once per frame
	void Update ()
	{
		count++;
		if (count % 5 == 0) {
			Quaternion quaternion = rollSprite.transform.localRotation;
			Vector3 angle = rollSprite.transform.localEulerAngles;
			rollSprite.transform.localEulerAngles = new Vector3 (angle.x, angle.y, angle.z - 30);
			count = 0;
			TimeSpan ts = DateTime.Now - startTime;
			// The timeout is checked only every fifth frame, so closing can lag by up to four
			// frames.
			if (ts.TotalSeconds >= 15) {
				Close ();
			}
		}
	}
	
	public void Open ()
	{
		isCalled = true;
		startTime = DateTime.Now;
		this.gameObject.SetActive (true);
		maskCollider.gameObject.SetActive (true);
		rollSprite.gameObject.SetActive (true);
		background.spriteName = "alpha";
	}
	
	public void Open (int second)
	{
		show = true;
		isCalled = true;
		startTime = DateTime.Now;
		this.gameObject.SetActive (true);
		maskCollider.gameObject.SetActive (true);
		rollSprite.gameObject.SetActive (false);
		background.spriteName = "sheer";
		if (second > 0) {
			Invoke ("OpenShow", second);
		} else {
			OpenShow ();
		}
		
	}
	
	public void Close ()
	{
		this.gameObject.SetActive (false);
		maskCollider.gameObject.SetActive (false);
		rollSprite.gameObject.SetActive (false);
		show = false;
	}
	
	public void OpenShow ()
	{
		if (show) {
			Open ();
		}
	}
	
	public bool Show {
		get {
			return show;
		}
	}
}
