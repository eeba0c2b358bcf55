using UnityEngine;

/// <summary>
/// The tutorial level's progress: Step counts the "StepAdd" messages since the level began.
/// </summary>
public class TutorialMgr : MonoBehaviour
{
	public static int Step;

	private void Start()
	{
		Step = 0;
		Messenger.AddListener("StepAdd", OnStepAdd);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener("StepAdd", OnStepAdd);
	}

	private void OnStepAdd()
	{
		Step++;
	}
}
