using UnityEngine;

public class LogoScene : MonoBehaviour {

    public UISprite logo;
	// Use this for initialization
	void Start () {
        // Invoke uses scaled time, so timeScale 1 makes the 0.5 second load happen even if it was
        // 0 before.
        Time.timeScale = 1;
        Invoke("LoadScene", 0.5f);
		Player.Instance.SaveData ();
	}
	
	void LoadScene()
	{		
        Application.LoadLevel("LoginScene");

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void LoadCompanyLogo()
    {
        logo.spriteName = "CompanyLogo";        
        Invoke("LoadScene", 0.5f);
    }
}
