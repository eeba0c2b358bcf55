using UnityEngine;

public class ChapterChoose : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	/// <summary>
	/// Scene names must be in the build settings, or loading fails.
	/// </summary>
	public void Chapter1OnClick()
	{
		Application.LoadLevel("LevelChooseScene");		
	}
	
	public void BackButton()
	{
		Application.LoadLevel("MENU");
	}

}
