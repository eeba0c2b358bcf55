/*
 * Adds Click to this object's UIButton. Each click stops any running punch-scale tween on bgObj,
 * resets its scale, and starts a new punch 0.01 s later.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
	public GameObject bgObj;
	// Use this for initialization
	void Start () {
		UIButton uibutton = this.gameObject.GetComponent<UIButton> ();
		uibutton.onClick.Add(new EventDelegate(this, "Click"));
	}
	
	void Click ()
	{
		iTween.StopByName (bgObj, bgObj.name);
		bgObj.transform.localScale = Vector3.one;
		Invoke ("ButtonAnim", 0.01f);
	}
	
	void ButtonAnim ()
	{
		iTween.PunchScale (bgObj, iTween.Hash ("amount", new Vector3 (0.5f, 0.5f, 0.1f), "time", 1.5f, "name", bgObj.name));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
