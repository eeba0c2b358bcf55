/*
 * Starts loading LevelMgr.LevelToLoad asynchronously and shows the load's progress on the slider
 * every frame.
 */
using UnityEngine;

public class LodingCircle : MonoBehaviour
{
    public UISlider prog;
    int  index , count =1;
    private AsyncOperation async;
    void Start()
    {
        async = Application.LoadLevelAsync(LevelMgr.Instance.LevelToLoad);
    }

    void Update()
    {
        prog.value = async.progress;
    }
}
