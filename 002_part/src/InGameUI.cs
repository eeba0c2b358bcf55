/*
 * Runs the in-game HUD for one level. Start reads the current stage's goods, puts its skill-type
 * items on the skill buttons, subscribes to purchase and refresh messages, and creates the gold
 * shop. During play, other systems call this singleton to update score, wave, time, missions,
 * tutorial hints and the friend-score banner. UseSkill decides whether a skill press is a free
 * use, a paid use from inventory, or a purchase. EndGameSync stores the server's end-game response
 * in regc, which the friend check, the experience reader and the record readers use later. The
 * menu and restart buttons choose which scene module to open from isRestart, which is set by
 * whichever end button was pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System;
using PlayerProto;

public class InGameUI : SingletonDestroyable<InGameUI>
{
	public TweenPosition pauseTween;
    public UILabel myWaveText;
	public UILabel myScoreText;
    public UILabel friendText;
    public UILabel friendNameText;
    public UILabel missionText;
    public MissionShower[] missionShowers;
    public UILabel timeText;
    public GameObject overFriendObj;
    public GameObject pauseBtnObj;
    public ShieldButton sb;
	public SkillShower skillShower;
	public UISlider timeProgressBar;
	public UISlider scoreProgressBar;
	public TweenPosition niceTween;
	public LostPanel lostPanel;
    public TutorialPanel tutorialPanel;
    public ReLifePanel reLifePanel;
    public OverFriendPanel overFriendPanel;
    public BallShower ballShower;
    public TalkingPanel talkingPanel;
    public HandMover inGameHand;
    public GameObject paySkillHand;
    public LevelUpPanel levelUpPanel;
	public Dialog dialog;
	public Load load;
    public UITexture headImgTexture;
    public InGameSkill[] skillButton;
	private InGameSkill reminderButton;
    public GameObject cannonSkillSprite;
	public UILabel goldText;
	public SkillReminderPanel skillReminder;
	/// <summary>
	/// Cleared in Start so that item counts do not carry over from a previous level on this
	/// instance.
	/// </summary>
	public Dictionary<int, int> itemDict = new Dictionary<int, int>();
    private bool isBest = false;
	private bool masked = false;
	private GoldShop goldShop;
    private bool isFriendShow = true;
    private int numBomb = 2;
    private bool isOpenGoldShopAuto = false;
    private bool isWin = false;
    private Camera uiCamera;
    private Camera mainCamera;
    /// <summary>
    /// Panels are moved here rather than only deactivated, which pushes them out of view while
    /// keeping them alive; OnOverFriends, EndGameSync and DisReLife rely on this position.
    /// </summary>
    private Vector3 disapearPos = new Vector3(1000f, 1000f, 0f);
    /// <summary>
    /// Where the reminder skill button sat before ShowSkillButtonReminder moved it;
    /// MoveSkillButtonReminder tweens it back here.
    /// </summary>
    private Vector3 oriReminderButtonPos;
    /// <summary>
    /// Resting local position of the friend banner; every slide-out target is this position plus
    /// 300 units to the right.
    /// </summary>
    private Vector3 oriFriendPos;
    private int friendScore;
    private string friendName;
    /// <summary>
    /// Set while the banner's slide-out and slide-in sequence is running, so a second friend update
    /// cannot start another sequence on top of it.
    /// </summary>
    private bool isFriendPlaying = false;
    /// <summary>
    /// Chooses the route in OnMenuButton: OnRestartButton sets it and OnOverButton clears it.
    /// </summary>
    private bool isRestart = false;
    /// <summary>
    /// The response from the last EndGameSync call; it stays null until a game has ended, and the
    /// readers below then fall back to 0 or false.
    /// </summary>
    private ResponseMsgProto.ResponseEndGameCmd regc = null;
    /// <summary>
    /// Hides the base singleton accessor and reads and writes the base class's mInstance directly.
    /// </summary>
    public static new InGameUI Instance
    {
        get
        {
            return mInstance;
        }
        set
        {
            mInstance = value;
        }
    }
    /// <summary>
    /// The cameras must be found before the GetPosByUIPos debug call below, because that conversion
    /// dereferences both of them.
    /// </summary>
    void Start()
    {
        LevelMgr.Instance.ReloadTk2dSprite();
        Time.timeScale = 1;
		myScoreText.text = "0";
        myWaveText.text = "波次:" + "0";
        // Normal levels hide the wave counter and keep the mission showers; every other level type
        // hides all mission showers instead.
        if (LevelMgr.Instance.IsNormalLevel())
        {
            myWaveText.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < missionShowers.Length; i++)
            {
                missionShowers[i].gameObject.SetActive(false);
            }
        }
        goldText.text = Player.Instance.GetDiamond().ToString();
        timeProgressBar.value = 1;
        uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Debugger.Log(GetPosByUIPos(skillShower.transform.position)+"<<<GetPosByUIPos");
        numBomb = 2;
        masked = false;
        isBest = false;
        itemDict.Clear();
		lostPanel.gameObject.SetActive (false);
        tutorialPanel.gameObject.SetActive(false);
        reLifePanel.gameObject.SetActive(false);
        overFriendPanel.gameObject.SetActive(false);
        ballShower.gameObject.SetActive(false);
        levelUpPanel.gameObject.SetActive(false);
        // Only endless levels show the friend banner, and it starts 300 units to the right of its
        // resting position.
        if (LevelMgr.Instance.IsEndlessLevel())
        {
            overFriendObj.SetActive(true);
            oriFriendPos = overFriendObj.transform.localPosition;
            overFriendObj.transform.localPosition = oriFriendPos + Vector3.right * 300;
        }
        else
        {
            overFriendObj.SetActive(false);
        }
        if (LevelMgr.Instance.IsTutorialLevel())
        {
            pauseBtnObj.SetActive(false);
        }
        else
        {
            pauseBtnObj.SetActive(true);
        }
        // Each listener added here is removed in OnDestroy; a new listener must be paired there as
        // well.
        Messenger.AddListener("PurchaseSuccess", OnPurchaseSuccess);
        Messenger.AddListener("PurchaseFailed", OnPurchaseFailed);
		Messenger.AddListener ("RefreshText", RefreshText);
		Messenger.AddListener ("OpenGoldShop", OpenGoldShop);
		// The shop is created from a Resources prefab and parented under InGameUI/Panel. Position
		// and scale are reset after parenting so that it sits at the panel origin at unit scale.
		goldShop = ((GameObject)Instantiate(Resources.Load("Prefabs/GoldShop"))).GetComponent<GoldShop>();
		goldShop.transform.parent = GameObject.Find("UI Root (2D)").transform.FindChild("InGameUI/Panel").gameObject.transform;
		goldShop.transform.localPosition = Vector3.zero;
		goldShop.transform.localScale = Vector3.one;
		goldShop.gameObject.SetActive(false);

        int lvl = LevelMgr.Instance.GetCurLevel();
        // Maps a level to a chapter by integer division: with a chapter size of N, levels 1 to N
        // give chapter 1 and level N+1 gives chapter 2. Levels above 10000 and below 0 are then
        // forced to chapter values of 10000 and -1.
        int chapter =(lvl - 1)/ Constants.chapterStageNum + 1;
        if (lvl > 10000)//验证level越界问题
        {
            chapter = 10000;
        }
        if (lvl < 0)//验证level越界问题
        {
            chapter = -1;
        }
        Debug.Log(chapter+"<<chapter>>level>>"+lvl);
        Stage stage = ResourcesMgr.Instance.GetStage(chapter, lvl);
        List<StageGoods> stageGoodsList = stage.GetGoodsList();
        List<StageGoods> stageSkillList = new List<StageGoods>();

        // Resolves each stage good through goods, item and skill info, and keeps only the entries
        // whose skill type is SKILL. The order of the stage list is kept, so it sets which button
        // each skill lands on.
        foreach (StageGoods sg in stageGoodsList)
        {
            Goods goods = ResourcesMgr.Instance.GetGoods(sg.Id);
            Item it = ResourcesMgr.Instance.GetItem(goods.ItemId);
            SkillInfo si = ResourcesMgr.Instance.GetSkillInfo(it.SkillId);
            if (si.SkillType == SkillType.SKILL)
            {
                stageSkillList.Add(sg);
            }
        }
        // Button i gets the i-th skill good. Buttons beyond the number of stage skills are set up
        // with null goods and a false flag.
        for (int i = 0; i < skillButton.GetLength(0); i++)
        {
            if (i < stageSkillList.Count)
            {
                Goods goods = ResourcesMgr.Instance.GetGoods(stageSkillList[i].Id);
                Item it = ResourcesMgr.Instance.GetItem(goods.ItemId);
                // The button whose skill matches LevelConfig.UnlockSkillId is set up twice, first
                // with true and then with false, and it becomes the button that the reminder
                // methods move.
                if (LevelConfig.UnlockSkillId == it.SkillId)
                {
                    skillButton[i].SetUp(goods, goods.Img, true);
                    skillButton[i].SetUp(goods, goods.Img, false);
                    reminderButton = skillButton[i];
                }
                else
                {
                    skillButton[i].SetUp(goods, goods.Img, true);
                }
            }
            else
            {
                skillButton[i].SetUp(null, null, false);
            }
        }
		// Runs after the buttons are set up, so every count label reads from the skills that were
		// just assigned.
		RefreshText ();
		DataEyeController.Instance.LevelBegin(LevelMgr.Instance.GetCurLevel().ToString());
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), DCAgent.getUID());
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelStartTimes, dic);//开始关卡事件dataeye统计
        if (LevelMgr.Instance.GetCurLevel() <= 10)    // Umeng GA 统计玩家开始关卡
        {
            Umeng.Analytics.Event(DataEyeEvent.LevelStartTimes, LevelMgr.Instance.GetCurLevel().ToString());
            Umeng.GA.StartLevel(LevelMgr.Instance.GetCurLevel().ToString());
        }
        
    }
	public void ShowSkillReminder(){
		skillReminder.ShowSkillReminderPanel ();
	}
	/// <summary>
	/// Records the button's current position before moving it, so this must run before
	/// MoveSkillButtonReminder, which has no null check of its own. The count label is hidden while
	/// the button is away.
	/// </summary>
	public void ShowSkillButtonReminder(Vector3 pos){
		if(reminderButton == null)return;
		reminderButton.gameObject.SetActive (true);
		oriReminderButtonPos = reminderButton.transform.position;
		reminderButton.transform.position = pos;
		reminderButton.numberLabel.gameObject.SetActive (false);
	}
	public void MoveSkillButtonReminder(){
		iTween.MoveTo (reminderButton.gameObject, oriReminderButtonPos, 0.6f);
		// The Invoke delay equals the 0.6 s tween time, so the count label comes back just as the
		// button reaches its original spot. Invoke runs on scaled time, so it is held back while
		// timeScale is 0.
		Invoke ("ShowReminderButton", 0.6f);
	}
	private void ShowReminderButton(){
		reminderButton.numberLabel.gameObject.SetActive (true);
	}
	public void OpenGoldShop(){
		goldShop.Open ();
	}
    /// <summary>
    /// Converts a point seen by the UI camera into the main camera's world space by going through
    /// screen coordinates. For example, a UI element at the screen centre maps to the world point
    /// at the centre of the main camera's view.
    /// </summary>
    public Vector3 GetPosByUIPos(Vector3 uiPos)
    {
        Vector3 screenPos = uiCamera.WorldToScreenPoint(uiPos);
        return mainCamera.ScreenToWorldPoint(screenPos);
    }
    /// <summary>
    /// Adds 90 times index to the current local x, so the offset builds up over calls: two calls
    /// with index 1 leave the hand 180 units right of where it started. Index 0 only toggles
    /// visibility.
    /// </summary>
    public void ShowPaySkillHand(bool show,int index=0)
    {
        paySkillHand.SetActive(show);
        paySkillHand.transform.localPosition = paySkillHand.transform.localPosition + Vector3.right*90*index;
    }
    public void HideSkillButton(bool hide)
    {
        for (int i = 0; i < skillButton.GetLength(0); i++)
        {
            skillButton[i].gameObject.SetActive(!hide);
        }
    }
    public void HideCannonSkill(bool hide)
    {
        skillShower.gameObject.SetActive(!hide);
    }
    /// <summary>
    /// Shows the first num showers and hides the rest. num must not exceed missionShowers.Length,
    /// or the first loop indexes past the array.
    /// </summary>
    public void SetMissionNum(int num)
    {
        for (int i = 0; i < num; i++)
        {
            missionShowers[i].gameObject.SetActive(true);
        }
        for (int i = num; i < missionShowers.Length; i++)
        {
            missionShowers[i].gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
        Messenger.RemoveListener("PurchaseSuccess", OnPurchaseSuccess);
        Messenger.RemoveListener("PurchaseFailed", OnPurchaseFailed);
        Messenger.RemoveListener("RefreshText", RefreshText);
        Messenger.RemoveListener("OpenGoldShop", OpenGoldShop);
    }
    void OnPurchaseSuccess()
    {
        reLifePanel.SetUp(true);
        load.Close();
        Debug.Log("OnPurchaseSuccess<<Close");
    }
    void OnPurchaseFailed()
    {
        load.Close();
        reLifePanel.OnBack();
        Debug.Log("OnPurchaseFailed<<Close");
    }
    public void ShowMissionText(string _text)
    {
        missionText.gameObject.SetActive(true);
        missionText.text = _text;
    }
    /// <summary>
    /// Does nothing when the lists are empty or differ in length. Entries beyond the number of
    /// showers are dropped.
    /// </summary>
    public void ShowMissions(List<string> sprs, List<string> texts)
    {
        if (sprs.Count < 1 || sprs.Count != texts.Count)
            return;
        for (int i = 0; i < sprs.Count && i < missionShowers.Length; i++)
        {
            missionShowers[i].SetUp(sprs[i], texts[i]);
        }
    }
    public void ShowHandAt(Vector3 _pos)
    {
        inGameHand.gameObject.SetActive(true);
        inGameHand.SetPos(_pos);
    }
    public void DisHand()
    {
        inGameHand.gameObject.SetActive(false);
    }
    public void ShowTalkAt(Vector3 _pos, string _text, bool isLocal = true)
    {
        talkingPanel.ShowTalkAt(_pos, _text, isLocal);
    }
    public void ShowPicWithText(int _picIndex, string _text)
    {
        talkingPanel.ShowPicWithText(_picIndex, _text);
    }
    public void OpenMask()
    {
        masked = true;
		sb.OpenShieldButton ();
    }
	void OnClick(){
	}
	void Update () {
		if(Input.GetMouseButtonDown (0)){
			Vector3 mousePos = Input.mousePosition;
			if(mousePos.x < Screen.width/20){
				if(Input.mousePosition.y < Screen.height/20){
					
				}
			}
		}
        // Debug keys work only when Player.testMode is on: w forces a loss, v shows the end score,
        // s adds 10000 score and b broadcasts the shop-opening message.
        if (Player.Instance.testMode)
        {
            if (Input.GetKeyDown("w"))
            {
                MonsterListMgr.Instance.OnGameLost(true);
            }
            if (Input.GetKeyDown("v"))
            {
                MonsterListMgr.Instance.ShowEndScore();
            }
            if (Input.GetKeyDown("s"))
            {
                ScoreMgr.Instance.AddScore(10000);
            }
            if (Input.GetKeyDown("b"))
            {
				Messenger.Broadcast("OpenGoldShop");
            }
        }
        if (Input.GetKeyDown("c"))
        {
        }
        if (Player.Instance.testMode && Input.GetKeyDown("t"))
        {
            GameStateController.Instance.AddTime(-10);
        }
        // Escape goes through OnPauseButton, so it is ignored while the mask is up.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPauseButton();
        }
        // The diamond label is rewritten on every frame for as long as the player's
        // needRefreshDiamond flag stays set; this method never clears it.
        if (Player.Instance.needRefreshDiamond)
        {
            goldText.text = Player.Instance.GetDiamond().ToString();
        }
    }
    public void SetBest(bool _best)
    {

        isBest = _best;
    }
    /// <summary>
    /// Slides the banner in only when it is currently out and no best-score state is set; slides it
    /// out whenever it is in. Both moves are 0.3 s linear tweens in local space.
    /// </summary>
    public void ShowFriend(bool _isShow)
    {
        if (_isShow && !isFriendShow&&!isBest)
        {

            isFriendShow = true;
            iTween.MoveTo(overFriendObj, iTween.Hash("position", oriFriendPos, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.3f));
        }
        else if (!_isShow && isFriendShow)
        {
            isFriendShow = false;
            iTween.MoveTo(overFriendObj, iTween.Hash("position", oriFriendPos+Vector3.right*300, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.3f));
        }
    }
    /// <summary>
    /// Slides the banner out and names OnPlayFriendComplete as the completion callback on this
    /// object, so the new text is swapped in while the banner is out of view.
    /// </summary>
    private void PlayFriend()
    {
        iTween.MoveTo(overFriendObj, iTween.Hash("position", oriFriendPos+Vector3.right * 300, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.3f,"oncomplete","OnPlayFriendComplete","oncompletetarget",gameObject));
    }
    private void OnPlayFriendComplete()
    {
        if (ScoreMgr.Instance.GetScore() >= friendScore)
        {
            friendText.text = friendScore.ToString();
        }
        else
        {
            friendText.text = friendScore.ToString();
        }
        friendNameText.text = friendName;
        iTween.MoveTo(overFriendObj, iTween.Hash("position", oriFriendPos, "islocal", true, "easetype", iTween.EaseType.linear, "time", 0.3f));
        // Clearing the flag here ends the guard that was set in ShowFriend(int, string, string).
        isFriendPlaying = false;
    }
    /// <summary>
    /// A new name starts the animated swap and loads that player's head image from the persistent
    /// data path under the player id. The same name, or any update that arrives during an
    /// animation, writes the labels directly with no animation.
    /// </summary>
    public void ShowFriend(int score, string name,string playerId)
    {
        if (name != friendNameText.text && !isFriendPlaying)
        {
            isFriendPlaying = true;
            friendName = name;
            friendScore = score;
            PlayFriend();
            LoadImgs.LoadPersistentDataPathImg("head", Application.persistentDataPath + "/" + playerId, headImgTexture);
        }
        else
        {
            if (ScoreMgr.Instance.GetScore() >= score)
            {
                friendText.text = score.ToString();
            }
            else
            {
                friendText.text = score.ToString();
            }
            friendNameText.text = name;
        }
    }
    public void PlayReady()
    {
    }
    /// <summary>
    /// Plays the tween forward and then plays it in reverse 0.8 s later through StopGo. The delay
    /// uses scaled time.
    /// </summary>
    public void PlayNice()
    {
        niceTween.Play();
        Invoke("StopGo", 0.8f);
    }
    void StopGo()
    {
        niceTween.Play(false);
    }
	public void DisMask(){
		masked = false;
		sb.CloseShieldButton ();
	}
	public void UpdateTimeProg(float prog){
		timeProgressBar.value = prog;
	}
	public void RefreshTimeText(string _time)
	{
		if (timeText != null)
		{
			timeText.text = _time;
		}
	}
	public float GetTimeProg(){
		return timeProgressBar.value;
	}
	/// <summary>
	/// When timeText exists the progress bar is always deactivated and only the text follows _hide.
	/// Each call with true shifts the first two mission showers another 200 units left, so this
	/// expects at least two showers and should be called once with true.
	/// </summary>
	public void HideTimePorg(bool _hide){
		timeProgressBar.gameObject.SetActive(!_hide);
		if (timeText != null)
		{
			timeProgressBar.gameObject.SetActive(false);
			timeText.gameObject.SetActive(!_hide);
		}
		if (_hide)
		{
			missionShowers[0].transform.localPosition += Vector3.left * 200;
			missionShowers[1].transform.localPosition += Vector3.left * 200;
		}
	}
	public void UseSkillTutorial(){
		skillShower.OnTutorialUse ();
	}
	public void UpdateSkillProg(float prog){
		skillShower.SetShow (prog);
	}
	public void SetSkill(Skill _skill){
		skillShower.SetSkill (_skill);
	}
	
	public void UpdateScore(int score)
	{
		myScoreText.text = score.ToString();
	}
    public void UpdateWave(int wave)
    {
        myWaveText.text = "波次:"+wave.ToString();
    }
	/// <summary>
	/// A true value holds every skill button in cooldown with a 99999 s timer; false clears the
	/// cooldown with 0.
	/// </summary>
	public void TutorialCD(bool isCd){
		if (isCd) {
			for (int i = 0; i < skillButton.GetLength(0); i++) {
				skillButton [i].skillCd.OnCd (99999);
			}
		} else {
			for (int i = 0; i < skillButton.GetLength(0); i++) {
				skillButton [i].skillCd.OnCd (0f);
			}
		}
	}

	/// <summary>
	/// The unlock skill's button shows its remaining free uses while any are left. Once they run
	/// out it shows the owned count and hides the pay-skill hand; every other button always shows
	/// the owned count.
	/// </summary>
	public void RefreshText()
	{
        for (int i = 0; i < skillButton.GetLength(0); i++)
        {
            if ((int)skillButton[i]._skill == LevelConfig.UnlockSkillId)
            {
                if (LevelConfig.FreeTimes > 0)
                {
                    skillButton[i].numberLabel.text = "免费" + " x" + LevelConfig.FreeTimes.ToString();
                }
                else
                {
                    skillButton[i].numberLabel.text = "x" + Player.Instance.GetGameSkillNum(skillButton[i]._skill).ToString();
                    InGameUI.Instance.ShowPaySkillHand(false);
                }
            }
            else
            {
                skillButton[i].numberLabel.text = "x" + Player.Instance.GetGameSkillNum(skillButton[i]._skill).ToString();
            }
        }
	}
	/// <summary>
	/// Ignored while masked. The unlock skill with free uses left skips the purchase check and
	/// falls through to the free branch below.
	/// </summary>
	public void UseSkill(Skill _skill,Goods _goods,SkillCd _skillCd,UILabel numberLabel,InGameSkill inGameSkill){
		if (masked)
			return;
		ShootPoint.Instance.OnButtonPressed ();
		inGameSkill.ButtonAnim ();
        if ((int)_skill == LevelConfig.UnlockSkillId && LevelConfig.FreeTimes > 0)
        { }
        else if (Player.Instance.GetGameSkillNum(_skill) == 0&&!_skillCd.IsCD())
        {
            //跳转到购买页面
            if (Player.Instance.Diamond < _goods.Price)
            {
				Goods lessGoods = ResourcesMgr.Instance.GetGoods(_goods.Id);
				goldShop.Open();
                Time.timeScale = 0;

						ShootPoint.Instance.OnButtonPressed();

            }
            else
            {
                // After buying, the method calls itself again with the same arguments, so the use
                // goes through the paid branch, assuming the purchase added a copy. The buy is
                // then logged at the rounded price.
                Player.Instance.GetPlayerDao().BuyGoods(Player.Instance, _goods);
				UseSkill(_skill, _goods, _skillCd, numberLabel, inGameSkill);
				DataEyeController.Instance.BuyItem(_goods,1,Mathf.RoundToInt(_goods.Price),DataEyePayType.Diamond,"Game");
            }
            return;
        }

        // A free use starts a 10 s cooldown and spends one free use. For example, with FreeTimes
        // at 1 the label switches to the owned count, the button's scale tween plays and the pay
        // hand is hidden.
        if ((int)_skill == LevelConfig.UnlockSkillId && !_skillCd.IsCD() && LevelConfig.FreeTimes > 0)
        {
            _skillCd.OnCd(10);
            LevelConfig.FreeTimes--;
            if (LevelConfig.FreeTimes > 0)
            {
                numberLabel.text = "免费 x" + LevelConfig.FreeTimes.ToString();
            }
            else
            {
                numberLabel.text = "x" + Player.Instance.GetGameSkillNum(_skill).ToString();
                inGameSkill.TweenScalePlay(true);
                InGameUI.Instance.ShowPaySkillHand(false);
            }
            
            // Every free use first ends any active freeze before the chosen effect runs.
            MonsterListMgr.Instance.DisFrozen();

            switch (_skill)
            {
                case Skill.BOMB:
                    {
                        ShootPoint.Instance.OnFireBlast();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "使用炎爆术");
                        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
                        break;
                    }
                case Skill.FROZEN:
                    {
                        MonsterListMgr.Instance.OnFrozen(12f);
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "使用冰冻技能");
                        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
                        break;
                    }
                case Skill.RANDOMSKILL:
                    ShootPoint.Instance.RandomSkill(3);
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "使用随机技能");
                        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
                        break;
                    }
                case Skill.ADDTIME:
                    ShootPoint.Instance.AddTime();
                    break;
                case Skill.SKILLFULL:
                    {
                        ShootPoint.Instance.SkillFull();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "使用充能技能");
                        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
                        break;
                    }
                case Skill.BOMBCHANGE:
                    {
                        ShootPoint.Instance.FireBombChange();
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "使用炸弹专家技能");
                        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
                        break;
                    }
                case Skill.BALLBACK:
                    ShootPoint.Instance.BallBack();
                    break;
            }
        }
        else if (Player.Instance.GetGameSkillNum(_skill) > 0 && !_skillCd.IsCD())
        {
            _skillCd.OnCd(10f);
            Player.Instance.AddGameSkill(_skill, -1);
            numberLabel.text = "x" + Player.Instance.GetGameSkillNum(_skill).ToString();
            if (Player.Instance.GetGameSkillNum(_skill) <= 0)
            {
                inGameSkill.RefreshTween();
            }
            CastSkillSync(_skill);
            switch (_skill)
            {
                case Skill.AJUST:
                    MonsterListMgr.Instance.OnAjustBird();
                    break;
                case Skill.BOMB:
                    ShootPoint.Instance.OnFireBlast();
                    break;
                case Skill.FROZEN:
                    MonsterListMgr.Instance.OnFrozen(12f);
                    break;
                case Skill.RANDOMSKILL:
                    ShootPoint.Instance.RandomSkill(3);
                    break;
                case Skill.ADDTIME:
                    ShootPoint.Instance.AddTime();
                    break;
                case Skill.SKILLFULL:
                    ShootPoint.Instance.SkillFull();
                    break;
                case Skill.BOMBCHANGE:
                    ShootPoint.Instance.FireBombChange();
                    break;
                case Skill.BALLBACK:
                    ShootPoint.Instance.BallBack();
                    break;
            }
        }
	}
	/// <summary>
	/// The masked check stops a second pause from stacking. Pausing sets timeScale to 0, shows the
	/// pause tween, raises the mask and saves player data; OnContinue reverses the first three.
	/// </summary>
	public void OnPauseButton(){
		if(masked)return;
        Time.timeScale = 0;
        pauseTween.Play(true);
		OpenMask ();
        Player.Instance.SaveData();
		ShootPoint.Instance.OnButtonPressed();
    }
    /// <summary>
    /// The button-press notification runs before the guard, so it is sent even when the cast is
    /// refused.
    /// </summary>
    public void OnSkillButton()
    {
		ShootPoint.Instance.OnButtonPressed();
		if (masked || !ShootPoint.Instance.CanSkill())
			return;

		ShootPoint.Instance.CastMySkill();

		ButtonAnim ();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), "角色技能");
		DataEyeController.Instance.OnEvent(DataEyeEvent.LevelUseSkillorItem, dic);//关卡使用技能或者道具dataeye统计
    }
	/// <summary>
	/// Stops the previous punch by name and resets the scale before starting a new punch 0.01 s
	/// later. The punch is named after the sprite so that the next press can find and stop it.
	/// </summary>
	void ButtonAnim(){
		iTween.StopByName (cannonSkillSprite, cannonSkillSprite.name);
		cannonSkillSprite.transform.localScale = Vector3.one;
		Invoke ("ButtonAnim1", 0.01f);
	}
	void ButtonAnim1(){
		iTween.PunchScale(cannonSkillSprite, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.1f), "time",1.5f,"name", cannonSkillSprite.name));
	}
    public void OnContinue()
    {
        Time.timeScale = 1;
        pauseTween.Play(false);
		DisMask ();
    }
    /// <summary>
    /// Marks the restart route for OnMenuButton, opens the lost panel's level-up view, and logs the
    /// current level as failed in analytics.
    /// </summary>
    public void OnRestartButton()
    {
        isRestart = true;
        lostPanel.ShowLevelUpPanel();
		ShootPoint.Instance.OnButtonPressed();
        DataEyeController.Instance.LevelFailed(LevelMgr.Instance.GetCurLevel().ToString());
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), DataEyeEvent.LevelFailTimes);
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelFailTimes, dic);//关卡失败事件dataeye统计
        if (LevelMgr.Instance.GetCurLevel() <= 10)   // Umeng GA 统计玩家关卡失败
        {
            Umeng.GA.FailLevel(LevelMgr.Instance.GetCurLevel().ToString());
        }
    }
	public void UpgradeCannonButton()
	{
        MainSceneScript.OpenStartModule(Module.CannonModule, FightMode.SOLO);
        LevelMgr.Instance.LoadLevelByLoading("mainScene");
	}
    /// <summary>
    /// Uses only the first friend-score entry of the stored response. With no response or no
    /// entries, it goes straight to OnMenuButton.
    /// </summary>
    public void CheckIfOverFriend()
    {
        if (regc != null && regc.player_friend_score_msgs.Count > 0)
        {
            PlayerProto.PlayerFriendScoreMsg pfm = regc.player_friend_score_msgs[0];
            OnOverFriends(pfm);
            ShootPoint.Instance.OnButtonPressed();
            
        }
        else
        {
            OnMenuButton();
        }
    }
    public int GetAddedExp()
    {
        if (regc != null)
        {
            return regc.add_exp;
        }
        return 0;
    }
    public bool CheckIsHistoryHighest()
    {
        if (regc != null)
        {
            return regc.is_historymaxscore;
        }
        return false;
    }
    public bool CheckIsWeekHighest()
    {
        if (regc != null)
        {
            return regc.is_weekmaxscore;
        }
        return false;
    }
	public void OnOverButton()
	{
        isRestart = false;
		lostPanel.ShowLevelUpPanel();
		ShootPoint.Instance.OnButtonPressed();

    }
    public void OnRestartLevelButton()
    {
        LevelMgr.Instance.RestartLevel();
		ShootPoint.Instance.OnButtonPressed();
    }

    /// <summary>
    /// The log upload message is sent with true and any exception from its handlers is swallowed,
    /// so the restart still happens.
    /// </summary>
    public void OnRestartButtonInGame()
    {
        try
        {
            Messenger<bool>.Broadcast("UploadLevelLog", true);
        }
        catch { }
        OnRestartButton();
    }
    public void OnMenuButtonInGame()
    {
        try
        {
            Messenger<bool>.Broadcast("UploadLevelLog", true);
        }
        catch { }
        OnMenuButton();
    }
    /// <summary>
    /// Sets the game state to PAUSE and then routes. On restart, an endless level opens the
    /// prepared module and any other level opens level choose at the current level. Without
    /// restart, a normal level opens level choose with -1 and any other level opens the main
    /// module. Every route then logs a level failure.
    /// </summary>
    public void OnMenuButton()
    {
        GameStateController.Instance.SetState(GameState.PAUSE);
        if (isRestart)
        {
            if (LevelMgr.Instance.IsEndlessLevel())
            {
                MainSceneScript.OpenStartModule(Module.PreparedModule, FightMode.SOLO);
                LevelMgr.Instance.LoadLevelByLoading("mainScene");
            }
            else
            {
                LevelChooseController.LevelToOpen = LevelMgr.Instance.GetCurLevel();
                MainSceneScript.OpenStartModule(Module.LevelChooseModule, FightMode.SOLO);
                LevelMgr.Instance.LoadLevelByLoading("mainScene");
            }
        }
        else
        {
            if (LevelMgr.Instance.IsNormalLevel())
            {
                LevelChooseController.LevelToOpen = -1;//设置为-1，以显示继续按钮。
                MainSceneScript.OpenStartModule(Module.LevelChooseModule, FightMode.SOLO);
                LevelMgr.Instance.LoadLevelByLoading("mainScene");
            }
            else
            {
                MainSceneScript.OpenStartModule(Module.MainModule, FightMode.SOLO);
                LevelMgr.Instance.LoadLevelByLoading("MainScene");
            }
        }
        ShootPoint.Instance.OnButtonPressed();
        DataEyeController.Instance.LevelFailed(LevelMgr.Instance.GetCurLevel().ToString());
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), DataEyeEvent.LevelFailTimes);
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelFailTimes, dic);//关卡失败事件dataeye统计
        if (LevelMgr.Instance.GetCurLevel() <= 10)   // Umeng GA 统计玩家关卡失败
        {
            Umeng.GA.FailLevel(LevelMgr.Instance.GetCurLevel().ToString());
        }
    }
	/// <summary>
	/// A win moves the level to open one past Player.LastLevel; a loss reopens LastLevel itself.
	/// </summary>
	public void ContinueStage()
	{
        int lastLevel = Player.Instance.LastLevel;
        if (isWin)
        {
            lastLevel++;
        }
        LevelChooseController.LevelToOpen = lastLevel;
        LevelMgr.Instance.LoadLevelByLoading("mainScene");
	}
	/// <summary>
	/// Pushes the lost and revive panels to disapearPos without deactivating them, then shows the
	/// friend panel at the origin with the friend's name, score, rank and id.
	/// </summary>
	public void OnOverFriends(PlayerFriendScoreMsg pfm)
	{
        lostPanel.transform.localPosition = disapearPos;
        reLifePanel.transform.localPosition = disapearPos;
        overFriendPanel.gameObject.SetActive(true);
        overFriendPanel.SetUp(pfm.name, pfm.score, pfm.rank, pfm.player_id);
        overFriendPanel.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// Base gold from the wave index idx, scaled by the gold-power skill and buff. For example, idx
	/// 5 gives 1*20*5 - 0 = 100, and idx 13 gives 2*20*13 - 1*240 = 280. Normal levels replace the
	/// result with level*40 when the level is above MaxStageId and with 0 otherwise.
	/// </summary>
	int CalcGold()
	{
		int gold = 0;
		int idx = MonsterCreator.Instance.GetWaveIndex();
        gold = (int)((((idx / 12 + 1) * 20 * idx - idx / 12 * 20 * 12)) * (1 + Player.Instance.GetSkillAdd(Skill.GOLDPOWER)) * (1 + PlayerTool.GetBuffDelta( Skill.GOLDPOWER)));
        if (LevelMgr.Instance.IsNormalLevel())
        {
            if (LevelMgr.Instance.GetCurLevel() > Player.Instance.MaxStageId)
            {
                gold = LevelMgr.Instance.GetCurLevel() * 40;
            }
            else
            {
                gold = 0;
            }
        }
		return gold;
	}
	public void ShowDialog(string _text, Dialog.OKProcess oprocess, Dialog.CancelProcess cprocess)
	{
		dialog.Open(_text, oprocess, cprocess);

	}
	/// <summary>
	/// Scans the goods list for the diamond good with the smallest amount that is at least 20.
	/// </summary>
	public void BuyDiamand()
	{
		Goods gds = null;
		foreach (Goods goods in ResourcesMgr.Instance.GoodsList)
		{
			if (goods.ItemType == ItemType.Diamond && goods.Amount >= 20)
			{
				if (gds == null)
				{
					gds = goods;
				}

				else if (gds.Amount > goods.Amount)
				{
					gds = goods;
				}
			}
		}
	}

	/// <summary>
	/// The parameter is copied into the field for later use by ContinueStage. A loss sends
	/// chapterId -1, stageId 1 and star 1; a win sends the real values. Boss levels send 20 gold.
	/// </summary>
	public void EndGameSync(bool isWin)
	{
        this.isWin = isWin;
		int gold = 0;
		if ((LevelConfig.IsBossLevel()))
		{
			gold = 20;
		}
		int score = ScoreMgr.Instance.GetScore();
		int waveAmount = MonsterCreator.Instance.GetWaveIndex();
		int lastLevel = Player.Instance.Level;
		int lastExp = Player.Instance.Exp;
        int chapterId = -1;
        int stageId = 1;
        int star = 1;
		Dictionary<string, int> taskDic = ScoreMgr.Instance.GetTaskDic();
        reLifePanel.transform.localPosition = disapearPos;
        reLifePanel.gameObject.SetActive(false);
        // Called with false here; any exception from its handlers is swallowed so that the
        // end-game sync still runs.
        try
        {
            Messenger<bool>.Broadcast("UploadLevelLog", false);
        }
        catch { }
        if (isWin)
        {
            star = LevelConfig.Star;
            stageId = LevelMgr.Instance.GetCurLevel();
            chapterId = LevelMgr.Instance.CurChapter;
        }
		Dictionary<string, object> param = new Dictionary<string, object>();
        param["chapterId"] = chapterId;
		param["verifystr"] = Player.Instance.GameId;
		param["gold"] = gold;
		param["waveAmount"] = waveAmount;
		param ["stageId"] = stageId;
		param ["star"] = star;
		param ["score"] = score;
		param ["taskProcessDic"] = taskDic;
		param ["stageGold"] = LevelConfig.NowGold;
		// The response is kept in regc for CheckIfOverFriend, GetAddedExp and the two record
		// checks, which fall back to defaults while it is null.
		regc = (ResponseMsgProto.ResponseEndGameCmd)Player.Instance.GetPlayerDao().EndGame(Player.Instance, param);
        
        PlayerTool.UseAllSkillItem();

        lostPanel.gameObject.SetActive(true);
        lostPanel.transform.localPosition = Vector3.zero;
        // Gold shown on the lost panel is the server's gold when a response came back and the
        // local gold otherwise, plus LevelConfig.NowGold in both cases.
        int serverGold = gold;
        if (regc != null)
        {
            serverGold = regc.gold;
        }
		lostPanel.Init(lastExp, lastLevel, score, serverGold+LevelConfig.NowGold, 0.4f,isWin,1);
        AndroidUtil.EndGame(lastLevel);
	}
    /// <summary>
    /// Reports one use to the server only when the player still holds a local item entry with an
    /// amount above zero.
    /// </summary>
    public void CastSkillSync(Skill _skill)
    {
        int itemId = PlayerTool.GetPlayerItemBySkill(_skill).ItemId;
        PlayerItem pi = Player.Instance.GetPlayerItem(itemId);
        if (pi != null && pi.Amount > 0)
        {
            Player.Instance.GetPlayerDao().UseItem(Player.Instance, LevelMgr.Instance.GetCurLevel() ,itemId , 1);
        }
    }
    /// <summary>
    /// The mask goes up first, so pause and skill presses are blocked before the result is synced.
    /// </summary>
    public void OnGameWin()
    {
		OpenMask ();
		ShootPoint.Instance.OnButtonPressed();
        EndGameSync(true);
    }
    /// <summary>
    /// Shows the revive panel in its non-purchase state. OnPurchaseSuccess later calls SetUp(true)
    /// on it, and DisReLife clears it and restores normal time.
    /// </summary>
    public void OnGameLost()
    {
		OpenMask ();
		reLifePanel.gameObject.SetActive(true);
        reLifePanel.transform.localPosition = Vector3.zero;
        reLifePanel.SetUp(false);
		ShootPoint.Instance.OnButtonPressed();
    }
    public void DisReLife()
    {
        DisMask();
        reLifePanel.transform.localPosition = disapearPos;
        reLifePanel.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
    /// <summary>
    /// Levels that are not normal sync the result, which also shows the lost panel. Levels that are
    /// not endless show the lost panel in its lost state. A normal level therefore gets only the
    /// lost panel, with no sync.
    /// </summary>
    public void OnGameOver()
    {
        if (!LevelMgr.Instance.IsNormalLevel())
        {
            EndGameSync(false);
        }
		ShootPoint.Instance.OnButtonPressed();
        if (!LevelMgr.Instance.IsEndlessLevel())
        {
            lostPanel.gameObject.SetActive(true);
            lostPanel.transform.localPosition = Vector3.zero;
            lostPanel.OnLost(1);
        }
    }
    public void ShowLevelUpPanel(int numDimand, int numGold, int numHealth,float addScore)
    {
        levelUpPanel.gameObject.SetActive(true);
        levelUpPanel.transform.localPosition = Vector3.zero;
        levelUpPanel.SetUp(numDimand, numGold, numHealth,addScore);
    }
    /// <summary>
    /// After the panel is hidden, the flow moves on to the friend-score check, which ends on either
    /// the friend panel or the menu.
    /// </summary>
    public void DisLevelUpPanel()
    {
        levelUpPanel.transform.localPosition = Vector3.up * 2000;
        levelUpPanel.gameObject.SetActive(false);
        CheckIfOverFriend();
    }
    public void OnTutorialOver()
    {
        Time.timeScale = 1;
        tutorialPanel.gameObject.SetActive(true);
        tutorialPanel.transform.localPosition = Vector3.zero;
    }
    public void OnDetailButton()
    {
        lostPanel.transform.localPosition = disapearPos;
        lostPanel.gameObject.SetActive(false);
    }
    public void OnBackToLost()
    {
        lostPanel.gameObject.SetActive(true);
        lostPanel.transform.localPosition = Vector3.zero;
    }
    /// <summary>
    /// Next levels below 10 load directly; from 10 on, the player is sent back to the main scene.
    /// </summary>
    public void OnNextButton()
    {
        if (LevelMgr.Instance.GetNextLevel() < 10)
        {
            LevelMgr.Instance.LoadNextLevel();
        }
        else
        {
            LevelMgr.Instance.LoadLevelByLoading("MainScene");
        }
		ShootPoint.Instance.OnButtonPressed();
    }
    /// <summary>
    /// The colour buttons pass 3, 1 and 2 to SetNowKind, then send the button-press notification.
    /// </summary>
    public void OnBlue()
    {
        ShootPoint.Instance.SetNowKind(3);
		ShootPoint.Instance.OnButtonPressed();
    }
    public void OnYellow()
    {
        ShootPoint.Instance.SetNowKind(1);
		ShootPoint.Instance.OnButtonPressed();
    }
    public void OnGreen()
    {
        ShootPoint.Instance.SetNowKind(2);
		ShootPoint.Instance.OnButtonPressed();
    }
    /// <summary>
    /// The friend banner is slid out while the ball shower is shown, and OnDisBallShower slides it
    /// back in.
    /// </summary>
    public void OnBallShower(List<int> _list)
    {
        ShowFriend(false);
        ballShower.gameObject.SetActive(true);
        ballShower.SetUp(_list);
    }
    public void OnDisBallShower()
    {
        ShowFriend(true);
        ballShower.gameObject.SetActive(false);
    }
    public void AddBallShowerIndex()
    {
        ballShower.AddIndex();
    }
    /// <summary>
    /// Quitting during a level is logged as a failure of the current level, in the same way as the
    /// menu route.
    /// </summary>
    void OnApplicationQuit()
    {
        DataEyeController.Instance.LevelFailed(LevelMgr.Instance.GetCurLevel().ToString());
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add(LevelMgr.Instance.GetCurLevel().ToString(), DataEyeEvent.LevelFailTimes);
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelFailTimes, dic);//关卡失败事件dataeye统计
        if (LevelMgr.Instance.GetCurLevel() <= 10)   // Umeng GA 统计玩家关卡失败
        {
            Umeng.GA.FailLevel(LevelMgr.Instance.GetCurLevel().ToString());
        }    
    }
}
