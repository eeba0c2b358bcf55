using UnityEngine;

public class LoginScene : MonoBehaviour {
	void Start() {
		Player.Instance.SaveData();
		MainSceneScript.OpenStartModule(Module.MainModule, FightMode.SOLO);
		LevelMgr.Instance.LoadLevelByLoading("mainScene");
	}
}
