/*
 * Builds the gold purchase list. It clones a hidden template under the grid for each Goods whose
 * ItemId is 1 and that is shown in the shop. Refresh destroys earlier clones before rebuilding and
 * runs from both Start and Open. Close hides the panel and sets Time.timeScale back to 1, and the
 * "GoldItemMgrClose" message calls Close.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 钻石界面控制管理
/// </summary>
public class GoldItemMgr : MonoBehaviour
{
    public GameObject goldItemPar;
    public UIGrid grid;
    public UIPanel panel;
    public BonusDialog bonus;

    List<GameObject> goldItemList = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        // The template stays hidden so that only its clones appear in the grid.
        goldItemPar.SetActive(false);
        if (bonus == null)
        {
            // With no BonusDialog assigned, one is loaded from Resources and parented at this
            // object's origin.
            GameObject bonusObj = Instantiate(Resources.Load("Prefabs/BonusDialog")) as GameObject;
            bonusObj.transform.parent = gameObject.transform;
            bonusObj.transform.localPosition = Vector3.zero;
            bonusObj.transform.localScale = Vector3.one;
            bonus = bonusObj.GetComponent<BonusDialog>();
        }
		
        Messenger.AddListener("GoldItemMgrClose", Close);
		
        Refresh();
    }
	
	void Update () {
	
	}


    /// <summary>
    /// //刷新界面数据
    /// </summary>
    private void Refresh()
    {
        Clear();

        List<Goods> listG = ResourcesMgr.Instance.GoodsList;
        foreach (Goods goods in listG)
        {
            if (goods.ItemId == 1 && goods.ShowInShop)
            {
                GameObject one = Instantiate(goldItemPar, goldItemPar.transform.localPosition, goldItemPar.transform.localRotation) as GameObject;
                one.transform.parent = grid.transform;
                one.transform.localScale = goldItemPar.transform.localScale;
                one.SetActive(true);
                GoldItem goldItem = one.GetComponent<GoldItem>();
                goldItem.SetGoods(goods);
                goldItem.goldItemMgr = this;
                goldItemList.Add(one);
            }
        }
        // Asks the grid to lay out the new children and the panel to redraw them.
        grid.repositionNow = true;
        panel.Refresh();
    }

    /// <summary>
    /// //清除界面数据
    /// </summary>
    private void Clear()
    {
        // Only clones listed here are destroyed; the template is never added to the list.
        foreach (GameObject item in goldItemList)
        {
            Destroy(item);
        }
        goldItemList.Clear();
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void Open()
    {
        gameObject.SetActive(true);
        Refresh();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;	
    }

    public void OnDestroy()
    {
		
        Messenger.RemoveListener("GoldItemMgrClose", Close);
    }
}
