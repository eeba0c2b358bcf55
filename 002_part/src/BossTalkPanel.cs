/*
 * Shows a boss taunt panel for a chapter: Show picks the taunt text, slides the boss sprite and
 * the label in from off-screen and scales the close button up. When the boss slide ends, a chain
 * of short rotation tweens makes the boss wobble. Each rotation's finish callback destroys that
 * tween and advances tweenStep, and Update reads that step to start the next one. Clicking the
 * panel hides it and hands the stored chapter id to BossMovePath.
 */
using System;
using UnityEngine;

/// <summary>
/// Slides the boss and its taunt in, then wobbles the boss through three rotation tweens. The tweenStep
/// field counts the finished tweens, and Update uses it to start the next one.
/// </summary>
public class BossTalkPanel : MonoBehaviour {
    private UILabel label;
    private BossMovePath bossMovePath;
    private int chapterId;

    private TweenPosition tweenPostion;
    private TweenRotation tweenRotation;
    private int tweenStep = 0; //0. 移动； 1. 左右 2.抖动

    [SerializeField]
    private GameObject panelBossSpriteObj;
    private bool isInited = false;
    private GameObject closeBtnObj;

    string[] strs = new string[] {
        "年轻的冒险者，\n我在后面等着你，\n有种你来打我啊！",
        "算你狠！\n有种你再揍我一次！",
        "我就不信你敢再揍我一次！" ,
        "你你，你给我等着瞧！",
        "大侠，我...(〒﹏〒)",
        "......"
        };

    /// <summary>
    /// isInited is never set in this class, so Show runs these lookups again on every call; each
    /// Find assumes the named children exist.
    /// </summary>
    void Awake() {
        if (!isInited) {
            label = transform.Find("Label").gameObject.GetComponent<UILabel>();
            bossMovePath = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/BossPanel").transform.Find("BossMovePath").GetComponent<BossMovePath>();
            panelBossSpriteObj = transform.Find("Boss").gameObject;
            tweenPostion = panelBossSpriteObj.GetComponent<TweenPosition>();
            closeBtnObj = transform.Find("Button").gameObject;
        }
    }

    void Start() {
    }

    void Update() {
        // A new tween starts only after tweenRotationFinish has destroyed and nulled the previous
        // one. Once tweenStep reaches 3, no branch matches and the wobble stops.
        if (tweenRotation == null) {
            if (tweenStep == 1) {
                tweenRotation = TweenUtil.AddTweenRotation(panelBossSpriteObj, new Vector3(0, 0, -20), new Vector3(0, 0, 15), 0.12f, delegate() { this.tweenRotationFinish(); });
            } else if (tweenStep == 2) {
                tweenRotation = TweenUtil.AddTweenRotation(panelBossSpriteObj, new Vector3(0, 0, 15), new Vector3(0, 0, 0), 0.1f, delegate() { this.tweenRotationFinish(); });
            }
        }
    }

    /// <summary>
    /// Uses the chapterId recorded by the last Show, so Show must have run first.
    /// </summary>
    public void OnClick() {
        gameObject.SetActive(false);
        bossMovePath.Move(chapterId, 0);
    }

    /// <summary>
    /// timeDetla is not read here; all three entrance tweens share the same 1.2 second duration, so
    /// they land together.
    /// </summary>
    public void Show(int chapterId, float timeDetla) {
        if (!isInited) {
            Awake();
        }
        this.chapterId = chapterId;
        gameObject.SetActive(true);
        // Clamps the taunt index: chapterId 2 picks strs[1], while any id above
        // Constants.maxChapterId reuses strs[maxChapterId - 1]; the array must hold at least that
        // many entries.
        int index = chapterId <= Constants.maxChapterId ? chapterId - 1 : Constants.maxChapterId - 1;
        label.text = strs[index];
        GameObject root = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController");
        LevelChooseController controller = root.GetComponent<LevelChooseController>();
        // Sets isPass on the LevelChooseController found at this fixed scene path.
        controller.isPass = true;
        float duration = 1.2f;
        // Resets the start position before tweening, so a repeated Show slides in from the same
        // off-screen point instead of from wherever the last tween left the sprite.
        panelBossSpriteObj.transform.localPosition = new Vector3(-1000, 126, 0);
        TweenUtil.AddTweenPosition(panelBossSpriteObj, panelBossSpriteObj.transform.localPosition, new Vector3(-157, 126, 0), duration, delegate() { this.tweenPositionFinish(); });

        label.transform.localPosition = new Vector3(2000, 110, 0);
        TweenUtil.AddTweenPosition(label.gameObject, label.transform.localPosition, new Vector3(-15, 110, 0), duration, delegate() { });

        closeBtnObj.transform.localScale = Vector3.zero;
        TweenUtil.AddTweenScale(closeBtnObj.gameObject, closeBtnObj.transform.localScale, Vector3.one, duration, delegate() { });
    }

    public void ShowBossWithPosition(Vector3 v) {

    }


    public void tweenPositionFinish() {
        // Resetting tweenStep lets every Show replay the full wobble sequence.
        tweenStep = 0;

        if (panelBossSpriteObj == null) {
            panelBossSpriteObj = GameObject.Find("/UIRoot/LevelChooseMap/LevelChooseController/Buttons/BossMovePath").transform.Find("Panel/BossTalk/Sprite").gameObject;
        }

        // Starts the first wobble (0 to -20 degrees over 0.05s) directly, because Update has no
        // branch for step 0; its finish moves the chain to step 1 (-20 to 15) and then step 2 (15
        // to 0).
        tweenRotation = TweenUtil.AddTweenRotation(panelBossSpriteObj, new Vector3(0, 0, 0), new Vector3(0, 0, -20), 0.05f, delegate() { this.tweenRotationFinish(); });
    }


    //左右抖动
    public void tweenRotationFinish() {
        // Removing the finished component keeps tweens from piling up on the sprite, and the null
        // lets Update's check start the next step.
        UnityEngine.Object.Destroy(tweenRotation);
        tweenRotation = null;
        tweenStep++;
    }
}
