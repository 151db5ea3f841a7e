/*
 * Plays pack 1 through the Game scene: the levels screen's button states and toasts, winning level
 * 3 by drags and what gets saved, the good-job sequence with Next and Retry, the time bar under
 * pauses, and the g key. At finds a creature slot on the current board by grid coordinates. Drag
 * sends a press, two moves and a release at screen points. Saved state is checked by reloading
 * prefs and restarting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Pack 1 played from the start: the levels screen, a level won and saved, the good-job screen, time and pause.
public class PlayTests : TestPrefs
{
	static Slot At(int x, int y)
	{
		foreach (Slot s in Object.FindObjectsOfType<Slot>())
			if (s.x == x && s.y == y && s.myRoot == Game.Instance.root && s.name.StartsWith("Fluby =>")) return s;
		return null;
	}

	static void Drag(Slot from, Vector3 to)
	{
		Vector3 a = from.transform.position;
		// The midpoint move starts the drag before it reaches the drop point.
		Run("down " + P(a), "move " + P((a + to) / 2), "move " + P(to), "up " + P(to), "wait 0.1");
	}

	[Fact]
	public void PlayStartsTheTutorialThenTheLevelsScreenShowsDoneCurrentAndLocked()
	{
		// With no level done, Play goes straight into level 1-1 instead of the levels screen.
		StartAt(0);
		Run("tap Play", "wait 1");
		Assert.True(Active("InGamePanel"));
		Assert.Equal("Level 1-1", Game.Instance.GfxlvlTxt[0].text);

		StartAt(1);
		Run("tap Play", "wait 1");
		Assert.True(Active("LevelsPanel"));
		ButtonForSelector[] b = Object.FindObjectsOfType<ButtonForSelector>();
		// After StartAt(1), the first button is done, the second in progress and the third locked.
		Assert.Equal(EnumManager.UiButton.ButtonValid, b[0].myTypeOfButton);
		Assert.Equal(EnumManager.UiButton.ButtonInProgress, b[1].myTypeOfButton);
		Assert.Equal(EnumManager.UiButton.ButtonLocked, b[2].myTypeOfButton);
		Assert.True(b[2].SprLocked.enabled);
		Run("tap LevelButton(Clone)[2]", "wait 0.5");
		// A locked level only shows a toast, which is gone about 1.6 s later.
		Assert.Equal(TextManager.translate["res_Llock"], UIManager.Instance.textToastLevel.text);
		Assert.True(Active("LevelsPanel"));
		Assert.True(Active("ToastLevel"));
		Run("wait 1.6");
		Assert.False(Active("ToastLevel"));
		UIManager.Instance.WriteMyToastPack("pack");
		Run("wait 0.5");
		Assert.True(Active("ToastPack"));
		Run("wait 1.6");
		Assert.False(Active("ToastPack"));
		Run("tap LevelButton(Clone)[1]", "wait 1");
		Assert.True(Active("InGamePanel"));
		Assert.Equal("Level 1-2", Game.Instance.GfxlvlTxt[0].text);
	}

	/// <summary>Pack 1's third level: its 2 goes to the far left of row 0, its 0 to the right of row 2.</summary>
	static void SolveLevel3()
	{
		Drag(At(3, 0), At(0, 0).transform.position);
		Drag(At(1, 2), At(3, 2).transform.position);
	}

	[Fact]
	public void ANormalLevelSwapsCreaturesAndIsWonAndSaved()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1");
		Slot two = At(3, 0);
		Vector3 home = two.transform.position;
		// Dropping far off the board sends the creature home and turns its connection red.
		Drag(two, Camera.main.ScreenToWorldPoint(new Vector3(20, 20, 10)));
		Assert.Equal(home, two.transform.position);
		Assert.Equal(Game.Instance._red, two.spritConnect.color);
		SolveLevel3();
		Assert.Equal(Game.Instance._blue, At(0, 0).spritConnect.color);
		Run("wait 1");
		Assert.True(Active("GoodJobPanel"));
		Assert.True(Data.I.level_done[1, 2]);
		// Winning level index 2 makes 3 current and earns 3 DNA.
		Assert.Equal(3, Data.I.currentLevel[1]);
		Assert.Equal(3, Data.I.totalAdn.val);

		PlayerPrefs.Reload();
		Program.Start("Game", null);
		Run("wait 1", "tap Play", "wait 1");
		Assert.Equal(3, Data.I.totalAdn.val);
		Assert.Equal(EnumManager.UiButton.ButtonValid, Object.FindObjectsOfType<ButtonForSelector>()[2].myTypeOfButton);
		Assert.Equal(EnumManager.UiButton.ButtonInProgress, Object.FindObjectsOfType<ButtonForSelector>()[3].myTypeOfButton);
		Run("tap LevelButton(Clone)[2]", "wait 1");
		SolveLevel3();
		Run("wait 1");
		Assert.True(Active("GoodJobPanel"));
		// Winning the same level after the restart earns no more DNA.
		Assert.Equal(3, Data.I.totalAdn.val);
	}

	[Fact]
	public void GoodJobShowsTheMonsterAndTheLevelThenNextAndRetry()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1");
		SolveLevel3();
		Run("wait 1.2");
		GoodJob gj = UIManager.Instance.gjScript;
		// At 1.2 s the machine is filling and the monster is hidden. Two seconds later the machine
		// is broken and the monster shows.
		Assert.True(gj.mTo.liquidImg[1].fillAmount > 0);
		Assert.False(gj.PopM.gOMonster.activeSelf);
		Run("wait 2");
		Assert.True(gj.mTo.machineBrokenImg[1].enabled);
		Assert.True(gj.PopM.gOMonster.activeInHierarchy);
		Assert.Contains("Body @", Program.Show(gj.PopM.gOMonster));
		Assert.True(gj.PopM.gOMonster.transform.localScale.x > 0);
		Assert.Contains("L 1-3", Program.Show(GameObject.Find("GoodJobPanel")));
		Run("wait 4");
		Assert.Equal("3", gj.adnCounterScript.txt.text);
		Assert.True(Active("NextLevel"));
		int colour = Game.Instance.colorSelect;
		Run("tap NextLevel", "wait 1");
		Assert.Equal("Level 1-4", Game.Instance.GfxlvlTxt[0].text);
		// NextLevel raises colorSelect by one.
		Assert.Equal(colour + 1, Game.Instance.colorSelect);
		// Retry after a win replays the same level.
		Run("key g", "wait 6", "tap Retry", "wait 1");
		Assert.Equal("Level 1-4", Game.Instance.GfxlvlTxt[0].text);
		Assert.True(Active("InGamePanel"));
	}

	[Fact]
	public void TimeBarEmptiesAndPausesStopIt()
	{
		StartAt(3);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[3]", "wait 9");
		UnityEngine.UI.Image bar = Game.Instance.BarTime;
		// The bar loses about 0.1 every nine seconds of play: near 0.9 here, near 0.8 after nine
		// more.
		Assert.InRange(bar.fillAmount, 0.88f, 0.91f);
		Run("tap Pause", "wait 5");
		Assert.True(Active("PausePanel"));
		Assert.InRange(bar.fillAmount, 0.88f, 0.91f);
		Run("tap Resume", "wait 9");
		Assert.False(Active("PausePanel"));
		Assert.InRange(bar.fillAmount, 0.78f, 0.81f);
		// An application pause and resume opens the pause panel.
		Run("pause", "resume", "wait 0.5");
		Assert.True(Active("PausePanel"));
		Run("tap Resume", "wait 0.5", "tap Trick", "wait 3");
		Assert.True(Active("TrickPanel"));
		float kept = bar.fillAmount;
		Run("tap CloseTrick", "wait 0.1");
		// Closing the trick panel leaves the bar where it was.
		Assert.Equal(kept, bar.fillAmount, 2);
		Assert.False(Active("TrickPanel"));
	}

	[Fact]
	public void KeyGWinsTheLevelInPlay()
	{
		StartAt(3);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[3]", "wait 1", "key g", "wait 1");
		Assert.True(Active("GoodJobPanel"));
		Assert.True(Data.I.level_done[1, 3]);
	}
}
