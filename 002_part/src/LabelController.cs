using UnityEngine;

public class LabelController : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		// Set in Awake, so this text replaces whatever the label held in the prefab.
		UILabel uiLabel = this.gameObject.GetComponent<UILabel>(); 
		uiLabel.text="购买";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
