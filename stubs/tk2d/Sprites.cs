// Stands in for tk2d's sprites: tk2dBaseSprite, tk2dSprite, tk2dClippedSprite, the sprite collection and its definitions, and tk2dTextMesh.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Material material;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public Texture[] textures = new Texture[0];
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public bool FlipX;

	public tk2dSpriteDefinition CurrentSprite;

	public void SetSprite(string spriteName)
	{
		// Any name makes a new definition here; tk2d looks names up in its sprite collection.
		CurrentSprite = new tk2dSpriteDefinition();
		CurrentSprite.name = spriteName;
		CurrentSprite.material = new Material();
	}

	public void ReloadTextures()
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	public void Commit()
	{
	}
}
