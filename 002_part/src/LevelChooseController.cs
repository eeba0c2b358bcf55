/*
 * Runs the level-select map. The map scrolls vertically by drag, by fling inertia, by a timed
 * auto-scroll and by following a boss move path. Only the chapter in view and one neighbour keep
 * their buttons and backgrounds active. Start reads player progress to set up chapter and level
 * buttons, then either places the map and head marker directly or calls LockAnim for boss entry,
 * star pop and door-unlock sequences built from chains of name-based Invoke calls. Those steps
 * share levelNumber, starNumber and isPass, so each invoked step reads what its scheduler stored.
 * Ids above 10000 mean a chapter boss (10000 + chapter), and any entry in the static forbid
 * dictionary blocks taps and drags.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

#pragma warning disable 108,114

public class LevelChooseController : MonoBehaviour {
	/// <summary>
	/// Extra ceiling for unlockedLevel, applied in Start after the cap by chapter count times
	/// stages per chapter.
	/// </summary>
	const int MAXLEVEL = 102;

	/// <summary>
	/// OnTap ignores taps while this is true, and OnFingerUp clears it.
	/// </summary>
	public static bool isButtonPressed = false;
	/// <summary>
	/// Values above 10000 name a chapter boss. OpenPreparePanel resets it to -1, so a requested
	/// panel opens at most once.
	/// </summary>
	public static int LevelToOpen = 0;		// 从游戏中带回来需要打开的面板
	public static int addStageGold = 0;

	/// <summary>
	/// Scroll offset added to oriPos.y. Drags, inertia and auto-scroll clamp it between
	/// topBGPosition and bottomBGPosition; SetPositionOffset and the boss-path follow do not.
	/// </summary>
	private float offsetY = 0;
	/// <summary>
	/// Highest regular level the player may open: MaxStageId + 1, capped by the total stage count
	/// and by MAXLEVEL.
	/// </summary>
	private int unlockedLevel = 1;
	/// <summary>
	/// Fling velocity in units per second, left by the end of a drag and decayed each frame in
	/// Update.
	/// </summary>
	private float speedY = 0;
	private bool isDraging = false;
	/// <summary>
	/// Start position of the controller with y forced to 0; every scroll places both the controller
	/// and the background at oriPos plus the offset.
	/// </summary>
	private Vector3 oriPos;

	public Transform bgTransform;
	public GameObject headSprite;
	public LevelButton[] buttons;
	public tk2dSpriteAnimator[] chapters;
    /// <summary>
    /// One sprite per chapter plus one more, which ShowBG enables together with the last chapter.
    /// </summary>
    private tk2dSprite[] backgrounds;

    /// <summary>
    /// Clamp limits for offsetY, rescaled in Start. At Scale 1.1 the top becomes (int)(-9625 -
    /// 56.8) = -9681 and the bottom (int)56.8 = 56.
    /// </summary>
    private int topBGPosition = -8750;
	private int bottomBGPosition = 0;

	public BoxCollider[] chaptersBoxCollider;
	private PreparePanel preparePanel;

	public ParticleSystem guangquanPar;
	public ParticleSystem passPar;

	public ChapterStar chapterStar;
	private BuyGiftDialog buyGiftDialog;
	public MoreStarDialog moreStarDialog;
	private RoleShop roleShop;
	private BossTalkPanel bossTalkPanel;
	public GameObject smallStar;
	public GameObject midStar;
	public GameObject bigStar;

	private GameObject settingPanelObj;		// 设置按钮，帮助按钮，排行榜按钮三个按钮
	private GameObject settingHelpObj;		// 设置面板和帮助菜单

    /// <summary>
    /// Keyed by GameObject name and filled once in SetChapters; ShowButton and HideButton look up
    /// "Chapter" + id here.
    /// </summary>
    private Dictionary<string, GameObject> chapterObjDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keyed by GameObject name and filled in SetButtons; chapter show and hide look up
    /// "LevelButton" + level here.
    /// </summary>
    private Dictionary<string, GameObject> levelButtonObjDic = new Dictionary<string, GameObject>();

	// BossMovePath(2016/06/16)
	private BossMovePath bossMovePath;
	/// <summary>
	/// While true, Update scrolls the map by 2000 units per second and OnDrag is ignored. It is
	/// toggled only by the invoked SetMoveTrue and SetMoveFalse.
	/// </summary>
	private bool isMove;

	/// <summary>
	/// Resolves scene objects by absolute path and allocates the arrays that Start and OnMoved
	/// index, so it must run before Start. It also stores this instance in the static field that
	/// invoked callbacks use to reach AutoOpenPreparePanel.
	/// </summary>
	private void Awake(){
		buyGiftDialog = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop").transform.Find("BuyGiftDialog").GetComponent<BuyGiftDialog>();
		settingPanelObj = GameObject.Find("/UIRoot/Camera/Panel/BLAnchor/Setting").transform.Find("SettingPanel").gameObject;
		settingHelpObj = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Setting").transform.Find("SettingHelp").gameObject;
		preparePanel = GameObject.Find("/UIRoot/Camera/LevelChooseMoudule").transform.Find("PreparePanel").GetComponent<PreparePanel>();

		chapterStar = GameObject.Find ("/UIRoot/Camera/Panel/TLAnchor/AllStars").GetComponent<ChapterStar>();
		moreStarDialog = GameObject.Find ("/UIRoot/Camera/Panel/CenterAnchor").transform.Find ("MoreStarDialog").GetComponent<MoreStarDialog> ();

		// One flag per chapter, written by OnMoved, ShowButton and HideButton and read by ShowBG.
		activeChapters = new bool[12];
		for (int i = 0; i < 12; i++) {
			activeChapters [i] = false;
		}


		Transform backgroundsTransform = GameObject.Find("/UIRoot/LevelChooseMap/BG/BGs").transform;
        // Children are looked up as BackGround1 to BackGround13.
        backgrounds = new tk2dSprite[13];
        for (int i = 0; i < 13; i++) {
            backgrounds[i] = backgroundsTransform.Find("BackGround" + (i + 1)).GetComponent<tk2dSprite>();
        }

        // A chapter without a VFX_xingMen child leaves its psObjs slot unset.
        for (int i = 0; i < 12; i++) {
            var psTransform = transform.Find("Buttons/Chapter" + (i + 1) + "/VFX_xingMen");
            if (psTransform != null) {
                psObjs[i] = psTransform.gameObject;
            }
        }

		// Static handle used as LevelChooseController.levelChooseController by the auto-open
		// paths.
		levelChooseController = this;
	}
	
	/// <summary>
	/// The order matters here. SetChapters and SetButtons fill the name dictionaries that OnMoved
	/// needs, so they must finish before any SetPositionOffset call positions the map.
	/// </summary>
	void Start () {
		
		forbidDic.Clear ();
		offsetY = 0;
		speedY = 0;
		isDraging = false;
		oriPos = transform.position;
		oriPos.y = 0;
		// Example: with MaxStageId 20 and enough stages overall, the player may open up to level
		// 21.
		unlockedLevel = Mathf.Min (Player.Instance.MaxStageId + 1, Constants.maxChapterId * Constants.chapterStageNum);
		passPar.gameObject.SetActive (false);

		SoundMgr.Instance.LoadSound ("选择关卡");

		// 计算游戏是否开放
		if (unlockedLevel > MAXLEVEL) {
			unlockedLevel = MAXLEVEL;
		}

		SetChapters();
		SetButtons();
		chapterStar.Refresh();


		// Snapshot of the last played level: 0 or less means none, and above 10000 means a boss.
		// lastLevelStar is that level's star count, used to detect an improvement.
		lastLevel = Player.Instance.LastLevel;
		lastLevelStar = Player.Instance.LastLevelStar;

		// boss运动
		GameObject bossPanelObj = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/BossPanel");
		bossTalkPanel = bossPanelObj.transform.Find ("BossTalkPanel").GetComponent<BossTalkPanel>();
		bossMovePath = bossPanelObj.transform.Find ("BossMovePath").GetComponent<BossMovePath>();

		// Regular levels map to chapters by integer division: level chapterStageNum gives chapter
		// 1 and the next level gives chapter 2. A boss id 10003 gives chapter 3 directly.
		lastChapter = (lastLevel - 1) / Constants.chapterStageNum + 1;
		if(lastLevel > 10000) {
			lastChapter = lastLevel - 10000;
		}

        // No chapter is marked active yet, so this hides every background until the first OnMoved
        // marks the visible chapters.
        ShowBG();

        // Both limits are stretched by Scale, with 568 added beyond each end for every unit of
        // Scale above 1.
        topBGPosition = (int)(topBGPosition * LevelChooseBGAdaption.Scale - (568) * (LevelChooseBGAdaption.Scale - 1f));
		bottomBGPosition = (int)(bottomBGPosition * LevelChooseBGAdaption.Scale + (568) * (LevelChooseBGAdaption.Scale - 1f));

		// This path needs isHideMist to be false, a recent level and at least five stages played.
		// Otherwise LockAnim picks the position and plays the return animations.
		if (!isHideMist && Player.Instance.LastLevel > 0 &&  Player.Instance.PlayStageCount >= 5) {
			if (lastLevel > 10000) {
				int chapter = lastLevel - 10000;
				if (chapter <= Constants.maxChapterId && !Player.Instance.GetBossMoveIdList().Contains(chapter + 1) && 
					Player.Instance.GetPlayerBossStage (lastLevel) != null && Player.Instance.GetPlayerBossStage (lastLevel).Star > 0) {
					SetPositionOffset(Mathf.Min ((Player.Instance.MaxChapterId - 1) * Constants.chapterStageNum + 1, Constants.chapterStageNum * Constants.maxChapterId));
				} else {
					SetPositionOffset(chapter * Constants.chapterStageNum);
				}
			} else {
				SetPositionOffset(lastLevel);
			}

			// Set after positioning. From now on, SetPositionOffset returns at once, so
			// HeadPosition and later calls cannot move the map.
			isOpenMist = true;
			HeadPosition();
		} else {
			LockAnim();
		}
	}

	private bool isOpenMist = false;

	// 有最佳记录时help的位置
	void HeadPosition () {

		 // 是否已经到了最大关卡
		 // 最大关卡对应的箭头位置
		 // 最大关卡关卡分三种情况：
		 //1 boss关
		 //2 常规关卡
		 //3 通关完成成就
		 //4 普通关卡最大值往下拖之后又到boss关
	
		 //判断条件：
		 //1 是否已经到了最大
		 //2 是否是boss关
		 //3 最大关卡达到多少

		if (lastLevel != 0) {
			if (Player.Instance.isMaxStage) {
				if (lastLevel > 10000) {
					// 双结论
					if (LevelChooseController.LevelToOpen > 0 && lastLevel == LevelChooseController.LevelToOpen) {
						// 由于boss时执行自动打开关卡的协程,导致出现卡死问题
					} else {
						int level = (lastLevel - 10000) * Constants.chapterStageNum + 1;
						// Boss id 10000 + c uses zero-based chapter index c - 1, and the marker
						// sits 50 units left of and above its target.
						headSprite.transform.position = chapters[lastLevel - 10001].gameObject.transform.position + new Vector3 (-50, 50, 0);///2016/07/12
						levelNumber = (lastLevel - 10000) * Constants.chapterStageNum;

						guangquanPar.gameObject.SetActive (false);
						string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton" + (levelNumber + 1);
						tk2dSpriteAnimator lock1 = GameObject.Find (objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator> ();
						lock1.Play ("lock");
						tk2dSpriteAnimator typeAnim = GameObject.Find (objNamestr).transform.Find ("TypeAnim").GetComponent<tk2dSpriteAnimator> ();
						typeAnim.gameObject.SetActive (false);

						bossMovePath.AddOnFinished (() => {});

					}
				} else {
					// 根据有没有过最大的关卡数，判断是否是在通过的那一刻按了back
					if (unlockedLevel - lastLevel == 1) {
						PlayerStage ps = Player.Instance.GetPlayerStage (lastChapter, lastLevel);
						// The remainder is 1 when unlockedLevel opens a new chapter, which means
						// lastLevel was that chapter's last regular stage. That case takes the
						// else branch.
						if (unlockedLevel % Constants.chapterStageNum - 1 != 0) {
							if (ps != null && ps.Star > 0) {
								headSprite.transform.position = buttons [lastLevel - 1].gameObject.transform.position + new Vector3 (-50, 50, 0);///2016/07/12
								guangquanPar.gameObject.SetActive (false);
								string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton" + (lastLevel + 1);
								tk2dSpriteAnimator lock1 = GameObject.Find (objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator> ();
								lock1.Play ("lock");
								string objNamestr2 = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton" + (lastLevel);
								tk2dSpriteAnimator anim = GameObject.Find (objNamestr2).transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator> ();
								anim.Play ("0");
								tk2dSpriteAnimator typeAnim = GameObject.Find (objNamestr).transform.Find ("TypeAnim").GetComponent<tk2dSpriteAnimator> ();
								typeAnim.gameObject.SetActive (false);
							}
						} 
						else {
							if (ps != null && ps.Star > 0) {
								headSprite.transform.position = buttons [lastLevel - 1].gameObject.transform.position + new Vector3 (-50, 50, 0);///2016/07/12
								string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton" + (lastLevel);
								tk2dSpriteAnimator anim = GameObject.Find (objNamestr).transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator> ();
								anim.Play ("0");
								tk2dSpriteAnimator typeAnim = GameObject.Find (objNamestr).transform.Find ("TypeAnim").GetComponent<tk2dSpriteAnimator> ();
								typeAnim.gameObject.SetActive (false);
							}
						}	
					}
				}
			} else {
				if (lastLevel < 10000 && lastLevelStar != 0 && Player.Instance.GetPlayerStage(lastChapter, lastLevel).Star > lastLevelStar) {
				}
			}
		}
	}

	/// <summary>
	/// Picks where to scroll for the current progress. Example: MaxStageId = chapterStageNum gives
	/// offsetLevel chapterStageNum + 1, remainder 1, chapterId 1, and so boss id 10001. The next
	/// stage stays locked until that boss is beaten. With MaxStageId 0 the division gives chapter
	/// 0, so the result stays 1.
	/// </summary>
	private int GetOffsetLevel() {
		int offsetLevel = Mathf.Min (Player.Instance.MaxStageId + 1, Constants.chapterStageNum * Constants.maxChapterId);
		if (offsetLevel % Constants.chapterStageNum == 1) {		// boss关的下一个关卡
			int chapterId = offsetLevel / Constants.chapterStageNum;
			if (chapterId > 0) {
				offsetLevel = 10000 + chapterId;
			} 
		}
		return offsetLevel;
	}

	// 动画锁链
	public void LockAnim () {
		bool unlockflag = false;
		if (lastLevel <= 0) {
			// The current chapter's boss has not made its entry yet. Its talk panel is shown, and
			// once the move path finishes the boss object appears and the map auto-scrolls.
			if (!Player.Instance.GetBossMoveIdList().Contains(Player.Instance.MaxChapterId) && Player.Instance.MaxChapterId <= Constants.maxChapterId) {
				if (Player.Instance.MaxChapterId == 1) {
					SetPositionOffset (1);
				} else {
					SetPositionOffset (GetOffsetLevel());
				}
				// 显示talk框 
				
				bossTalkPanel.Show(Player.Instance.MaxChapterId, 2);
				// 通知boss显示
				/// boss入场
				bossMovePath.AddOnFinished(delegate {
					GameObject bossObject = transform.Find("Buttons/Chapter" + Player.Instance.MaxChapterId + "/Boss").gameObject;
					bossObject.SetActive(true);
					float delayTime = 0.8f;
					// SetMoveTrue fires at 0.6 s and SetMoveFalse at 1.3 s, so Update auto-scrolls
					// for about 0.7 s, roughly 1400 units before clamping.
					Invoke ("SetMoveTrue", 0.6f);
					Invoke ("SetMoveFalse", 0.5f + delayTime);
					Invoke ("SetPassFalse", 0.5f + delayTime);	// 防止boss入场画面太久，导致点击panel流程后，屏幕又有梦幻效果，从新变显示
				});

			} else if(unlockedLevel > 0  && unlockedLevel < buttons.Length + 1) {
				SetPositionOffset(GetOffsetLevel());
				if (Player.Instance.MaxChapterId <= Constants.maxChapterId) {
					bossTalkPanel.ShowBossWithPosition(chapters[Player.Instance.MaxChapterId - 1].transform.position);
				}
			}
		} else if(lastLevel > 10000) {
			int chapter = lastLevel - 10000;
			// The boss was beaten and the next chapter's boss has not moved yet. The map goes to
			// the newly opened stage and the next boss talks.
			if (!Player.Instance.GetBossMoveIdList().Contains(chapter + 1) && Player.Instance.GetPlayerBossStage(lastLevel) != null && Player.Instance.GetPlayerBossStage(lastLevel).Star > 0
				&& Player.Instance.MaxChapterId <= Constants.maxChapterId) {
				SetPositionOffset(Player.Instance.MaxStageId + 1);
				bossTalkPanel.Show(Player.Instance.MaxChapterId, 2);
			} else {
				SetPositionOffset((chapter) * Constants.chapterStageNum);
			}
		} else {
			SetPositionOffset(lastLevel);
			if (Player.Instance.MaxChapterId <= Constants.maxChapterId) {
				bossTalkPanel.ShowBossWithPosition(chapters[Player.Instance.MaxChapterId - 1].transform.position);
			}
		}



		// boss运动 END

		if (lastLevel != 0) {
			if(Player.Instance.isMaxStage) {			// 是否已经到了最大关卡
				if (lastLevel > 10000) {	// 如果是boss关卡 ，help要移动到下一个普通关卡
					// 两结论
					if (LevelChooseController.LevelToOpen > 0 && lastLevel == LevelChooseController.LevelToOpen) {
						// The panel for this boss was requested, so it opens directly and the
						// unlock sequence is skipped.
						LevelChooseController.levelChooseController.AutoOpenPreparePanel(LevelChooseController.LevelToOpen);
					} else {
						// boss 通过动画
						int level = (lastLevel - 10000) * Constants.chapterStageNum + 1;
						headSprite.transform.position = chapters[lastLevel - 10001].gameObject.transform.position + new Vector3 (-50, 50, 0);
						// The last stage of the beaten chapter. When it equals the total stage
						// count, there is no next button to unlock, so the method returns.
						levelNumber = (lastLevel - 10000) * Constants.chapterStageNum;
						if (levelNumber == Constants.chapterStageNum * Constants.maxChapterId) {
							return;
						}
						unlockflag = true;

						guangquanPar.gameObject.SetActive (false);
						// This is the first stage of the next chapter, locked first so that the
						// door sequence can open it.
						string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton" + (levelNumber + 1);
						tk2dSpriteAnimator lock1 = GameObject.Find (objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator> ();
						lock1.Play ("lock");


						// With delayTime 0.8 the steps fire at these times: scroll 0.6–1.3 s, head
						// move at 1.4 s, lock shake at 1.8 s, ring at 2.1 s, goal at 2.2 s and
						// isPass cleared at 3.8 s. Each step reads levelNumber as set above.
						bossMovePath.AddOnFinished (() => {
								GameObject bossObject = transform.Find("Buttons/Chapter" + Player.Instance.MaxChapterId + "/Boss").gameObject;
								bossObject.SetActive(true);
								float delayTime = 0.8f;
								Invoke ("SetMoveTrue", 0.6f);
								Invoke ("SetMoveFalse", 0.5f + delayTime);
								Invoke ("OpenDoor", 1f + delayTime);
								Invoke ("MoveHeadSpr", 0.6f + delayTime);
								Invoke ("GoalDoor", 1.4f + delayTime);
								Invoke ("ShowSprite", 1.3f + delayTime);
								Invoke ("SetPassFalse", 3f + delayTime);	// 防止boss入场画面太久，导致点击panel流程后，屏幕又有梦幻效果，从新变显示
						});
					}
				} else {
					// 根据有没有过最大的关卡数，判断是否是在通过的那一刻按了back
					if (unlockedLevel - lastLevel == 1) {
						PlayerStage ps = Player.Instance.GetPlayerStage (lastChapter, lastLevel);
						// 如果是否普通关卡
						if (unlockedLevel % Constants.chapterStageNum - 1 != 0) {
							if (ps != null && ps.Star > 0) {
								// 播放开锁动画
								int star = ps.Star;
								// Unlocks the next regular stage with the full pass sequence.
								PassAnim (lastLevel, star,true);
								unlockflag = true;
							} else {
								unlockflag = false;
							}
						} else {  // 普通关卡的倒数第二关
							if (ps != null && ps.Star > 0) {
								int star = Player.Instance.GetPlayerStage (lastChapter, lastLevel).Star;
								// The last stage of a chapter was cleared. Stars pop, then after
								// star * 0.4 + 1 s the head glides to the boss, which is 2.2 s for
								// 3 stars.
								StarShake (lastLevel, star,true);

								// help的动画
								headSprite.transform.position = buttons [levelNumber - 1].gameObject.transform.position + new Vector3 (-50, 50, 0);
								Invoke("MoveHeadToBoss", star * 0.4f + 1f);	// 最后一颗星弹出的时间 + 1秒的停顿
							}
						}
					} else {
						// lastLevel is not the newest level, so only the requested panel is
						// opened.
						LevelChooseController.levelChooseController.AutoOpenPreparePanel(LevelChooseController.LevelToOpen);
					}
				}
			} else {
				if (lastLevel < 10000) {
					LevelChooseController.levelChooseController.AutoOpenPreparePanel(LevelChooseController.LevelToOpen);
					// Example: the level was entered with 1 star and now has 3. The stars are
					// popped again, with passed false, so no door opens.
					if (lastLevelStar != 0 && Player.Instance.GetPlayerStage(lastChapter, lastLevel).Star > lastLevelStar) {
						int star = Player.Instance.GetPlayerStage (lastChapter, lastLevel).Star;
						StarShake (lastLevel, star, false);

					}
				} 
			}
		}
	}

	/// <summary>
	/// Redirects LevelToOpen when it differs from the last played level. The last stage of a
	/// chapter leads to that chapter's boss, a boss leads to the next chapter's first stage, and
	/// any other level keeps the request. A target that already has stars is dropped to -1. The
	/// panel then opens only for unlocked levels or boss ids.
	/// </summary>
	public void AutoOpenPreparePanel(int level) {
		Debug.Log ("AutoOpenPreparePanel");
		int lastLevel = Player.Instance.LastLevel;

		if (LevelChooseController.LevelToOpen > 0) {
			if (lastLevel != LevelChooseController.LevelToOpen) {
				if (lastLevel < 10000) {
					if (lastLevel % Constants.chapterStageNum == 0) {
						// Example: lastLevel = 2 * chapterStageNum gives boss id 10002.
						LevelChooseController.LevelToOpen = 10000 + lastLevel / Constants.chapterStageNum;
						if (Player.Instance.GetPlayerBossStage(LevelChooseController.LevelToOpen) != null && Player.Instance.GetPlayerBossStage(LevelChooseController.LevelToOpen).Star > 0) {
							LevelChooseController.LevelToOpen = -1;
						}
					} else {
						Debug.Log (Player.Instance.GetPlayerStage(LevelChooseController.LevelToOpen));
						PlayerStage levelStage = Player.Instance.GetPlayerStage(LevelChooseController.LevelToOpen);
						if (levelStage != null && levelStage.Star > 0) {
							LevelChooseController.LevelToOpen = -1;
						}
					}
				} else {
					// Example: lastLevel 10002 gives level 2 * chapterStageNum + 1.
					LevelChooseController.LevelToOpen = (lastLevel - 10000) * Constants.chapterStageNum + 1;
					PlayerStage levelStage = Player.Instance.GetPlayerStage(LevelChooseController.LevelToOpen);
					if (levelStage != null && levelStage.Star > 0) {
						LevelChooseController.LevelToOpen = -1;
					}
				}
			}
			Debug.Log (LevelChooseController.LevelToOpen);

			if (LevelChooseController.LevelToOpen > 0) {
				// Boss ids skip the unlock check here. OpenPreparePanel applies the star
				// requirement for them instead.
				if (LevelChooseController.LevelToOpen <= unlockedLevel || LevelChooseController.LevelToOpen > 10000) {
					// At this tutorial step, level 3 only notifies the guide and does not open the
					// panel.
					if(LevelChooseController.LevelToOpen == 3 && Player.Instance.GuideStep == 4) {
						Messenger.Broadcast("CheckGuideStep");
					} else {
						if (LevelChooseController.LevelToOpen == 5) {
							Messenger.Broadcast ("CheckGuideStep");
						}
                        if (LevelToOpen == 11) {
                            Messenger.Broadcast("CheckGuideStep");
                        }
                        if (LevelToOpen == 13) {
                            Messenger.Broadcast("CheckGuideStep");
                        }
                        if (LevelToOpen == 27) {
                            Messenger.Broadcast("CheckGuideStep");
                        }

                        OpenPreparePanel(LevelToOpen);
					}
				}
			}
		}
	}

	void SetPosition() {
		SetPositionOffset(levelNumber+10);
	}

	void SetMoveFalse() {
		isMove = false;
	}

	void SetMoveTrue() {
		isMove = true;
	}

	/// <summary>
	/// levelNumber / chapterStageNum minus 1 is the zero-based chapter. Example: levelNumber = 2 *
	/// chapterStageNum gives index 1. The panel auto-opens at 1.5 s, while the 2 s head tween is
	/// still running.
	/// </summary>
	void MoveHeadToBoss() {
		int chapterNumber = levelNumber/Constants.chapterStageNum;
		if (chapterNumber <= 0) {
			chapterNumber = 0;
		} else {
			chapterNumber -= 1;
		}
		
		Vector3 toPos = chapters [chapterNumber].gameObject.transform.position + new Vector3(-50,50,0);
		iTween.MoveTo (headSprite, toPos, 2);
		Invoke ("InvokeAutoOpenPreparePanel", 1.5f);
		Invoke ("SetPassFalse", 1.5f);	// 防止boss入场画面太久，导致点击panel流程后，屏幕又有梦幻效果，从新变显示
	}

	void InvokeAutoOpenPreparePanel() {
		LevelChooseController.levelChooseController.AutoOpenPreparePanel(LevelChooseController.LevelToOpen);
	}

	/// <summary>
	/// Stores the level that the parameterless overload shakes, then schedules OpenDoor after
	/// timeDelta seconds.
	/// </summary>
	void UnlockClound(int level, float timeDelta) {
		lockCloundLevel = level;
		Invoke ("OpenDoor", timeDelta);
	}

	/// <summary>
	/// Shakes the lock sprite of LevelButton + lockCloundLevel by 10 units in y over 1.2 s.
	/// </summary>
	void UnlockClound() {
		Hashtable sParams = new Hashtable();
		sParams.Add("amount", new Vector3(0,10,0));
		sParams.Add("time", 1.2f);
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+lockCloundLevel;
		tk2dSpriteAnimator lock1 = GameObject.Find(objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator>();
		iTween.ShakePosition (lock1.gameObject, sParams);
	}

	/// <summary>
	/// Pass sequence for a cleared level with s stars. The steps fire at these times: head move
	/// 0.2s+1.3, lock shake 0.2s+2, ring and goal 0.2s+2.3, isPass cleared 0.2s+4. For 3 stars that
	/// is 1.9, 2.6, 2.9 and 4.6 s. While isPass is true, taps and drags are ignored.
	/// </summary>
	public void PassAnim(int lastLevel, int star, bool passed) {
		Debug.Log ("PassAnim");

		levelNumber = lastLevel;
		starNumber = star;
		isPass = passed;				// 判断是通过关卡，还是没有通过。如果通过就播放开门动画

		Debugger.Log ("333333333333");
		headSprite.transform.position = buttons[levelNumber - 1].gameObject.transform.position + new Vector3 (-50, 50, 0);
		guangquanPar.gameObject.SetActive (false);

		StarShake (lastLevel, star, passed);

		// The next level's button, which is locked and has its type badge hidden so that GoalDoor
		// can reveal it.
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+(levelNumber + 1);
		tk2dSpriteAnimator lock1 = GameObject.Find(objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator>();
		lock1.Play("lock");
		tk2dSpriteAnimator typeAnim = GameObject.Find(objNamestr).transform.Find ("TypeAnim").GetComponent<tk2dSpriteAnimator>();
		typeAnim.gameObject.SetActive (false);

		Invoke("OpenDoor", star * 0.2f + 2f);
		Invoke ("MoveHeadSpr", star * 0.2f + 1.3f);
		Invoke ("ShowSprite", star * 0.2f + 2.3f);
		Invoke ("GoalDoor", star * 0.2f + 2.3f);
		Invoke ("SetPassFalse", star * 0.2f + 4f);
	}

	/// <summary>
	/// Reads levelNumber at fire time, so it targets the button after the one stored by the step
	/// that scheduled it.
	/// </summary>
	void OpenDoor() {
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+(levelNumber + 1);
		tk2dSpriteAnimator lock1 = GameObject.Find (objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator> ();
		lock1.Play("lock");
		Hashtable sParams = new Hashtable();
		sParams.Add("amount", new Vector3(0,10,0));
		sParams.Add("time", 0.3f);
		iTween.ShakePosition (lock1.gameObject, sParams);
	}

	/// <summary>
	/// buttons[levelNumber] is the zero-based slot of level levelNumber + 1, the same object named
	/// in the path below. The number sprite is hidden, and the lock sprite plays the stage-type
	/// clip.
	/// </summary>
	void GoalDoor() {
		passPar.transform.position = buttons [levelNumber].gameObject.transform.position;
		passPar.gameObject.SetActive (true);
		passPar.Play ();
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+(levelNumber + 1);
		tk2dSpriteAnimator anim = GameObject.Find(objNamestr).transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator>();
		anim.gameObject.SetActive (false);

		int type = ResourcesMgr.Instance.GetStageType (levelNumber + 1);
		tk2dSpriteAnimator lock1 = GameObject.Find(objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator>();
		string animString = GoalAnim (type);
		lock1.Play (animString);
		tk2dSpriteAnimator typeAnim = GameObject.Find(objNamestr).transform.Find ("TypeAnim").GetComponent<tk2dSpriteAnimator>();
		bool active = GoalActive (type);
		typeAnim.gameObject.SetActive (active);
	}

	void MoveHeadSpr() {
		Vector3 toPos = buttons [levelNumber].gameObject.transform.position + new Vector3(-50,50,0);
		iTween.MoveTo (headSprite, toPos, 2);
	}

	void ShowSprite() {
		guangquanPar.gameObject.SetActive (true);
		Invoke ("AutoOpen", 1f);
		Invoke ("SetPassFalse", 2f);
	}

	/// <summary>
	/// Stage types 1, 3 and 5 share a clip name. Type 0 and unknown types return an empty string.
	/// </summary>
	string GoalAnim(int state) {
		string animString = string.Empty;
		switch(state) {
		case 0:
			break;
		case 1:
			animString = "lan";
			break;
		case 2:
			animString = "lv";
			break;
		case 3:
			animString = "lan";
			break;
		case 4:
			animString = "hong";
			break;
		case 5:
			animString = "lan";
			break;
		default:
			break;
		}
		return animString;
	}

	/// <summary>
	/// Only stage types 2, 3 and 4 show the type badge.
	/// </summary>
	bool GoalActive(int state) {
		bool active = false;
		switch(state) {
		case 0:
			break;
		case 1:
			active = false;
			break;
		case 2:
			active = true;
			break;
		case 3:
			active = true;
			break;
		case 4:
			active = true;
			break;
		case 5:
			active = false;
			break;
		default:
			break;
		}
		return active;
	}

	/// <summary>
	/// Invoked by name from ShowSprite one second after the ring appears.
	/// </summary>
	void AutoOpen() {
		LevelChooseController.levelChooseController.AutoOpenPreparePanel(LevelChooseController.LevelToOpen);
	}

	void SetPassFalse() {
		isPass = false;
	}

	/// <summary>
	/// Boss ids are ignored because they have no level button. The method overwrites the shared
	/// levelNumber, starNumber and isPass, places the three star objects under the button, and
	/// starts popping stars after 1 s.
	/// </summary>
	void StarShake(int lastLevel, int star, bool passed = false) {
		if (lastLevel > 10000) {
			return;
		}
		levelNumber = lastLevel;
		starNumber = star;
		isPass = passed;
		SetObjPos (lastLevel);
		SetInitSprite(lastLevel, star, isPass);
		Invoke ("UseShake", 1f);
	}

	// 使用抖动动画
	void UseShake() {
		// One star pops at once, a second at 0.2 s and a third at 0.4 s. A starNumber of 0 or
		// above 3 pops nothing.
		switch(starNumber) {
		case 1: 
			StarShake1 ();
			break;
		case 2: 
			StarShake1 ();	
			Invoke("StarShake2",0.2f);
			break;
		case 3: 
			StarShake1 ();
			Invoke("StarShake2",0.2f);
			Invoke("StarShake3",0.4f);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Each star scales from twice its size back to normal over 1 s.
	/// </summary>
	void StarShake1() {
		SetObjActive (true, false, false);
		iTween.ScaleFrom(smallStar, new Vector3(2f, 2f, 2f),1);
	}

	void StarShake2() {
		SetObjActive (true, true, false);
		iTween.ScaleFrom(midStar, new Vector3(2f, 2f, 2f),1);
	}

	void StarShake3() {
		SetObjActive (true, true, true);
		iTween.ScaleFrom(bigStar, new Vector3(2f, 2f, 2f),1);

	}

	void SetObjActive(bool showSmall, bool showMid, bool showBig) {
		smallStar.SetActive (showSmall);
		midStar.SetActive (showMid);
		bigStar.SetActive (showBig);
	}

	/// <summary>
	/// index is a 1-based level. The three stars sit left, centre-low and right beneath that
	/// button.
	/// </summary>
	private void SetObjPos(int index) {
		smallStar.transform.position = buttons [index-1].transform.position + new Vector3(-23.5f, -24, 0);
		midStar.transform.position = buttons [index-1].transform.position + new Vector3(0, -30, 0);
		bigStar.transform.position = buttons [index-1].transform.position + new Vector3(24, -24, 0);
	}

	/// <summary>
	/// Sets the lock clip for the stage type and resets the number sprite to clip 0. SetGoalSprite
	/// then fires at starNumber * 0.2 + 2 s, which is 2.6 s for 3 stars, and reads the field
	/// starNumber that StarShake has just set.
	/// </summary>
	void SetInitSprite(int level, int star, bool passed) {
		int type = ResourcesMgr.Instance.GetStageType (level);
		string animString = GoalAnim(type);
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+level;
		tk2dSpriteAnimator lock1 = GameObject.Find(objNamestr).transform.Find ("StateAnim").GetComponent<tk2dSpriteAnimator>();
		tk2dSpriteAnimator anim = GameObject.Find(objNamestr).transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator>();
		lock1.Play(animString);
		anim.Play("0");
		Invoke ("SetGoalSprite", starNumber * 0.2f + 2f);
	}

	void SetGoalSprite() {
		SetObjActive (false, false, false);
		string objNamestr = "/UIRoot/LevelChooseMap/LevelChooseController/Buttons/LevelButton"+levelNumber;
		tk2dSpriteAnimator anim = GameObject.Find(objNamestr).transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator>();
		// The clip name is the star count as text, the same convention SetChapters uses for boss
		// stars.
		anim.Play(starNumber.ToString());
	}

	bool isHideMist = true;

	/// <summary>
	/// Levels below 7 keep the map at the top. A regular level scrolls so that its button's world y
	/// is cancelled, and a boss id uses its chapter object. Both ids are capped to the last
	/// existing one. The result is not clamped to the drag limits.
	/// </summary>
	public void SetPositionOffset(int level) {
		if(isOpenMist) {
			return;
		}
		
		if (level < 7) {
			offsetY = 0;
		} else if (level < 10000) {
			level = Mathf.Min (level, Constants.maxChapterId * Constants.chapterStageNum);
			offsetY = -buttons [level - 1].gameObject.transform.position.y;
		} else {
			level = Mathf.Min (level, Constants.maxChapterId + 10000);
			offsetY = -transform.Find ("Buttons/Chapter" + (level - 10000)).position.y;
		}
		OnMoved ();
	}

	// Init chapters
 	private void SetChapters(){
		// FindGameObjectsWithTag returns only active objects, so the dictionary is filled before
		// they are deactivated here. OnMoved later re-enables the visible chapters.
		GameObject[] chaptersObject = GameObject.FindGameObjectsWithTag("Chapters");

		for (int i = 0; i < chaptersObject.Length; i++) {
			chapterObjDic.Add (chaptersObject [i].name, chaptersObject [i]);
			chaptersObject [i].SetActive (false);
		}

		Player p = Player.Instance;

		// Chapters before MaxChapterId show the beaten boss with its star clip. Chapters from
		// MaxChapterId on are hidden. The current chapter's boss becomes tappable through a 150 by
		// 190 collider once all its stages are done, and its boss figure appears until the boss
		// has stars.
		for (int i = 1; i <= chapters.Length; i++) {
			GameObject bossObject = transform.Find ("Buttons/Chapter" + (i) + "/Boss").gameObject;
			bossObject.SetActive (false);
			if (i < p.MaxChapterId) {
				chapters [i - 1].gameObject.SetActive (true);
				tk2dSpriteAnimator anim = chapters [i - 1].transform.Find ("AnimatedSprite").GetComponent<tk2dSpriteAnimator> ();

				if (p.GetPlayerBossStage (10000 + i) == null) {
					anim.gameObject.SetActive (false);
				} else {
					anim.Play (p.GetPlayerBossStage (10000 + i).Star.ToString ());
				}
				psObjs [i - 1].SetActive (false);
			} else {
				if (p.MaxStageId == p.MaxChapterId * Constants.chapterStageNum && i == p.MaxChapterId) {
					chapters [i - 1].gameObject.SetActive (false);
					chaptersBoxCollider [i - 1].enabled = true;
					chaptersBoxCollider [i - 1].size = new Vector3 (150, 190, 1);
				} else {
					chapters [i - 1].gameObject.SetActive (false);
					chaptersBoxCollider [i - 1].enabled = false;
					psObjs [i - 1].SetActive (true);
				}
				/// 最大关卡时需要特殊处理

				/// 判断BOSS有没有出场
				if (p.MaxChapterId == i) {
					if (p.GetPlayerBossStage (10000 + i) == null || p.GetPlayerBossStage (10000 + i).Star == 0) {
						bossObject.SetActive(true);
					}
				}
			}
		}
	}

	// Init levelButton
	private void SetButtons(){
		Player p = Player.Instance;

		GameObject[] levelButtons = GameObject.FindGameObjectsWithTag ("LevelButtons");
		for (int i = 0; i < levelButtons.Length; i++) {
			levelButtons [i].SetActive (false);
			levelButtonObjDic.Add (levelButtons [i].name, levelButtons [i]);
		}

		// 设置关卡
		for (int i = 1; i <= buttons.Length; i++) {
			int stars = 0;


			int chapterId = 0;
			if (i % Constants.chapterStageNum == 0) {
				chapterId = i /Constants.chapterStageNum;
			} else {
				chapterId = i / Constants.chapterStageNum + 1;
			}

			PlayerStage stage = p.GetPlayerStage (chapterId, i);
			stars = stage != null ? stage.Star : 0;

			int stateType = ResourcesMgr.Instance.GetStageType (i);

			// 关卡等级小于已解锁等级
			if (i <= p.MaxStageId + 1) {
				// The next level lies past the current chapter, so it stays locked until that
				// chapter's boss is beaten. Example: MaxChapterId 1 and MaxStageId =
				// chapterStageNum.
				if (i == p.MaxStageId + 1 && i > p.MaxChapterId * Constants.chapterStageNum) {
					buttons [i - 1].SetUp ("lock", 0, i, stateType);  
				} else {
						buttons [i - 1].SetUp ("unlock", stars, i, stateType);  
						
					// The newest open level gets the ring and the head marker. Because the loop
					// runs upward, this final write wins over the chapter placements before it.
					if (i == p.MaxStageId + 1) {
						guangquanPar.gameObject.SetActive (true);
						guangquanPar.transform.position = buttons [i - 1].gameObject.transform.position;
						headSprite.SetActive (true);
						headSprite.transform.position = buttons [i - 1].gameObject.transform.position + new Vector3 (-50, 50, 0);
					} else {
						guangquanPar.gameObject.SetActive (false);
						// Places the head on the chapter containing level i. When the frontier is
						// locked, the last write comes from i = MaxStageId. For MaxStageId =
						// chapterStageNum, the head lands on chapter index 0.
						int level = i / Constants.chapterStageNum;
						if (level <= 0) {
							level = 0;
						} else {
							level -= 1;
						} 
						headSprite.transform.position = chapters [level].gameObject.transform.position + new Vector3 (-50, 50, 0);
					}
				}
			} else {	///不解锁情况
					buttons [i - 1].SetUp ("lock", 0, i, stateType);   
			}
		}
	}

	// handle back key,back to main window
	public void BackToMain(){
	}

	public void OnFingerUp( FingerEvent e ) {
		isButtonPressed = false;
	}

	/*
	* 点击按钮
	*/
	public void OnTap( TapGesture e ){
		if (e.Selection != null && !isButtonPressed && forbidDic.Count == 0) {
			if (!isPass) {
				string s = e.Selection.name;
				if(s.Contains("LevelButton")){
					int levelIndex = 1;
					try{
						levelIndex = int.Parse(s.Substring(11));	// points to the level number
					}catch{}
					
					// 封印关卡
					Player p = Player.Instance;

					int chapterId = 0;

					if (levelIndex % Constants.chapterStageNum == 0) {
						chapterId = levelIndex / Constants.chapterStageNum;
					} else {
						chapterId = levelIndex / Constants.chapterStageNum + 1;
					}
					if(levelIndex <= p.MaxStageId + 1 && chapterId <= p.MaxChapterId && levelIndex <= unlockedLevel) {
						OpenPreparePanel(levelIndex);
						SoundMgr.Instance.PlaySound("选择关卡",false);
					}
				}
				
				// Characters after "Chapter" are the chapter number. Example: Chapter3 opens boss
				// id 10003.
				if (s.Contains ("Chapter")) {
					OpenPreparePanel (10000 + int.Parse (s.Substring (7)));
					SoundMgr.Instance.PlaySound("选择关卡",false);
				}

				if (s.Contains("Chapter7")) {
					Messenger<string>.Broadcast("ShowDialog", "后续关卡敬请期待。");
				}

				// Each listed button advances the tutorial only at its own guide step.
				if (s.Equals ("LevelButton1") && Player.Instance.GuideStep == 3) {			// 要在外面发送通知，要不切换场景时会崩溃
					Messenger.Broadcast ("CheckGuideStep");
				}
				
				if (s.Equals ("LevelButton5") && Player.Instance.GuideStep == 7) {			// 要在外面发送通知，要不切换场景时会崩溃
					Messenger.Broadcast ("CheckGuideStep");
				}

                if (s.Equals("LevelButton11") && Player.Instance.GuideStep == 11) {			// 要在外面发送通知，要不切换场景时会崩溃
                    Messenger.Broadcast("CheckGuideStep");
                }
                if (s.Equals("LevelButton13") && Player.Instance.GuideStep == 15) {			// 要在外面发送通知，要不切换场景时会崩溃
                    Messenger.Broadcast("CheckGuideStep");
                }
                if (s.Equals("LevelButton27") && Player.Instance.GuideStep == 19) {			// 要在外面发送通知，要不切换场景时会崩溃
                    Messenger.Broadcast("CheckGuideStep");
                }
			}
		}
	}

	/// <summary>
	/// LevelToOpen is cleared before any other check, so even the star-shortfall return cancels a
	/// pending auto-open. An unplayed boss needs the chapter's star total, and the MoreStarDialog
	/// opens instead when the player is short. A boss that has been played always opens.
	/// </summary>
	public void OpenPreparePanel(int _level) {
		LevelChooseController.LevelToOpen = -1;
		int numStars = 0;

		if (_level > 10000) {
			Chapter chapter = ResourcesMgr.Instance.GetChapter (_level - 10000);
			if (Player.Instance.GetTotalStar () < chapter.Star && Player.Instance.GetPlayerBossStage (_level) == null) {
				moreStarDialog.Open (Player.Instance.GetTotalStar (), chapter.Star);
				return;
			}

			PlayerBossStage pbs = Player.Instance.GetPlayerBossStage (_level);
			if (pbs != null) {
				numStars = pbs.Star;
			}
		} else {
			numStars = buttons[_level - 1].NumStars;
		}

		preparePanel.SetUp (_level, numStars);
	}

	/// <summary>
	/// Updated adds the scaled finger delta. Started stamps the time, and Ended turns total
	/// movement over duration into fling speed. Example: 300 units over 0.25 s gives 1200 units per
	/// second.
	/// </summary>
	public void OnDrag( DragGesture gesture ) {
		if (!isPass && !isMove && forbidDic.Count == 0) {
			if (gesture.Phase == ContinuousGesturePhase.Updated) {
				offsetY += gesture.DeltaMove.y * LevelChooseBGAdaption.Scale;
				offsetY = Mathf.Clamp (offsetY, topBGPosition, bottomBGPosition);

				OnMoved ();
			}

			if (gesture.Phase == ContinuousGesturePhase.Started) {
				isDraging = true;
				startTime = Time.time;
			}

			if (gesture.Phase == ContinuousGesturePhase.Ended) {
				isDraging = false;

				float deltaTime = Time.time - startTime;

				speedY = gesture.TotalMove.y / deltaTime;
			}
		}
	}

	private float startTime;
	private DateTime bossMoveTime;
	private bool bossMoveInited = false;
	// boss运动
	void Update () {
		if (isMove) {
			offsetY += Time.deltaTime * 2000;
			offsetY = Mathf.Clamp (offsetY, topBGPosition, bottomBGPosition);

			OnMoved ();
		}

		if (!isDraging) {
			if (speedY != 0) {
				// Decay is per frame, not per second. Starting at 1200, about 94 frames pass
				// before the speed falls below 10 and snaps to 0.
				speedY *= 0.95f;

				if (speedY < 10 && speedY > -10) {
					speedY = 0;
				}

				offsetY += speedY * Time.deltaTime * LevelChooseBGAdaption.Scale;
				offsetY = Mathf.Clamp (offsetY, topBGPosition, bottomBGPosition);
				OnMoved ();
			}
		}

		// boss计算偏移位置
		if (bossMovePath.gameObject.activeSelf && bossMovePath.IsMoveMap) {
			// The first frame starts from the path's own start time. Later frames measure from the
			// previous frame.
			if (!bossMoveInited) {
				bossMoveTime = bossMovePath.GetMoveStartTime ();
				bossMoveInited = true;
			}
			TimeSpan ts = DateTime.Now - bossMoveTime;
			// Moves GetDistance units per 1600 ms of elapsed time. A 16 ms frame moves one
			// hundredth of that distance.
			float moveDelta = bossMovePath.GetDistance () * ((float)ts.TotalMilliseconds / 1600);
			bossMoveTime = DateTime.Now;
			offsetY -= moveDelta;

			OnMoved ();
		}
	}

    private void OnMoved() {
		OnMoved(Vector3.up * offsetY);
	}

	private void OnMoved( Vector3 offsetV ){
		Vector3 bgVector = oriPos + offsetV;
		Vector3 controllerVector = oriPos + offsetV;
		OnMoved(controllerVector, bgVector);
	}

	/// <summary>
	/// Each chapter spans 1600 local units. Chapter 1 pairs with chapter 2, and the last chapter
	/// pairs with the one before. Example: localV 5000 is chapter 4, with minY 3200 and maxY 6400.
	/// Since |5000 - 3370| = 1630 is more than |5000 - 6400| = 1400, the code shows chapters 4 and
	/// 5 and hides the rest.
	/// </summary>
	private void OnMoved( Vector3 controllerVector, Vector3 bgVector ) {
		transform.position = controllerVector;
		bgTransform.position = bgVector;

        // 根据位置调整关卡按钮的显示
		int chapterId = 0;
		int localV = (int)Mathf.Abs (transform.localPosition.y);

		chapterId = localV / 1600 + 1;

		int colose = 0;
		if(chapterId == 1) {
			colose = 1;
		} else if(chapterId >= Constants.maxChapterId) {
			colose = -1;
		} else {
			int minY = 1600 * (chapterId - 2);
			int maxY = minY + 3200;
			if(Mathf.Abs(localV - minY - 170) > Mathf.Abs(localV - maxY)) {
				colose = 1;
			} else {
				colose = -1;
			}
		}

		for (int i = 1; i <= Constants.maxChapterId; i++) {
			if (i == chapterId || i == chapterId + colose) {
				ShowButton (i);
				activeChapters [i - 1] = true;
			} else {
				HideButton (i);
				activeChapters [i - 1] = false;
			}
		}

        ShowBG();
	}

    private GameObject[] psObjs = new GameObject[12];            // 飞行mistps在face里面
    private bool[] activeChapters;

    /// <summary>
    /// Shows one background per active chapter. The extra background at index maxChapterId is also
    /// shown whenever the last chapter is active.
    /// </summary>
    private void ShowBG() {
        for (int i = 0; i < activeChapters.Length; i++) {
            if (activeChapters[i]) {
                backgrounds[i].gameObject.SetActive(true);
            } else {
                backgrounds[i].gameObject.SetActive(false);
            }
        }

        if (activeChapters[Constants.maxChapterId - 1]) {   // boss
            backgrounds[Constants.maxChapterId].gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// 只有Help指引的时候才需要以下方法
	/// </summary>
	public bool isPass = false;
	
	/// <summary>
	/// 禁止某些操作响应
	/// </summary>
	private static Dictionary<string, int> forbidDic = new Dictionary<string, int>();
	private static int times = 0;

	private Camera camera;
	
	/// <summary>
	/// Adds the key, or overwrites its value if it is already present.
	/// </summary>
	public static void PutForbitDic(string key, int v) {
		Debugger.Log (key);
		if (!forbidDic.ContainsKey (key)) {
			forbidDic.Add (key, v);
		} else {
			forbidDic [key] = v;
		}
	}

	/// <summary>
	/// Does nothing for a key that is absent.
	/// </summary>
	public static void RemoveForbitDic(string key) {
		if (forbidDic.ContainsKey (key)) {
			forbidDic.Remove (key);
		}
	}

    /// <summary>
    /// Chapter k covers levels (k - 1) * chapterStageNum + 1 to k * chapterStageNum. Every name
    /// must exist in the dictionaries built at start, or the indexer throws.
    /// </summary>
    private void ShowButton(int chapterId) {
        if (chapterId < 1 || chapterId > Constants.maxChapterId) {
            return;
        }
        int startIndex = (chapterId - 1) * Constants.chapterStageNum + 1;
        int endIndex = (chapterId) * Constants.chapterStageNum;

        chapterObjDic["Chapter" + chapterId].SetActive(true);
        activeChapters[chapterId - 1] = true;

        for (int i = startIndex; i <= endIndex; i++) {
            levelButtonObjDic["LevelButton" + i].SetActive(true);
        }
    }

    /// <summary>
    /// Out-of-range ids are ignored, as in ShowButton. Otherwise this hides the same level range
    /// and the chapter object.
    /// </summary>
    private void HideButton(int chapterId) {
		if (chapterId > Constants.maxChapterId || chapterId < 1) {
			return;
		}
        activeChapters[chapterId - 1] = false;

        int startIndex = (chapterId - 1) * Constants.chapterStageNum + 1;
        int endIndex = (chapterId) * Constants.chapterStageNum;
        for (int i = startIndex; i <= endIndex; i++) {
            levelButtonObjDic["LevelButton" + i].SetActive(false);
        }

        chapterObjDic["Chapter" + chapterId].SetActive(false);
    }

	private int lastLevel;
	private int lastChapter;
	private int lastLevelStar;
	/// <summary>
	/// Shared by the invoked animation steps: they read the level stored by the last PassAnim,
	/// StarShake or LockAnim branch.
	/// </summary>
	private int levelNumber;
	/// <summary>
	/// Star count that UseShake and SetGoalSprite read when their Invoke fires.
	/// </summary>
	private int starNumber;
	private static LevelChooseController levelChooseController;
	/// <summary>
	/// Level whose lock the parameterless UnlockClound shakes.
	/// </summary>
	private int lockCloundLevel;


	private Vector3 goldVector;

	public void OnDestroy() {
	}
}
