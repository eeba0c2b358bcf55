/*
 * Straight-flying boss bullet from the "BulletPool" pool. Fire aims it once at where ShootPoint is
 * at that moment. Update then moves it at 500 units per second until it comes within 90 units of
 * ShootPoint, which registers a hit, or leaves the ±2000 square.
 */
using UnityEngine;
using System;

public class BullBullet : MonoBehaviour
{
    Vector3 velocity;
    Vector3 dir;
    int kind = 0;

    public ParticleSystem myPar;

    void OnSpawned()
    {
        // Pooled instances are reused, so velocity is zeroed to keep a respawned bullet still
        // until Fire sets it.
        kind = 0;
        velocity = Vector3.zero;
    }
  
    public void Fire()
    {
        dir = ShootPoint.Instance.transform.position - transform.position;
        dir.Normalize();
        velocity = dir * 500;
    }

    void SelfDespawn()
    {
        // The trail particles are stopped and cleared so a reused bullet does not show old
        // particles.
        myPar.Stop();
        myPar.Clear();
        PoolManager.Pools["BulletPool"].Despawn(transform);
    }

    bool OutOfScreen()
    {
        Vector3 pos = transform.position;
        return (pos.x > 2000 || pos.x < -2000 || pos.y > 2000 || pos.y < -2000);
    }
    // Update is called once per frame
    void Update()
    {
        transform.Translate(velocity * Time.deltaTime);

        if (Vector3.SqrMagnitude(transform.position - ShootPoint.Instance.transform.position) < 90 * 90)
        {
            ShootPoint.Instance.ShootedByBoss();
            SelfDespawn();
        }

        if (OutOfScreen())
        {
            SelfDespawn();
        }
    }
}
