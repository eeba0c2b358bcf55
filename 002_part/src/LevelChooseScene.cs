using UnityEngine;

public class LevelChooseScene : MonoBehaviour {


    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// 返回主菜单
    /// </summary>
    public void BackMenuScene() {
        // Scene names must match the build settings exactly.
        Application.LoadLevel("MENU");
    }
    /// <summary>
    /// 返回章节选择界面
    /// </summary>
    public void BackChapterChooseScene() {
        Application.LoadLevel("ChapterChooseScene");
    }
}
