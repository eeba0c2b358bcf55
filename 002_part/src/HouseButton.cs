using UnityEngine;

public class HouseButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick ()
    {
        // Read before LoadLevel, since loadedLevelName changes to the new scene afterwards.
        Player.Instance.LastSceneName = Application.loadedLevelName;
        Application.LoadLevel("CannonListSence");
    }
}
