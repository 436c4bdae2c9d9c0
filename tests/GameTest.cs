using System;
using System.Collections;
using System.IO;
using System.Reflection;
using CustomMessage;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, an empty save file and the menu scene, built by the host's own builders.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string saveFile = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", saveFile);
		NewProcess();
		PlayerPrefs.DeleteAll();
		Engine.LoadScene(0);
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(saveFile);
	}

	/// <summary>Plays typed commands as a player would.</summary>
	protected static void Play(params string[] commands)
	{
		foreach (string command in commands) Host.Command(command);
	}

	/// <summary>Runs commands and returns what they logged.</summary>
	protected static string Log(params string[] commands)
	{
		return Capture(() => Play(commands));
	}

	/// <summary>Runs act and returns what it logged (sounds, popups, ads).</summary>
	protected static string Capture(Action act)
	{
		TextWriter console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>Saves and reads the save file again, as a new launch does.</summary>
	protected static void Relaunch()
	{
		Engine.Quit();
		NewProcess();
		Engine.LoadScene(0);
	}

	// A new launch: the host set up again, and no listener left from objects that never removed theirs.
	static void NewProcess()
	{
		Host.Setup();
		((IDictionary)typeof(MessageManager).GetField("dicListeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
	}
}
