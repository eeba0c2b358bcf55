/*
 * A pooled fire bullet. SetUp aims it and starts its particles. Update moves it each frame and
 * asks MonsterListMgr to test collisions at its position. Once it leaves a box spanning one screen
 * width and height either side of the origin, it stops, resets and returns to BulletPool.
 */
using UnityEngine;

public class FireBullet : MonoBehaviour
{
    public ParticleSystem par;
    public Vector3 Dir;
    public float  Speed ;
    public void SetUp(float _speed, Vector3 _dir)
    {
        Dir = _dir;
        Vector3 angles;
        Quaternion ang =  Quaternion.FromToRotation(Vector2.up, _dir);
        angles = ang.eulerAngles;
        // A rotation with y at 180 is swapped for a 180-degree roll about z with y zeroed, so the
        // angle sits in the 2D plane.
        if (angles.y == 180)
        {
            angles.z = 180;
            angles.y = 0;
        }
        transform.rotation = Quaternion.identity;
        transform.eulerAngles = angles; 
        // Particle start rotation is in radians and opposite in sign to the z angle; a z of 90
        // gives about -1.571.
        par.startRotation = -transform.rotation.eulerAngles.z * Mathf.PI / 180f;
        Speed = _speed;
        par.Play();
    }

    private void SelfDespawn()
    {
        par.Stop();
        par.Clear();
        // The bullet is moved back to the cannon before despawning, and only despawned if the pool
        // still counts it as spawned.
        transform.position = ShootPoint.Instance.transform.position;
        if (PoolManager.Pools["BulletPool"].IsSpawned(transform))
        {
            PoolManager.Pools["BulletPool"].Despawn(transform);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        transform.Translate(Dir * UtilAlgorithm.GetDeltaTime() * Speed);
        if (transform.position.x > Screen.width || transform.position.x < -Screen.width || transform.position.y>Screen.height || transform.position.y<-Screen.height)
        {
            SelfDespawn();
        }
        MonsterListMgr.Instance.CheckFireCollision( transform.position );  
	}
}
