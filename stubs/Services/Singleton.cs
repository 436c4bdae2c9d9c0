// Stand-in for the ad plugins' Singleton<T> helper (not the plugin's code): one shared T, made on first use; a
// component T goes on a new GameObject kept across scene loads (made again after Engine.Reset destroyed it).
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (!typeof(Component).IsAssignableFrom(typeof(T)))
			{
				return instance ?? (instance = new T());
			}
			if (instance as Object == null)
			{
				var go = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(go);
				instance = go.AddComponent(typeof(T)) as T;
			}
			return instance;
		}
	}
}
