/*
 * Pans and zooms an orthographic camera from FingerGestures drag and pinch events, then keeps
 * animating it in Update after the fingers lift. OnDrag moves the camera and records a launch
 * speed, which Update turns into decaying inertia. OnPinch changes orthographicSize and stores the
 * pinch fingers. Once that list is empty, Update eases the size to minSize or maxSize, depending
 * on which side of criticalSize it lies. Each gesture sets its own flag and clears the other, so
 * only one animation runs at a time.
 */
using UnityEngine;

public class PinchAndDrag : MonoBehaviour {

    //minSize:最小缩放大小，maxSize:最大缩放大小，_minSize:缩放极小值，_maxSize:缩放极大值
    public Camera camera ;
    private bool canUpdate ;
    /// <summary>
    /// Fingers of the latest pinch; Update eases the zoom, and OnDrag pans, only once this list
    /// reports no fingers.
    /// </summary>
    private FingerGestures.FingerList fingerList ;
    private bool updatePinch = false ;
    private bool updateDrag = false ;
    private float dragRatio = 0.75f ;
    private float pinchRatio = 0.75f;
    /// <summary>
    /// Position the camera snaps to when the size lands exactly on maxSize, where LimitVector
    /// allows no offset.
    /// </summary>
    private Vector3 startVector = new Vector3(0f , 0f , -10f);
    /// <summary>
    /// These use integer division in Start. For a height of 1080: maxSize 540, _maxSize 810,
    /// minSize 270, _minSize 135, criticalSize 405.
    /// </summary>
    private float maxSize ;
    private float _maxSize ;
    private float minSize ;
    private float _minSize ;
    private float criticalSize ;
    /// <summary>
    /// Inertia velocity set by OnDrag; Update moves the camera by one hundredth of it each frame,
    /// whatever the frame time.
    /// </summary>
    private Vector2 speedVector = Vector2.zero ;
    /// <summary>
    /// Frames of inertia so far; it raises the decay divisor and is reset only when the speed dies
    /// out.
    /// </summary>
    private int count = 0;

    void Start () {
        Time.timeScale = 1f ;
        maxSize = Screen.height / 2;
        _maxSize = (Screen.height * 3) /4;
        minSize = Screen.height / 4 ;
        _minSize = Screen.height / 8 ;
        criticalSize = Screen.height * 0.375f ;
    }
	
	void Update () {
        if (updatePinch || updateDrag) {

            if (updatePinch && fingerList != null && fingerList.Count == 0)//是缩放
            {
                Debugger.Log("fingerList.Count: " + fingerList.Count);
                float orinSize = camera.orthographicSize;
                
                    //缩小
                    if (orinSize <= criticalSize)
                    {
                        // At or below criticalSize the size drifts to minSize. With height 1080
                        // and size 300, frame one gives 300/1.07 = 280.4. Frame two gives 262.1,
                        // which the next test lifts back to 280.4. That is at least 270, so it
                        // snaps to 270 and the pinch animation stops.
                        if (orinSize > minSize) 
                        {
                            orinSize = orinSize / 1.07f ;
                        }
                        if (orinSize >= _minSize && orinSize < minSize)
                        {
                            orinSize = orinSize * 1.07f ;
                            if (orinSize >= minSize)
                            {
                                orinSize = minSize;
                                updatePinch = false;
                            }
                        }
                    }
                    else
                    //放大
                    {
                        // Above criticalSize the mirror rule drives the size to maxSize. With
                        // height 1080, 500 becomes 535. On the next frame 572.5 is divided back to
                        // 535, which is at most 540, so it snaps to 540.
                        if (orinSize < maxSize)
                        {
                            orinSize = orinSize * 1.07f;
                        }
                        if (orinSize > maxSize && orinSize <= _maxSize)
                        {
                            orinSize = orinSize / 1.07f ;
                            if (orinSize <= maxSize)
                            {
                                orinSize = maxSize;
                                updatePinch = false;
                            }
                        }

                        // While easing toward maxSize, each frame halves the camera offset,
                        // pulling the camera to the centre as the allowed range shrinks.
                        Vector3 pos = camera.transform.position ;
                        camera.transform.position = new Vector3(pos.x / 2 , pos.y / 2 , pos.z) ;
                    }

                    // Exact float equality holds after a snap, because maxSize is assigned
                    // directly.
                    if (orinSize == maxSize){
                        camera.transform.position = startVector ;
                    }
                    camera.orthographicSize = orinSize;
            }

            if (updateDrag && speedVector != Vector2.zero)//是拖动，且不是第一次进入但速度clamp（-20000,20000）不等于0
            {
                // Inertia ends when both speed components are within 1, which also resets the
                // decay counter.
                if (Mathf.Abs(speedVector.x) <= 1 &&  Mathf.Abs(speedVector.y) <= 1){
                    speedVector = Vector2.zero ;
                    count = 0;
                    updateDrag = false;
                }else{
                    Vector2 limitVector = LimitVector ;  
                    Debugger.Log("limitVector: " + limitVector);
                    Vector3 tempVector = camera.transform.position;
                    
                    // Speed is scaled by a fixed 0.01 per frame; a speed of 1000 moves 10 units
                    // this frame before clamping.
                    float currentX = tempVector.x + speedVector.x * 0.01f ;
                    float currentY = tempVector.y + speedVector.y * 0.01f ;
                    
                    currentX = currentX < -limitVector.x ? -limitVector.x : currentX;
                    currentX = currentX > limitVector.x ? limitVector.x : currentX;
                    currentY = currentY < -limitVector.y ? -limitVector.y : currentY;
                    currentY = currentY > limitVector.y ? limitVector.y : currentY;
                    
                    //速判 中心位移
                    camera.transform.position = new Vector3(currentX, currentY, tempVector.z);

                    //减速   
                    count ++;
                    // The divisor rises by 0.005 per frame, so the decay speeds up: 1.005 on the
                    // first frame, 1.05 on the tenth.
                    float acceleration = 1 + 0.005f * count;
                        speedVector.x = speedVector.x / acceleration;
                        speedVector.y = speedVector.y / acceleration;
                    
                    Debugger.Log("speedVector: " + speedVector);
                    Debugger.Log("(currentX: " + currentX + ", currentY: " + currentY + ")");
                    Debugger.Log("position: " + camera.transform.position);
                }
            }
        }
    }

    //手指拖动
    private void OnDrag(DragGesture gesture) {
        
        //计算移动
        if (updatePinch == false && (fingerList == null || fingerList.Count == 0))
        {
            Vector3 pos = camera.transform.position;//position of camera.

            Vector2 limitVector = LimitVector ;
            
            //手指拖动的距离
            Vector2 fingerMove = gesture.DeltaMove;
            // A zero delta returns before the speed is recalculated, so any running inertia
            // carries on unchanged.
            if (fingerMove == Vector2.zero) return;
            
            // The camera moves opposite to the finger, so the content follows the finger;
            // dragRatio of 0.75 damps the pan.
            float xPos = pos.x - fingerMove.x * dragRatio ;
            float yPos = pos.y - fingerMove.y * dragRatio;

            xPos = xPos < -limitVector.x ? -limitVector.x : xPos;
            xPos = xPos > limitVector.x ? limitVector.x : xPos;
            yPos = yPos < -limitVector.y ? -limitVector.y : yPos;
            yPos = yPos > limitVector.y ? limitVector.y : yPos;

            camera.transform.position = new Vector3(xPos, yPos, pos.z);

            //判断速度 若手指移动速度大于（判定为滑动）那么开启速度判定
            float _elapsedTime = gesture.ElapsedTime;
            // A zero elapsed time is replaced by 0.01 to avoid dividing by zero.
            _elapsedTime = _elapsedTime != 0 ? _elapsedTime : 0.01f;
            // Example: a delta of 20 on x over 0.1 s gives -20 * 0.75 / 0.1 = -150.
            float newXSpeed = -fingerMove.x * dragRatio / _elapsedTime ;
            float newYSpeed = -fingerMove.y * dragRatio / _elapsedTime ;
            
            // The speed is truncated to an int before it is clamped to ±20000.
            newXSpeed = Mathf.Clamp((int)newXSpeed, -20000, 20000);
            newYSpeed = Mathf.Clamp((int)newYSpeed, -20000, 20000);
            speedVector = new Vector2(newXSpeed, newYSpeed) ;
            
            // Setting updateDrag hands the motion to Update as inertia, and clearing updatePinch
            // stops any zoom easing; count is not reset here.
            updateDrag = true;
            updatePinch = false;	
            
            Debugger.Log("moveDelta: " + fingerMove);
            Debugger.Log("elapsedTime: " + _elapsedTime);
            Debugger.Log("Start speedVector: " + speedVector);
            Debugger.Log("position: " + camera.transform.position);
        }
    }
        
    //双指放大,缩小
    private void OnPinch(PinchGesture gesture) {
        //计算缩放
        //与相机大小成反比  应为限定相机位移 相机大小变化时若非反比则照成界限扩大 
        float orthSize = camera.orthographicSize - gesture.Delta * pinchRatio;	
        // A positive Delta shrinks the size (zooms in), so only then is the lower bound _minSize
        // applied; a negative Delta is bounded above by _maxSize.
        if (gesture.Delta > 0 && orthSize < _minSize) {
            orthSize = _minSize;
        }
        
        if (gesture.Delta < 0 && orthSize > _maxSize) {
            orthSize = _maxSize;
        }
        
        camera.orthographicSize = orthSize;
        // Storing the finger list lets Update wait until the pinch fingers lift before it eases
        // the size.
        fingerList = gesture.Fingers;
        updatePinch = true;
        updateDrag = false;
    }

    private Vector2 LimitVector{
        get{
            //移动界限值
            float ratio = (float)Screen.width / (float)Screen.height ;
            // _camDis is 1 at size 0 and 0 at maxSize. At 1920x1080 with size 270, ratio is 1.78
            // and _camDis is 0.5, giving a limit of (480, 270).
            float _camDis = 1 - camera.orthographicSize / maxSize ;
            return new Vector2((Screen.height / 2f) * ratio * _camDis , (Screen.height / 2f) * _camDis) ;
        }
    }
}
