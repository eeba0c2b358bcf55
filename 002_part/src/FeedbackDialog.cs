/*
 * Shows a brief toast. The dictionary overload builds text listing each item as name, "x" and
 * amount, joined by a full-width comma. Positive ids use the item table and -1 is shown as a
 * friend count. A prefix is chosen by flag 1 or 2; any other flag shows nothing. Each string Open
 * restarts the animation and schedules Close 1.5 s later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FeedbackDialog : MonoBehaviour
{
	public UILabel label;

	private DateTime time;
	
	public Animation anim;


	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void Open (int itemId, int amount)
	{
		Open (itemId, amount, 1);
	}
	
	public void Open (string str)
	{
		anim.Stop();
		
		this.gameObject.SetActive (true);
		
		
		anim.Play();
		label.text = str;

		time = System.DateTime.Now;
		Invoke ("Close", 1.5f);
	}
	
	public void Open (int itemId, int amount, int flag)
	{
		Dictionary<int, int> dic = new Dictionary<int, int> ();
		dic.Add (itemId, amount);
		Open (dic, flag);
	}
	
	public void Open (Dictionary<int, int> itemDic, int flag)
	{
		String str = string.Empty;
	
		foreach(KeyValuePair<int,int> kv in itemDic){
			int itemId= kv.Key;
			int amount = kv.Value;
			if (itemId > 0) {
				str += ResourcesMgr.Instance.GetItem(itemId).Name + "x" + amount + "，";
			}else if(itemId== -1){
				str += "好友x" + amount + "，";
			}
		}
		
		// Removes the trailing comma. If no entry was listed, str is empty and Substring with
		// length -1 throws ArgumentOutOfRangeException.
		str = str.Substring (0, str.Length - 1);
		switch (flag) {
		case 1:
			Open ("你购买了[FFFF00]" + str);
			break;
		case 2:
			Open ("你获得了[FFFF00]" + str);
			break;
		}
	}
	
	void Close ()
	{
		TimeSpan ts = System.DateTime.Now - time;
		float sec = (float)ts.TotalSeconds;
		// A later Open resets time, so an earlier scheduled Close that fires within 1.4 s of it
		// leaves the toast visible.
		if (sec > 1.4f) {
			this.gameObject.SetActive (false);
		}
	}
}
