// Stands in for FingerGestures' ScreenRaycaster: the cameras through which a finger picks the object under it.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour
{
	public Camera[] Cameras;
}
