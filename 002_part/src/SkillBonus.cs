/*
 * Pickup that shows a skill icon, bobs in place and despawns through SkillBonusMgr after 8 s
 * unless created without a timeout.
 */
using UnityEngine;

public class SkillBonus : MonoBehaviour
{
    public tk2dSpriteAnimator bonusSpr;

    Vector3 oriPos = Vector3.zero;
    Skill mSkill;
    private bool _noTimeout;

    public void SetUp(Skill s,bool noTimeout = false)
    {
        _noTimeout = noTimeout;
        mSkill = s;
        bonusSpr.Play(s.ToString());
        oriPos = transform.position;
		CancelInvoke("SelfDespawn");
        if (!_noTimeout)
            Invoke("SelfDespawn", 8);
        // Skills with an enum value above 3 stay put until collected. Lower ones fly in one second
        // along a path to a fixed point near the bottom-right of the screen and are collected on
        // arrival.
        if ((int)s > 3) return;
		Vector3[] wayPoint = new Vector3[2];
		wayPoint[0] = transform.position;
		wayPoint[1] = new Vector3(Screen.width * 0.5f - 80, 45 - 0.5f * Screen.height, -3);
		iTween.MoveTo(gameObject, iTween.Hash("path", wayPoint, "easetype", "linear",
		                                      "time", 1.0f, "oncomplete","OnCollected"));
    }

    public void OnCollected()
    {
		// Above 3 the skill is cast at once with level -1, which makes CastSkill use its fixed
		// pickup strengths. Otherwise one charge is added to the player and the UI text is
		// refreshed.
		if ((int)mSkill>3)
		{
			SkillBonusMgr.Instance.CastSkill(mSkill,transform.position,-1);
		}
		else
		{
	        Player.Instance.AddSkill(mSkill, 1);
	        InGameUI.Instance.RefreshText();
		}
        SelfDespawn();
    }

    void SelfDespawn()
    {
        SkillBonusMgr.Instance.DespwanSkillBonus(this);
    }

    void Update()
    {
		transform.position = oriPos+new Vector3(Mathf.Cos(Time.time)*5,Mathf.Sin(Time.time)*15,0);
    }

    void OnDestroy()
    {
        bonusSpr = null;
    }
}
