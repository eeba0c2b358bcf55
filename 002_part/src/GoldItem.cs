/*
 * One entry in the gold list. GoldItemMgr clones it, calls SetGoods and activates it; Start then
 * fills sprite, amount and price from that Goods, and BuyGold pays for it.
 */
using UnityEngine;

public class GoldItem : MonoBehaviour
{
    public Goods goods;
    public UISprite goldSprite;
    public UILabel goodNumberLabel;
    public UISprite goodPriceSprite;
    public UILabel priceLabel;
    public GoldItemMgr goldItemMgr;

    // Use this for initialization
    void Start()
    {
        // Start reads goods only once, so SetGoods has to run before the object's first frame.
        if (goods != null)
        {
            goldSprite.spriteName = goods.Img;
            goodNumberLabel.text = goods.Amount.ToString();
            priceLabel.text = "￥" + goods.Price.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetGoods(Goods goods)
    {
        this.goods = goods;
    }
    //点击购买
    public void BuyGold()
    { 
        PlatformPay.INSTANCE.Pay(goods);
    }
}
