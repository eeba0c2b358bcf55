/*
 * Boss that bounces on a straight line between two scene markers and fires bullets at the shooter.
 * SetUp places it at the start point and starts an iTween ping-pong, in which each leg's
 * oncomplete starts the other leg. A bomb hit costs one health point. Unless that hit is fatal,
 * the boss is stunned for 3 seconds with its tween stopped, then resumes by heading toward the end
 * point.
 */
using UnityEngine;

public class BullBoss : InGameBoss
{
    private Vector3 startPos;
    private Vector3 endPos;

    public BullBullet bulletPrefab;

    public void SetUp(float _scale,int _maxHealth)
    {
        base.SetUp(_scale, _maxHealth);
        try
        {
            startPos = GameObject.Find("startTrans").transform.position;
            endPos = GameObject.Find("endTrans").transform.position;
        }
        catch
        {
            Debugger.Log("start || end Pos not found!<<");
            startPos = new Vector3(-Screen.width/2+30,(BackgroundHeightAdaption.CameraHeight-100),0);
            endPos = new Vector3(-Screen.width/2+30,-(BackgroundHeightAdaption.CameraHeight-100),0);
        }
        transform.position = startPos;
        StartDown();
    }

    public override void OnBombed()
    {
        if (isDead || !canHurt)
            return;
        CancelInvoke("StartUp");
        CancelInvoke("StartDown");
        health--;
        UpdateHealthSpr();
        if (health <= 0)
        {
            Dead();
        }
        else
        {
            canHurt = false;
            yunObj.SetActive(true);
            Invoke("CanHurt", 3);
            try
            {
                iTween.StopByName(gameObject.name);
            }
            catch
            {

            }
        }
    }

    void CanHurt()
    {
        canHurt = true;
        yunObj.SetActive(false);
        StartDown();
    }

    protected override void FireProc()
    {
        BullBullet bullet = (PoolManager.Pools["BulletPool"].Spawn(bulletPrefab.transform, transform.position, Quaternion.identity)).GetComponent<BullBullet>();
        PreFire();
        bullet.Fire();
    }

    void StartDown()
    {
        if (isDead)
            return;
        // The tween is named after the object, which is the name StopByName uses in OnBombed and
        // Dead to halt it.
        iTween.MoveTo(gameObject, iTween.Hash("position", endPos, "easetype", "linear",
                                              "speed", speed, "oncomplete", "StartUp",
                                              "name", gameObject.name));
    }

    void StartUp()
    {
        if (isDead)
            return;
        iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "easetype", "linear",
                                              "speed", speed, "oncomplete", "StartDown",
                                              "name", gameObject.name));
    }
}
