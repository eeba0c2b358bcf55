// Stands in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and sprite atlas (UIAtlas, UISpriteData): they keep what is set on them.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public Color effectColor = new Color(0f, 0f, 0f, 1f);
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial = new Material();
	List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList)
			if (sd.name == name) return sd;
		// An unknown non-empty name gets a new 100 by 100 entry here, while NGUI's atlas returns
		// null for a sprite it does not hold.
		UISpriteData made = new UISpriteData();
		made.name = name;
		made.width = 100;
		made.height = 100;
		spriteList.Add(made);
		return made;
	}
}
