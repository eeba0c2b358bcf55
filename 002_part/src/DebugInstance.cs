/*
 * A singleton kept across scene loads by DontDestroyOnLoad. Once Start has run, it draws a
 * zero-sized GUI button off screen on every OnGUI pass, with its click result ignored.
 */
using UnityEngine;

public class DebugInstance : Singleton<DebugInstance>
{
	private bool isDebug = false;
	
	public static DebugInstance Instance
    {
        get { return Singleton<DebugInstance>.mInstance; }
        set { Singleton<DebugInstance>.mInstance = value; }
    }
	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this);
		isDebug = true;
	}
	
	void OnGUI()
	{
		if(isDebug)
		{
			GUI.Button(new Rect(-100, -10, 0, 0), string.Empty);
		}	
	}
}
