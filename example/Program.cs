using System;
using UnityEngine;

/// <summary>
/// Builds the menu and plays the commands read from standard input, one a line, until the input
/// ends or the player quits.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.Setup();
		Engine.LoadScene(0);
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Host.Command(line);
			if (line == "quit") return;
		}
		Engine.Quit();
	}
}
