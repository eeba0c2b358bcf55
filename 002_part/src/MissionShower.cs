/*
 * Shows one mission's sprite and text; text containing "+" loses its final character, so "100+"
 * shows "100".
 */
using UnityEngine;

public class MissionShower : MonoBehaviour 
{
	public UISprite mySpr;
	public UILabel myText;
	public UISprite backSpr;
	
	public void SetUp(string spr, string text)
	{
		mySpr.spriteName = spr;
		if(text.Contains("+"))
		{
			text = text.Remove(text.Length - 1);
		}
		myText.text = text;
	}
	public Vector3 SprPos()
	{
		return mySpr.transform.position;
	}
}
