// Stands in for FingerGestures' PinchGesture: what OnPinch receives.
public class PinchGesture
{
	public float Delta;
	public FingerGestures.FingerList Fingers;
}
