// Stands in for FingerGestures' FingerEvent: what OnFingerDown and OnFingerUp receive.
using UnityEngine;

public class FingerEvent
{
	public GameObject Selection;
	public Vector2 Position;
}
