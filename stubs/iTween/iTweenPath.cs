// Stands in for iTweenPath, iTween's named path component: its nodes, found by name once it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly List<iTweenPath> paths = new List<iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable()
	{
		if (!paths.Contains(this))
		{
			paths.Add(this);
		}
	}

	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in paths)
		{
			if (path != null && string.Equals(path.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase))
			{
				return path.nodes.ToArray();
			}
		}
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}

	public static void ClearPath()
	{
		paths.Clear();
	}
}
