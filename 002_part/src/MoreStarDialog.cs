/*
 * Shows stars held over stars needed, as in "3/5", then shows itself.
 */
using UnityEngine;

public class MoreStarDialog : MonoBehaviour {
	public UILabel starLabel;

	public void Open(int haveStars, int needStars) {
		starLabel.text = haveStars + "/" + needStars;
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}
}
