/*
 * Drives the end-of-level results screen. Init clears reward totals, fills the win or loss layout,
 * counts the score up, and uses Invoke to schedule the gold, life, particle and record effects.
 * When the score finishes, ScoreComplete and ProgComplete call each other to fill the experience
 * bar once per level gained, while AddReward sums each completed level's rewards. ShowLevelUpPanel
 * later hands the totals to InGameUI. OnLost swaps to the loss panel, which LostShower fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class LostPanel : MonoBehaviour {
    public UILabel nowScoreLabel;
    public UILabel nowScoreLabel2;
    public UILabel maxScoreLabel;
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UISlider levelProg;
	public StarShower starUI;
	public UILabel addExpLabel;
	public UILabel goldAdd;
	public UILabel scoreAdd;
	public UILabel lostLabel;
    public UILabel liveLabel;
    public ParticleSystem overPar;
    public GameObject winPanel;
    public GameObject lostPanel;

	public UISprite histroyHighestSprite;
	public UISprite weekHighestSprite;
	public Animation histroyAnim;
	public Animation weekAnim;

    public LostShower myLostShower;
	public GameObject giftPanel;
    private bool isGrowing;
    private float lastPercent;
    /// <summary>
    /// Levels still to animate. Init sets it to the levels gained, ScoreComplete decrements it on
    /// each pass, and the chain stops once ProgComplete sees -1.
    /// </summary>
    private int addLevel;
    private int numHealth;
    private int numGold;
    private int numDimand;
    /// <summary>
    /// AddReward overwrites this rather than summing it, so it holds the score addition of the last
    /// level rewarded.
    /// </summary>
    private float addScore;
    private bool isLevelUped;
    private int _gold;
    /// <summary>
    /// Target of the next progress tween: 1 while more levels remain to fill, otherwise the current
    /// level's experience fraction.
    /// </summary>
    private float distProgValue = -1f;
    /// <summary>
    /// Delay before overPar plays. Init does not reset it, so a star count outside 1 to 3 keeps the
    /// previous value.
    /// </summary>
    private float overParTime = 0;
	// Use this for initialization
	void Start ()
	{
		SoundMgr.Instance.LoadSound("结算数字滚动");
		SoundMgr.Instance.LoadSound("破纪录");
		SoundMgr.Instance.LoadSound("加油");
		SoundMgr.Instance.LoadSound("超赞");
	}

    private int CalcExp()
    {
        return InGameUI.Instance.GetAddedExp();
    }
    /// <summary>
    /// lastExp and lastLevel are compared with Player.Instance's current level and experience, and
    /// the difference drives the bar animation. prog and numStar are not read here.
    /// </summary>
    public void Init(int lastExp, int lastLevel, int score, int gold, float prog, bool isWin = false, int numStar = 1)
    {
		InGameUI.Instance.skillShower.SetLightShow(false);
		InGameUI.Instance.ShowPaySkillHand(false);
		InGameUI.Instance.skillShower.hand.SetActive(false);

		SoundMgr.Instance.LoadMusic("胜利音乐");
		SoundMgr.Instance.PlaySound("胜利音乐", false);
		SoundMgr.Instance.SetVol("胜利音乐", 0.4f);

        numHealth = 0;
        numGold = 0;
        numDimand = 0;
        addScore = 0;
        isLevelUped = false;
        winPanel.SetActive(true);
        lostPanel.SetActive(false);
        _gold = gold;
		if (isWin)
		{
            starUI.gameObject.SetActive(true);
			nowScoreLabel2.gameObject.SetActive(true);
			nowScoreLabel.gameObject.SetActive(true);
            nowScoreLabel.text = string.Empty;
			maxScoreLabel.gameObject.SetActive(true);
			maxScoreLabel.text = "第 " + LevelMgr.Instance.GetCurLevel() + " 关";
			if(LevelMgr.Instance.GetCurLevel() > 10000)
			{
				maxScoreLabel.text = "BOSS关";
			}
			starUI.SetUp(LevelConfig.Star);
			goldLabel.text = "0";
			// More stars delay the gold count-up and the particle burst further; only three stars
			// schedule AddLive.
			switch (LevelConfig.Star)
			{
				case 1:
					Invoke("AddGold", 1.3f);
					overParTime = 1.5f;
					break;
				case 2:
					Invoke("AddGold", 1.8f);
					overParTime = 2f;
					break;
				case 3:
					Invoke("AddGold", 2.5f);
					Invoke("AddLive", 2.8f);
					overParTime = 3.5f;
					break;
				default:
					break;
			}
            levelLabel.text = "LV." + lastLevel;
            addExpLabel.text = "+" + CalcExp();
            float buffMoneyDelta = PlayerTool.GetBuffDelta(Skill.GOLDPOWER);
            goldAdd.text = "" + (int)(buffMoneyDelta * 100) + "%";
            // Multiplies the level, skill and buff score factors and subtracts 1 to get the
            // combined bonus. Factors 0.1, 0.2 and 0 give 1.1 × 1.2 × 1 − 1 = 0.32, shown as 32%.
            float scorePowerDelta = (1.0f + PlayerTool.GetLevelScoreAdd(Player.Instance.Level)) *
                (Player.Instance.GetSkillAdd(Skill.SCOREPOWER) + 1) * (1.0f + PlayerTool.GetBuffDelta(Skill.SCOREPOWER)) - 1.0f;
            scoreAdd.text = "" + (int)(scorePowerDelta * 100) + "%";
            if(lostLabel != null)
            {
				lostLabel.text = "继续闯关";
            }
			giftPanel.SetActive(false);
		}
		else
		{
			giftPanel.SetActive(false);
			starUI.gameObject.SetActive(false);
			nowScoreLabel2.gameObject.SetActive(false);
			nowScoreLabel.gameObject.SetActive(true);
			maxScoreLabel.gameObject.SetActive(true);
			maxScoreLabel.text = "历史最高分:" + Player.Instance.MaxScore;
            goldLabel.text = gold.ToString();
            levelLabel.text = "LV." + lastLevel;
            addExpLabel.text = "+" + CalcExp();
            float buffMoneyDelta = PlayerTool.GetBuffDelta(Skill.GOLDPOWER);
            goldAdd.text = "" + (int)(buffMoneyDelta * 100) + "%";
            float scorePowerDelta = (1.0f + PlayerTool.GetLevelScoreAdd(Player.Instance.Level)) *
                (Player.Instance.GetSkillAdd(Skill.SCOREPOWER) + 1) * (1.0f + PlayerTool.GetBuffDelta(Skill.SCOREPOWER)) - 1.0f;
            scoreAdd.text = "" + (int)(scorePowerDelta * 100) + "%";
		}
        Level lastLevelConfig = ResourcesMgr.Instance.GetLevel(lastLevel);
        addLevel = Player.Instance.Level - lastLevel;
        // Starting fill of the bar: 50 of 200 experience gives 0.25.
        lastPercent = (float)lastExp / ResourcesMgr.Instance.GetLevelExp(lastLevel);
        levelProg.value = lastPercent;
        // Counts the score label up from 0 over one second of unscaled time; ScoreComplete then
        // starts the experience bar.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0, "to", (float)score, "time", 1f,
            "onupdate", "OnScoreUpdate", "oncomplete", "ScoreComplete", "ignoretimescale", true));
        // With no level gained, the bar stops at the current fraction; otherwise the first pass
        // fills it to 1.
        distProgValue = addLevel <= 0 ?
            (float)Player.Instance.Exp / ResourcesMgr.Instance.GetLevelExp(Player.Instance.Level) : 1f;
        SoundMgr.Instance.PlaySound("结算数字滚动", false);
        // Restores normal time, which ReLifePanel.OnBack sets to 0. The tweens ignore time scale,
        // but Invoke does not.
        Time.timeScale = 1f;
        Invoke("overParPlay", overParTime);
        try
        {
            gameObject.GetComponent<UIPanel>().Refresh();
        }
        catch
        {
            Debugger.Log(">>>panel refresh failed");
        }
        Invoke("HighestScore", 0.5f);
        Dictionary<string, string> levelScoreDict = new Dictionary<string, string>();
        levelScoreDict.Add(LevelMgr.Instance.GetCurLevel().ToString(), score.ToString());
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelGetScore, levelScoreDict);
    }
    private void overParPlay()
    {
        overPar.Play();
    }

    private void AddGold()
    {
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0, "to", (float)_gold, "time", 1f,
            "onupdate", "OnGoldUpdate", "ignoretimescale", true));
    }
    private void AddLive()
    {
        liveLabel.text = "5";
    }
    public void ShowLevelUpPanel()
    {
		// Only ScoreComplete sets isLevelUped, so this shows rewards only after the bar chain has
		// passed a gained level; otherwise it goes straight to the friend comparison.
		if(isLevelUped)
        InGameUI.Instance.ShowLevelUpPanel(numDimand, numGold, numHealth, addScore);
        else
        	InGameUI.Instance.CheckIfOverFriend();
    }

    /// <summary>
    /// Swaps the win layout for the loss layout and lets LostShower fill in the mission results;
    /// the gift panel stays hidden.
    /// </summary>
    public void OnLost(int level = 1)
    {
        if(lostLabel != null)
        {
			lostLabel.text = "再试一次";
        }
        winPanel.SetActive(false);
        lostPanel.SetActive(true);
        myLostShower.SetUp();
        
		giftPanel.SetActive(false);
    }

    public void ShareScore()
    {
        Debugger.Log(">>>fdsaf");
        overPar.gameObject.SetActive(false);
        StartCoroutine(LoadImgs.GetCapture());
    }

    private void HighestScore()
    {
		// Only the first matching case plays. A history record outranks a weekly record, and the
		// mode-specific sounds play only when no record was set.
		if(InGameUI.Instance.CheckIsHistoryHighest())
		{
			histroyHighestSprite.gameObject.SetActive(true);
			histroyAnim.Play();
			SoundMgr.Instance.PlaySound("破纪录", false);
			SoundMgr.Instance.PlaySound("超赞", false);
		}
		else if(InGameUI.Instance.CheckIsWeekHighest())
		{
			weekHighestSprite.gameObject.SetActive(true);
			weekAnim.Play();
			SoundMgr.Instance.PlaySound("破纪录", false);
			SoundMgr.Instance.PlaySound("超赞", false);
		}
		else if(LevelMgr.Instance.IsEndlessLevel())
		{
			SoundMgr.Instance.PlaySound("加油", false);
		}
		else if(LevelMgr.Instance.IsNormalLevel())
		{
			SoundMgr.Instance.PlaySound("超赞", false);
		}
    }
    /// <summary>
    /// One pass of the bar loop. With lastLevel 3 and Player level 5, addLevel is 2: the first two
    /// passes reward levels 3 and 4 and fill the bar to 1. A third pass fills from 0 to the level-5
    /// fraction and leaves addLevel at -1, where ProgComplete stops. Returns early, with no bar
    /// movement, when no experience was gained.
    /// </summary>
    private void ScoreComplete()
    {
        if (InGameUI.Instance.GetAddedExp() < 1)
        {
            return;
        }           
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", lastPercent, "to", distProgValue, "time", 0.3f,
            "onupdate", "OnProgUpdate", "oncomplete", "ProgComplete", "ignoretimescale", true));
        if (addLevel > 0)
        {
            // Player level minus the remaining levels is the level just completed, whose reward is
            // added.
            AddReward(Player.Instance.Level - addLevel);
            isLevelUped = true;
        }
        addLevel--;
        lastPercent = 0;
    }
    private void OnScoreUpdate(float score)
    {
        nowScoreLabel.text = ((int)score).ToString();
		nowScoreLabel2.text = "得分:" + ((int)score).ToString();
    }
    private void OnGoldUpdate(float gold)
    {
        goldLabel.text = ((int)gold).ToString();
    }
    private void ProgComplete()
    {
        if (addLevel > -1)
        {
            levelLabel.text = "LV." + (Player.Instance.Level - addLevel);
            // Uses the level now shown, Player level minus addLevel, as the experience divisor.
            distProgValue = addLevel <= 0 ? 
                (float)Player.Instance.Exp / ResourcesMgr.Instance.GetLevelExp(Player.Instance.Level - addLevel) : 1f;
            ScoreComplete();
        }
        
    }
    private void AddReward(int level)
    {
        Level _level = ResourcesMgr.Instance.GetLevel(level);
        // Reward keys 2, 1 and 3 feed the diamond, gold and health totals; a missing key adds
        // nothing.
        if (_level.Reward.ContainsKey(2))
        {
            numDimand += _level.Reward[2];
        }
        if (_level.Reward.ContainsKey(1))
        {
            numGold += _level.Reward[1];
        }
        if (_level.Reward.ContainsKey(3))
        {
            numHealth += _level.Reward[3];
        }
        addScore = _level.ScoreAddition * 100;
    }
    private void OnProgUpdate(float prog)
    {
        levelProg.value = prog;
    }
}
