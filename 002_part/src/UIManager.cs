/*
 * Singleton holding references to shared UI parts, filled by Init from the current scene.
 */
using UnityEngine;

public class UIManager : SingletonDestroyable<UIManager>
{
    public static UIManager Instance
    {
        get { return mInstance; }
        set { mInstance = value; }
    }
 	public LiveInfosScript liveInfosScript;
	public GoldInfosScript goldInfosScript;
	public DiamondInfosScript diamondInfosScript;
	public GoldShop goldShop;
	public BonusDialog bonusDialog;
	public UIGrid buttonGridLeft;
	public UIGrid buttonGridRight;

	void Awake()
	{
	}

    // Use this for initialization
    void Start()
    {

    }

	public void Init()
	{
		Debugger.Log("UIManager is Inited");
		// Init must run once the UI objects exist. FindObjectOfType returns only active objects,
		// and a missing path makes the Find calls below throw.
		liveInfosScript = FindObjectOfType<LiveInfosScript>();
		goldInfosScript = FindObjectOfType<GoldInfosScript>();
		diamondInfosScript = FindObjectOfType<DiamondInfosScript>();
		// GameObject.Find only finds active objects, so the active parent is found by path and the
		// child by Transform.Find, which also reaches inactive children.
		goldShop = GameObject.Find("/UIRoot/Camera/Panel/CenterAnchor/Shop").transform.Find("GoldShop").GetComponent<GoldShop>();
		bonusDialog = GameObject.Find("/PlatformPay").transform.Find("BonusDialog").GetComponent<BonusDialog>();
		buttonGridLeft = GameObject.Find("/UIRoot/Camera/Panel/TLAnchor/ButtonGrid").GetComponent<UIGrid>();
		buttonGridRight = GameObject.Find("/UIRoot/Camera/Panel/TRAnchor/ButtonGrid").GetComponent<UIGrid>();
	}
}
