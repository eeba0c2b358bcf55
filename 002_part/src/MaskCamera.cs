/*
 * Gives static access to one scene overlay: the mask, squarMask and Background children of the
 * object named MaskCamera. Start stores that instance, caches the children and hides them all. The
 * Show methods turn on the background and one mask and move that mask to a given position, and
 * DisMask hides all three. Every static call except IsActive needs Start to have run first.
 */
using UnityEngine;

public class MaskCamera : MonoBehaviour {
	
	private static MaskCamera mMaskCamera;
	private GameObject mMask;
	private GameObject mSquarMask;
	private GameObject mBackground;

	// Use this for initialization
	void Start () {
		// The static reference comes from the object named MaskCamera, not from this, so that
		// object must exist and carry this component.
		mMaskCamera = GameObject.Find("MaskCamera").GetComponent<MaskCamera>();
		
		mMask = transform.Find("mask").gameObject;
		mSquarMask = transform.Find("squarMask").gameObject;
		mBackground = transform.Find("Background").gameObject;
		
		mBackground.SetActive(false);
		mMask.SetActive(false);
		mSquarMask.SetActive(false);
	}
	
	public static void ShowMaskAt(Vector3 pos){
		mMaskCamera.mBackground.SetActive(true);
		mMaskCamera.mMask.SetActive(true);
		mMaskCamera.MaskAt(pos);
	}
	
	public static void ShowSquarMastAt(Vector3 pos){
		mMaskCamera.mBackground.SetActive(true);
		mMaskCamera.mSquarMask.SetActive(true);
		mMaskCamera.SquarMaskAt(pos);
	}
	
	/// <summary>
	/// Only the background is shown; both masks keep their current state.
	/// </summary>
	public static void ShowMask(){
		mMaskCamera.mBackground.SetActive(true);
	}
	
	public static void DisMask(){
		mMaskCamera.mBackground.SetActive(false);
		mMaskCamera.mMask.SetActive(false);
		mMaskCamera.mSquarMask.SetActive(false);
	}
	
	private void MaskAt(Vector3 pos){
		// The mask keeps its own z, so only x and y move and its depth order stays the same.
		pos.z = mMask.transform.position.z;
		mMask.transform.position = pos;
	}
	
	private void SquarMaskAt(Vector3 pos){
		pos.z = mSquarMask.transform.position.z;
		mSquarMask.transform.position = pos;
	}
	
	public static bool IsActive(){
		if(mMaskCamera == null){
			return false;
		}
		// Only the round mask is checked, so a visible squarMask alone reads as false.
		return mMaskCamera.mMask.activeSelf;
	}
}
