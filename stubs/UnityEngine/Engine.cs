// The host's side of the engine stand-in (not Unity's API): builds scenes and prefabs, runs frames, hands on input.
// One frame: Start for new scripts, fixed steps (FixedUpdate, Physics2D.Simulate), Start for scripts made meanwhile,
// Update, coroutines, onFrame, LateUpdate, pending Destroy, pending scene load.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static event Action onReset;
		public static event Action<float, float> onFrame;
		public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static int sceneToLoad = -1;
		internal static bool building;

		// Destroys every object (also the kept ones and the prefabs) and forgets scenes, prefabs, time, input,
		// loaded assets and the PlayerPrefs cache (the file is read again on next use).
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.transform.parent == null) Object.DestroyNow(g);
			GameObject.all.Clear();
			behaviours.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			scenes.Clear();
			prefabs.Clear();
			Resources.cache.Clear();
			sceneToLoad = -1;
			SceneManager.active = 0;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			onReset?.Invoke();
		}

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

		// At once: destroys the objects of the current scene (not those kept by DontDestroyOnLoad), then builds the scene.
		// As when Unity loads a scene file, Awake/OnEnable of the new objects wait until the whole scene is built.
		public static void LoadScene(int buildIndex)
		{
			if (!scenes.TryGetValue(buildIndex, out Action build))
			{
				Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded: the host registered no builder for it.");
				return;
			}
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.isAsset && !g.dying && g.transform.parent == null && !g.dontDestroy) Object.DestroyNow(g);
			SceneManager.active = buildIndex;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject g in GameObject.all.ToArray())
				if (!g.dying && g.transform.parent == null) g.Refresh();
		}

		public static GameObject NewPrefab(string name, Transform parent = null)
		{
			GameObject g = new GameObject(name);
			g.isAsset = true;
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		public static void RegisterPrefab(string resourcesPath, GameObject prefab) { prefabs[resourcesPath] = prefab; }

		public static void Frame()
		{
			float dt = Time.fixedDeltaTime;
			Time.frameCount++;
			Time.unscaledFrameDelta = dt;
			Time.unscaledNow += dt;
			Time.frameDelta = dt * Time.timeScale;
			Time.now += Time.frameDelta;
			Input.NextFrame();
			StartNew();
			Time.inFixedStep = true;
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			Time.inFixedStep = false;
			StartNew();
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready()) c.Step();
			coroutines.RemoveAll(c => c.done);
			try { onFrame?.Invoke(Time.deltaTime, Time.unscaledDeltaTime); }
			catch (Exception e) { Debug.LogError(e); }
			Send("LateUpdate");
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				Object.DestroyNow(o);
			}
			if (sceneToLoad >= 0)
			{
				int index = sceneToLoad;
				sceneToLoad = -1;
				LoadScene(index);
			}
		}

		public static void Run(float seconds)
		{
			double end = Time.unscaledNow + seconds;
			while (Time.unscaledNow < end - 1e-6) Frame();
		}

		static void StartNew()
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.on && !m.started)
				{
					m.started = true;
					m.Call("Start");
				}
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.on && m.started) m.Call(message);
		}

		static void SendToActive(string message, params object[] args)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.dying && m.gameObject.activeInHierarchy) m.Call(message, args);
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void Tap() { Input.Tap(); }

		public static void Quit()
		{
			SendToActive("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Pause(bool paused) { SendToActive("OnApplicationPause", paused); }
	}
}
