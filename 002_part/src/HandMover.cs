/*
 * Loops a tapping-hand hint with no end. Start picks a UI sprite or a 2D sprite, then HandUp,
 * HandDown and Pause call each other through iTween oncomplete and Invoke, swapping the ShouZhi0
 * and ShouZhi1 frames.
 */
using UnityEngine;

public class HandMover : MonoBehaviour {
	float deltaY;
	Vector3 oriPos;
	public bool isUI;
	UISprite mySpr;
	tk2dSprite my2dSpr;
	public ParticleSystem myPar;
	void Start () {
		if(isUI){
			mySpr = this.gameObject.GetComponent<UISprite>();
			HandUp();
		}else{
			// Non-UI hands need a child named hand with a tk2dSprite, or Start throws.
			my2dSpr =	transform.Find ("hand").GetComponent<tk2dSprite>();
			HandUp();

		}
	}
	public void SetPos(Vector3 pos){
		// Example: pos (0,0,0) puts the hand at (100,-127,0), below and to the right of the
		// target.
		oriPos = (pos + new Vector3(120,-110,0));
		transform.position = pos + new Vector3(100,-127,0);
	}
	void HandUp(){
		if(isUI){
			mySpr.spriteName="ShouZhi0";
		}else{
			my2dSpr.SetSprite("ShouZhi0");
		}
		iTween.RotateTo(gameObject,iTween.Hash("z",-10f,"time",0.7f,"oncomplete","HandDown"));
	}
	void HandDown(){
		if(isUI){
			mySpr.spriteName ="ShouZhi1";
		}else{
			my2dSpr.SetSprite("ShouZhi1");
		}
		iTween.RotateTo(gameObject,iTween.Hash("z",15f,"time",0.2f,"oncomplete","Pause"));
	}
	void Pause(){
		if(myPar != null)
		myPar.Play ();
		Invoke ("HandUp",0.8f);
	}
	void Back(){
		if(isUI){
			mySpr.spriteName ="ShouZhi0";
		}else{
			my2dSpr.SetSprite("ShouZhi0");
		}
		iTween.RotateTo(gameObject,iTween.Hash("z",0f,"time",0.7f,"oncomplete","HandUp"));
	}
}
