/*
 * A pooled missile that targets the first BadTower in the static list when spawned. It flies
 * toward that tower each frame. On arrival it shows an explosion, takes one health from the first
 * tower, clears its particles and returns itself to the BombExp pool.
 */
using UnityEngine;

public class CounterMissile : MonoBehaviour
{
    public ParticleSystem par;
    private float speed = 800f ;
    private Vector3 tarPos = Vector3.zero;
    void OnSpawned()
    {
        tarPos = BadTower.btList[0].transform.position;
        // Only z is taken from the target, so the missile stays at the tower's depth and moves in
        // x and y.
        transform.position = new Vector3(transform.position.x, transform.position.y, tarPos.z); 
    }

    void Update()
    {
        Vector3 dir = tarPos - transform.position;
        dir.Normalize();
        transform.Translate( dir * Time.deltaTime * speed );
        // 2500 is 50 squared, so arrival triggers within 50 units without a square root.
        if (Vector3.SqrMagnitude(transform.position - tarPos) < 2500)
        {
            ExplosionMgr.Instance.MakeBombExp( tarPos );
            foreach (BadTower bt in BadTower.btList)
            {
                bt.AddHealth(-1);
                break;
            }
            par.Clear();
            PoolManager.Pools["BombExp"].Despawn(transform);
        }
    }
}
