/*
 * Listens for "WarnDialogOpen" until destroyed, putting the sent message in its label and showing
 * its body.
 */
using UnityEngine;

public class WarnDialog : MonoBehaviour {
	public GameObject body;
	public UILabel messageLabel;

	void Awake() {
		Messenger<string>.AddListener("WarnDialogOpen", Open);
	}

	void OnDestroy() {
		Messenger<string>.RemoveListener("WarnDialogOpen", Open);
	}

	public void Open(string message) {
		messageLabel.text = message;
		body.SetActive(true);
	}
}
