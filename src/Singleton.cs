using UnityEngine;

/// <summary>
/// MonoBehaviour singleton: Instance is the live component of type T in the scene, or a new one on
/// its own object that is kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					GameObject singletonObject = new GameObject(typeof(T).ToString());
					instance = singletonObject.AddComponent<T>();
					DontDestroyOnLoad(singletonObject);
				}
			}
			return instance;
		}
	}
}
