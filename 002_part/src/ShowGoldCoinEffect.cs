using UnityEngine;

public class ShowGoldCoinEffect : MonoBehaviour
{
	public ParticleSystem GoldCoinPar;

    void OnSpawned()
    {
        // Each spawn schedules its own return to BonusPool three seconds later.
        Invoke("CoinSpawn", 3);
    }

    public void CoinSpawn()
    {
        if (PoolManager.Pools["BonusPool"].IsSpawned(transform))
            PoolManager.Pools["BonusPool"].Despawn(transform);
    }
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
