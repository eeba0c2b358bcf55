/*
 * Builds the list of skill cards shown for one stage. SetUp looks up the stage's goods and
 * resolves each one through goods, item and skill records. It keeps those whose skill type is 2
 * and clones the SkillInfos template once per kept entry under the grid. Clear destroys the cards
 * from any earlier call before new ones are made.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfoMgr : SingletonDestroyable<SkillInfoMgr> {

    private List<SkillInfos> skillInfosList = new List<SkillInfos>();

    public SkillInfos skillInfoPre;

    public UIGrid grid;

    /// <summary>
    /// Exposes the base singleton's shared mInstance field with a setter, so other code can assign
    /// or reset the instance directly.
    /// </summary>
    public static new SkillInfoMgr Instance {
        get {
            return SingletonDestroyable<SkillInfoMgr>.mInstance;
        }
        set {
            SingletonDestroyable<SkillInfoMgr>.mInstance = value;
        }
    }

    public void SetUp(int chapter, int level) {
        // 清空
        Clear();

        // 获取关卡信息
        Stage stage = ResourcesMgr.Instance.GetStage(chapter, level);
        // 获取关卡冰块法阵
        List<StageGoods> goodsList = stage.GetGoodsList();

        // The goods are filtered first so that the build loop below handles only skill-type-2
        // entries.
        List<StageGoods> magicList = new List<StageGoods>();

        // 获取所有冰块法阵
        foreach (StageGoods sg in goodsList) {
            Goods goods = ResourcesMgr.Instance.GetGoods(sg.Id);
            Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
            SkillInfo skillMode = ResourcesMgr.Instance.GetSkillInfo(item.SkillId);
            if (skillMode.SkillType == 2) {
                magicList.Add(sg);
            }
        }

        foreach (StageGoods sg in magicList) {
            // Goods with Id 66 pass the filter but get no card.
            if (sg.Id == 66) {

            } else {
                // The template may still be active at this point; it is hidden only after every
                // clone is made, and each clone is activated on its own.
                GameObject go = Instantiate(skillInfoPre.gameObject) as GameObject;
                go.transform.parent = grid.transform;
                go.transform.localScale = skillInfoPre.transform.localScale;
                go.transform.localPosition = skillInfoPre.transform.localPosition;
                go.SetActive(true);
                SkillInfos si = go.GetComponent<SkillInfos>();
                Goods goods = ResourcesMgr.Instance.GetGoods(sg.Id);
                Item item = ResourcesMgr.Instance.GetItem(goods.ItemId);
                SkillInfo skill = ResourcesMgr.Instance.GetSkillInfo(item.SkillId);

                si.SetUp(item.Img, item.Name, item.Description);
                skillInfosList.Add(si);
            }
            
        }

        // 重置提示牌
        grid.repositionNow = true;
        // The template stays in the scene but hidden, so it shows no card of its own.
        skillInfoPre.gameObject.SetActive(false);

    }

    private void Clear() {
        foreach (SkillInfos si in skillInfosList) {
            // Unity objects that have already been destroyed compare equal to null, so cards
            // removed by an earlier call are skipped here.
            if (si != null) {
                Destroy(si.gameObject);
            }
        }
    }

	// Use this for initialization
	void Start () {
	
	}

}
