/*
 * On Awake, if the screen is wider than the height/width design ratio, scales the level map up by
 * the ratio between the two and widens the top and bottom anchor sprites by the same factor. The
 * static Scale returns that factor, or 1 if no scaling happened.
 */
using UnityEngine;

public class LevelChooseBGAdaption : MonoBehaviour {
	public int height = 1136;
	public int width = 640;
	private UISprite topSprite;
	private UISprite bottomSprite;
	private static float scale = 1;
	public static float Scale {
		get {
			return scale;
		}
	}
	
	// Use this for initialization
	void Awake () {
		float bgScale = (float)height/(float)width;
		float screenScale = (float)Screen.height/(float)Screen.width;
		if (screenScale < bgScale) {
			// A 1.5 screen against the 1136/640 design ratio gives 1.775/1.5 ≈ 1.18.
			scale = bgScale/screenScale;
			GameObject.Find("/UIRoot/LevelChooseMap").transform.localScale *= scale;
			topSprite = GameObject.Find("/UIRoot/Camera/Panel/TopAnchor").transform.Find("Sprite").GetComponent<UISprite>();
			bottomSprite =GameObject.Find("/UIRoot/Camera/Panel/BottomAnchor").transform.Find("Sprite").GetComponent<UISprite>();
			topSprite.width = (int)(topSprite.width*scale);
			bottomSprite.width = (int)(bottomSprite.width*scale);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
