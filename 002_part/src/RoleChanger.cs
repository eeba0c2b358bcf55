/*
 * Keeps a UI sprite set to btn_cannon_ followed by the player's current cannon id. It updates the
 * sprite on Start, on each CannonSelected message and, if they differ, on every frame.
 */
using UnityEngine;

public class RoleChanger : MonoBehaviour 
{
	public UISprite roleUI;
	
	void Start()
	{
		roleUI.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
		
		Messenger<int>.AddListener("CannonSelected", CannonSelected);
	}
	
	void OnDestroy()
	{
		// Removing the listener stops the messenger from calling into this component after it is
		// destroyed.
		Messenger<int>.RemoveListener("CannonSelected", CannonSelected);
	}
	
	private void CannonSelected(int id)
	{
		// The id in the message is ignored; the sprite is rebuilt from
		// Player.Instance.CurCannonId.
		roleUI.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
	}
	
	void Update()
	{
		if(roleUI.spriteName != "btn_cannon_" + Player.Instance.CurCannonId)
		{
			roleUI.spriteName = "btn_cannon_" + Player.Instance.CurCannonId;
		}
	}
}
