/*
 * Homing bullet that carries a special state to one monster. FireTo sets the target and the state.
 * Each frame, Update re-aims at the target's current position and moves 500 units per second.
 * Within 30 units it applies the state, also calls OnIce with iceNum for SHEILD, and returns
 * itself to the pool.
 */
using UnityEngine;
using System;

public class ChangeBullet : MonoBehaviour
{
    Vector3 velocity;
    int kind = 0;

    Monster targetMonster = null;	// the myskill monster changed to effect.
	SpecialState myState = SpecialState.EAT;

	int iceNum = 4;		// change to ice monster

    public ParticleSystem myPar;

    void OnSpawned()
    {
        kind = 0;
        velocity = Vector3.zero;
    }

    public void FireTo(Monster m, SpecialState _state = SpecialState.EAT)
    {
		myState = _state;
        targetMonster = m;
    }

    void SelfDespawn()
    {
        myPar.Stop();
        myPar.Clear();
        PoolManager.Pools["BulletPool"].Despawn(transform);
    }

    // Update is called once per frame
    void Update()
    {
        if (targetMonster != null)
        {
            Vector3 dir = targetMonster.transform.position - transform.position;
            dir.Normalize();
            velocity = dir * 500;
            transform.Translate(velocity * Time.deltaTime);
			if (Vector3.SqrMagnitude(transform.position - targetMonster.transform.position) < 30*30)
			{
				targetMonster.SetSpecial(myState);
				if(myState == SpecialState.SHEILD)
				{
					MonsterListMgr.Instance.OnIce(targetMonster,iceNum);
				}
				SelfDespawn();
			}
        }
        else
        {
            // Without a target there is nothing to steer toward, so the bullet despawns at once,
            // including when FireTo was never called.
            SelfDespawn();
        }
    }
}
