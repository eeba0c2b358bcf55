// Stands in for FingerGestures' TapGesture: what OnTap receives.
using UnityEngine;

public class TapGesture
{
	public GameObject Selection;
	public Vector2 Position;
}
