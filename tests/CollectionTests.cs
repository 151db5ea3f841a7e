/*
 * Each test sets the saved prefs, starts the Game scene with Program.Start, and drives it with Run
 * scripts of taps, waits and key presses. It then checks the saved values in Data.I and which
 * panels are active. Where a test calls PlayerPrefs.Reload and then Program.Start, it restarts the
 * game from what was saved, so its checks after that test persistence rather than in-memory state.
 * The collection's values stay lined up by index: monster ids, voices and jar values all describe
 * the same monster slots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The monster collection: adopt, jars, gallery and trash, from the start.
public class CollectionTests : TestPrefs
{
	/// <summary>
	/// This is looked up again on every use rather than kept, so it follows whichever scene the
	/// latest Program.Start loaded.
	/// </summary>
	static myCollection Collection { get { return Object.FindObjectOfType<myCollection>(); } }

	/// <summary>A start with two monsters already kept, in the first two jars.</summary>
	static void StartWithTwoMonsters()
	{
		// Index 0 pairs monster 11 with voice 3, and index 1 pairs monster 22 with voice 4.
		// collectMonsterSize must agree with the two entries, and "2,2" gives the first two jars
		// their values.
		PlayerPrefs.SetString("collectMonster", "11,22");
		PlayerPrefs.SetString("monsterVoice", "3,4");
		PlayerPrefs.SetInt("collectMonsterSize", 2);
		PlayerPrefs.SetString("jar", "2,2");
		PlayerPrefs.Save();
		Program.Start("Game", null);
		Run("wait 1", "tap Collection", "wait 1");
	}

	[Fact]
	public void AdoptKeepsTheLevelsMonsterInTheFirstEmptyJar()
	{
		StartAt(3);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[3]", "wait 1", "key g", "wait 7", "tap Adopt", "wait 0.5");
		// The monster the level produced is read back after adopting, and it must land at index 0
		// because the collection started empty.
		int seed = Game.Instance.IdTypeOfMonster;
		Assert.Equal(1, Data.I.collectMonsterSize.val);
		Assert.Equal(seed, Data.I.collectMonster[0]);
		Assert.Equal(2, Data.I.jar[0]);
		Assert.True(Active("Adopted"));
		Assert.False(Active("Adopt"));

		// This drops the in-memory prefs and restarts from the saved ones, so the name and jar
		// checks below prove the adoption was stored.
		PlayerPrefs.Reload();
		Program.Start("Game", null);
		Run("wait 1", "tap Collection", "wait 1");
		string name = Collection.GiveMeaName(0);
		Assert.NotEqual("", name);
		Assert.Equal(name, Collection.MyJar[0].Txt.text);
		Assert.Equal(EnumManager.CollectionMonster.monster, Collection.MyJar[0].myBtn);
	}

	[Fact]
	public void AFullCollectionAsksToMakeSpaceThenAdoptsInTheFreedJar()
	{
		PlayerPrefs.SetString("collectMonster", "11,22,33,44");
		PlayerPrefs.SetInt("collectMonsterSize", 4);
		PlayerPrefs.SetString("jar", "2,2,2,2");
		StartAt(3);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[3]", "wait 1", "key g", "wait 7", "tap Adopt", "wait 0.5");
		Assert.True(Active("MakeSpaceInCollect"));
		Run("tap No");
		Assert.False(Active("MakeSpaceInCollect"));
		Run("tap Adopt", "wait 0.5", "tap Yes", "wait 1");
		Assert.True(Active("CollectionPanel"));
		Run("tap Jar0", "wait 1", "tap Remove", "wait 0.2", "tap Yes", "wait 3", "tap Back", "wait 1");
		Assert.True(Active("GoodJobPanel"));
		Run("tap Adopt", "wait 0.5");
		int seed = Game.Instance.IdTypeOfMonster;

		PlayerPrefs.Reload();
		Program.Start("Game", null);
		// Removing the first monster (11) shifts 22, 33 and 44 down one place, and the adopted
		// monster is appended at the end. This gives { 22, 33, 44, seed }, while jar[0] keeps its
		// value of 2.
		Assert.Equal(new[] { 22, 33, 44, seed }, Enumerable.Range(0, 4).Select(i => Data.I.collectMonster[i]));
		Assert.Equal(2, Data.I.jar[0]);
	}

	[Fact]
	public void JarsAreFreeThenForAVideoThenForSale()
	{
		Program.Start("Game", null);
		Run("wait 1", "tap Collection", "wait 1");
		Jar[] jars = Collection.MyJar;
		for (int i = 0; i < 4; i++) Assert.Equal(EnumManager.CollectionMonster.empty, jars[i].myBtn);
		for (int i = 4; i < 8; i++) Assert.Equal(EnumManager.CollectionMonster.lookVideo, jars[i].myBtn);
		// Jars 8 to 11 cost 20, 60, 120 and 200 in order.
		Assert.Equal(new[] { 20, 60, 120, 200 }, new[] { jars[8].newPrice, jars[9].newPrice, jars[10].newPrice, jars[11].newPrice });
		Run("tap Jar0", "wait 0.2");
		Assert.True(Active("GoTakeMonsterPopUp"));
		Run("tap Close", "tap Jar4", "wait 0.2");
		Assert.True(Active("VideoForJarPopUp"));
		// The video counts as watched at once, so jar 4 is free straight after the tap.
		Run("tap VideoForJar", "wait 0.2");
		Assert.False(Active("VideoForJarPopUp"));
		Assert.Equal(EnumManager.CollectionMonster.empty, jars[4].myBtn);
		Run("tap Jar8", "wait 0.2");
		Assert.True(Active("NoMoney"));
		Assert.False(Active("AdnForJarPopUp"));
		// With 30 and a price of 20 for jar 8, the purchase leaves 30 - 20 = 10, which is checked
		// below. With the starting amount, the same tap only shows NoMoney.
		Data.I.totalAdn.val = 30;
		Run("tap Jar8", "wait 0.2");
		Assert.True(Active("AdnForJarPopUp"));
		Assert.Equal("20", Collection.priceJarTxt.text);
		Run("tap BuyJar", "wait 0.2");
		Assert.Equal(10, Data.I.totalAdn.val);
		Assert.Equal(EnumManager.CollectionMonster.empty, jars[8].myBtn);
	}

	[Fact]
	public void GalleryOpensOnTheTappedMonsterAndMovesAlongTheCollection()
	{
		StartWithTwoMonsters();
		Run("tap Jar1", "wait 1");
		Assert.True(Active("GalleryPanel"));
		MoveTo g = Collection.mTo;
		// Slot 1 of the gallery's arrays holds the monster on show, which is why its name is
		// compared to GiveMeaName of the current index. At index 1, the last of two monsters,
		// NextMonster is hidden.
		Assert.Equal(1, g.indexMove);
		Assert.Equal(Collection.GiveMeaName(1), g.monsterName[1].text);
		Assert.False(Active("NextMonster"));
		Run("tap PreviousMonster", "wait 1");
		Assert.Equal(0, g.indexMove);
		Assert.Equal(Collection.GiveMeaName(0), g.monsterName[1].text);
		Assert.Equal(320, Camera.main.WorldToScreenPoint(g.jar[1].position).x, 1);
		Assert.True(g.monster[1].gOMonster.transform.localScale.x > 0);
		Assert.False(Active("PreviousMonster"));
		// A second Previous tap at index 0 must leave the index at 0.
		Run("tap PreviousMonster", "wait 1");
		Assert.Equal(0, g.indexMove);
		Run("tap TapMonster", "tap TapJar");
		Animator monster = g.monster[1].GetComponent<Animator>();
		// Any one of move1 to move5 may be set, so the check only needs one of them to be true.
		Assert.Contains(true, new[] { 1, 2, 3, 4, 5 }.Select(i => monster.GetBool("move" + i)));
		Assert.True(g.jar[1].GetComponentInChildren<Animator>().GetBool("move1"));
	}

	[Fact]
	public void TrashRemovesTheMonsterAndFreesItsJar()
	{
		StartWithTwoMonsters();
		Run("tap Jar0", "wait 1", "tap Remove", "wait 0.2");
		Assert.True(Active("RemoveMonsterPopUp"));
		Run("tap Yes", "wait 0.5");
		Assert.True(Active("Trash"));
		Assert.Contains("Body @", Program.Show(GameObject.Find("TrashMonster")));
		Run("wait 3");
		Assert.True(Active("CollectionPanel"));
		// Removing monster 11 at index 0 moves 22 and its voice 4 down to index 0, and the size
		// drops from 2 to 1. jar[0] goes from 2 to 1.
		Assert.Equal(1, Data.I.collectMonsterSize.val);
		Assert.Equal(22, Data.I.collectMonster[0]);
		Assert.Equal(4, Data.I.monsterVoice[0]);
		Assert.Equal(1, Data.I.jar[0]);
	}
}
