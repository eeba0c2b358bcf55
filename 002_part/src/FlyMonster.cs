/*
 * Flies a pooled reward sprite from its spawn point along a three-point path, then pays out and
 * returns itself to the BombExp pool. Call Init after spawning. Kind 0 flies at a fixed speed to
 * the shooter's position. A positive kind first grows from 0.2 to 1.25 scale, shows its matching
 * trail effect, and takes 1.3 seconds to reach near the lower-left screen corner. iTween calls
 * OnEnd on arrival, which grants score and skill progress and then despawns.
 */
using UnityEngine;

public class FlyMonster : MonoBehaviour {

	public tk2dSpriteAnimator myAnim;
	public ParticleSystem[] myPars;

	private int myKind;

	// Use this for initialization
	void Start () {
		SoundMgr.Instance.LoadSound("获得金币");
		for(int i = 0; i < myPars.Length; i ++){
			myPars[i].gameObject.SetActive(false);
		}
	}

	public void Init(int kind = 0){
		myKind = kind;
		myAnim.Play(kind.ToString());
		if(myKind > 0){
			transform.localScale = Vector3.one * 0.2f;
			// iTween calls Move by name when the grow-in ends.
			iTween.ScaleTo(gameObject,iTween.Hash("scale",Vector3.one * 1.25f, "time", 1f, "oncomplete", "Move"));
		}
		else{
			Move();
		}
	}


	private void Move(){
		if(myKind > 0){
			try{
			myPars[myKind - 1].gameObject.SetActive(true);
			}
			catch{}
		}
		Vector3 startPos = transform.position;
		Vector3[] path = new Vector3[3];

		path[0] = startPos;
		startPos.z += -3f;
		if(myKind > 0){
			path[1] = startPos + Vector3.up * Random.Range(-20f,20f) + Vector3.right * Random.Range(-50f,50f);
			// World units per pixel, used to turn the pixel corner offset into a world position.
			float per = BackgroundHeightAdaption.CameraHeight * 2f / Screen.height;
			path[2] = new Vector3(- Screen.width / 2f + 60f, - Screen.height / 2f+60f,0) * per;
		}
		else{
			path[1] = startPos + Vector3.up * Random.Range(-130f,130f) + Vector3.right * Random.Range(-100f,100f);
			path[2] = ShootPoint.Instance.transform.position;
		}
		if(myKind > 0){
			iTween.MoveTo(gameObject, iTween.Hash("path", path, "easetype", "linear", "time", 1.3f,"oncomplete","OnEnd"));
		}
		else{
			iTween.MoveTo(gameObject, iTween.Hash("path", path, "easetype", "linear", "speed", 1000f,"oncomplete","OnEnd"));
		}
	}

	public void OnEnd(){
		SoundMgr.Instance.PlaySound("获得金币", false);
		for(int i = 0; i < myPars.Length; i ++){
			myPars[i].Stop();
			myPars[i].Clear();
			myPars[i].gameObject.SetActive(false);
		}
		if(myKind > 0){
			if(myKind == 1){
				ScoreMgr.Instance.AddScore(500);
				ShootPoint.Instance.AddSkillTarget(8);
			}
			else{
				// Kind 2 gives 500 score and 19 skill targets; kind 3 gives 1000 and 37.
				ScoreMgr.Instance.AddScore((int)(125f * Mathf.Pow(2f,myKind)));
				ShootPoint.Instance.AddSkillTarget(3 * myKind * myKind + 3 * myKind + 1);
			}
		}
		else{
			if(LevelConfig.IsGoldStage){
				Messenger.Broadcast("GoldCollected");
			}
		}
		if(LevelMgr.Instance.IsNormalLevel() && myKind > 0){
			Messenger<int>.Broadcast("OnComboed",myKind + 1);
		}
		DespawnSelf();
	}

	public void DespawnSelf(){
		if(PoolManager.Pools["BombExp"].IsSpawned(transform))
		{
			iTween.Stop(gameObject);
			PoolManager.Pools["BombExp"].Despawn(transform);
		}
	}
}
