/*
 * Drives the skill charge indicator. SetShow fills the progress sprite, and once it is full it
 * lights the skill and, on levels 4 to 8, shows a tutorial hand; any value below full clears these
 * again. A "StarFull" broadcast does the same as a full charge. OnTutorialUse ends the hand
 * tutorial and unfreezes monsters.
 */
using UnityEngine;

public class SkillShower : MonoBehaviour
{
	public UISprite[] stars;

	public UISprite progSpr;

	public TweenAlpha progAlpha;

	public GameObject lightObj;

	public UISprite skillSpr;

	public GameObject hand;

	/// <summary>
	/// A shared flag that TalkingPanel checks so its panel stays open during the skill tutorial;
	/// Start and OnTutorialUse reset it.
	/// </summary>
	public static bool isSkillTutorial;

	private void Start()
	{
		SkillShower.isSkillTutorial = false;
		this.lightObj.SetActive(false);
		this.hand.SetActive(false);
		this.ShowStars(0);
		Messenger.AddListener("StarFull", new Callback(this.OnStarFull));
	}

	private void OnDestroy()
	{
		try
		{
			Messenger.RemoveListener("StarFull", new Callback(this.OnStarFull));
		}
		catch
		{
		}
	}

	private void OnStarFull()
	{
		if (LevelMgr.Instance.GetCurLevel() >= 4 && LevelMgr.Instance.GetCurLevel() <= 8)
		{
			this.hand.SetActive(true);
		}
		this.lightObj.SetActive(true);
	}

	private void EndPlay()
	{
		if (LevelMgr.Instance.GetCurLevel() >= 4 && LevelMgr.Instance.GetCurLevel() <= 8)
		{
			this.hand.SetActive(false);
		}
		this.progAlpha.value = 0f;
		this.progAlpha.enabled = false;
		this.lightObj.SetActive(false);
	}

	public void SetSkill(Skill _skill)
	{
		// Sprite names follow the enum names, except REPLACEBALL, which reuses the COLORCHANGE
		// sprite.
		this.skillSpr.spriteName = _skill.ToString();
		if (_skill == Skill.REPLACEBALL)
		{
			this.skillSpr.spriteName = "COLORCHANGE";
		}
	}

	public void OnTutorialUse()
	{
		if (this.hand.activeSelf)
		{
			MonsterListMgr.Instance.DisFrozen();
			this.hand.SetActive(false);
			SkillShower.isSkillTutorial = false;
		}
	}

	private void ShowStars(int n)
	{
		// stars needs at least three entries. For n = 2, stars 0 and 1 are shown and star 2 is
		// hidden.
		for (int i = 0; i < 3; i++)
		{
			if (i < n)
			{
				this.stars[i].gameObject.SetActive(true);
			}
			else
			{
				this.stars[i].gameObject.SetActive(false);
			}
		}
	}

	public void SetShow(float prog)
	{
		this.progSpr.fillAmount = prog;
		if (prog >= 1f)
		{
			this.OnStarFull();
		}
		else
		{
			this.EndPlay();
		}
	}

	public void SetLightShow(bool isShow)
	{
		this.lightObj.SetActive(isShow);
	}
}
