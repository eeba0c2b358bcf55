using UnityEngine;

/// <summary>
/// 游戏内计时器
/// </summary>
public class InGameTimer : MonoBehaviour {
    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
