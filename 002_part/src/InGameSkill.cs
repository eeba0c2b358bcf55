/*
 * Drives one in-game skill button. SetUp reads the player's stock of the goods' skill and shows
 * either a count label or a price. UseSkill passes everything to InGameUI, and Refresh runs SetUp
 * again with the stored arguments.
 */
using UnityEngine;

public class InGameSkill : MonoBehaviour {

	public GameObject buttonObj;
	public UILabel numberLabel;
	public UISprite BgSprite;
	private Goods _goods;
	public Skill _skill;
	public SkillCd skillCd;
	public TweenScale tweenScale1;
    public TweenScale tweenScale2;
	
	int skillNumber;

	public UILabel priceLabel;
	public GameObject priceObj;

	string _ImgStr;
	bool _flag;
	public void SetUp(Goods goods,string ImgStr ,bool flag = false)
	{
		if (flag) {
			_goods = goods;
			_ImgStr = ImgStr;
			_flag = flag;
			if(_goods != null)
			{
				priceLabel.text = goods.Price.ToString();
				Item item = ResourcesMgr.Instance.GetItem(_goods.ItemId);
				_skill = (Skill)item.SkillId;
				skillNumber = Player.Instance.GetGameSkillNum(_skill);
				numberLabel.text = skillNumber.ToString();
				if(skillNumber <= 0){

					TweenScalePlay(true);
				}
				else{
					TweenScalePlay(false);
				}
				BgSprite.spriteName = ImgStr;
			}
		} else {
			// Only the button is hidden here and no fields change. Refresh therefore reuses the
			// arguments from the last call that passed true, if there was one.
			buttonObj.SetActive(flag);
		}
	}
    public void TweenScalePlay(bool outOfStock)
    {           
		tweenScale1.Play();
		tweenScale2.Play();
		if (outOfStock) {
			// An empty slot hides the price for the skill LevelConfig unlocks while
			// LevelConfig.FreeTimes is above zero.
			if(LevelConfig.FreeTimes>0 && (int)_skill == LevelConfig.UnlockSkillId){                
				priceObj.SetActive(false);
			}else{
                priceObj.SetActive(true);
			}
            numberLabel.gameObject.SetActive(false);

		} else {
            priceObj.SetActive(false);
            numberLabel.gameObject.SetActive(true);
        }
    }
	public void RefreshTween()
	{
		// After 10 seconds this shows the out-of-stock look, whatever the count is by then.
		Invoke ("TweenScalePlayDelay",10);
	}
	void TweenScalePlayDelay()
	{
		TweenScalePlay(true);
	}
    //使用技能
    public void UseSkill()
	{
		if(_goods != null)
		{
			InGameUI.Instance.UseSkill(_skill,_goods,skillCd,numberLabel,this);
		}
	}
	//按钮抖动一次
	public void ButtonAnim()
	{
		// The punch tween is named after the object, so a second tap stops the running one. Scale
		// is reset to one, and the new punch starts 0.01s later.
		iTween.StopByName(gameObject, gameObject.name);
		gameObject.transform.localScale = Vector3.one;
		Invoke ("ButtonAnim1", 0.01f);
	}
	public void Refresh(){
		SetUp(_goods,_ImgStr,_flag);
	}
	void ButtonAnim1()
	{
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.5f, 0.5f, 0.1f), "time", 1.5f,"name",gameObject.name));
	}

}
