using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test keeps its preferences in a file of its own, away from the player's save.
public abstract class TestPrefs
{
	protected TestPrefs()
	{
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "game-tests", GetType().Name + ".prefs");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
	}
}
