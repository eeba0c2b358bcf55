using UnityEngine;

/// <summary>
/// A pop-up dialog: Open shows it, Close hides its Body (or the whole dialog when it has no Body).
/// Dialogs put to BaseDialogMgr are closed when the scene is left.
/// </summary>
public class BaseDialog : MonoBehaviour
{
	public GameObject Body { get; set; }

	public GameObject CloseButton { get; set; }

	public void Open()
	{
		gameObject.SetActive(true);
		if (Body != null)
			Body.SetActive(true);
		if (CloseButton != null)
			CloseButton.SetActive(true);
	}

	public void Close()
	{
		if (CloseButton != null)
			CloseButton.SetActive(false);
		if (Body != null)
			Body.SetActive(false);
		else
			gameObject.SetActive(false);
	}

	public void PutToBaseDialogMgr()
	{
		BaseDialogMgr.INSTANCE.Put(this);
	}

	public void RemoveFromBaseDialogMgr()
	{
		BaseDialogMgr.INSTANCE.Remove(this);
	}
}
