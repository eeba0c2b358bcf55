// Stands in for FingerGestures' ContinuousGesturePhase: the stage of a drag.
public enum ContinuousGesturePhase
{
	Started,
	Updated,
	Ended
}
