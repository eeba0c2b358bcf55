/*
 * Shows one entry of the pending item table per refresh and removes that entry, so repeated
 * RefreshItem calls step through the table until it is empty. Stop then either rebinds the
 * animator for the next entry or closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusItem : MonoBehaviour {
	public BonusDialog bonusDialog;
	public UISprite itemSprite;
	public UILabel amountLabel;
	public Animator animator;
	Dictionary<int, int> itemDic = new Dictionary<int, int> ();
	string stateName;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void NotifyLightings ()
	{
		RefreshItem ();
		bonusDialog.ResetLightingsAlpha ();
		Debugger.Log ("NotifyLightings.........");
	}

	public void RefreshItem ()
	{
		if(itemDic==null||itemDic.Count==0){
			return;
		}

		int key = 0;
		foreach (KeyValuePair<int, int> kv in itemDic) {
			
			key = kv.Key;
			Item item = ResourcesMgr.Instance.GetItem (kv.Key);
			UISpriteData spriteData =itemSprite.atlas.GetSprite (item.Img);
			// If the atlas lacks the sprite, the method returns before the removal, so that entry
			// stays in the table.
			if(spriteData == null){return;}
			int width = spriteData.width;
			int height= spriteData.height;
			// Narrow sprites are widened to 160 while keeping their aspect ratio: 80x120 becomes
			// 160x240.
			if (width < 160) {
				height = 160*height/width;
				width = 160;
			}
			itemSprite.width = width;
			itemSprite.height = height;
			itemSprite.spriteName = item.Img;
			amountLabel.text = "x" + kv.Value;
			break;
		}
	
		itemDic.Remove (key);
		bonusDialog.Ps.Play();
	}
	
	public void RefreshItemDic (Dictionary<int, int> itemDic)
	{
		// The table is kept by reference, so RefreshItem removes entries from the caller's
		// dictionary.
		this.itemDic = itemDic;
	}

	public void Stop ()
	{
		Debugger.Log ("stop.........");
		if (itemDic.Count > 0) {
			animator.Rebind ();
		} else {
			bonusDialog.Close ();
		}
	}
}
