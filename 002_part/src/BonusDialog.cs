/*
 * Shows rewarded items one at a time. Open expands gift-type items (item types 5 and 7) into their
 * contents, merges amounts per item id, and passes the merged table to the BonusItem child, which
 * this dialog looks up in Start. While open, the dialog registers itself in
 * LevelChooseController's forbid table, and Close or ConfirmButton removes it. Update spins the
 * lighting object and fades its sprites in; ResetLightingsAlpha restarts that fade. ConfirmButton
 * hides the dialog and records the time that CloseTime returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusDialog : BaseDialog
{
	System.DateTime closeTime;
	GameObject lightingsObj;
	BonusItem bonusItem;
	UISprite[] lightingSprites;
	ParticleSystem ps;

	bool isInited;
	
	Dictionary<int, int> bonusDic = new Dictionary<int, int>();
	List<EverydayBonus> bonusList = new List<EverydayBonus> ();
	float totalTime;
	
	public void Open(int itemId, int amount)
	{
		Dictionary<int, int> dic = new Dictionary<int, int> ();
		dic.Add (itemId, amount);
		Open (dic);
	}
	
	public void Open (Dictionary<int, int> itemDic)
	{
		// Open can run before Unity calls Start on an inactive object, so the child lookups happen
		// here; without them bonusItem would still be null at the end of Open.
		if (!isInited) {
			Start ();
		}

		LevelChooseController.PutForbitDic (this.ToString (), 1);
		this.gameObject.SetActive (true);
		Clear ();
		Dictionary<int, int> tempDic = new Dictionary<int, int> ();

		foreach (KeyValuePair<int, int> kv in itemDic) {
			Item item = ResourcesMgr.Instance.GetItem (kv.Key);
			if (item.ItemType == 5 || item.ItemType == 7) {
				ItemGift itemGift = ResourcesMgr.Instance.GetItemGiftByItemId (item.Id);
				
				// A gift is expanded once per unit: amount 2 of a gift holding 3 of item 10 adds 3
				// twice, giving 10 → 6.
				for (int j = 0; j < kv.Value; j++) {
					
					foreach (KeyValuePair<Item,int> kvv in itemGift.ItemDic) {
						AddDic (tempDic, kvv.Key.Id, kvv.Value);
					}
				}
			} else {
				AddDic (tempDic, kv.Key, kv.Value);
			}

		}

		// If the input was empty, nothing was collected, so the dialog confirms and hides at once
		// instead of showing an empty item.
		if (tempDic.Count == 0) {
			ConfirmButton ();
			return;
		}
		bonusItem.RefreshItemDic (tempDic);
	}
	
	public void Close ()
	{
		base.Close ();
		LevelChooseController.RemoveForbitDic (this.ToString ());
	}
	
	void AddDic (Dictionary<int, int> dic, int itemId, int amount)
	{
		if (dic.ContainsKey (itemId)) {
			dic [itemId] += amount;
		} else {
			dic.Add (itemId, amount);
		}
	}

	void Clear ()
	{

	}
	
	void Start ()
	{
		if (!isInited) {
			lightingsObj = this.transform.Find ("Lightings").gameObject;
			lightingSprites = lightingsObj.transform.GetComponentsInChildren<UISprite> ();
			bonusItem = this.transform.Find ("ItemSprite").GetComponent<BonusItem> ();
			ps = this.transform.Find ("VFX_jiangli_xing").GetComponent<ParticleSystem> ();
			isInited = true;
		}
	}

	public void ConfirmButton ()
	{
		LevelChooseController.RemoveForbitDic (this.ToString ());
		this.gameObject.SetActive (false);
		closeTime = System.DateTime.Now;
	}

	public System.DateTime CloseTime {
		get{
			return closeTime;
		}
	}
	
	void OnEnable ()
	{
		SoundMgr.Instance.LoadSound ("获得道具");
		SoundMgr.Instance.PlaySound ("获得道具", false);
	}

	void Update ()
	{

		if (lightingsObj.activeSelf) {
			Vector3 angles = lightingsObj.transform.localEulerAngles;
			lightingsObj.transform.localEulerAngles = new Vector3 (angles.x, angles.y, angles.z + 2);
			// Alpha rises linearly over the first half second, so totalTime 0.25 gives alpha 0.5;
			// after 0.5 it stays at 1. Rotation adds 2 degrees per frame, whatever the frame time.
			totalTime += Time.deltaTime;
			for (int i = 0; i < lightingSprites.Length; i++) {
				if (totalTime <= 0.5f) {
					float alpha = totalTime / 0.5f;
					lightingSprites [i].alpha = alpha;
				} else {
					lightingSprites [i].alpha = 1f;
				}
			}

		}
	}
	
	void OnDisable ()
	{
		Clear ();
	}

	public void ResetLightingsAlpha ()
	{

		for (int i = 0; i < lightingSprites.Length; i++) {
			lightingSprites [i].alpha = 0f;
		}
		totalTime = 0f;
	}

	public void ForceRefreshItem ()
	{
		bonusItem.RefreshItem ();
	}

	public ParticleSystem Ps {
		get {
			return this.ps;
		}
	}

}
