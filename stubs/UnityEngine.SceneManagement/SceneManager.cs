// Stand-in for UnityEngine.SceneManagement (not Unity's code): scenes are the host's builders (Engine.RegisterScene);
// LoadScene takes effect at the end of the frame. Only one scene is ever loaded, so UnloadSceneAsync unloads nothing
// and its AsyncOperation is done on the next frame.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get { return "Scene" + buildIndex; } }
	}

	public static class SceneManager
	{
		internal static int active;

		public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }
		public static void LoadScene(int sceneBuildIndex) { Engine.sceneToLoad = sceneBuildIndex; }
		public static AsyncOperation UnloadSceneAsync(Scene scene) { return new AsyncOperation(); }
	}
}
