// Stand-in for UnityEngine's ScriptableObject and Resources (not Unity's code): Resources.Load gives the prefab the
// host registered under the path (Engine.RegisterPrefab; its root GameObject or that object's component T), or a
// ScriptableObject T filled from <Engine.resourcesFolder>/<path>.json by JsonUtility rules; null when neither exists.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Create(type); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object
		{
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && prefab != null)
				return prefab as T ?? prefab.GetComponent<T>();
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return null;
			if (cache.TryGetValue(path, out Object loaded) && loaded is T) return (T)loaded;
			string file = Path.Combine(Engine.resourcesFolder, path + ".json");
			if (!File.Exists(file)) return null;
			ScriptableObject asset = ScriptableObject.CreateInstance(typeof(T));
			JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
			asset.name = Path.GetFileName(path);
			cache[path] = asset;
			return (T)(Object)asset;
		}
	}
}
