/*
 * Attaches to an object but runs no logic in Start or Update.
 */
using UnityEngine;

public class SkillNoticer : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
