/*
 * Sets the camera's orthographic size to half the screen height, giving one world unit per pixel.
 */
using UnityEngine;
public class LoadingBackground : MonoBehaviour
{
    public Camera camera;
    void Start()
    {
        camera.orthographicSize = Screen.height / 2;
    }

    void Update()
    {
    }
}
