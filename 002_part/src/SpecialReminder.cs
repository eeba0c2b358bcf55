/*
 * Plays the intro banner shown before a stage. "MissionSetUp" builds the banner from the stage
 * type and the mission sprite names, and "SpecialReminder" shows a simpler text banner; both slide
 * the girl, bank and text in with iTween and schedule Done. Done runs on its timer, on a
 * "SpecialReminderDone" broadcast, or on a tap more than 2 s after startTime. It fades the bank
 * and flies the mission sprites toward the in-game mission slots. 0.6 s later ShowGameMission
 * hides everything, passes the mission count to InGameUI and shows the skill reminder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialReminder : MonoBehaviour
{
	public GameObject girl;

	public GameObject bank;

	public GameObject text;

	public GameObject timeText;

	public GameObject bossBank;

	public UISprite[] mSprs;

	public UISprite textSpr;

	public PrepareSkillReminder psReminder;

	public static bool IsShowing;

	/// <summary>
	/// World positions captured in Start. Done and ShowGameMission restore them, so each show
	/// begins from the same place.
	/// </summary>
	private Vector3 oriGirl;

	private Vector3 oriBank;

	private Vector3 oriText;

	/// <summary>
	/// The number of mission sprite names from the last MissionSetUp; SetUp leaves it unchanged.
	/// </summary>
	private int count;

	private UISprite bankSpr;

	private float startTime;

	private void Start()
	{
		this.oriGirl = this.girl.transform.position;
		this.oriBank = this.bank.transform.position;
		this.oriText = this.text.transform.position;
		this.bankSpr = this.bank.GetComponent<UISprite>();
		SpecialReminder.IsShowing = false;
		this.girl.transform.position = this.oriGirl;
		this.bank.transform.position = this.oriBank;
		this.text.transform.position = this.oriText;
		this.girl.SetActive(false);
		this.bank.SetActive(false);
		this.text.SetActive(false);
		this.timeText.SetActive(false);
		this.bossBank.SetActive(false);
		Messenger<string>.AddListener("SpecialReminder", new Callback<string>(this.SetUp));
		Messenger<List<string>, string>.AddListener("MissionSetUp", new Callback<List<string>, string>(this.MissionSetUp));
		Messenger.AddListener("SpecialReminderDone", new Callback(this.Done));
	}

	private void OnDestroy()
	{
		Messenger<string>.RemoveListener("SpecialReminder", new Callback<string>(this.SetUp));
		Messenger.RemoveListener("SpecialReminderDone", new Callback(this.Done));
		Messenger<List<string>, string>.RemoveListener("MissionSetUp", new Callback<List<string>, string>(this.MissionSetUp));
	}

	public void OnFingerUp(FingerEvent e)
	{
		// Only MissionSetUp sets startTime, so after SetUp the 2-second gate counts from the last
		// MissionSetUp.
		if (SpecialReminder.IsShowing && Time.time - this.startTime > 2f)
		{
			this.Done();
		}
	}

	private void MissionSetUp(List<string> sprs, string p)
	{
		// "d" keeps the label's current text, and a missing UILabel is ignored.
		if (p != "d")
		{
			try
			{
				this.text.GetComponent<UILabel>().text = p;
			}
			catch
			{
			}
		}
		this.startTime = Time.time;
		int stageType = ResourcesMgr.Instance.GetStageType(LevelMgr.Instance.GetCurLevel());
		Vector3 missionOffset = Vector3.zero;
		// Stage type 1 moves the mission content 50 units to the left.
		if (stageType == 1)
		{
			missionOffset = Vector3.left * 50f;
		}
		// Only the first two names are used. One name flies mSprs[0] to local (-30, 0). Two or
		// more fly mSprs[1] and mSprs[2] to (-30, 30) and (-30, -30), which become (-80, 30) and
		// (-80, -30) for stage type 1.
		if (sprs.Count < 1)
		{
			this.count = 0;
		}
		else if (sprs.Count == 1)
		{
			this.mSprs[0].gameObject.SetActive(true);
			this.mSprs[1].gameObject.SetActive(false);
			this.mSprs[2].gameObject.SetActive(false);
			this.mSprs[0].spriteName = sprs[0];
			iTween.MoveTo(this.mSprs[0].gameObject, iTween.Hash(new object[]
			{
				"position",
				missionOffset + Vector3.left * 30f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"time",
				0.45f
			}));
		}
		else
		{
			this.mSprs[0].gameObject.SetActive(false);
			this.mSprs[1].gameObject.SetActive(true);
			this.mSprs[2].gameObject.SetActive(true);
			this.mSprs[1].spriteName = sprs[0];
			this.mSprs[2].spriteName = sprs[1];
			iTween.MoveTo(this.mSprs[1].gameObject, iTween.Hash(new object[]
			{
				"position",
				Vector3.up * 30f + missionOffset + Vector3.left * 30f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"time",
				0.45f
			}));
			iTween.MoveTo(this.mSprs[2].gameObject, iTween.Hash(new object[]
			{
				"position",
				Vector3.up * -30f + missionOffset + Vector3.left * 30f,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"time",
				0.45f
			}));
		}
		// count equals sprs.Count in every branch. It decides which sprites Done moves and what
		// SetMissionNum receives.
		this.count = sprs.Count;
		// IsShowing turns true only after 0.6 s, so taps during the slide-in are ignored.
		base.Invoke("Showing", 0.6f);
		this.girl.SetActive(true);
		this.bank.SetActive(true);
		this.text.SetActive(true);
		this.textSpr.gameObject.SetActive(false);
		UISprite girlSpr = this.girl.GetComponent<UISprite>();
		Vector3 girlOffset = Vector3.zero;
		// Type 1 hides the girl and type 2 shows a clock with the time text. Types 3 and 4 hide
		// the mission sprites and show a title sprite, and type 4 adds the boss bank. Types 2 to 4
		// lower the girl by 40. Any other type shows the ring-run title and clears the label.
		if (stageType == 1)
		{
			this.girl.SetActive(false);
		}
		else if (stageType == 2)
		{
			girlSpr.spriteName = "Clock";
			girlSpr.SetDimensions(243, 203);
			this.timeText.SetActive(true);
			girlOffset = Vector3.down * 40f;
		}
		else if (stageType == 3)
		{
			girlSpr.spriteName = "Gold";
			girlSpr.SetDimensions(232, 212);
			this.mSprs[0].gameObject.SetActive(false);
			this.mSprs[1].gameObject.SetActive(false);
			this.mSprs[2].gameObject.SetActive(false);
			this.textSpr.gameObject.SetActive(true);
			this.textSpr.spriteName = "GetGold";
			this.textSpr.SetDimensions(330, 68);
			girlOffset = Vector3.down * 40f;
		}
		else if (stageType == 4)
		{
			girlSpr.spriteName = "boss";
			girlSpr.SetDimensions(-231, 222);
			this.mSprs[0].gameObject.SetActive(false);
			this.mSprs[1].gameObject.SetActive(false);
			this.mSprs[2].gameObject.SetActive(false);
			this.textSpr.gameObject.SetActive(true);
			this.bossBank.SetActive(true);
			this.textSpr.spriteName = "BossCome";
			this.textSpr.SetDimensions(313, 77);
			girlOffset = Vector3.down * 40f;
		}
		else
		{
			this.mSprs[0].gameObject.SetActive(false);
			this.mSprs[1].gameObject.SetActive(false);
			this.mSprs[2].gameObject.SetActive(false);
			this.textSpr.gameObject.SetActive(true);
			this.text.GetComponent<UILabel>().text = string.Empty;
			this.textSpr.spriteName = "RingRun";
			this.textSpr.SetDimensions(346, 110);
		}
		// The girl moves to local (-80, 80), or to (-80, 40) for types 2 to 4.
		if (this.girl.activeSelf)
		{
			iTween.MoveTo(this.girl, iTween.Hash(new object[]
			{
				"position",
				Vector3.zero + new Vector3(-80f, 80f, 0f) + girlOffset,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"time",
				0.3f
			}));
		}
		iTween.MoveTo(this.bank, iTween.Hash(new object[]
		{
			"position",
			Vector3.zero,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear,
			"time",
			0.1f
		}));
		if (this.text.activeSelf)
		{
			iTween.MoveTo(this.text, iTween.Hash(new object[]
			{
				"position",
				Vector3.zero + missionOffset,
				"islocal",
				true,
				"easetype",
				iTween.EaseType.linear,
				"time",
				0.45f
			}));
		}
		// A fallback timer, which Done cancels if it runs earlier.
		base.Invoke("Done", 4f);
	}

	private void Showing()
	{
		SpecialReminder.IsShowing = true;
	}

	private void SetUp(string p)
	{
		if (p != "d")
		{
			try
			{
				this.text.GetComponent<UILabel>().text = "    " + p;
			}
			catch
			{
			}
		}
		// Unlike MissionSetUp, this banner counts as showing at once.
		SpecialReminder.IsShowing = true;
		this.girl.SetActive(true);
		this.bank.SetActive(true);
		this.text.SetActive(true);
		iTween.MoveTo(this.girl, iTween.Hash(new object[]
		{
			"position",
			Vector3.zero,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear,
			"time",
			0.3f
		}));
		iTween.MoveTo(this.bank, iTween.Hash(new object[]
		{
			"position",
			Vector3.zero,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.linear,
			"time",
			0.1f
		}));
		iTween.MoveTo(this.text, iTween.Hash(new object[]
		{
			"position",
			Vector3.right * 20f,
			"islocal",
			true,
			"easetype",
			iTween.EaseType.easeInOutBounce,
			"time",
			0.5f,
			"delay",
			0.2f
		}));
		// A shorter fallback than the 4 s that MissionSetUp uses.
		base.Invoke("Done", 3f);
	}

	private void Done()
	{
		// Cancels any pending timed Done, so it does not run a second time for the same show.
		base.CancelInvoke("Done");
		SpecialReminder.IsShowing = false;
		this.girl.transform.position = this.oriGirl;
		this.text.transform.position = this.oriText;
		this.girl.SetActive(false);
		this.text.SetActive(false);
		// iTween passes each interpolated value to OnColorUpdate, fading the bank from alpha 1 to
		// 0 over 0.4 s. The bank stays active until ShowGameMission.
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			0.4f,
			"onupdate",
			"OnColorUpdate"
		}));
		try
		{
			// The targets are the world positions of the first one or two InGameUI mission
			// showers. If anything in this block throws, ShowGameMission is never scheduled.
			if (this.count != 0)
			{
				if (this.count == 1)
				{
					iTween.MoveTo(this.mSprs[0].gameObject, iTween.Hash(new object[]
					{
						"position",
						InGameUI.Instance.missionShowers[0].SprPos(),
						"easetype",
						iTween.EaseType.linear,
						"time",
						0.6f
					}));
				}
				else
				{
					iTween.MoveTo(this.mSprs[1].gameObject, iTween.Hash(new object[]
					{
						"position",
						InGameUI.Instance.missionShowers[0].SprPos(),
						"easetype",
						iTween.EaseType.linear,
						"time",
						0.6f
					}));
					iTween.MoveTo(this.mSprs[2].gameObject, iTween.Hash(new object[]
					{
						"position",
						InGameUI.Instance.missionShowers[1].SprPos(),
						"easetype",
						iTween.EaseType.linear,
						"time",
						0.6f
					}));
				}
			}
			Debugger.Log("time:" + Time.time);
			base.Invoke("ShowGameMission", 0.6f);
		}
		catch
		{
		}
	}

	private void OnColorUpdate(float _a)
	{
		this.bankSpr.alpha = _a;
	}

	private void ShowGameMission()
	{
		// Alpha and position are restored before the bank is hidden, so it is ready for the next
		// show.
		this.bankSpr.alpha = 1f;
		this.bank.transform.position = this.oriBank;
		this.bank.SetActive(false);
		this.mSprs[0].gameObject.SetActive(false);
		this.mSprs[1].gameObject.SetActive(false);
		this.mSprs[2].gameObject.SetActive(false);
		InGameUI.Instance.SetMissionNum(this.count);
		this.psReminder.ShowSpr();
	}
}
