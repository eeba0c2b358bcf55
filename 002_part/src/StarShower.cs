/*
 * Plays the star-award sequence for a finished level and reports the star count. On the
 * level-select panel (IsUI), stars up to num pop in at staggered 0.5 s steps, and the rest are
 * hidden. Each pop also sprays ten pooled gold pieces toward goalTrans and moves the burst
 * particle onto that star. Three stars also fly a "live" sprite from the last star's position to
 * liveTrans. Invoke timers chain these steps, and the shared goldPos field passes each star's
 * position from the Play methods to the later steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarShower : MonoBehaviour {

    /// <summary>
    /// 选关面板标志
    /// </summary>
    public bool IsUI = false;  


    public UISprite[] starsUI;

    public tk2dSpriteAnimator stars;

    public ParticleSystem bombPar;

    public UISprite live;

    public Transform liveTrans;

    public Transform goalTrans;

    public MakeGold goldPre;

    public ParticleSystem livePar;

    /// <summary>
    /// Last star position written by Play1/Play2/Play3; ShowGold and ShowMove read it.
    /// </summary>
    private Vector3 goldPos;


    // Use this for initialization
    void Start() {
        SoundMgr.Instance.LoadSound("弹星星");
    }

    /// <summary>
    /// 启动
    /// </summary>
    public void SetUp(int num) {
        // 选关面板上的星星
        if (IsUI) {
            // Only a three-star result triggers the extra life effect; it starts at 1.5 s, the
            // same delay as Play3.
            switch (num) {
                case 1:
                break;
                case 2:
                break;
                case 3:
                this.Invoke("ShowLive", 1.5f);
                break;
                default:
                break;
            }
            // Example: num = 2 schedules Play1 at 0.5 s and Play2 at 1 s and hides starsUI[2].
            for (int i = 0; i < starsUI.GetLength(0); i++) {
                if (i < num) {
                    if (i == 0) {
                        Invoke("Play1", 0.5f);
                    }

                    if (i == 1) {
                        Invoke("Play2", 1f);
                    }

                    if (i == 2) {
                        Invoke("Play3", 1.5f);
                    }
                } else {
                    starsUI[i].gameObject.SetActive(false);
                }
            }
        }

        // This analytics event is sent whether or not IsUI is set, keyed by the current level with
        // a value such as "star*3".
        Dictionary<string, string> keyValue = new Dictionary<string, string>();
        keyValue.Add(LevelMgr.Instance.GetCurLevel() + "", "star*" + num);
        DataEyeController.Instance.OnEvent(DataEyeEvent.LevelGetStar, keyValue);
    }

    private void ShowLive() {
        livePar.gameObject.SetActive(true);
        livePar.Play();

        // The 0.2 s delay lets Play3, scheduled for the same 1.5 s moment, set goldPos before
        // ShowMove reads it.
        Invoke("ShowMove", 0.2f);
    }

    private void ShowMove() {

        live.gameObject.SetActive(true);

        live.transform.position = goldPos;
        
        Invoke("LiveMove", 0.3f);

    }

    private void LiveMove() {
        Vector3 pos = live.gameObject.transform.position;

        Vector3[] path = new Vector3[3];
        path[0] = pos;
        // The middle waypoint lifts the path 0.1–0.2 units above the start, which bends the flight
        // into a small arc.
        path[1] = pos + Vector3.up * Random.Range(0.1f, 0.2f);
        path[2] = liveTrans.position;

        iTween.MoveTo(live.gameObject, iTween.Hash("path", path, "easetype", "linear", "time", 0.7f));
        // Matches the 0.7 s tween time, so the sprite is hidden when it arrives.
        Invoke("OnCompele", 0.7f);
    }

    private void OnCompele() {
        live.gameObject.SetActive(false);
    }

    private void ShowGold() {
        for (int i = 0; i < 10; i++) {
            // Gold comes from the "GoldPool" pool rather than new instances, and each piece is
            // told to fly to goalTrans.
            MakeGold mg = PoolManager.Pools["GoldPool"].Spawn(goldPre.transform, goldPos, Quaternion.identity).GetComponent<MakeGold>();
            mg.transform.localScale = Vector3.one;
            mg.Init(goalTrans.position);
        }
    }

    private void Play1() {
        // The length check keeps a panel with fewer star sprites from indexing past the array;
        // Play2 and Play3 guard the same way.
        if (starsUI.Length > 0) {
            goldPos = starsUI[0].gameObject.transform.position;

            ShowGold();

            SoundMgr.Instance.PlaySound("弹星星", false);
            starsUI[0].animation.Play();
            starsUI[0].gameObject.SetActive(true);
            // The single burst particle is moved to each star in turn and replayed there.
            bombPar.transform.position = starsUI[0].gameObject.transform.position;
            bombPar.gameObject.SetActive(true);
            bombPar.Play();
        }
    }

    private void Play2() {
        if (starsUI.Length > 1) {
            goldPos = starsUI[1].gameObject.transform.position;

            ShowGold();

            SoundMgr.Instance.PlaySound("弹星星", false);
            starsUI[1].animation.Play();
            starsUI[1].gameObject.SetActive(true);
            bombPar.transform.position = starsUI[1].gameObject.transform.position;
            bombPar.gameObject.SetActive(true);
            bombPar.Play();
        }
    }

    private void Play3() {
        if (starsUI.Length > 2) {
            goldPos = starsUI[2].gameObject.transform.position;

            ShowGold();

            SoundMgr.Instance.PlaySound("弹星星", false);
            starsUI[2].animation.Play();
            starsUI[2].gameObject.SetActive(true);
            bombPar.transform.position = starsUI[2].gameObject.transform.position;
            bombPar.gameObject.SetActive(true);
            bombPar.Play();
        }
    }
}
