// Stands in for Stan's Assets SA_Singleton<T>: one live T, found or created on a kept GameObject.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_Instance;

	public static T Instance
	{
		get
		{
			if (s_Instance == null) s_Instance = FindObjectOfType<T>();
			if (s_Instance == null)
			{
				s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(s_Instance);
			}
			return s_Instance;
		}
	}
}
