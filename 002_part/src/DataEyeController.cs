/*
 * Wraps the DC analytics calls and Umeng analytics behind one singleton. DataEyePayType holds the
 * currency-type strings, and DataEyeEvent holds the event names that callers pass to OnEvent. Init
 * must run before the other methods so both SDKs are configured. Purchases, turntable spins,
 * custom events and level begin, complete and fail calls then forward to the matching SDK call,
 * and quitting the application notifies the agent.
 */
using UnityEngine;
using System.Collections.Generic;

//支付类型
public struct DataEyePayType
{
	//钻石
	public static string Diamond = "Diamond";
	//金币
	public static string Gold = "Gold";
	//人民币
	public static string CNY="CNY";
}

//自定义事件
public struct DataEyeEvent
{
	//购买钻石（金币）的统计
	public static string BuyDiamondOrGold="购买金币钻石";
	//购买超值大礼包的统计
	public static string BuyValueBundle="购买超值大礼包";
	//购买体礼包的统计
	public static string BuyLives="购买体礼包";
	//购买转盘的统计
	public static string BuyTurnTable="购买转盘";
	//商城购买道具统计
	public static string BuyStoreItem="购买商城道具";
	//关卡通关统计，通关成功获得星星的统计
	public static string LevelGetStar="关卡通关获得星星";
	//关卡开启的统计
	public static string LevelStartTimes="关卡开启的次数";
	//关卡失败的统计
	public static string LevelFailTimes="关卡失败的次数";
	//关卡通关的统计
	public static string LevelCompleteTimes="关卡通关总次数";
	//关卡复活的总次数统计
	public static string LevelRelifeTimes="关卡复活总次数";
	//分关卡使用技能或道具的统计
	public static string LevelUseSkillorItem="关卡内使用技能";
	//分关卡得分统计
	public static string LevelGetScore="关卡得分";
}


//数据眼控制器
public class DataEyeController : Singleton<DataEyeController>
{
	#region 单例属性
	//单例实例
	public static DataEyeController Instance
	{
		get { return mInstance; }
		set { mInstance = value; }
	}
	#endregion
	
	#region 公有接口
	//初始化统计数据眼系统
	public void Init()
	{
		//配置数据眼系统
		DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID","Evvano");

		//配置友盟统计
		Umeng.Analytics.SetLogEnabled(false);
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "测试");
	}
	//统计虚拟货币购买道具
	public void BuyItem(Goods _goods,int _itemCount, int _vituralCurrency,string _currencyType,string _consumePoint="")
	{
		// Only real-money purchases are also reported as a payment to DCVirtualCurrency and Umeng.
		// Every purchase, whatever the currency, is logged through DCItem.buy below.
		if (_currencyType == DataEyePayType.CNY)
		{
			DCVirtualCurrency.paymentSuccess(null, null, _vituralCurrency, DataEyePayType.CNY, "Evvano");
			// Umeng is given the goods price, with the consume point appended to the goods name as
			// the item label.
			Umeng.GA.Pay(_goods.Price,Umeng.GA.PaySource.测试, _goods.Name + _consumePoint, _itemCount, _goods.Price);
		}
		// The goods name serves as both item id and item type.
		DCItem.buy(_goods.Name,_goods.Name,_itemCount,_vituralCurrency,_currencyType,_consumePoint);
	}

	//统计虚拟货币购买道具
	public void BuyItem(string _itemID,string _itemType, int _itemCount, int _vituralCurrency, string _currencyType, string _consumePoint = "")
	{
		if (_currencyType == DataEyePayType.CNY)
		{
			DCVirtualCurrency.paymentSuccess(null, null, _vituralCurrency, DataEyePayType.CNY, "Evvano");
			// Umeng receives a count of 1 and the amount as both paid sum and price, regardless of
			// _itemCount.
			Umeng.GA.Pay(_vituralCurrency, Umeng.GA.PaySource.测试, _itemID, 1, _vituralCurrency);
		}
		DCItem.buy(_itemID, _itemType, _itemCount, _vituralCurrency, _currencyType, _consumePoint);
	}

	//统计购买转盘
	public void BuyTurntable()
	{
		// A turntable spin is logged as one item at a fixed cost of 20 under the currency type
		// "Diamond".
		DCItem.buy("转盘","转盘",1,20,DataEyePayType.Diamond,string.Empty);
		Dictionary<string, string> dictionary=new Dictionary<string, string>();
		// The event carries one entry, keyed by the turntable label and holding the DC user id.
		dictionary.Add("转盘", DCAgent.getUID());
		OnEvent(DataEyeEvent.BuyTurnTable,dictionary);
	}

	//事件统计
	public void OnEvent(string eventName)
	{
		DCEvent.onEvent(eventName);
	}

	//事件统计
	public void OnEvent(string eventName,Dictionary<string,string> dictionary)
	{
		DCEvent.onEvent(eventName,dictionary);
	}

	//关卡统计，统计关卡开始
	public void LevelBegin(string _levelId)
	{
		DCLevels.begin(_levelId);
	}

	//统计关卡成功，统计关卡成功的次数
	public void LevelCompleted(string _levelId)
	{
		DCLevels.complete(_levelId);
	}

	//统计关卡失败，统计关卡失败的次数
	public void LevelFailed(string _levelId)
	{
		// Failures are logged with an empty reason.
		DCLevels.fail(_levelId,string.Empty);
	}
	#endregion

	#region 私有接口
	void OnApplicationQuit ()
	{
		DCAgent.onKillProcessOrExit();
	}
	#endregion
}
