using UnityEngine;

public class ButtonAnimation : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// One pulse, two seconds after start.
		Invoke ("Click", 2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Click ()
	{
		// Stops the earlier tween with this name and resets the scale, so a new punch doesn't
		// build on a scale that is already distorted.
		iTween.StopByName (this.gameObject, this.gameObject.name);
		this.transform.localScale = Vector3.one;
		Invoke ("ButtonAnim", 0.01f);
	}
	
	void ButtonAnim ()
	{
		iTween.PunchScale (this.gameObject, iTween.Hash ("amount", new Vector3 (0.5f, 0.5f, 0.1f), "time", 1.5f, "name", this.gameObject.name));
	}
}
