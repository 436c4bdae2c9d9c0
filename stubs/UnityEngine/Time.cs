// Stand-in for UnityEngine's Time and Application (not Unity's code): the engine stand-in's clock, advanced by
// Engine.Frame; inside FixedUpdate deltaTime is the fixed step. Application.Quit only logs: the host decides when to stop.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, unscaledNow, fixedNow;
		internal static float frameDelta, unscaledFrameDelta;
		internal static bool inFixedStep;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			now = unscaledNow = fixedNow = 0;
			frameDelta = unscaledFrameDelta = 0f;
			inFixedStep = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
