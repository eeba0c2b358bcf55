/*
 * Drives the loading scene. It resets the time scale, stops all sound and clears cached textures.
 * After 0.5 s it releases the textures LevelMgr collected, and after 1.8 s it starts loading
 * LevelMgr.LevelToLoad asynchronously.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
    float startTime;
    public UISlider progressBar;
    private AsyncOperation async;
    void Start() {
        //强制将时间因子改为1
        Time.timeScale = 1;

        startTime = Time.time;
        SoundMgr.Instance.StopAllSound();
        //异步读取资源前将载入的资源清空
        LoadImgs.dicTexture.Clear();
        Invoke("ClearResource", 0.5f);
        Invoke("LoadLevel", 1.8f);
    }

    void Update()
    {
    }

    void LoadLevel()
    {
        async = Application.LoadLevelAsync(LevelMgr.Instance.LevelToLoad);
    }
    void ClearResource() {
        LevelMgr.Instance.DestroyResource();
    }
}
