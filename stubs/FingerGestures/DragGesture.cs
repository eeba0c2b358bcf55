// Stands in for FingerGestures' DragGesture: what OnDrag receives.
using UnityEngine;

public class DragGesture
{
	public ContinuousGesturePhase Phase;
	public Vector2 Position;
	public Vector2 DeltaMove;
	public Vector2 TotalMove;
	public float ElapsedTime;
}
