// Stands in for FingerGestures' FingerUpDetector: while disabled, its object gets no OnFingerUp.
using UnityEngine;

public class FingerUpDetector : MonoBehaviour
{
}
