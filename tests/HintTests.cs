/*
 * Plays a cartridge level, the hint and the two tutorial levels with down, move and up commands at
 * the screen points of cells, cartridges and the hint hand. Cell finds a slot's position by grid
 * coordinates. FollowTheHand pages the tutorial box, or performs the move the hand points at,
 * counting moves until the good-job panel opens.
 */
using UnityEngine;
using Xunit;

// Cartridge levels, the hint and the two tutorial levels, from the start.
public class HintTests : TestPrefs
{
	/// <summary>
	/// Strips rich-text tags so the box compares with the raw translated line.
	/// </summary>
	static string Shown(TextTuto tuto) { return System.Text.RegularExpressions.Regex.Replace(tuto.BoxTxt.text, "<[^>]+>", ""); }

	static GameObject Find(string name) { return GameObject.Find(name); }

	static Vector3 Cell(int x, int y)
	{
		foreach (Slot s in Object.FindObjectsOfType<Slot>())
			if (s.x == x && s.y == y && s.node == -2) return s.transform.position;
		foreach (Slot s in Object.FindObjectsOfType<Slot>())
			if (s.x == x && s.y == y) return s.transform.position;
		throw new System.Exception("no cell " + x + "," + y);
	}

	[Fact]
	public void CartridgeLevelPlacesCreaturesFromItsCartridges()
	{
		StartAt(5);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[5]", "wait 1");
		Game g = Game.Instance;
		// Cartridge 2 starts at four. Pressing it takes one out of the count, and dropping away
		// from every cell puts it back.
		Assert.Equal("4", g.numOfFluby[2].text);
		Vector3 box = g.flubyCartouche[2].transform.position;
		Run("down " + P(box) + " Cartridge2", "move 300 300");
		Assert.Equal("3", g.numOfFluby[2].text);
		Run("move 400 900", "up 400 900", "wait 0.1");
		Assert.Equal("4", g.numOfFluby[2].text);
		// the level's placement: 2 2 . / . 3 . / 3 . 0 / 2 2 .
		int[][] map = Engine.GetLevel(null, 5).map;
		for (int y = 0; y < map.Length; y++)
			for (int x = 0; x < map[y].Length; x++)
				if (map[y][x] >= 0)
				{
					Vector3 to = Cell(x, y);
					Run("down " + P(g.flubyCartouche[map[y][x]].transform.position) + " Cartridge" + map[y][x], "move " + P(to), "up " + P(to), "wait 0.1");
				}
		Assert.False(g.flubyCartouche[2].activeSelf);
		Run("wait 1");
		Assert.True(Active("GoodJobPanel"));
		// level_done is indexed by pack, then level: pack 1, level 5.
		Assert.True(Data.I.level_done[1, 5]);
	}

	/// <summary>Follows the hand until the level is solved: press the cartridge it shows (or the creature it is
	/// on), then drop on the glowing cell; the tutorial's text box is read with Next and closed.</summary>
	static int FollowTheHand(int steps)
	{
		Game g = Game.Instance;
		int moves = 0;
		for (int i = 0; i < steps && !Active("GoodJobPanel"); i++)
		{
			GameObject next = Find("Next"), close = Find("Close");
			// An open tutorial box is paged with Next or shut with Close before any move, with
			// three seconds for its text.
			if (next != null && Active("TutoBox")) { Run("tap Next", "wait 3"); continue; }
			if (close != null && Active("TutoBox")) { Run("tap Close", "wait 3"); continue; }
			GameObject hand = Find("Hand");
			if (hand == null) { Run("wait 0.5"); continue; }
			Vector3 from = hand.transform.position;
			string cartridge = "";
			// A cartridge name is added to the press only when an active cartridge lies within
			// 0.01 of the hand. Otherwise the press lands on the creature there.
			for (int c = 0; c < 7; c++)
				if (g.flubyCartouche[c].activeInHierarchy && Vector2.Distance(g.flubyCartouche[c].transform.position, from) < 0.01f) cartridge = " Cartridge" + c;
			Run("down " + P(from) + cartridge, "wait 0.1");
			GameObject glow = null;
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
				if (t.name == "HintColor" && t.gameObject.activeInHierarchy && Vector2.Distance(t.position, from) > 0.01f) glow = t.gameObject;
			Assert.NotNull(glow);
			Run("move " + P(glow.transform.position), "up " + P(glow.transform.position), "wait 1");
			moves++;
		}
		return moves;
	}

	[Fact]
	public void HintShowsEachMoveOfTheSolutionUntilSolved()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1", "tap Hint", "wait 0.5");
		Assert.True(Active("WatchVideoPanel"));
		Run("tap GiveMeSolution", "wait 0.5");
		Assert.True(Active("Hand"));
		// a move the hint does not show is not allowed
		Slot zero = null;
		foreach (Slot s in Object.FindObjectsOfType<Slot>()) if (s.node == 0) zero = s;
		Vector3 at = zero.transform.position;
		// Dragging the 0 creature to a cell the hint does not show leaves it in place.
		Run("down " + P(at), "move " + P(Cell(3, 2)), "up " + P(Cell(3, 2)), "wait 0.2");
		Assert.Equal(at, zero.transform.position);
		// The solution takes two shown moves, and winning raises the win count to 1.
		Assert.Equal(2, FollowTheHand(10));
		Assert.True(Active("GoodJobPanel"));
		Assert.Equal(1, Data.I.leveldone.val);
	}

	[Fact]
	public void FirstTutorialWalksThroughItsLinesAndPlacementsThenGoodJobTalks()
	{
		StartAt(0);
		Run("tap Play", "wait 3");
		TextTuto tuto = UIManager.Instance.TutoLabel;
		string[] lines = TextManager.translate["res_tuto"].Split('\n');
		Assert.Equal(lines[0], Shown(tuto));
		Assert.True(Game.Instance.BlockMove);
		Run("tap Next", "wait 3");
		Assert.Equal(lines[1], Shown(tuto));
		Assert.Equal(5, FollowTheHand(40));
		Run("wait 6");
		Assert.True(Active("GoodJobPanel"));
		Assert.True(Data.I.level_done[1, 0]);
		Assert.True(Active("TutoBox"));
		Assert.Equal(lines[16], Shown(tuto));
	}

	[Fact]
	public void SecondTutorialShowsTheTrickThenTheButtonsThenPlays()
	{
		StartAt(1);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[1]", "wait 3");
		TextTuto tuto = UIManager.Instance.TutoLabel;
		string[] lines = TextManager.translate["res_tuto"].Split('\n');
		Assert.Equal(lines[18], Shown(tuto));
		Assert.False(Active("Pause"));
		Run("tap Next", "wait 3", "tap Next", "wait 3");
		Assert.Equal(lines[20], Shown(tuto));
		Assert.True(Active("Trick"));
		Assert.False(Active("Pause"));
		Run("tap Next", "wait 3");
		Assert.True(Active("Pause"));
		Run("tap Next", "wait 1");
		Assert.False(Active("TutoBox"));
		Assert.False(Game.Instance.BlockMove);
		Run("key g", "wait 1");
		Assert.True(Active("GoodJobPanel"));
	}
}
