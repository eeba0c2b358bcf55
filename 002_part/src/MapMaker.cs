using UnityEngine;

/// <summary>
/// Holds a level number and the static LevelToMake, and does nothing itself.
/// </summary>
public class MapMaker : MonoBehaviour 
{
	public int level;
	
	public static int LevelToMake;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
