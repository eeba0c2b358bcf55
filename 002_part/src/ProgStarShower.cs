/*
 * Shows star thresholds on the score bar; scores holds three targets, and scores[2] marks the full
 * bar.
 */
using UnityEngine;

public class ProgStarShower : MonoBehaviour 
{
	public UISprite[] stars;
	public ParticleSystem[] pars;
	public UISlider mySlider;
	
	public static int[] scores;
	
	public void SetUp()
	{
		try
		{
			float maxPixeScale = (float)scores[2];
			for(int i = 0; i < 3; i ++)
			{
				stars[i].spriteName = "starOff";
				stars[i].width = 38;
				stars[i].height = 38;
				// Places each star at its share of 420 units: scores 1000, 2000 and 4000 add 105,
				// 210 and 420. The offset is added, so a second call shifts the stars again.
				stars[i].transform.localPosition += Vector3.right *  scores[i] / maxPixeScale * 420;
			}
		}
		catch
		{
			Debugger.Log(">>>scoresNotSetted");
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		Messenger.AddListener("ScoreAdded", OnScoreAdded);
		SetUp();
	}
	
	void OnDestroy() 
	{
		Messenger.RemoveListener("ScoreAdded", OnScoreAdded);
	}
	
	void OnScoreAdded()
	{
		mySlider.value = (float)ScoreMgr.Instance.GetScore() / scores[2];
		for(int i = 0; i < 3; i ++)
		{
			// The starOff check lights each star only once.
			if(ScoreMgr.Instance.GetScore() >= scores[i] && stars[i].spriteName == "starOff")
			{
				stars[i].spriteName = "starOn";
				stars[i].width = 44;
				stars[i].height = 44;
				pars[i].Play();
				iTween.PunchScale(stars[i].gameObject, iTween.Hash( 
						"amount", new Vector3(.5f,.5f,.1f),
						"time", 1f			
					));
			}
		}
	}
}
