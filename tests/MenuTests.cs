/*
 * Exercises the menus from the home panel: buying pack 2 with too little and with enough DNA, the
 * DNA shop, sound and music settings, the rating prompt, game services and quitting. Printed
 * captures the console to check actions that only print, such as the feedback mail link, the
 * sign-in request and Application.Quit. Restarts after PlayerPrefs.Reload check what the prefs
 * file kept.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menus from the start: packs, the DNA shop, settings, rating, game services and quit.
public class MenuTests : TestPrefs
{
	static string Text(string name) { return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>What the commands print on the console.</summary>
	static string Printed(params string[] commands) { return Printed(() => Run(commands)); }

	[Fact]
	public void PacksSwipeToPack2ThatShowsTheMissingDnaThenIsBoughtForGood()
	{
		StartAt(2, 58);
		// Dragging from x 500 to 250 swipes to the next pack.
		Run("tap Play", "wait 1", "down 500 600", "move 400 600", "move 250 600", "up 250 600", "wait 2");
		Assert.Equal("Globulator 1000", Text("MachineName"));
		Assert.Equal("60", Text("Price"));
		Run("tap BuyPack", "wait 0.1");
		// With 58 DNA against a price of 60, the missing 2 fills the %1$d placeholder.
		Assert.Equal(TextManager.translate["res_Plock2"].Replace("%1$d", "2"), Text("Missing"));
		Assert.False(Data.I.packIsBuy[2]);
		// Swiping the other way returns to the first machine.
		Run("tap Close", "down 100 600", "move 200 600", "move 350 600", "up 350 600", "wait 2");
		Assert.Equal("Globulator 500", Text("MachineName"));

		StartAt(2, 70);
		Run("tap Play", "wait 1", "tap NextPack", "wait 2", "tap BuyPack", "wait 0.1");
		// 70 DNA less the 60 price leaves 10, and -60 shows as feedback.
		Assert.Equal("10", Text("Count"));
		Assert.Equal("-60", Text("Feedback"));
		Run("wait 2");
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<ButtonForSelector>().Length);
		Run("tap LevelButton(Clone)[0]", "wait 1");
		Assert.Equal("Level 2-1", Game.Instance.GfxlvlTxt[0].text);

		// Reloading and restarting shows the purchase kept: no buy pop-up and still 10 DNA.
		PlayerPrefs.Reload();
		Program.Start("Game", null);
		Run("wait 1", "tap Play", "wait 1", "tap NextPack", "wait 2");
		Assert.True(Data.I.packIsBuy[2]);
		Assert.False(Active("BuyPackPopUp"));
		Assert.Equal(10, Data.I.totalAdn.val);
	}

	[Fact]
	public void DnaShopGivesFiveForAVideoAndShowsThePricesOfUnpaidProducts()
	{
		StartAt(1, 7);
		Run("tap DnaShop", "wait 0.5");
		Assert.True(Active("DnaShopPanel"));
		Assert.Equal("0,99 €", GameObject.Find("Dna50").GetComponentInChildren<UnityEngine.UI.Text>().text);
		Assert.Equal("1,79 €", GameObject.Find("Dna100").GetComponentInChildren<UnityEngine.UI.Text>().text);
		// The video adds 5 DNA: 7 becomes 12.
		Run("tap VideoDna");
		Assert.Equal("12", Text("Count"));
		Assert.Equal("+5", Text("Feedback"));
		Run("tap Dna50", "tap Dna100", "wait 2");
		// Tapping unpaid products changes nothing. Once paid is set, the count rises by 50, from
		// 12 to 62.
		Assert.Equal(12, Data.I.totalAdn.val);
		Assert.Equal("", Text("Feedback"));
		Data.I.inapp_50ADN.prop.paid = true; // the store's answer
		Assert.Equal("62", Text("Count"));
		Assert.Equal("+50", Text("Feedback"));
		Run("tap CloseDnaShop", "wait 0.5");
		Assert.False(Active("DnaShopPanel"));
		Assert.True(Active("HomePanel"));
	}

	[Fact]
	public void SettingsFlipSoundAndMusicWithTheirIconsAndKeepThem()
	{
		StartAt(1);
		Run("tap Settings", "wait 1", "tap Sound", "tap Music");
		Assert.Equal("sound_off", GameObject.Find("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal("music_off", GameObject.Find("Music").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(0, SoundEventManager.I.sfxVolume.val);
		Assert.Equal(0, SoundEventManager.I.musicVolume.val);

		PlayerPrefs.Reload();
		// After the restart, sound is still off, and one tap on Music sets its volume back to 1.
		Program.Start("Game", null);
		Run("wait 1", "tap Settings", "wait 1");
		Assert.Equal("sound_off", GameObject.Find("Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Run("tap Music");
		Assert.Equal("music_on", GameObject.Find("Music").GetComponent<UnityEngine.UI.Image>().sprite.name);
		Assert.Equal(1, SoundEventManager.I.musicVolume.val);
		Assert.Equal(0, SoundEventManager.I.sfxVolume.val);
	}

	[Fact]
	public void TheTenthWinAsksForARatingOnceAndFeedbackMailsThenGoesOn()
	{
		// Starting at level 2 with 9 wins, the next win is the tenth, which shows the rating panel
		// on NextLevel.
		StartAt(2, 0, 9);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1", "key g", "wait 8", "tap NextLevel", "wait 1");
		Assert.True(Active("AskForRatePanel"));
		Assert.False(Active("NoLongerAsk"));
		// Feedback prints a mail link and goes on to level 1-4. The following win does not ask
		// again.
		string mail = Printed("tap Feedback", "wait 1");
		Assert.Contains("mailto:support@studio.example?subject=Feedback%20for%20Flubies", mail);
		Assert.True(Active("InGamePanel"));
		Assert.Equal("Level 1-4", Game.Instance.GfxlvlTxt[0].text);
		Run("key g", "wait 8", "tap NextLevel", "wait 1");
		Assert.False(Active("AskForRatePanel"));
		Assert.Equal("Level 1-5", Game.Instance.GfxlvlTxt[0].text);
	}

	[Fact]
	public void GameServicesShowSignedOutAndSignInAsksAgain()
	{
		StartAt(1);
		Run("tap GameServices", "wait 0.5");
		Assert.True(Active("GameServicesPanel"));
		Assert.True(Active("HomePanel"));
		Assert.True(Active("SignedOut"));
		Assert.False(Active("SignedIn"));
		Assert.Contains("signIn asked", Printed("tap SignIn"));
		Assert.True(Active("SignIn"));
		// once the panel's state is gone, an answer of the sign-in no longer touches its objects
		UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<PlayServicesState>());
		// SignedOut is hidden by hand first, so it stays hidden only if the second answer leaves
		// it alone.
		GameObject.Find("SignedOut").SetActive(false);
		Run("tap SignIn");
		Assert.False(Active("SignedOut"));
		Run("tap CloseGameServices");
		Assert.False(Active("GameServicesPanel"));
		Assert.True(Active("Play"));
	}

	[Fact]
	public void QuitPanelQuitsAndTheStartEnds()
	{
		TextReader old = Console.In;
		// Program.Main reads its commands from Console.In, one per line. The old reader is
		// restored in finally for later tests.
		Console.SetIn(new StringReader("wait 1\ntap Quit\nwait 1\nshow QuitPanel\ntap QuitGame\nshow\n"));
		string printed;
		try { printed = Printed(() => Assert.Equal(0, Program.Main(new[] { "Game" }))); }
		finally { Console.SetIn(old); }
		Assert.Contains("QuitGame @", printed);
		Assert.Contains("Application.Quit", printed);
		// The show after QuitGame prints no HomePanel, and Main returns 0 with no script
		// exceptions.
		Assert.DoesNotContain("HomePanel", printed);
		Assert.Equal(0, PlayerLoop.exceptions);
	}
}
