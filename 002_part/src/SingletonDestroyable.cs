using UnityEngine;

/// <summary>
/// The one live object of type T in the current scene; none once it has been destroyed.
/// </summary>
public class SingletonDestroyable<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	protected static T mInstance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			return instance;
		}
		set
		{
			instance = value;
		}
	}

	public static T Instance
	{
		get { return mInstance; }
	}
}
