using UnityEngine;

public class GoldCoinDispEffect : MonoBehaviour {

	public ParticleSystem dispPar;

	void OnSpawned()
	{
		// Returns itself to BonusPool after 2 s; the IsSpawned check skips an instance already
		// despawned.
		Invoke("dispParSpawned",2f);
	}
	
	public void dispParSpawned()
	{
		if(PoolManager.Pools["BonusPool"].IsSpawned(transform))
		{
			PoolManager.Pools["BonusPool"].Despawn(transform);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
