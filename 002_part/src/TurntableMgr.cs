/*
 * Paid or daily-free prize wheel. Click checks for 20 diamonds or a free spin and charges for it.
 * It then picks a weighted slot with RandomResult and a weighted prop with RandomProp, and starts
 * the pointer spin. The spin runs as a timed chain: a fast iTween spin for 1 s, then StopItween
 * eases onto the chosen slot over 2.5 s, and EndPlay grants the prize and turns the buttons back
 * on. While playPoint is set, Update blinks the red and white light rings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurntableMgr : BaseDialog {

    public GameObject pointer;

    public UIButton clickButton;

    public UIButton closeButton;

    private List<Turntable> turntableList = new List<Turntable>();

    private List<TurntableProp> propList = new List<TurntableProp>();

    /// <summary>
    /// Sum of slot weights that can be drawn on the current spin; rebuilt by every RandomResult
    /// call.
    /// </summary>
    private int total = 0;

    /// <summary>
    /// Sum of all prop weights, summed once in Start.
    /// </summary>
    private int propTotal = 0;

    private bool isInited = false;

    private BonusDialog bonusDialog;

    public UISprite labelSprite;

    private string paidSpriteName;

    private GoldShop goldShop;

    private GameObject redPointsGameObj;

    private GameObject whitePointsGameObj;

    private Animator animator;

    private float totalTime = 0f;

    private bool playPoint = false;

    /// <summary>
    /// _index and _random carry the target slot and angle offset from RotationTurntable to
    /// StopItween.
    /// </summary>
    private int _index;

    private int _random;

    private int _resultIndex;

    private int _propIndex;

    void Awake() {
        if (!isInited) {
            Body = this.transform.Find("Body").gameObject;
            goldShop = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop").transform.Find("GoldShop").GetComponent<GoldShop>();
            isInited = true;
            bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();

            redPointsGameObj = this.transform.Find("Body/BG/RedPoints").gameObject;
            whitePointsGameObj = this.transform.Find("Body/BG/WhitePoints").gameObject;
            animator = this.transform.Find("Body/body/GoSprite").GetComponent<Animator>();
            paidSpriteName = labelSprite.spriteName;
        }
    }

    void Start() {
        SoundMgr.Instance.LoadSound("选择关卡");
        turntableList = ResourcesMgr.Instance.TurntableList;
        propList = ResourcesMgr.Instance.TurntablePropList;

        foreach (TurntableProp item in propList) {
            propTotal += item.Prob;
        }
        IsFree();
    }

    /// <summary>
    /// Weighted slot draw. The slot with Id 1 is left out of the total when the player already owns
    /// cannon 1. Its odds are its table Prob, raised by a lifetime spin counter kept in
    /// PlayerPrefs. Returns the slot index, or -1 if the roll passes every cumulative bound.
    /// </summary>
    private int RandomResult() {
        total = 0;
        int miss = 0;
        int divination = 0;
        foreach (Turntable turntable in turntableList) {
            if (turntable.Id == 1) {
                divination = turntable.Prob;
            }
            // 如果拥有神策不参加概率计算
            if (Player.Instance.GetPlayerCannon(1) != null && turntable.Id == 1) {
                continue;
            }
            total += turntable.Prob;
        }

        int turntableCount = PlayerPrefs.GetInt("TurntableCount", 0);
        // The counter goes up on every call, so each spin counts toward the raised odds.
        PlayerPrefs.SetInt("TurntableCount", turntableCount + 1);
        Debugger.Log("turntable count: " + turntableCount);

        // 根据转盘次数调整神策概率
        if (turntableCount >= 25) {
            if (turntableCount >= 40) {
                if (turntableCount >= 45) {
                    if (turntableCount >= 50) {
                        divination = 5000;
                    } else {
                        divination = 1000;
                    }
                } else {
                    divination = 500;
                }
            } else {
                divination = 200;
            }
        }

        // Random.Range with ints excludes the upper bound, so rate runs from 0 to total − 1.
        int rate = Random.Range(0, total);
        int turntableProb = 0;
        for (int i = 0; i < turntableList.Count; i++) {
            if (turntableList[i].Id == 1) {
                // 拥有神策不会再抽中神策
                if (Player.Instance.GetPlayerCannon(1) != null) {
                    continue;
                }
                // The Id 1 slot wins outright when rate < divination, checked only if no earlier
                // slot has already returned. If it does not win, its own Prob still adds to the
                // running bound.
                if (rate < divination) {
                    return i;
                }
            }

            turntableProb +=  + turntableList[i].Prob;
            if (rate < turntableProb) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Rolled on every spin, but used only when the wheel lands on slot 4 or 9.
    /// </summary>
    private int RandomProp() {
        int rate = Random.Range(0, propTotal);
        int turntableProb = 0;
        for (int i = 0; i < propList.Count; i++) {
            turntableProb += +propList[i].Prob;
            if (rate < turntableProb) {
                return i;
            }
        }
        return -1;
    }

    private void RotationTurntable(int index) {
        clickButton.enabled = false;
        closeButton.enabled = false;

        playPoint = true;
        // 随机偏移角度
        int offset = Random.Range(-15, 15);
        Debug.Log(this.transform.rotation.z + "~~" + (-(index * 36 + offset)).ToString());
        this._index = index;
        this._random = offset;
        // A large relative spin at fixed speed for the visual whirl; it is named so StopItween can
        // stop it.
        iTween.RotateBy(pointer,
            iTween.Hash("amount", new Vector3(0, 0, -20000),
                "islocal", false,
                "speed", 200f,
                "name", pointer.gameObject.name));
        // buttons stay disabled from here until EndPlay, 3.5 s later in total.
        Invoke("StopItween", 1f);
    }

    private void StopItween() {
        float time = 2.5f;
        iTween.StopByName(pointer, pointer.name);
        Debugger.Log(pointer.transform.eulerAngles.z);
        // Each of the ten slots spans 36 degrees, plus two extra turns. Example: slot 3 with
        // offset 5 targets z = −(108 + 5 + 720) = −833.
        iTween.RotateTo(pointer, iTween.Hash("z", -(_index * 36 + _random + 720f), "time", time));
        Invoke("EndPlay", time);
    }

    private void EndPlay() {
        clickButton.enabled = true;
        closeButton.enabled = true;
        // Slots 4 and 9 grant the prop rolled in Click, using the slot's Amount as the quantity;
        // every other slot grants its own item.
        if (_resultIndex != 4 && _resultIndex != 9) {
            Dictionary<int, int> reward = new Dictionary<int, int>();
            reward.Clear();
            reward.Add(turntableList[_resultIndex].ItemId, turntableList[_resultIndex].Amount);
            bonusDialog.Open(reward);
            Player.Instance.GetPlayerDao().Turntable(
                Player.Instance,
                turntableList[_resultIndex].ItemId, 
                turntableList[_resultIndex].Amount
            );
        } else {
            Dictionary<int, int> reward = new Dictionary<int, int>();
            reward.Clear();
            reward.Add(propList[_propIndex].ItemId, turntableList[_resultIndex].Amount);
            bonusDialog.Open(reward);
            Player.Instance.GetPlayerDao().Turntable(
                Player.Instance,
                propList[_propIndex].ItemId, 
                turntableList[_resultIndex].Amount
            );
        }
        Player player = Player.Instance;
        labelSprite.spriteName = paidSpriteName;
        // The free label returns only if the last free spin was not today and the player still has
        // a free spin.
        if (!(System.DateTime.Now.Year == player.FreeLotteryTime.Year
            && System.DateTime.Now.DayOfYear == player.FreeLotteryTime.DayOfYear)) {
            if (player.IsFreeLottery) {
                labelSprite.spriteName = "label_free";
            }
        }
        animator.enabled = true;
        // Rebind restarts the pointer animator that Click turned off for the spin.
        animator.Rebind();
        playPoint = false;
        redPointsGameObj.gameObject.SetActive(true);
        whitePointsGameObj.gameObject.SetActive(true);
    }

    public void Click() {
        try {
            Player player = Player.Instance;
            // A free spin takes priority: diamonds are charged only when IsFreeLottery is false.
            if (player.Diamond >= 20 || player.IsFreeLottery) {
                int index = RandomResult();
                _resultIndex = index;

                _propIndex = RandomProp();

                LogFactory.LogLottery(player.IsFreeLottery);
                if (!player.IsFreeLottery) {
                    player.AddDiamond(-20);
                    Player.Instance.GetPlayerDao().SaveData(player);
                } else {
                    // Using the free spin clears the flag and stamps today's date, which EndPlay
                    // checks before showing the free label.
                    player.IsFreeLottery = false;
                    player.FreeLotteryTime = System.DateTime.Now;
                    Player.Instance.GetPlayerDao().SaveData(player);
                }
                RotationTurntable(index);
                animator.enabled = false;
				DataEyeController.Instance.BuyTurntable();
            } else {
                // The low-diamond case is thrown and caught right away, and the catch opens the
                // gold shop.
                throw new ResponseException(3001, "钻石不足，是否前往商场购买?");
            }
        } catch (ResponseException e) {
            goldShop.Open();
        }
    }

    public void IsFree() {
        Player player = Player.Instance;
        if (!player.IsFreeLottery) {
            DynamicButtonMgr.Instance.IsTurntableFree = false;
        } else {
            DynamicButtonMgr.Instance.IsTurntableFree = true;
        }
    }
    
    public void Open() {
        if (!isInited) {
            Awake();
        }
        Player player = Player.Instance;
        if (player.IsFreeLottery) {
            labelSprite.spriteName = "label_free";
        }
        base.Open();
        PutToBaseDialogMgr();
        LevelChooseController.PutForbitDic(this.ToString(), 1);
    }

    public void Close() {
        base.Close();
        RemoveFromBaseDialogMgr();
        LevelChooseController.RemoveForbitDic(this.ToString());
    }

    /// <summary>
    /// Every 0.2 s the lights step on: both on → red only → white only → red only, and so on, so
    /// they alternate once the first white ring is switched off.
    /// </summary>
    void Update() {
        if (playPoint) {
            totalTime += Time.deltaTime;
            if (totalTime > 0.2f) {
                totalTime = 0f;
                if (redPointsGameObj.activeSelf && whitePointsGameObj.activeSelf) {
                    whitePointsGameObj.SetActive(false);
                } else if (redPointsGameObj.activeSelf) {
                    whitePointsGameObj.SetActive(true);
                    redPointsGameObj.SetActive(false);
                } else {
                    whitePointsGameObj.SetActive(false);
                    redPointsGameObj.SetActive(true);
                }
            }
        }
    }
}
