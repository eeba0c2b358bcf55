/*
 * Sets up a pixel-sized orthographic camera, scales one object so content authored for the
 * inspector height fills the screen height, and switches an optional NGUI root to fixed-size
 * scaling.
 */
using UnityEngine;

public class ScreenPretch : MonoBehaviour {
    //camera.width(宽) camera.height(高)
    public GameObject cameraObject ;
    public GameObject uiRootObject ;
    public GameObject scaleObject ;
    public int height ;
    public int width ;

    //camera.orthographicSize(相机视野大小)
    private float screenRatio = (float)Screen.width / (float)Screen.height ;

    void Start () {
        Camera camera = cameraObject.GetComponent<Camera>();
        float cameraRatio = (float)width / (float)height ;
        float scale = 1.0f ;

        //production screen
        scale = (float)Screen.height / (float)height;

        //common setting
        camera.orthographic = true;
        // An orthographic size of half the screen height makes one world unit equal one screen
        // pixel.
        camera.orthographicSize = Screen.height / 2;

        // Example: content authored at height 640 on a 1080-pixel screen gets a scale of 1.6875.
        scaleObject.transform.localScale = new Vector3(scale,scale,1.0f);

        //set ui
        if (uiRootObject != null){
            UIRoot uiRoot = uiRootObject.GetComponent<UIRoot>();
            uiRoot.scalingStyle = UIRoot.Scaling.FixedSize;
        }
    }
	
	// Update is called once per frame
	void Update () {
        
	}
}
