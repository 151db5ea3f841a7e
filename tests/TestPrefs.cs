using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test keeps its preferences in a file of its own, away from the player's save, and drives the Game
// scene through the start's own commands.
public abstract class TestPrefs
{
	protected TestPrefs()
	{
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "game-tests", GetType().Name + ".prefs");
		// Reload before DeleteAll, so it is this file's preferences that are cleared.
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		Cloud.CloudSave.file = Path.ChangeExtension(PlayerPrefs.file, ".cloud");
		// This removes any cloud copy left by an earlier test.
		File.Delete(Cloud.CloudSave.file);
	}

	/// <summary>Runs the commands as the player types them; no script may have thrown.</summary>
	protected static void Run(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
		Assert.Equal(0, PlayerLoop.exceptions);
	}

	/// <summary>Where a world point is on the screen, as the input commands take it: "x y".</summary>
	protected static string P(Vector3 world)
	{
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		// The invariant culture keeps the decimal point a "." whatever the machine's locale.
		return s.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + s.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// GameObject.Find only finds active objects.
	/// </summary>
	protected static bool Active(string name) { return GameObject.Find(name) != null; }

	/// <summary>A new start of the game with pack 1 played up to the given level (0-based), so many levels won
	/// and so much DNA.</summary>
	protected static void StartAt(int level, int dna = 0, int won = 0)
	{
		if (level > 0)
		{
			string done = "1";
			for (int i = 1; i < level; i++) done += ",1";
			// Pack 0 stays empty before the ";" and each won level of pack 1 is a "1". For
			// example, level 3 gives ";1,1,1" and "0,3".
			PlayerPrefs.SetString("level_done", ";" + done);
			PlayerPrefs.SetString("currentLevel", "0," + level);
		}
		if (dna > 0) PlayerPrefs.SetInt("totalAdn", dna);
		if (won > 0) PlayerPrefs.SetInt("leveldone", won);
		// The preferences must be saved before Start so the game reads them.
		PlayerPrefs.Save();
		Program.Start("Game", null);
		Run("wait 1");
	}

	/// <summary>What the run prints on the console.</summary>
	protected static string Printed(System.Action run)
	{
		TextWriter old = System.Console.Out;
		StringWriter w = new StringWriter();
		System.Console.SetOut(w);
		try { run(); }
		finally { System.Console.SetOut(old); }
		return w.ToString();
	}
}
