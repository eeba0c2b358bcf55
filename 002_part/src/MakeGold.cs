/*
 * Moves a pooled coin to a goal in 0.8 seconds through a small random offset point, then plays a
 * sound and returns the coin to GoldPool.
 */
using UnityEngine;

public class MakeGold : MonoBehaviour {

	private Vector3 goalPos;

	// Use this for initialization
	void Start () {
		SoundMgr.Instance.LoadSound("获得金币");
		gameObject.layer=8;
	}

	public void Init(Vector3 pos)
	{
		goalPos=pos;
		Vector3 startPos=transform.position;
		Vector3[] path=new Vector3[4];
		path[0]=startPos;
		path[1]=startPos + Vector3.up*Random.Range(-0.15f,0.25f) + Vector3.right*Random.Range(-0.2f,0.2f);
		// Repeating the offset point gives iTween four nodes, two of them equal.
		path[2]=path[1];
		path[3]=goalPos;
		
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "easetype", "linear", "time", 0.8f,"oncomplete","OnEnd"));
		
	}
	
	public void OnEnd()
	{
		SoundMgr.Instance.PlaySound("获得金币", false);
		if(PoolManager.Pools["GoldPool"].IsSpawned(transform))
		{
			iTween.Stop(gameObject);
			PoolManager.Pools["GoldPool"].Despawn(transform);
		}
	}
	// Update is called once per frame
	void Update () {

	}
}
