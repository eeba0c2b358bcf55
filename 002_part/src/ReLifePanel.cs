/*
 * Runs the revive offer after the player loses. SetUp resets a 10-second countdown and picks the
 * tip sprite, and Update shows the remaining seconds. OnReLife either starts a purchase or revives
 * using item 9, and OnBack ends the game. shouldWait pauses the countdown during a purchase until
 * the TimeContinue message clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReLifePanel : MonoBehaviour
{
    public UISprite timerNum;
	public UISprite tipTextSpr;
    public UISprite itemSpr;
	public UILabel itemText;
	public GameObject textObj;
    public UILabel btnText;
    public UISprite btnBG;
    private float RelifeTime;
    private float startTime;
    private bool isGameOver;
    private int relifeType;
    private bool shouldWait;
    private bool isBought;
    public UILabel btnLabel;
    public UILabel priceLabel;
	private bool isStarted;
	private GoldShop goldShop;
	
	private static int count = 1;
    public void OnReLife()
    {
		Player player = Player.Instance;
		// Without item 9, the goods 33 purchase starts and the countdown pauses; a later "ReLife"
		// message reruns this method.
		if(player.GetPlayerItem(9) == null)
		{
			Goods goodsFound = null;
			int goodsId = 33;
			goodsFound = ResourcesMgr.Instance.GetGoods(goodsId);
			
			shouldWait = true;
			
			PlatformPay.INSTANCE.Pay(goodsFound);
			
			return;
		}
        InGameUI.Instance.DisReLife();
		
        MonsterListMgr.Instance.OnBack();
        MonsterListMgr.Instance.GameLosted = false;
        ExplosionMgr.Instance.MakeTimeAddPar(Vector3.zero, 30f * GameStateController.Instance.GetRealDeltaTime(), true);
        GameStateController.Instance.SetTIming(true);
        MonsterListMgr.Instance.DisFrozen();
        shouldWait = false;
		Player.Instance.GetPlayerDao().UseItem(Player.Instance, LevelMgr.Instance.GetCurLevel(), 9 , 1);//复活道具
		
    }
    public void OnBack()
    {
        isGameOver = true;
        MonsterListMgr.Instance.OnGameOver();
        InGameUI.Instance.DisReLife();
        // Freezes scaled time; LostPanel.Init sets it back to 1.
        Time.timeScale = 0;
		
		DataEyeController.Instance.LevelFailed(LevelMgr.Instance.GetCurLevel().ToString());
		
		Dictionary<string, string> currentLevelDict = new Dictionary<string, string>();
		currentLevelDict.Add(LevelMgr.Instance.GetCurLevel().ToString(), DataEyeEvent.LevelFailTimes);
		DataEyeController.Instance.OnEvent(DataEyeEvent.LevelFailTimes, currentLevelDict);
    }

	// Use this for initialization
	void Start () 
	{
		RelifeTime = 10;
		RefreshTimerSpr(10);
        // CancelButton2 must exist as a direct child. Otherwise Find returns null and Start throws
        // before the listeners are added, leaving isStarted false.
        GameObject btnObj = transform.Find("CancelButton2").gameObject;
        btnObj.SetActive(false);

        priceLabel.text = string.Empty;
		Messenger.AddListener("ReLife", OnReLife);
		Messenger.AddListener("TimeContinue", TimeContinue);
		isStarted = true;
	}
	
	private void RefreshTimerSpr(int num)
	{
		timerNum.spriteName = "s" + num;
	}
	
	public void TimeContinue()
	{	
		shouldWait = false;
	}

	void OnDestroy()
	{
		// Only removes listeners that Start added.
		if(isStarted)
		{
			Messenger.RemoveListener("ReLife", OnReLife);
			Messenger.RemoveListener("TimeContinue", TimeContinue);
		}
	}
	
	public void SetUp(bool _isBought = false)
	{
		// An inactive panel is left untouched, including its countdown start time.
		if(!(this.gameObject.activeSelf))
		{
			return;
		}

		relifeType = 0;
		startTime = Time.realtimeSinceStartup;
		isGameOver = false;
		shouldWait = false;
		isBought = _isBought;

		//item reLife
		if(MonsterListMgr.Instance.ReLifeTime == 1 && !isBought)
		{
			if(Player.Instance.GetPlayerItem(9) != null && Player.Instance.GetPlayerItem(9).Amount > 0)
			{
				relifeType = 0;
			}
			else if(Player.Instance.GetGold() > ResourcesMgr.Instance.GetGoods(33).Price)
			{
				relifeType = 1;
			}
		}

		if(MonsterListMgr.Instance.ReLifeTime > 1 && !isBought)
		{
			relifeType = 2;
		}
		string pirceNum = string.Empty;
		pirceNum = "复活\n￥" + ResourcesMgr.Instance.GetGoods(33).Price;
		if(GameStateController.Instance.NeedTiming)
		{
			// Timed levels use d3 when under a second remains, else d1; untimed levels use d2.
			if(GameStateController.Instance.GetLeftTime() < 1)
			{
				tipTextSpr.spriteName = "d3";
			}
			else
			{
				tipTextSpr.spriteName = "d1";
			}
		}
		else
		{
			tipTextSpr.spriteName = "d2";
		}
		if(isBought)
		{
			OnReLife();
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if(isGameOver || shouldWait)
		{
			return;
		}
		// 时间到
		float cdTime = Time.realtimeSinceStartup - startTime;
		if (cdTime < RelifeTime)
		{
            RefreshTimerSpr((int)(RelifeTime - cdTime));
		}
		else
		{
            RefreshTimerSpr(0);
		}
	}
}
