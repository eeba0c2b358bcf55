// Stands in for FingerGestures' FingerDownDetector: while disabled, its object gets no OnFingerDown.
using UnityEngine;

public class FingerDownDetector : MonoBehaviour
{
}
