/*
 * One product card in GoldShop. Init finds its child widgets by path and points the Button's
 * onClick to OnClick. It runs from Awake, or from Refresh if Refresh comes first. Refresh stores
 * the Goods and writes name, price in 元 and amount, and OnClick passes that Goods to PlatformPay.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoldShopItem : MonoBehaviour {
	private Goods goods;
	//商品名称
	private UILabel nameLabel;
	//商品售价
	private UILabel priceLabel;
	//购买按钮
	private UIButton buyButton;
	//钻石对象
	private GameObject diamondObj;
	//钻石图片
	private UISprite diamondSprite;
	//*钻石数目
	private UILabel dimaondNumberLabel;
	//赠送*钻
	private UILabel dimaondGiveLabel;
	//金币对象
	private GameObject goldObj;
	//金币图片
	private UISprite goldSprite;
	//*金币数目
	private UILabel goldNumberLabel;
	//赠送*金
	private UILabel goldGiveLabel;
	//购买*金币的界面
	public GoldShop goldShop;
	private bool isInit = false;
	
	void Awake(){
		if(!isInit){
			Init();
		}
	}
	
	private void Init(){
		nameLabel = transform.Find("Name").GetComponent<UILabel>();
		priceLabel = transform.Find("PriceLabel").GetComponent<UILabel>();
		diamondObj = transform.Find("Diamond").gameObject;
		diamondSprite = transform.Find("Diamond/DiamondSprite").GetComponent<UISprite>();
		dimaondGiveLabel = transform.Find("Diamond/SpriteY/GiveLabel").GetComponent<UILabel>();
		dimaondNumberLabel = transform.Find("Diamond/NumberLabel").GetComponent<UILabel>();
		goldObj = transform.Find("Gold").gameObject;
		goldSprite = transform.Find("Gold/GoldSprite").GetComponent<UISprite>();
		goldGiveLabel = transform.Find("Gold/GiveLabel").GetComponent<UILabel>();
		goldNumberLabel = transform.Find("Gold/NumberLabel").GetComponent<UILabel>();
		buyButton = transform.Find("Button").GetComponent<UIButton>();
		
		List<EventDelegate> onClick = new List<EventDelegate>();
		// The EventDelegate finds the public OnClick by name, and the new list replaces any click
		// handlers set in the editor.
		EventDelegate delegateObject = new EventDelegate(this,"OnClick");
		onClick.Add(delegateObject);
		buyButton.onClick = onClick;

		isInit = true;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void Refresh(Goods goods){
		if(!isInit){
			Init();
		}

		this.goods = goods;
		nameLabel.text = goods.Name;
		priceLabel.text = goods.Price + " 元";
        if (goods.ItemType == ItemType.Diamond)
        {
            diamondObj.SetActive(true);
            // The Price*10 terms cancel, so this is the amount with 钻: Amount 100 gives "100钻".
            dimaondNumberLabel.text = (goods.Price * 10 + goods.Amount - goods.Price * 10) + "钻";
            dimaondGiveLabel.text = "";
        }
        else
        {
            // Gold goods are shown through the diamond widgets as well, with the bare amount and
            // no suffix; the gold widgets are not touched.
            diamondObj.SetActive(true);
            dimaondNumberLabel.text = goods.Amount + "";
            dimaondGiveLabel.text = "";
        }
	}

	public void OnClick(){
        PlatformPay.INSTANCE.Pay(goods);
    }
}
