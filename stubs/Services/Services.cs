// Stand-in for the game's device and service wrappers (Analytics, Vibration, UnbiasedTime; not the plugins' code):
// analytics and vibration only log; UnbiasedTime reads the machine's clock.
using System;
using UnityEngine;

public static class Analytics
{
	public static void LogSceneName(string sceneName = null)
	{
		Debug.Log("Analytics: scene " + (sceneName ?? UnityEngine.SceneManagement.SceneManager.GetActiveScene().name));
	}

	public static void LogSpentCredit(string item, int amount)
	{
		Debug.Log("Analytics: spent " + amount + " on " + item);
	}
}

public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Debug.Log("Vibration: " + milliseconds + " ms");
	}

	public static void Vibrate(long[] pattern, int repeat)
	{
		Debug.Log("Vibration: pattern " + string.Join(",", pattern) + ", repeat " + repeat);
	}

	public static void Cancel()
	{
		Debug.Log("Vibration: cancel");
	}
}

public class UnbiasedTime
{
	static UnbiasedTime instance;

	public static UnbiasedTime Instance { get { return instance ?? (instance = new UnbiasedTime()); } }

	public DateTime Now() { return DateTime.Now; }
}
