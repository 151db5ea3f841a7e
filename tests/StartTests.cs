/*
 * Starts each scene by name, feeds it typed commands and captures its output. It covers the Game
 * scene's home panel, the solver tester's printout, the monster sample, the prototype's drag swap
 * and the cloud copy restored onto an empty phone. Scene writes each command's output inside
 * Printed and checks that no script threw.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The start: each scene built and run on the touch commands, as the player types them.
public class StartTests : TestPrefs
{
	static string Scene(string scene, string arg, params string[] commands)
	{
		return Printed(() =>
		{
			Program.Start(scene, arg);
			foreach (string c in commands) System.Console.Write(Program.Run(c));
			Assert.Equal(0, PlayerLoop.exceptions);
		});
	}

	[Fact]
	public void GameStartsOnTheHomePanelAndAsksToSignIn()
	{
		string shown = Scene("Game", null, "wait 1", "show");
		Assert.Contains("signIn asked", shown);
		Assert.Contains("HomePanel", shown);
		Assert.Contains("  Play @", shown);
		Assert.DoesNotContain("LevelsPanel", shown);
		Assert.DoesNotContain("InGamePanel", shown);
		Assert.DoesNotContain("GoodJobPanel", shown);
	}

	[Fact]
	public void SolverTesterPrintsTheLevelAndItsSwaps()
	{
		string shown = Scene("SolverTester", "2", "wait 0.1");
		Level lvl = Engine.GetLevel(null, 2);
		Assert.Contains(Solver.pr(lvl.map), shown);
		// The printout ends with the count of solution moves on its own line.
		Assert.EndsWith("\n" + Solver.solution(lvl.map).Count + "\n", shown);
	}

	[Fact]
	public void MonstersSampleShowsAMonsterThenAnotherOnSpace()
	{
		string first = Scene("MonstersSample", null, "wait 1", "show");
		Assert.Matches("\n  Body @\\(320,479.5[^\n]* mesh=4v", first);
		string[] parts = Program.Show(GameObject.Find("Monster")).Trim().Split('\n');
		Assert.True(parts.Length > 2);
		// Every part line after the first shows a 4-vertex mesh.
		Assert.All(parts[1..], p => Assert.Contains(" mesh=4v", p));
		GameObject before = GameObject.Find("Monster");
		Run("key space", "wait 1");
		GameObject after = GameObject.Find("Monster");
		// After space the old monster is destroyed, so it converts to false, and a new one is
		// found.
		Assert.False(before);
		Assert.True(after);
		Assert.Matches("\n  Body @\\(320,479.5[^\n]* mesh=4v", Program.Show(after));
	}

	[Fact]
	public void PrototypeSwapsTwoCellsByADrag()
	{
		Scene("Prototype", null, "wait 0.1");
		Vector3 a = GameObject.Find("1 x 0").transform.position, b = GameObject.Find("2 x 1").transform.position;
		// Dragging "1 x 0" onto "2 x 1" swaps the two cells' positions.
		Run("down " + P(a), "move " + P(a + new Vector3(0.5f, 0.6f, 0)), "move " + P(b), "up " + P(b));
		Assert.Equal(b, GameObject.Find("1 x 0").transform.position);
		Assert.Equal(a, GameObject.Find("2 x 1").transform.position);
	}

	[Fact]
	public void ANewPhoneGetsTheCloudsCopyBackThenKeepsItsOwn()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1", "key g", "wait 7", "tap NextLevel", "wait 1", "key g", "wait 7");
		Assert.Equal(6, Data.I.totalAdn.val);
		string levels = PlayerPrefs.GetString("currentLevel"), dna = PlayerPrefs.GetString("numberOfAdnByLvl");
		// With the prefs file deleted, the start restores the cloud copy, so levels and DNA match.
		// Once prefs exist again, the phone's copy is kept.
		File.Delete(PlayerPrefs.file);
		PlayerPrefs.Reload();
		Assert.Contains("Cloud: restored the cloud's copy", Printed(() => Program.Start("Game", null)));
		Run("wait 1");
		Assert.Equal("6", UIManager.Instance.homePanel.GetComponentInChildren<TotalStarsTxt>().txt.text);
		Assert.Equal(levels, PlayerPrefs.GetString("currentLevel"));
		Assert.Equal(dna, PlayerPrefs.GetString("numberOfAdnByLvl"));
		PlayerPrefs.Reload();
		Assert.Contains("Cloud: kept the phone's copy", Printed(() => Program.Start("Game", null)));
	}
}
