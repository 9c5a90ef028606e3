using UnityEngine;

/// <summary>
/// Gives the scene's one T, making a GameObject that holds a new T where the scene has none.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			// A destroyed instance compares equal to null, so after a scene change the new scene's T is found.
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
