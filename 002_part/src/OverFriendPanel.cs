/*
 * Animates the player's card and another player's card trading places. SetUp fills both cards and
 * starts a three-step slide that Update advances, snapping each card at its limit and revealing
 * the rank at the end.
 */
using UnityEngine;

public class OverFriendPanel : MonoBehaviour
{
	public OverPlayer ownPlayer;
	public OverPlayer otherPlayer;
	public UISprite rankText;
	
	private int step;
	private float speed = 0.5f;
	
	// Use this for initialization
	void Start () 
	{
		// Keeps Update idle until SetUp runs. Because this line resets step, a SetUp call made
		// before Start would be undone.
		step = -1;
	}
	
	public void SetUp(string name, int score, int rank, string playerId) 
	{
		rankText.gameObject.SetActive(false);
		step = 0;
		speed = 1.2f;
		// The player's own card shows one rank above the other player's, so rank 5 gives 4.
		ownPlayer.SetUp(Player.Instance.Name, ScoreMgr.Instance.GetScore().ToString (), (rank-1).ToString(), Player.Instance.PlayerId);
		otherPlayer.SetUp(name, score.ToString(), rank.ToString(), playerId);
	}
	
	public void OnMenuButton()
	{
		InGameUI.Instance.OnMenuButton();
	}
	
	/// <summary>
	/// Step 0 slides the cards apart horizontally until own x passes 50. Step 1 moves own up and
	/// the other down until own y passes 300. Step 2 brings both back to x 0 and shows the rank;
	/// step 3 stays put. Movement uses world-space Translate, while the checks use local positions.
	/// </summary>
	void Update()
	{
		switch(step)
		{
		case 0:
			ownPlayer.transform.Translate(Time.deltaTime * speed * Vector3.right);
			otherPlayer.transform.Translate(Time.deltaTime * -speed * Vector3.right);
			if(ownPlayer.transform.localPosition.x > 50)
			{
				Vector3 tempVec = ownPlayer.transform.localPosition;
				tempVec.x = 50;
				ownPlayer.transform.localPosition = tempVec;
				tempVec = otherPlayer.transform.localPosition;
				tempVec.x = -50;
				otherPlayer.transform.localPosition = tempVec;
				step ++;
			}
			
			break;
		case 1:
			ownPlayer.transform.Translate(Time.deltaTime * speed * Vector3.up);
			otherPlayer.transform.Translate(Time.deltaTime * -speed * Vector3.up);
			if(ownPlayer.transform.localPosition.y > 300)
			{
				Vector3 tempVec = ownPlayer.transform.localPosition;
				tempVec.y = 300;
				ownPlayer.transform.localPosition = tempVec;
				tempVec = otherPlayer.transform.localPosition;
				tempVec.y = -0;
				otherPlayer.transform.localPosition = tempVec;
				step ++;
			}
			break;
		case 2:
			ownPlayer.transform.Translate(Time.deltaTime * -speed * Vector3.right);
			otherPlayer.transform.Translate(Time.deltaTime * speed * Vector3.right);
			if(ownPlayer.transform.localPosition.x < 0)
			{
				Vector3 tempVec = ownPlayer.transform.localPosition;
				tempVec.x = 0;
				ownPlayer.transform.localPosition = tempVec;
				tempVec = otherPlayer.transform.localPosition;
				tempVec.x = 0;
				otherPlayer.transform.localPosition = tempVec;
				step ++;
				rankText.gameObject.SetActive(true);
			}
			break;
		case 3:
			break;
		default:
			break;
		}
	}
}
