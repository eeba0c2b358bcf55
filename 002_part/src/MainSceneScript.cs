/*
 * Opens a module chosen before the scene loads: OpenStartModule stores it in a static field, and
 * Start acts on it once.
 */
using UnityEngine;

public class MainSceneScript : MonoBehaviour {
	private static Module startModule = Module.MainModule;
	public PreparePanel preparePanel;
	public RoleShop roleShop;

	public static void OpenStartModule(Module module, FightMode fightMode) {
		startModule = module;
	}

	void Awake() {
		UIManager.Instance.Init();
	}

	void Start() {
		if (startModule == Module.PreparedModule) {
			preparePanel.SetUp(LevelChooseController.LevelToOpen, 0);
		} else if (startModule == Module.CannonModule) {
			Invoke("OpenRoleShop", 0f);
		}
		// Reset so that a later load of the scene, when OpenStartModule was not called, starts at
		// the main module.
		startModule = Module.MainModule;
	}

	void OpenRoleShop() {
		roleShop.Open();
	}
}
