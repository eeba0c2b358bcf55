using UnityEngine;

/// <summary>
/// On the game camera: CameraHeight is half the height the camera sees, in world units.
/// </summary>
public class BackgroundHeightAdaption : MonoBehaviour
{
	public static float CameraHeight;

	private void Awake()
	{
		CameraHeight = GetComponent<Camera>().orthographicSize;
	}
}
