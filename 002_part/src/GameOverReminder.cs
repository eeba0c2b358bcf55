/*
 * Shows the end-of-round banners in response to Messenger events. ShowOverReminder shows a
 * time-bonus banner on endless levels and a lose banner otherwise. Each banner then runs a chain
 * of iTween moves, linked by string-named oncomplete callbacks. Start hides the sprites and
 * subscribes the three handlers, and OnDestroy removes them again.
 */
using UnityEngine;

public class GameOverReminder : MonoBehaviour {

	public GameObject eOver;
	public GameObject cOver;
	public Transform leftPos;
	public Transform rightPos;
	public Transform upPos;
	public UISprite winLoseSpr;
	public UISprite timeBonusSpr;
	public GameObject obj;
	bool relife = true;
	void Start () {
		SoundMgr.Instance.LoadSound ("游戏结束");
		obj.SetActive(false);
		timeBonusSpr.gameObject.SetActive(false);
		winLoseSpr.gameObject.SetActive(false);
		// Other code can also send ShowTimeBonus and ShowWinLose on their own, for example
		// ShowWinLose with true to show the win banner.
		Messenger<bool>.AddListener ("ShowOverReminder",ShowOverReminder);
		Messenger<string>.AddListener ("ShowTimeBonus",ShowTimeBonus);
		Messenger<bool>.AddListener ("ShowWinLose",ShowWinLose);
	}
	void OnDestroy(){
		Messenger<bool>.RemoveListener ("ShowOverReminder",ShowOverReminder);
		Messenger<string>.RemoveListener ("ShowTimeBonus",ShowTimeBonus);
		Messenger<bool>.RemoveListener ("ShowWinLose",ShowWinLose);
	}

	void DisActive()
	{
		obj.SetActive (false);
	}

	void ShowOverReminder(bool _relife){
		relife = _relife;
		SoundMgr.Instance.PlaySound ("游戏结束",false);
		if(LevelMgr.Instance.IsEndlessLevel()){
			ShowTimeBonus("4");
		}else{
			ShowWinLose(false);
		}
		iTween.MoveFrom(leftPos.gameObject,iTween.Hash("position",leftPos.position,"time",2.3f,"ignoretimescale",true));
	}
	void ShowTimeBonus(string spr){
		timeBonusSpr.gameObject.SetActive(true);
		timeBonusSpr.spriteName = spr;
		timeBonusSpr.transform.localPosition = Vector3.zero;
		// The banner bounces in from leftPos over 0.5s. ignoretimescale keeps it moving even when
		// Time.timeScale is zero. oncompletetarget sends the callback to this object rather than
		// the sprite's, so renaming TimeBonusDisplay silently breaks the chain.
		iTween.MoveFrom(timeBonusSpr.gameObject,iTween.Hash("position",leftPos.position, "easetype",iTween.EaseType.easeInOutBounce,
		                                                    "time",0.5f, "ignoretimescale",true,"oncomplete","TimeBonusDisplay", "oncompletetarget",this.gameObject));
	}
	/// <summary>
	/// Moving to its own current position for 1s works as a hold before MoveToRight slides the
	/// banner out over 0.3s. Resetting localPosition first makes the hold start at the parent's
	/// centre.
	/// </summary>
	void TimeBonusDisplay(){
		timeBonusSpr.transform.localPosition = Vector3.zero;
		iTween.MoveTo(timeBonusSpr.gameObject,iTween.Hash("position",timeBonusSpr.transform.position, "easetype",iTween.EaseType.linear,
		                                                    "time",1f, "ignoretimescale",true,"oncomplete","MoveToRight", "oncompletetarget",this.gameObject));
	}
	void MoveToRight(){
		iTween.MoveTo(timeBonusSpr.gameObject,iTween.Hash("position",rightPos.position, "easetype",iTween.EaseType.linear,
		                                                  "time",0.3f, "ignoretimescale",true));
	}

	void ShowWinLose(bool win){
		winLoseSpr.gameObject.SetActive(true);
		if(win){
			// Win uses sprite "1" and lose uses "3". The banner drops from upPos, holds for 1.2s
			// in WinLoseDisplay, then WinLoseBack moves it back to upPos over 0.6s.
			winLoseSpr.spriteName = "1";
		}else{
			winLoseSpr.spriteName = "3";
		}
		winLoseSpr.transform.localPosition = Vector3.zero;
		iTween.MoveFrom(winLoseSpr.gameObject,iTween.Hash("position",upPos.position, "easetype",iTween.EaseType.easeInOutBounce,
		                                                  "time",0.5f, "ignoretimescale",true,"oncomplete","WinLoseDisplay", "oncompletetarget",this.gameObject));
	}
	void WinLoseDisplay(){
		winLoseSpr.transform.localPosition = Vector3.zero;
		iTween.MoveTo(winLoseSpr.gameObject,iTween.Hash("position",winLoseSpr.transform.position, "easetype",iTween.EaseType.linear,
		                                                    "time",1.2f, "ignoretimescale",true,"oncomplete","WinLoseBack", "oncompletetarget",this.gameObject));
	}
	void WinLoseBack(){
		iTween.MoveTo(winLoseSpr.gameObject,iTween.Hash("position",upPos.position, "easetype",iTween.EaseType.linear,
		                                                "time",0.6f, "ignoretimescale",true));
	}


}
