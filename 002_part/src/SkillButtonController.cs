/*
 * Holds Inspector references to three skill button objects; SetButton and Update do nothing.
 */
using UnityEngine;

public class SkillButtonController : MonoBehaviour
{
	public GameObject ForzenButtonObj;

	public GameObject FireButtonObj;

	public GameObject AjustButtonObj;

	public void SetButton()
	{
	}

	private void Update()
	{
	}
}
