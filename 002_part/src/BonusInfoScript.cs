using UnityEngine;

public class BonusInfoScript : MonoBehaviour {
	public GameObject BonusInfoObj;

	/// <summary>
	/// Button handler. This class only hides BonusInfoObj and never shows it again.
	/// </summary>
	public void BonusInfo() {
		BonusInfoObj.SetActive(false);
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
