using UnityEngine;

/// <summary>
/// One of a pair of bosses that take turns being hurtable: only the boss whose id is canHurtId
/// takes a bomb, and each hit passes the turn to its partner while the partner lives.
/// </summary>
public class TweenBoss : NormalBoss
{
	public static int canHurtId;
	public static int totalNum;

	private int myId;
	private TweenBoss partner;

	public new void SetUp(BOSSTYPE _bossType, FIRETYPE _fireType, float _cd, int _fireCount, float _scale, bool _hideHealth, int _maxHealth)
	{
		myId = totalNum++;
		float side = myId % 2 == 0 ? -1f : 1f;
		transform.position = new Vector3(side * Screen.width / 4f, BackgroundHeightAdaption.CameraHeight / 2f, transform.position.z);
		base.SetUp(_bossType, _fireType, _cd, _fireCount, _scale, _hideHealth, _maxHealth);
	}

	public void SetTweenBoss(TweenBoss _partner)
	{
		partner = _partner;
	}

	public override void OnBombed()
	{
		if (myId != canHurtId || isDead || !canHurt)
			return;
		base.OnBombed();
		if (partner != null && !partner.isDead)
		{
			canHurtId = partner.myId;
		}
	}
}
