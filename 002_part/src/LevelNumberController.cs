/*
 * Refresh shows the player's level with sprites named by digit, hiding the second sprite for
 * single digits.
 */
using UnityEngine;

public class LevelNumberController : MonoBehaviour {
	public UISprite numberSprite1;
	public UISprite numberSprite2;
	private int level;
	// Use this for initialization
	void Start () {
	
	}

	/*
	 * 刷新level显示
	 */
	public void Refresh ()
	{
		level = Player.Instance.Level;
		
		if (level > 0 && level < 10) {
			numberSprite1.spriteName = level.ToString(); 
			numberSprite2.gameObject.SetActive(false);
		} else if (level > 9) { 
			// Level 47 gives unit 7 and tens 4. Levels of 100 or more put a multi-digit name on
			// the first sprite, and levels of 0 or below leave the sprites unchanged.
			int unit = level%10;
			numberSprite2.gameObject.SetActive(true);
			numberSprite2.spriteName=unit.ToString(); 
			numberSprite1.spriteName= ((level-unit)/10).ToString(); 
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
