using UnityEngine;

/// <summary>
/// Fades spr in and out forever; each fade takes about half a second.
/// </summary>
public class Blinker : MonoBehaviour 
{
	public UISprite spr;
	
	private float alpha;
	private bool isAdd = true;

	// Use this for initialization
	void Start () 
	{
		alpha = 0;
		isAdd = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isAdd){
			if(alpha<1){
				alpha += Time.deltaTime * 2;
			}else{
				alpha = 1;
				isAdd = false;
			}
		}else{
			if(alpha>0){
				alpha -= Time.deltaTime * 2;
			}else{
				alpha = 0;
				isAdd = true;
			}
			
		}
		spr.alpha = alpha;
	}
}
