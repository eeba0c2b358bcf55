/*
 * Fills one player card and loads its head image from a file named by playerId under the
 * persistent data path.
 */
using UnityEngine;

public class OverPlayer : MonoBehaviour 
{
	public UILabel nameText;
	public UILabel scoreText;
	public UILabel rankText;
	public UITexture headImgTexture;
	
	public void SetUp(string name, string score, string rank, string playerId)
	{
		nameText.text = name;
		scoreText.text = score;
		rankText.text = rank;
		string url = Application.persistentDataPath + "/" + playerId;
		LoadImgs.LoadPersistentDataPathImg("head", url, headImgTexture);
	}
}
