/*
 * Drives one pooled bird through a per-frame state machine. MOVING and RUNNING follow a level
 * path. FLYING follows a shot direction and checks for chain, boss and bonus hits. PUSHING slides
 * toward the target set by SetStepDelay. BACKING waits for a back collision. The kind number is
 * the prefix of the sprite clip names and picks which effect is shown. After the state step, each
 * frame compares pathStep with the previous frame to choose the roll or back clip and its playback
 * speed.
 */
using UnityEngine;


/// <summary>
/// Pooled bird on a path. pathStep is distance along path myPathId in path units; GetPercent
/// turns it into a fraction.
/// </summary>
public class Monster : MonoBehaviour 
{
	private float pathStep;	
	private int myKind;
	private int myPathId;
	public tk2dSpriteAnimator mySpr;
	public tk2dSpriteAnimator buffAnim;
	public tk2dSpriteAnimator effectAnim;
	public tk2dSpriteAnimator tuiQiuAnim;
	public MonsterState myState;
	public bool IsSlowed;
	public bool IsEnemy;
	public SpecialState Special;
	public ParticleSystem fireBallPar;
	public ParticleSystem elcBallPar;
	public ParticleSystem ringPar;
	public ColorChangeBall colorBall;
	public TweenScale myBuffTween;
	private Vector3 disapearPos = new Vector3(10000f,0,0);
		
	private Vector3 flyDir;

	private Vector3 tarPos;
		
	/// <summary>
	/// Path position before the latest move; Update compares it with pathStep to pick the clip and
	/// speed.
	/// </summary>
	private float lastStep;

	private float idleTime=0;


	private bool isPar = true;

	private bool despawned;
	
	private bool collided;
	
	private float lastX;

	private float lastSpeed;

	private string curAnim = string.Empty;

	private int numElc=5;             // 产生闪电的数量
	private float[] fireParSizes;
	private float[] elcParSizes;
	public int ChangeKind=1;          // 万色泡, 变成的种类
	
	/// <summary>
	/// Saves the old step first so Update sees the motion, then places the bird at the new step and
	/// turns it.
	/// </summary>
	public void AddStep(float delta){
		lastStep=pathStep;
		pathStep+=delta;
		transform.position=LevelMgr.Instance.GetPosByStep(pathStep,myPathId);
		ChangePosition();
	}
	
	public int PathId{
		get
		{
			return myPathId;
		}
		set{
			myPathId=value;
		}
	}

	public int NumElc
	{
		get{return numElc;}
	}
	
	/// <summary>
	/// Unlike SetStep, this only sets the target; the bird stays where it is until PUSHING moves it
	/// there.
	/// </summary>
	public void SetStepDelay(float step)
	{
		pathStep=step;
		tarPos=LevelMgr.Instance.GetPosByStep(pathStep,myPathId);
	}
	
	public void SetStep(float step)
	{
		lastStep=pathStep;
		pathStep=step;
		transform.position=LevelMgr.Instance.GetPosByStep(pathStep,myPathId);
		ChangePosition();
	}
	
	public float GetPercent()
	{
		return pathStep/LevelMgr.Instance.GetPathLength(myPathId);
	}
	
	public float GetStep(){
		return pathStep;
	}
	
	public int GetKind()
	{
		return myKind;
	}
	
	/// <summary>
	/// The flag turns repeat calls within one life into no-ops, for example when a boss hit and a
	/// bonus hit land in the same frame. OnSpawned clears it.
	/// </summary>
	public void SelfDespawn()
	{
		if(despawned)
		{
			return;
		}
		despawned = true;
		PoolManager.Pools["MonsterPool"].Despawn(transform);
	}

	/// <summary>
	/// SPECIAL turns the bird into kind 16 instead of playing a buff clip; every other state plays
	/// the clip named after its enum value.
	/// </summary>
	public void SetSpecial(SpecialState sp)
	{
		Special=sp;
		if(sp == SpecialState.SPECIAL)
		{
			SetKind(16);
		}
		else
		{
			buffAnim.Play(sp.ToString());
		}
	}

	public void BreakShield()
	{
		buffAnim.Play("ShieldBreak");
		buffAnim.AnimationCompleted = HandleAnimationEvent;
	}

	public void SetEffect(EffectState es)
	{
		effectAnim.Play(es.ToString());
	}

	public void OnIdleTime(float delta)
	{
		idleTime += delta;
		if(idleTime > 0.3f)
		{
			idleTime = 0;
		}
	}
	
	/// <summary>
	/// Returns false while the kind's idle clip is playing, even in the MOVING state.
	/// </summary>
	public bool IsMoving()
	{
		return myState==MonsterState.MOVING && !mySpr.IsPlaying(myKind.ToString() + "idle");
	}
	
	public void Dark(bool isDark)
	{
		if(isDark){

			mySpr.Sprite.color=new Color(0.5f,0.5f,0.5f,1);
		}
		
		else{
			mySpr.Sprite.color=new Color(1,1,1,1);

		}
	}
	
	/// <summary>
	/// Every name except back maps to roll. The clip is the kind followed by the name, so kind 3
	/// rolling plays 3roll. A missing clip leaves things unchanged, and the same name is not
	/// replayed.
	/// </summary>
	public void SetAnim(string anim)
	{
		switch (anim)
		{
		case "idle":
		case "speed":
		case "roll":
			anim = "roll";
			break;
		case "back":
			anim = "back";
			break;
		default:
			anim = "roll";
			break;
		}
		if(curAnim != anim)
		{
			if(mySpr.GetClipByName(myKind.ToString() + anim) == null)
			{
				return;
			}
			curAnim = anim;
			mySpr.Play(myKind.ToString() + anim);
		}
	}
	
	public void ChangeToColorErase()
	{
		SetKind(10);
	}
	
	public void ChangeToBomb()
	{
		SetKind(11);
	}
	
	public void ChangeToFire(){
		SetKind(12);
	}
	
	public void ChangeToElc(int num){
		numElc=num;
		SetKind(14);
	}

	/// <summary>
	/// Returns the random kind that SetKind(13) just picked for the color ball.
	/// </summary>
	public int ChangeToChange(){
		SetKind(13);
		return ChangeKind;
	}

	public void ChangeToAny(){
		SetKind(15);
	}

	/// <summary>
	/// Clears every effect first so only the new kind's effect shows, and resets the sprite offset
	/// that kind 0 applies.
	/// </summary>
	public void SetKind(int kind)
	{
		StopAllPar();
		myKind=kind;
		mySpr.transform.localPosition = Vector3.zero;
		if(kind == 12){
			fireBallPar.gameObject.SetActive(true);
			var par1 = fireBallPar.transform.Find("WaiKe").GetComponent<ParticleSystem>();
			var par2 = fireBallPar.transform.Find("HuoQiu_New").GetComponent<ParticleSystem>();
			var par3 = fireBallPar.transform.Find("DiSe").GetComponent<ParticleSystem>();
			var par4 = fireBallPar.transform.Find("TuoWeiQuan").GetComponent<ParticleSystem>();
			CannonLevel pl=Player.Instance.GetCurCannonLevelInfo();
			// Grows 10% per cannon level above 1 from the size the effect first had, so a reused
			// bird does not compound it; level 4 turns 1.0 into 1.3.
			if(fireParSizes==null)
				fireParSizes=new float[]{fireBallPar.startSize,par1.startSize,par2.startSize,par3.startSize,par4.startSize};
			fireBallPar.startSize=fireParSizes[0]+fireParSizes[0]*0.1f*(pl.Level-1);
			par1.startSize=fireParSizes[1]+fireParSizes[1]*0.1f*(pl.Level-1);
			par2.startSize=fireParSizes[2]+fireParSizes[2]*0.1f*(pl.Level-1);
			par3.startSize=fireParSizes[3]+fireParSizes[3]*0.1f*(pl.Level-1);
			par4.startSize=fireParSizes[4]+fireParSizes[4]*0.1f*(pl.Level-1);
		}
		else if(kind == 14){
			elcBallPar.gameObject.SetActive(true);
			var par1 = elcBallPar.transform.Find("CFX3 Electricity").GetComponent<ParticleSystem>();
			var par2 = elcBallPar.transform.Find("CFX3 Electricity Anim").GetComponent<ParticleSystem>();
			var par3 = elcBallPar.transform.Find("CFX3 Sparkles").GetComponent<ParticleSystem>();
			var par4 = elcBallPar.transform.Find("Particle System").GetComponent<ParticleSystem>();
			CannonLevel pl=Player.Instance.GetCurCannonLevelInfo();
			if(elcParSizes==null)
				elcParSizes=new float[]{elcBallPar.startSize,par1.startSize,par2.startSize,par3.startSize,par4.startSize};
			elcBallPar.startSize=elcParSizes[0]+elcParSizes[0]*0.1f*(pl.Level-1);
			par1.startSize=elcParSizes[1]+elcParSizes[1]*0.1f*(pl.Level-1);
			par2.startSize=elcParSizes[2]+elcParSizes[2]*0.1f*(pl.Level-1);
			par3.startSize=elcParSizes[3]+elcParSizes[3]*0.1f*(pl.Level-1);
			par4.startSize=elcParSizes[4]+elcParSizes[4]*0.1f*(pl.Level-1);
		}
		else if(kind == 10){
			colorBall.gameObject.SetActive(true);
			// Kinds 10 and 15 both show effect 6 of the color ball; with fewer than six effects,
			// ChangeToColor falls back to the first one.
			colorBall.GetComponent<ColorChangeBall>().ChangeToColor(6);
		}
		else if(kind ==13){
			colorBall.gameObject.SetActive(true);
			ChangeKind=UtilAlgorithm.GetRandomKind();
			colorBall.GetComponent<ColorChangeBall>().ChangeToColor(ChangeKind);
		}
		else if(kind == 0){
			// Kind 0 moves the sprite one unit back on z and shows the extra tuiQiuAnim clip.
			mySpr.transform.localPosition = Vector3.back;
			tuiQiuAnim.gameObject.SetActive(true);
			tuiQiuAnim.Play ();
			
		}else if(kind == 15){
			colorBall.gameObject.SetActive(true);
			colorBall.GetComponent<ColorChangeBall>().ChangeToColor(6);
		}
		mySpr.Play(myKind.ToString()+"roll");
		mySpr.Sprite.ReloadTextures();
	}
	
	/// <summary>
	/// Switches to FLYING on the Ignore Raycast layer until PUSHING ends. Turns the ring effect to
	/// face dir and sets its particle rotation to minus that z angle, in radians.
	/// </summary>
	public void OnShoot(Vector3 dir)
	{
		flyDir=dir;
		myState=MonsterState.FLYING;
		SetLayer(LayerMask.NameToLayer("Ignore Raycast"));
		Vector3 fangxiang=Quaternion.FromToRotation(Vector3.up,dir).eulerAngles;
		// A y of 180 is rewritten as z 180 with y 0, so the heading read from z later stays in
		// that angle.
		if(fangxiang.y == 180){
			fangxiang.z = 180;
			fangxiang.y=0;
		}
		ringPar.transform.rotation=Quaternion.identity;
		ringPar.transform.eulerAngles=fangxiang;
		ringPar.startRotation=-ringPar.transform.rotation.eulerAngles.z*Mathf.PI/180f;
		
	}
	
	
	private void ChangeState()
	{
		myState=MonsterState.MOVING;
	}

	/// <summary>
	/// Unhooks itself before clearing the buff, so later buff clips do not call it again.
	/// </summary>
	private void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		buffAnim.AnimationCompleted = null;
		SetSpecial(SpecialState.NULL);
	}

	private void StopAllPar(){
		fireBallPar.Stop();
		fireBallPar.Clear();
		fireBallPar.gameObject.SetActive(false);
		elcBallPar.Stop();
		elcBallPar.Clear();
		elcBallPar.gameObject.SetActive(false);
		colorBall.gameObject.SetActive(false);
	}

	/// <summary>
	/// The pool calls this on each reuse. The bird gets a random kind from 1 to 3, since the int
	/// Range upper bound is exclusive. It starts at step 0.01 in MOVING on the Default layer, with
	/// no buff or effect.
	/// </summary>
	private void OnSpawned()
	{
		pathStep = 0.01f;
		despawned = false;
		IsSlowed = false;
		IsEnemy = false;
		flyDir=Vector3.zero;
		myKind = UnityEngine.Random.Range(1,4);
		collided=false;
		isPar=true;
		SetKind(myKind);
		myState = MonsterState.MOVING;
		SetSpecial(SpecialState.NULL);
		SetEffect(EffectState.NULL);
		SetLayer(LayerMask.NameToLayer("Default"));
		tuiQiuAnim.gameObject.SetActive(false);
	}

	private void SetLayer(int layer)
	{
		gameObject.layer=layer;
	}
	
	public void ChangeToNormal(bool isNormal)
	{
	}
	
	/// <summary>
	/// Uses fixed bounds of 2000 either way on x and y, not the camera view.
	/// </summary>
	private bool OutOfScreen()
	{
		Vector3 pos=transform.position;
		return pos.x > 2000f || pos.x < -2000f || pos.y > 2000f || pos.y < -2000f;
		
	}
	
	private void DisCollide()
	{
		collided=false;
	}
	
	/// <summary>
	/// Faces the bird toward the path point 3 units ahead, ignoring depth.
	/// </summary>
	private void ChangePosition(){
		Vector3 dest=LevelMgr.Instance.GetPosByStep(pathStep+3f,PathId);
		Vector3 dir=dest-transform.position;
		dir.z=0;
		
		Vector3 p=Quaternion.FromToRotation(Vector3.right,dir).eulerAngles;
		if(p.y == 180){
			p.z = 180;
			p.y=0;
		}
		transform.eulerAngles = p;
	}
	
	/// <summary>
	/// Mirrors flyDir about the normal from pos to the bird. The collided flag ignores further
	/// bumps for 0.1 seconds, so overlapping contacts do not flip the direction back.
	/// </summary>
	public void OnBump(Vector3 pos)
	{
		if(collided)
		{
			return;
		}
		Vector3 n=transform.position-pos;
		n.Normalize();
		flyDir=Vector3.Reflect(flyDir,n);
		flyDir.z=0;
		collided=true;
		Invoke("DisCollide",0.1f);
	}
	
	public void PunchBuff()
	{
		iTween.PunchScale(buffAnim.gameObject, iTween.Hash("amount",new Vector3(0.5f,0.5f,0.1f),"time",0.6f));
	}
	
	private void Update()
	{
		switch(myState)
		{
		case MonsterState.BACKING:
			if(MonsterListMgr.Instance.IfBackCollision(this))
			{
				myState=MonsterState.MOVING;
			}
			break;
		case MonsterState.FLYING:
			if(OutOfScreen())
			{
				SelfDespawn();
			}
			else
			{
                transform.Translate(flyDir * UtilAlgorithm.GetDeltaTime());
				if(MonsterListMgr.Instance.IfCollision(this)){
					myState=MonsterState.PUSHING;
				}
				else if (!IsEnemy)
				{
					if(BossMgr.HasBoss && BossMgr.Instance.CheckCollision(transform.position))
					{
						ExplosionMgr.Instance.MakeBirdExp(transform.position,GetKind());
						SelfDespawn();
					}
					if(GetKind() != 12 && GetKind() != 14){
						if(SkillBonusMgr.Instance.IfBonusCollision(this)){
							// On a bonus hit, normal birds explode and despawn, and kind 11 calls
							// ClearBomb at its position.
							if(UtilAlgorithm.IsNormalBird(GetKind()))
							{
								ExplosionMgr.Instance.MakeBirdExp(transform.position,GetKind());
							}
							else if(GetKind() == 11)
							{
								MonsterListMgr.Instance.ClearBomb(transform.position);
							}
							if(UtilAlgorithm.IsNormalBird(GetKind()))
								SelfDespawn();
						}
					}
				}
			}
			break;
		case MonsterState.IDLE:
			if(transform.localPosition.z > -3)
			{
				Vector3 pos = transform.localPosition;
				pos.z = -3;
				transform.localPosition = pos;
			}
			break;
		case MonsterState.MOVING:
			// Kind 9 switches to RUNNING when no monster is near. It then advances 400 step units
			// per second while none is near, but stands still while the line is paused, frozen or
			// sped up.
			if(GetKind() == 9 && !MonsterListMgr.Instance.HasNearMonster(this, true))
			{
				myState = MonsterState.RUNNING;
			}

			if(GetKind() == 9)
			{
				// While MOVING, the 0.1 dead band keeps small jitter from flipping the sprite;
				// RUNNING flips on any change.
				if(transform.position.x > lastX + 0.1f)
				{
					mySpr.Sprite.FlipX = true;
				}
				else if(transform.position.x < lastX - 0.1f)
				{
					mySpr.Sprite.FlipX = false;
				}
				lastX = transform.position.x;
			}
			break;
		case MonsterState.RUNNING:
			if (GetKind() == 9)
			{
				if(transform.position.x > lastX)
				{
					mySpr.Sprite.FlipX = true;
				}
				else
				{
					mySpr.Sprite.FlipX = false;
				}
				lastX = transform.position.x;
			}
			if(!MonsterListMgr.Instance.HasNearMonster(this, true))
			{
				if ( !MonsterListMgr.Instance.Pause && !MonsterListMgr.Instance.IsFrozen() && !MonsterListMgr.Instance.IsSpeedUp )
				{
					AddStep(UtilAlgorithm.GetDeltaTime() * 400f);
				}
			}
			else
			{
				myState=MonsterState.MOVING;
			}
			break;		
		case MonsterState.PUSHING:
			// Moves toward tarPos at 300 units per second. Within 10 units (squared distance under
			// 100) it snaps there, returns to the Default layer and asks the manager to check
			// chains.
			Vector3 cur=transform.position;
			Vector3 dir=tarPos-cur;
			dir.Normalize();
			transform.Translate(dir*300f*UtilAlgorithm.GetDeltaTime());
			
			if((transform.position - tarPos).sqrMagnitude < 100)
			{
				myState=MonsterState.MOVING;
				transform.position=tarPos;
				SetLayer(LayerMask.NameToLayer("Default"));
				MonsterListMgr.Instance.CheckChains(this);
			}
			break;
		default:
			break;
		}
		
		// Backward motion under 5 step units per second still counts as forward. Clip speed is 0.2
		// times step speed, capped at 1000: 10 units in a 0.02 second frame is 500 units per
		// second, giving speed 100. Zero motion pauses the clip.
		if(pathStep - lastStep >= -5*Time.deltaTime)
		{
			SetAnim("roll");
			float speed=(pathStep-lastStep)/Time.deltaTime*0.2f;
			mySpr.Play(mySpr.CurrentClip,0,speed < 1000 ? speed : 1000);
			if(speed == 0)
			{
				mySpr.Pause();
			}
			else
			{
				mySpr.Resume();
			}
		}
		else
		{
			SetAnim("back");
			float speed=(lastStep - pathStep)/Time.deltaTime * 0.2f;
			mySpr.Play(mySpr.CurrentClip,0,speed < 1000 ? speed : 1000);
			if(speed == 0)
			{
				mySpr.Pause();
			}
			else
			{
				mySpr.Resume();
			}
		}
		lastStep=pathStep;
	}
}
