using UnityEngine;

public class ShopManager : MonoBehaviour {
	public Behaviour tapRecognizer;

	public Behaviour GetTapReconizer {
		get { return tapRecognizer; }
	}
}
