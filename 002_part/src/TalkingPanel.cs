/*
 * A tutorial dialogue panel. ShowTalkAt places a speech bubble and ShowPicWithText shows a picture
 * with text; both freeze monsters and set the static IsShowing. A "FingerMessage" broadcast closes
 * both and unfreezes monsters, except during the skill tutorial.
 */
using UnityEngine;

public class TalkingPanel : MonoBehaviour
{
	public GameObject talkObj;

	public UILabel talkText;

	public UILabel picText;

	public static bool IsShowing;

	public UISprite sprs;

	private void Start()
	{
		this.talkObj.SetActive(false);
		this.sprs.gameObject.SetActive(false);
		Messenger.AddListener("FingerMessage", new Callback(this.OnFingerUp));
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("FingerMessage", new Callback(this.OnFingerUp));
	}

	public void OnButtonPress()
	{
		try
		{
			Messenger.Broadcast("OnTalkingPanelButton");
		}
		catch
		{
		}
	}

	public void ShowTalkAt(Vector3 _pos, string _text, bool isLocal)
	{
		MonsterListMgr.Instance.OnFrozenByTutorial();
		this.talkObj.SetActive(true);
		TalkingPanel.IsShowing = true;
		// isLocal decides whether _pos is read as a local or a world position.
		if (isLocal)
		{
			this.talkObj.transform.localPosition = _pos;
		}
		else
		{
			this.talkObj.transform.position = _pos;
		}
		this.talkText.text = _text;
	}

	public void ShowPicWithText(int _picIndex, string _text)
	{
		this.sprs.gameObject.SetActive(true);
		MonsterListMgr.Instance.OnFrozenByTutorial();
		TalkingPanel.IsShowing = true;
		this.picText.text = _text;
	}

	private void OnFingerUp()
	{
		// Keeps the panel open and monsters frozen while SkillShower's skill tutorial runs.
		if (SkillShower.isSkillTutorial)
		{
			return;
		}
		TalkingPanel.IsShowing = false;
		MonsterListMgr.Instance.DisFrozen();
		this.sprs.gameObject.SetActive(false);
		this.talkObj.SetActive(false);
		// The bubble is also moved to local y 10000 and its text is cleared.
		this.talkObj.transform.localPosition = Vector3.up * 10000f;
		this.talkText.text = string.Empty;
	}
}
