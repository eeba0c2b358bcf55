/*
 * Shows the time left until the player's lives refill to Constants.maxLiveAmount as hh:mm:ss, and
 * credits lives regenerated since Player.LiveUpdateTime. Refresh runs Start if needed to cache the
 * label and the BuyLiveDialog. It then restarts the RefreshBuyLiveTimeLabel coroutine, which ticks
 * once a second by starting a new copy of itself after each wait. Ticks that add lives save the
 * player and refresh the dialog; at the cap the dialog is refreshed, LiveUpdateTime is reset and
 * the loop ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class BuyLiveTimeLabel : MonoBehaviour
{
	private UILabel timeLabel;
	private BuyLiveDialog buyLiveDialog;
	private bool isInit = false;
	
	void Start()
	{
		if (!isInit)
		{
			timeLabel = gameObject.GetComponent<UILabel>();
			buyLiveDialog = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop/BuyLiveDialog").GetComponent<BuyLiveDialog>();
			isInit = true;
		}
	}
	
	void Update()
	{
	
	}
	
	public void Refresh()
	{
		if (!isInit)
		{
			Start();
		}
		
		if (Player.Instance.Live < Constants.maxLiveAmount)
		{
			StopCoroutine("RefreshBuyLiveTimeLabel");
			StartCoroutine("RefreshBuyLiveTimeLabel");
		}
	}
	
	private IEnumerator RefreshBuyLiveTimeLabel()
	{
		Player player = Player.Instance;
		if (player.Live < Constants.maxLiveAmount)
		{
			TimeSpan td = DateTime.Now - player.LiveUpdateTime;
			int totalMinutes = (int)td.TotalMinutes;
			// Constants.liveCdTime is seconds per life. With 600, 25 elapsed minutes give 2 lives,
			// and LiveUpdateTime moves ahead 20 minutes so the 5-minute remainder still counts
			// toward the next life.
			int addLive = totalMinutes / (Constants.liveCdTime / 60);
			if (addLive > 0)
			{
				if (player.Live + addLive > Constants.maxLiveAmount)
				{
					player.AddLive(Constants.maxLiveAmount - player.Live);
				}
				else
				{
					player.AddLive(addLive);
				}
				player.LiveUpdateTime = player.LiveUpdateTime.AddMinutes(addLive * (Constants.liveCdTime / 60));
				player.GetPlayerDao().SaveData(player);
				buyLiveDialog.Refresh();
			}
			
			if (player.Live < Constants.maxLiveAmount)
			{
				td = DateTime.Now - player.LiveUpdateTime;
				int totalSeconds = (int)td.TotalSeconds;
				int liveDetal = Constants.maxLiveAmount - player.Live;
				// This is the time until every life is back, not just the next one: 3 lives short,
				// 600 per life and 300 s elapsed gives 1500 s, shown as 00:25:00.
				int timeDetal = liveDetal * Constants.liveCdTime - totalSeconds;
				int hours = timeDetal / (60 * 60);
				int minutes = (timeDetal - hours * 60 * 60) / 60;
				int seconds = timeDetal - hours * 60 * 60 - minutes * 60;
				timeLabel.text = string.Format("{0:00}", hours) 
					+ ":" + string.Format("{0:00}", minutes)
					+ ":" + string.Format("{0:00}", seconds);
			}
			else
			{
				buyLiveDialog.Refresh();
			}
			yield return new WaitForSeconds(1);
			StartCoroutine("RefreshBuyLiveTimeLabel");
		}
		else
		{
			buyLiveDialog.Refresh();
			player.LiveUpdateTime = DateTime.Now;
			StopCoroutine("RefreshBuyLiveTimeLabel");
		}
	}
}
