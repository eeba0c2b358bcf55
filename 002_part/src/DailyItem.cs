/*
 * Fills one day's cell in the daily-login grid. SetUp reads that day's status from
 * Player.Instance.DailyLoginDic and its rewards from the DailyLogin record. It then sets item
 * icons, amounts, the bubble backing, the overlays and the day label.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyItem : MonoBehaviour {
    public UISprite receiveSprite;
    public UISprite[] paopaoSprite;
    public UISprite[] itemSprite;
    public UISprite offSprite;
    public UISprite daySprite;
    public UILabel[] amountLabel;
    private Dictionary<int,int> dailyLoginDic = new Dictionary<int, int>();
    private Dictionary<int,int> dailyitemDic = new Dictionary<int, int>();
    private List<int> dailyitemList = new List<int>();
    private int state;

    /// <summary>
    /// Must be called with Player.Instance.DailyLoginDic already filled, since state comes from it.
    /// </summary>
    public void SetUp(DailyLogin dailyLogin){
        dailyitemList.Clear();
        dailyLoginDic = Player.Instance.DailyLoginDic;
        dailyitemDic = dailyLogin.ItemDic;
        
        // If the day's id is absent, state keeps its value from the previous SetUp (0 at first),
        // and 0 matches no case below.
        foreach(var dic in dailyLoginDic){//当前状态
            if(dic.Key == dailyLogin.Id)
                state = dic.Value;
        }
        
        // Flattens the reward dictionary into id, amount pairs: two rewards give [id1, n1, id2,
        // n2]. Only lengths 2 and 4 are drawn, so a day with three or more rewards shows no icons.
        foreach(var dic in dailyitemDic){
            dailyitemList.Add(dic.Key);
            dailyitemList.Add(dic.Value);
        }

        if(dailyitemList.Count == 4){
            Item item1 = ResourcesMgr.Instance.GetItem(dailyitemList[0]);
            Item item2 = ResourcesMgr.Instance.GetItem(dailyitemList[2]);
			itemSprite[0].spriteName = item1.Img;
			itemSprite[1].spriteName = item2.Img;
            amountLabel[0].text = "x"+dailyitemList[1];
            amountLabel[1].text = "x"+dailyitemList[3];

			// Item types 1, 2 and 3 hide the bubble behind the icon; every other type shows it.
			if(item1.ItemType ==1||item1.ItemType ==2 ||item1.ItemType ==3){
				paopaoSprite[0].gameObject.SetActive(false);
			}else{
				paopaoSprite[0].gameObject.SetActive(true);
			}
			if(item2.ItemType ==1||item2.ItemType ==2 ||item2.ItemType ==3){
				paopaoSprite[1].gameObject.SetActive(false);
			}else{
				paopaoSprite[1].gameObject.SetActive(true);
			}
		}
        
        if(dailyitemList.Count == 2){
			Item item = ResourcesMgr.Instance.GetItem(dailyitemList[0]);
			itemSprite[0].spriteName = item.Img;
			amountLabel[0].text = "x"+dailyitemList[1];

            if(item.ItemType ==1||item.ItemType ==2 ||item.ItemType ==3){
                paopaoSprite[0].gameObject.SetActive(false);
            }else{
                paopaoSprite[0].gameObject.SetActive(true);
            }
        }

        // Status 1 shows both overlays; 2 and 3 hide them and differ only in the day label.
        switch(state){
            case 1:
                offSprite.gameObject.SetActive(true);
                receiveSprite.gameObject.SetActive(true);  
                daySprite.spriteName = "dailyLogin_otherday";              
                break;
            case 2:
                offSprite.gameObject.SetActive(false);
                receiveSprite.gameObject.SetActive(false);    
                daySprite.spriteName = "dailyLogin_today";           
                break;
            case 3:
                offSprite.gameObject.SetActive(false);
                receiveSprite.gameObject.SetActive(false);
                daySprite.spriteName = "dailyLogin_otherday";
                break;
        }

        // Finds the first day in dictionary order with status 3 and marks the day before it as
        // today. Example: if day 4 has status 3, day 3 gets the today label. With no status 3 the
        // default 8 makes day 7 today. This runs after the switch, so it overrides the switch's
        // label.
        int today = 8;
        foreach(var dic in dailyLoginDic){
            if(dic.Value == 3){
                today = dic.Key;
                break;
            }
        }

        if(dailyLogin.Id == today-1){
            daySprite.spriteName = "dailyLogin_today";
        }

    }



}
