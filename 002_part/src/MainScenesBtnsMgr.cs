using UnityEngine;

public class MainScenesBtnsMgr : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Start, so callers such as FirstPayBundle find it null before this object has
	/// started.
	/// </summary>
	public static MainScenesBtnsMgr Instance;
	
	//角色礼包 按钮对象
	public GameObject roleBundleButton;
	//满溢大礼包 按钮对象
	public GameObject valueBundleButton;
	
	//新手礼包 按钮对象
	public GameObject newBeeGiftButton;
	
	//首充礼包 按钮对象
	public GameObject firstPayButton;
	
	//方雷亿 按钮对象
	public GameObject leiyiButton;
	
	//白郎宁 按钮对象
	public GameObject bailingButton;
	
	// Use this for initialization
	void Start () {
		Instance = this;
		
		RefreshButtons();
	}

	/// <summary>
	/// 刷新按钮
	/// </summary>
	public void RefreshButtons(){
		//角色礼包是否显示
		roleBundleButton.GetComponent<RoleBundleBtn>().CheckBtnState();
		
		//如果已购买满溢大礼包
		if (Player.Instance.IsBuyOverflowGift){
			// Buttons are only hidden here, never shown again.
			valueBundleButton.SetActive(false);
		}
		//如果已领取新手礼包
		if (Player.Instance.HasReceivedNewbeeGift){
			newBeeGiftButton.SetActive(false);
		}
		
		//如果已购买首充礼包
		if (Player.Instance.IsBuyFirstPayGift){
			firstPayButton.SetActive(false);
		}
		
		// Repositioning closes the gaps left by hidden buttons.
		UIManager.Instance.buttonGridLeft.Reposition();
		UIManager.Instance.buttonGridRight.Reposition();
	}
}
