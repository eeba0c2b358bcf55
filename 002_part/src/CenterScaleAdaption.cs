/*
 * Stretches a layout for screens taller than about 1.51:1 and records the drag panel's resulting
 * position and clip range. Start runs AdaptToAnchors once. It measures the gap between the top and
 * bottom anchor points, turns that gap into a growth fraction relative to 715, and uses it to
 * enlarge the background, the main panel's clip height and the drag panel's clip. backgroundScale
 * and bottomScale hold the applied factors, and isStarted marks completion.
 */
using UnityEngine;

public class CenterScaleAdaption : MonoBehaviour {
	public int height = 960;
	public int width = 640;
	public UISprite background;
	public UIPanel panel;
	public UIPanel dragPanel;
	public UISprite foreground;
	public Vector3 dragPanelInitPosition;
	public Vector4 dragPanelInitClipRange;
	public UIScrollView draggablePanel;
	public UIAnchor topAnchor;
	public UIAnchor bottomAnchor;
	public float backgroundScale;
	public float bottomScale;
	public bool isStarted;
	
	public Vector3 DragPanelInitPosition {
		get {
			return dragPanelInitPosition;
		}
	}
	
	public Vector4 DragPanelInitClipRange {
		get {
			return dragPanelInitClipRange;
		}
	}

	// Use this for initialization
	void Start () {
		AdaptToAnchors();
		isStarted = true;
	}
	
	float GetDelta(){
		Debug.Log(GetAnchorPosition(topAnchor)+" "+GetAnchorPosition(bottomAnchor));
		// An anchor gap of 858 gives 858/715 - 1 = 0.2, meaning the layout grows 20% taller.
		return (GetAnchorPosition(topAnchor).y-GetAnchorPosition(bottomAnchor).y)/715-1;
		
	}
	
	void AdaptToAnchors () {
		float current = (float)Screen.height/(float)Screen.width;

		if ((current - 1.5f )< 0.01f) {

		} else {
			float delta = GetDelta();
			if (background != null) {
				background.height = (int)(background.height*(1+delta));
			}

			Vector4 panelVec = panel.clipRange;
			panel.clipRange = new Vector4 (panelVec.x, panelVec.y, panelVec.z, panelVec.w * (1 + delta));
			Vector4 dragPanelVec = dragPanel.clipRange;
			// The clip centre moves down by half the main panel's added height while the transform
			// moves up by the same amount. This keeps the clip area's centre in place and lets it
			// grow by the added height less 20.
			dragPanel.clipRange = new Vector4 (dragPanelVec.x, dragPanelVec.y - (panelVec.w) * delta / 2, dragPanelVec.z, dragPanelVec.w + (panelVec.w) * delta - 20);
			Debug.Log (dragPanel.clipRange);
			Vector3 dragPanelPos = dragPanel.transform.localPosition;
			dragPanel.transform.localPosition = new Vector3 (dragPanelPos.x, dragPanelPos.y + (panelVec.w) * delta / 2, dragPanelPos.z); 

			if (draggablePanel != null) {
			}

			backgroundScale = (1+delta);
			// Adding the 20 back compares the enlarged clip height with the original one.
			bottomScale = (dragPanel.clipRange.w+20)/dragPanelVec.w;
		}
		// These values are recorded on both branches, so callers get the drag panel's state even
		// when no adaptation ran.
		dragPanelInitPosition = dragPanel.transform.localPosition;
		dragPanelInitClipRange = dragPanel.clipRange;
		
		
	}

	/// <summary>
	/// Rebuilds the anchor's target point from the container panel's clip rectangle. It starts from
	/// the top or bottom edge centre for Top or Bottom, and from the centre otherwise. It then adds
	/// relativeOffset scaled by the rectangle size, rounds the result, and adds pixelOffset.
	/// </summary>
	private Vector3 GetAnchorPosition(UIAnchor anchor)
	{
		Rect rect;
		rect = new Rect ();
		UIPanel pl = anchor.container.GetComponent<UIPanel> ();
		Vector4 range = pl.clipRange;
		rect.x = range.x-range.z*0.5f;
		rect.y = range.y-range.w*0.5f;
		rect.width = range.z;
		rect.height =range.w;

		
		float x = (rect.xMin + rect.xMax) * 0.5f;
		float y = (rect.yMin + rect.yMax) * 0.5f;
		Vector3 v = new Vector3 (x, y, 0);

		if (anchor.side == UIAnchor.Side.Top) {
			v.x = x;
			v.y = rect.yMax;
		} else if (anchor.side == UIAnchor.Side.Bottom) {
			v.x = x;
			v.y = rect.yMin;
		}
		float scaleX = rect.width;
		float scaleY = rect.height;
		v.x += anchor.relativeOffset.x * scaleX;
		v.y +=anchor.relativeOffset.y * scaleY;
		
		v.x = Mathf.Round (v.x);
		v.y =Mathf.Round (v.y);
		
		v.x = v.x + anchor.pixelOffset.x;
		v.y = v.y + anchor.pixelOffset.y;
		v.z = anchor.transform.localPosition.z;
		
		return v;
	}
}
