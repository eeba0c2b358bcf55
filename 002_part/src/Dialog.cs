/*
 * A modal prompt. Each Open overload sets the label, either from plain text or from an error
 * lookup on a ResponseException's code and message. It then stores the callbacks, activates the
 * object and registers it in LevelChooseController's forbid table, which Close clears. SetPosition
 * switches between a one-button layout, with Cancel hidden and OK at buttonPosition, and the
 * two-button layout.
 */
using UnityEngine;

/// <summary>
/// Prompt with one or two buttons. Cancel's callback runs before the dialog hides, OK's after.
/// </summary>
public class Dialog : MonoBehaviour
{
	public BoxCollider mashBoxCollider;
	private OKProcess okProcess;
	private CancelProcess cancelProcess;
	public UILabel label;
	private Vector3 OkPosition;
	public UIButton OkButton;
	public UIButton CancelButton;
	public Transform buttonPosition;

	public delegate void OKProcess ();

	public delegate void CancelProcess ();

	void Awake ()
	{
		// Captures OK's two-button position before any SetPosition call moves it, so the position
		// can be restored.
		OkPosition = OkButton.transform.localPosition;
	}

	// Use this for initialization
	void Start ()
	{
		this.gameObject.transform.localPosition = Vector3.zero;
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void OpenSingle (string text, OKProcess okProcess)
	{
		// The inner Open applies the two-button layout; the SetPosition(1) that follows overrides
		// it, so this order is required.
		Open (text, okProcess, null);
		SetPosition (1);
	}
	
	public void OpenSingle (ResponseException e)
	{
		Open (e, null);
		SetPosition (1);
	}
	
	public void Open (string text, OKProcess okProcess)
	{
		Open (text, okProcess, null);
		SetPosition (2);
	}

	public void Open (string text, OKProcess okProcess, CancelProcess cancelProcess)
	{
		this.gameObject.SetActive (true);
		label.text = text;
		this.okProcess = okProcess;
		this.cancelProcess = cancelProcess;
		LevelChooseController.PutForbitDic (this.ToString (), 1);
		SetPosition (2);
	}
	
	public void Open (ResponseException e)
	{
		// These overloads chain down to the three-argument form, which already applies the
		// two-button layout.
		Open (e, null);
		SetPosition (2);
	}
	
	public void Open (ResponseException e, OKProcess okProcess)
	{
		Open (e, okProcess, null);
		SetPosition (2);
	}
	
	public void Open (ResponseException e, OKProcess okProcess, CancelProcess cancelProcess)
	{
		this.gameObject.SetActive (true);
		label.text = ResourcesMgr.Instance.GetErrorMsg (e.ErrorCode, e.ErrorMsg);
		this.okProcess = okProcess;
		this.cancelProcess = cancelProcess;
		LevelChooseController.PutForbitDic (this.ToString (), 1);
		SetPosition (2);
	}

	public void Cancel ()
	{
		// With no callback, Cancel only closes the dialog.
		if (cancelProcess != null) {
			this.cancelProcess ();
		}
		Close ();
	}

	/// <summary>
	/// Close runs before the callback, so a callback may reopen this dialog.
	/// </summary>
	public void OK ()
	{
		// The local copy keeps the callback being run, even if that callback reopens the dialog
		// and stores a new one.
		OKProcess okProcess = this.okProcess;
		Close ();
		if (okProcess != null) {
			okProcess ();
		}
	}

	public void Close ()
	{
		this.gameObject.SetActive (false);
		LevelChooseController.RemoveForbitDic (this.ToString ());
	}

	/*
	 * buttonAmount 表示button的数量，1是1个不显示取消按钮的位置，2是2个显示取消按钮的位置 
	 */
	private void SetPosition (int buttonAmount)
	{
		if (buttonAmount == 1) {
			CancelButton.gameObject.SetActive (false);
			OkButton.transform.localPosition = this.buttonPosition.localPosition;
		} else {
			CancelButton.gameObject.SetActive (true);
			OkButton.transform.localPosition = OkPosition;
		}
	}
}
