using UnityEngine;

public class FlashOfLightDespawned : MonoBehaviour {
	public FlashOfLightDespawned flashPar;
	
	void OnSpawned()
	{
		// Returns itself to BonusPool after 5 s; the IsSpawned check skips an instance already
		// despawned.
		Invoke("flashDespawned",5f);
	}

	public void flashDespawned()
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
