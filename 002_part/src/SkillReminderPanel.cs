/*
 * Shows a popup that introduces a newly unlocked skill. It fades in a title, a text and a
 * background, freezes monsters and points at the skill button until the player lifts a finger.
 * Closing unfreezes monsters and fades the popup out. After 0.2 s it hides the popup and
 * broadcasts "TutorialStart". The finger detectors on this object are on only while the popup is
 * open, and that is what lets OnFingerUp close it.
 */
using UnityEngine;

public class SkillReminderPanel : MonoBehaviour
{
	private TweenAlpha roundA;

	private TweenAlpha bgA;

	private TweenAlpha titleA;

	private TweenAlpha labelA;

	private GameObject bgObj;

	private Transform posTrans;

	private UILabel skillLabel;

	private UISprite titleSpr;

	private void Start()
	{
		this.bgObj = base.transform.Find("bg").gameObject;
		this.posTrans = this.bgObj.transform.Find("Pos");
		this.bgObj.SetActive(false);
		this.skillLabel = this.bgObj.transform.Find("Label").GetComponent<UILabel>();
		this.titleSpr = this.bgObj.transform.Find("Title").GetComponent<UISprite>();
	}

	protected void TakeShootPoint(bool isTake)
	{
		// Both detector components must be on this GameObject.
		base.gameObject.GetComponent<FingerUpDetector>().enabled = isTake;
		base.gameObject.GetComponent<FingerDownDetector>().enabled = isTake;
	}

	public void ShowSkillReminderPanel()
	{
		this.bgObj.SetActive(true);
		this.TakeShootPoint(true);
		MonsterListMgr.Instance.OnFrozenByTutorial();
		InGameUI.Instance.ShowSkillButtonReminder(this.posTrans.position);
		// The title sprite name ends in the numeric skill id, so id 3 gives "skillReminder-3".
		this.titleSpr.spriteName = "skillReminder-" + LevelConfig.UnlockSkillId;
		int unlockSkillId = LevelConfig.UnlockSkillId;
		// Picks the description by skill id. For SKILLFULL, or any id not listed, the label keeps
		// its previous text. Only BOMB also resizes the title, to 98x44.
		if (unlockSkillId != (int)Skill.RANDOMSKILL)
		{
			if (unlockSkillId != (int)Skill.SKILLFULL)
			{
				if (unlockSkillId != (int)Skill.BOMBCHANGE)
				{
					switch (unlockSkillId)
					{
					case (int)Skill.FROZEN:
						this.skillLabel.text = "暂停计时，并让小球静止";
						break;
					case (int)Skill.BOMB:
						this.skillLabel.text = "发生爆炸，消除全屏小球";
						this.titleSpr.SetDimensions(98, 44);
						break;
					}
				}
				else
				{
					this.skillLabel.text = "随机将几个小球变为爆炸球";
				}
			}
		}
		else
		{
			this.skillLabel.text = "随机生成几个免费技能";
		}
		this.AlphaOn();
	}

	private void ClosePanel()
	{
		// Ignores a finger-up that arrives while the popup is not open.
		if (!this.bgObj.activeSelf)
		{
			return;
		}
		MonsterListMgr.Instance.DisFrozen();
		this.TakeShootPoint(false);
		InGameUI.Instance.MoveSkillButtonReminder();
		this.AlphaOff();
		base.Invoke("Close", 0.2f);
	}

	private void OnFingerUp(FingerEvent e)
	{
		this.ClosePanel();
	}

	private void Close()
	{
		// Exceptions from the broadcast are swallowed, so the popup is still hidden.
		try
		{
			Messenger.Broadcast("TutorialStart");
		}
		catch
		{
		}
		this.bgObj.SetActive(false);
	}

	private void AlphaOn()
	{
		// The tweens are looked up on every call, so the Label, Round and Title children under bg
		// must each have a TweenAlpha.
		TweenAlpha bgAlpha = this.bgObj.GetComponent<TweenAlpha>();
		TweenAlpha labelAlpha = this.bgObj.transform.Find("Label").GetComponent<TweenAlpha>();
		TweenAlpha roundAlpha = this.bgObj.transform.Find("Round").GetComponent<TweenAlpha>();
		TweenAlpha titleAlpha = this.bgObj.transform.Find("Title").GetComponent<TweenAlpha>();
		bgAlpha.Play();
		labelAlpha.Play();
		roundAlpha.Play();
		titleAlpha.Play();
	}

	private void AlphaOff()
	{
		TweenAlpha bgAlpha = this.bgObj.GetComponent<TweenAlpha>();
		TweenAlpha labelAlpha = this.bgObj.transform.Find("Label").GetComponent<TweenAlpha>();
		TweenAlpha roundAlpha = this.bgObj.transform.Find("Round").GetComponent<TweenAlpha>();
		TweenAlpha titleAlpha = this.bgObj.transform.Find("Title").GetComponent<TweenAlpha>();
		bgAlpha.PlayReverse();
		labelAlpha.PlayReverse();
		roundAlpha.PlayReverse();
		titleAlpha.PlayReverse();
	}

	private void Update()
	{
	}
}
