using UnityEngine;

/// <summary>
/// The one object of type T, kept across scene loads. It is the scene's own object when one is
/// live, or a new one made on first use.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	protected static T mInstance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(instance.gameObject);
			}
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
