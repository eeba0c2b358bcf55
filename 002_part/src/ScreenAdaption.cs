/*
 * Fits a fixed design resolution to the device screen. Start makes the camera orthographic with
 * one world unit per screen pixel vertically. It then scales scaleObject uniformly by a factor
 * chosen by comparing aspect ratios, and, if a UI root is set, switches it to fixed-size scaling.
 * Two nested data classes hold per-chapter level scores.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenAdaption : MonoBehaviour
{

    public GameObject cameraObject;
    public GameObject uiRootObject; 
	public GameObject scaleObject ; 
    public int height;
    public int width;
    private float screenRatio;

    void Start()
    {
        this.screenRatio = (float)Screen.width / (float)Screen.height;
        Camera cam = cameraObject.GetComponent<Camera>();
        float ratio = (float)this.width / (float)this.height; 
        float scale = 1 ; 
        // A screen wider than the design uses the width factor, otherwise the height factor; a
        // 2400x1080 screen against a 1280x720 design gives 2400/1280 = 1.875.
        if( this.screenRatio > ratio )
        {
              scale = (float)Screen.width / (float)this.width; 
        }
        else
        {
              scale = (float)Screen.height / (float)this.height; 
        } 
        cam.orthographic = true; 
        // Half the screen height in pixels, with integer division, makes one world unit equal one
        // pixel vertically.
        cam.orthographicSize = (float)(Screen.height/2) ;  
        this.scaleObject.transform.localScale = new Vector3( scale, scale, 1 );
        
        if(this.uiRootObject != null)
        { 
            UIRoot root = this.uiRootObject.GetComponent<UIRoot>(); 
            root.scalingStyle = UIRoot.Scaling.FixedSize; 
        } 
    }

	// Update is called once per frame
	void Update ()
	{
	
	}

    public class Players
    {
        /// <summary>
        /// Chapter id maps to a dictionary of level id to score record.
        /// </summary>
        private Dictionary<int, Dictionary<int, LevelScore>> chapters = new Dictionary<int, Dictionary<int, LevelScore>>();
        public Dictionary<int, Dictionary<int, LevelScore>> Chapters { get { return chapters; } set { chapters = value; } }
    }

    public class LevelScore
    {
        private int id;
        private int score;
        private int star;
        public int Id { get; set; }
        public int Score { get; set; }
        public int Star { get; set; } 
    }
}
