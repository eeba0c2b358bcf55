/*
 * Main menu buttons load scenes by name, and Start calls AddGold with zero on the player
 * singleton.
 */
using UnityEngine;

public class MenuUI : MonoBehaviour 
{

	public void OnAdvantureButton()
	{
		Application.LoadLevel("LevelChooseScene");
	}

	void Start () 
	{
        Player.Instance.AddGold (0);
	}
	
	void Update () 
	{
	}

    public void OnChallenge()
    {
        Application.LoadLevel("TestScene");
    }
}
