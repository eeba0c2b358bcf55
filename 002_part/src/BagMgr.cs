/*
 * Fills a bag dialog with one slot per player item, pads it with empty slots to at least sixteen,
 * and lays the slots out in rows of four. OpenBag runs the lazy Awake lookup if Unity has not yet
 * called it, then rebuilds the slots through SetUp and opens the dialog. It also registers the
 * dialog with LevelChooseController under its ToString key, and CloseBag closes it and removes
 * that key. SetUp calls Clear first, so each opening destroys the previous clones before making
 * new ones.
 */
using System.Collections.Generic;
using UnityEngine;
public class BagMgr : BaseDialog
{
    /// <summary>
    /// Template slot; every slot is a clone of it, and the template itself is hidden once cloning
    /// ends.
    /// </summary>
    public Prop propPre;
    public GameObject grid;
    public GameObject bagObj;
    private List<PlayerItem> playerItemList = new List<PlayerItem>();
    private List<Prop> propList = new List<Prop>();
    private List<PlayerItem> allPlayerItemList = new List<PlayerItem>();
    private bool isInited = false;//是否已经初始化
    private float pointY = 0;
    //初始化
    public void SetUp()
    {
        //清空
        Clear();
        Dictionary<int, PlayerItem> playerItemDic = Player.Instance.GetPlayerItemDic();//获取玩家道具集
        foreach (KeyValuePair<int, PlayerItem> kvp in playerItemDic)
        {
            playerItemList.Add(kvp.Value);
        }
        //把数量不足16个的空缺位置用null补齐
        if (playerItemList.Count <= 16)
        {
            for (int i = 0; i < playerItemList.Count; i++)
            {
                allPlayerItemList.Add(playerItemList[i]);
            }
            // Null entries are still cloned and passed to Prop.SetUp; with 10 items this adds 6 of
            // them.
            for (int i = playerItemList.Count; i < 16; i++)
            {
                allPlayerItemList.Add(null);
            }
        }
        else
        {
            allPlayerItemList.AddRange(playerItemList);
        }
        foreach (PlayerItem playerItem in allPlayerItemList)
        {
            GameObject propObj = Instantiate(propPre.gameObject) as GameObject;
            propObj.transform.parent = grid.transform;
            propObj.transform.localScale = propPre.transform.localScale;
            propObj.transform.localPosition = propPre.transform.localPosition;
            // Clones are activated explicitly because propPre is deactivated below after the first
            // SetUp, so later clones would start inactive.
            propObj.SetActive(true);
            Prop prop = propObj.GetComponent<Prop>();
            prop.SetUp(playerItem);
            propList.Add(prop);
        }
        propPre.gameObject.SetActive(false);
        for (int i = 0; i < propList.Count; i++) {
            // Index i maps to row i / 4 and column i % 4; e.g. i = 6 gives row 1, column 2, placed
            // at (59.61, 34.7, 0).
            int ySeat = i / 4;
            int xSeat = i % 4;
            switch(ySeat){
                case 0:
                    pointY = 148.4f;
                    break;
                case 1:
                    pointY = 34.7f;
                    break;
                case 2:
                    pointY = -76.7f;
                    break;
                case 3:
                    pointY = -190.6f;
                    break;
            }
            switch(xSeat){
                case 0:
                    propList[i].transform.localPosition = new Vector3(-172.8f, pointY, 0);
                    break;
                case 1:
                    propList[i].transform.localPosition = new Vector3(-57.6f, pointY, 0);
                    break;
                case 2:
                    propList[i].transform.localPosition = new Vector3(59.61f, pointY, 0);
                    break;
                case 3:
                    propList[i].transform.localPosition = new Vector3(175.15f, pointY, 0);
                    break;
            }
        }
    }
    /// <summary>
    /// 清除
    /// </summary>
    private void Clear()
    {
        // Destroys the clones from the last SetUp so repeated openings do not stack slots under
        // the grid.
        foreach (Prop prop in propList)
        {
            if (prop != null)
                Destroy(prop.gameObject);
        }
        playerItemList.Clear();
        propList.Clear();
        allPlayerItemList.Clear();
    }

    void Awake()
    {
        // Guards the Body lookup so that OpenBag can call Awake itself and the lookup still
        // happens only once.
        if (!isInited)
        {
            Body = transform.Find("Body").gameObject;
            isInited = true;
        }
    }

	void Start () {
	}
    public void OpenBag() {
        if (!isInited)
        {
            Awake();
        }
        SetUp();
        Open();
        LevelChooseController.PutForbitDic(this.ToString(), 1);
    }
    public void CloseBag() {
        Close();
        LevelChooseController.RemoveForbitDic(this.ToString());
    }
}
