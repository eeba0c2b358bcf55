/*
 * At start, moves this object down by half of how far the panel's clip height exceeds the height
 * field, but only when the screen's height/width ratio is at least 1.51.
 */
using UnityEngine;

public class CenterAdaption : MonoBehaviour {
	public int height = 960;
	public int width = 640;
	public UIPanel panel;

	// Use this for initialization
	void Start () {
		float current = (float)Screen.height/(float)Screen.width;

		if ((current - 1.5f )< 0.01f) {

		} else {
			float delta = (current-((float)height / (float)width))/2;
			Vector3 tempVec = this.transform.localPosition;
			this.transform.localPosition = new Vector3(tempVec.x,tempVec.y-(panel.clipRange.w-height)/2,tempVec.z);
			Debugger.Log((panel.clipRange.w-height)/2);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
