/*
 * Dialog that sells goods 4. Awake caches the body and a BonusDialog found under /PlatformPay.
 * Start subscribes Open and Close to the "MoneyShopOpen" and "MoneyShopClose" messages. Open and
 * Close pair the BaseDialog call with registration in the dialog manager and the forbid
 * dictionary.
 */
using UnityEngine;

public class MoneyShop : BaseDialog
{
    private bool isInited = false;
    BonusDialog bonusDialog;
    void Awake()
    {
        if (!isInited)
        {
            Body = transform.Find("Body").gameObject;
            isInited = true;
            // /PlatformPay must exist in the scene with a BonusDialog child, or this lookup fails.
            bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
        }
    }

    void Start()
    {
        Messenger.AddListener("MoneyShopOpen", Open);
        Messenger.AddListener("MoneyShopClose", Close);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("MoneyShopOpen", Open);
        Messenger.RemoveListener("MoneyShopClose", Close);
    }

    public void Open()
    {
        if (!isInited) Awake();

        base.Open();

        PutToBaseDialogMgr();

        LevelChooseController.PutForbitDic(this.ToString(), 1);
    }

    public void Close()
    {
        base.Close();

        RemoveFromBaseDialogMgr();

        LevelChooseController.RemoveForbitDic(this.ToString());
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void Buy()
    {
        Player player = Player.Instance;
        Goods goods = ResourcesMgr.Instance.GetGoods(4);
        PlatformPay.INSTANCE.Pay(goods);
    }

}
