/*
 * Saves the player, then loads level "-2" for a new player, or the main scene at its main module.
 */
using UnityEngine;

public class LoginScene : MonoBehaviour {
	void Start() {
		Player.Instance.SaveData();
		if (Player.Instance.IsNewPlayer) {
			LevelMgr.Instance.LoadLevelByLoading("-2");
		} else {
			MainSceneScript.OpenStartModule(Module.MainModule, FightMode.SOLO);
			LevelMgr.Instance.LoadLevelByLoading("mainScene");
		}
	}
}
