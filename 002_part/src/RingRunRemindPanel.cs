/*
 * Shows the banner at the end of each ring-run round and gives that round an A, B or C grade.
 * "RingRoundComboed" keeps the best combo so far, and "RingRoundOver" opens the banner and freezes
 * monsters. ClosePanel broadcasts the round as "RingRoundOverDelay", resets the best combo and
 * hides the banner 0.3 s later, which also unfreezes monsters. "BallOver" is sent once round 5 is
 * done.
 */
using UnityEngine;

public class RingRunRemindPanel : MonoBehaviour
{
	private UISprite numTitleSpr;

	public UISprite[] pingJiaSprs;

	private TweenPosition bankTween;

	private RingRunPathChanger ringRunPathChanger;

	private GameObject bankObj;

	private GameObject maskObj;

	/// <summary>
	/// The highest combo reported since the last ClosePanel; RingRoundComboed only ever raises it.
	/// </summary>
	private int maxCombo;

	private int numRound = 1;

	private void Start()
	{
		Messenger<int, int>.AddListener("RingRoundOver", new Callback<int, int>(this.ShowRound));
		Messenger<int>.AddListener("RingRoundComboed", new Callback<int>(this.RingRoundComboed));
		this.numTitleSpr = base.transform.Find("bank").Find("roundNum").GetComponent<UISprite>();
		this.bankTween = base.transform.Find("bank").GetComponent<TweenPosition>();
		this.bankObj = base.transform.Find("bank").gameObject;
		this.maskObj = base.transform.Find("ShieldButton").gameObject;
		this.bankObj.SetActive(false);
		this.maskObj.SetActive(false);
		this.numRound = 1;
		this.maxCombo = 0;
	}

	private void OnDestroy()
	{
		Messenger<int, int>.RemoveListener("RingRoundOver", new Callback<int, int>(this.ShowRound));
		Messenger<int>.RemoveListener("RingRoundComboed", new Callback<int>(this.RingRoundComboed));
	}

	private void RingRoundComboed(int _combo)
	{
		if (_combo > this.maxCombo)
		{
			this.maxCombo = _combo;
		}
	}

	public void ShowRound(int _numRound, int _numLeftBall)
	{
		// Reports for rounds below RingRunPathChanger.Round are ignored. A round above 5 ends the
		// run at once and shows no banner.
		if (_numRound < RingRunPathChanger.Round)
		{
			return;
		}
		if (_numRound > 5)
		{
			Messenger.Broadcast("BallOver");
			return;
		}
		MonsterListMgr.Instance.OnFrozenByTutorial();
		this.numRound = _numRound;
		this.bankObj.SetActive(true);
		this.maskObj.SetActive(true);
		this.bankTween.Play();
		this.numTitleSpr.spriteName = "round" + _numRound;
		// Every rating slot up to the current round is shown, so earlier grades stay visible. For
		// round 3, slots 0 to 2 are shown and slot 2 gets the grade. pingJiaSprs needs at least
		// five entries.
		for (int i = 0; i < 5; i++)
		{
			if (i + 1 > _numRound)
			{
				this.pingJiaSprs[i].gameObject.SetActive(false);
			}
			else
			{
				this.pingJiaSprs[i].gameObject.SetActive(true);
			}
		}
		// An A needs the ConditionA combo and no balls left. A B needs only the ConditionB combo.
		// Anything else is a C.
		if (this.maxCombo >= MonsterCreator.Instance.ConditionA && _numLeftBall < 1)
		{
			this.pingJiaSprs[_numRound - 1].spriteName = "A";
		}
		else if (this.maxCombo >= MonsterCreator.Instance.ConditionB)
		{
			this.pingJiaSprs[_numRound - 1].spriteName = "B";
		}
		else
		{
			this.pingJiaSprs[_numRound - 1].spriteName = "C";
		}
	}

	public void ClosePanel()
	{
		// Exceptions from the broadcast are swallowed, so the panel still closes.
		try
		{
			Messenger<int>.Broadcast("RingRoundOverDelay", this.numRound);
		}
		catch
		{
		}
		this.maxCombo = 0;
		this.bankTween.PlayReverse();
		base.Invoke("Close", 0.3f);
		// Round 5 ends the run here, because ShowRound sends BallOver only for rounds above 5.
		if (this.numRound >= 5)
		{
			Messenger.Broadcast("BallOver");
		}
	}

	private void Close()
	{
		this.bankObj.SetActive(false);
		this.maskObj.SetActive(false);
		MonsterListMgr.Instance.DisFrozen();
	}
}
