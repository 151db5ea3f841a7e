// The Game scene's menus: the DNA shop, settings, rating and game services panels, the DNA totals' feedback
// and the swipe between the pack machines.
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	static void Menus()
	{
		// the levels screen: a horizontal swipe moves between the machines
		SwipeLevel swipe = ui.panelLevel.AddComponent<SwipeLevel>();
		swipe.boadGame = ui.panelLevel;
		swipe.mTo = machinesMoveTo;

		// the DNA shop: a video for 5 DNA, the two products at the store's price, the total, close
		Transform shop = ui.DnaBoutique.transform;
		MenuButton("VideoDna", shop, 0, 200, EnumManager.UiPanel.none, EnumManager.UiButton.giveMeADNByVideo);
		Product("Dna50", shop, -120, 0, data.inapp_50ADN);
		Product("Dna100", shop, 120, 0, data.inapp_100ADN);
		Button("CloseDnaShop", shop, 0, -250, ui.ClosePopUpDnaBoutique);
		Feedback(DnaTotal(shop));
		Feedback(ui.homePanel.GetComponentInChildren<TotalStarsTxt>(true));
		Feedback(ui.panelLevel.GetComponentInChildren<TotalStarsTxt>(true));

		// settings: the sound and the music, each with its on and off icons
		Transform settings = ui.settingPanel.transform;
		SoundButton("Sound", settings, -100, 100, "sfx_volume");
		SoundButton("Music", settings, 100, 100, "music_volume");
		Button("CloseSettings", settings, 0, -250, ui.BackToMyHome);

		// rating: rate, share or feedback go on to the next level; no leads to the feedback offer
		Transform rate = ui.askForRate.transform;
		Label("RateText", rate, 0, 200, "Do you like the game? Rate it!");
		Button("Rate", rate, 0, 80, ui.ClickOnRate);
		Button("Share", rate, 0, 0, ui.ClickOnShare);
		Button("Feedback", rate, 0, -80, ui.sendMail);
		MenuButton("NoRate", rate, 0, -160, EnumManager.UiPanel.ask4RateNo);
		ui.noLongerAskButton = Button("NoLongerAsk", rate, 0, -240, ui.ClickOnRate, false).gameObject;
		Label("RateNoText", ui.ask4RateNo.transform, 0, 200, "Tell us what we can do better.");
		Button("SendFeedback", ui.ask4RateNo.transform, 0, 0, ui.sendMail);
		Button("NoThanks", ui.ask4RateNo.transform, 0, -100, ui.NextLvl);

		// game services: signed in or out as the sign-in says, sign in again, close
		Transform services = ui.gameServices.transform;
		PlayServicesState state = ui.gameServices.AddComponent<PlayServicesState>();
		state.signedInGo = new[] { Label("SignedIn", services, 0, 100, "Signed in to Google Play", false).gameObject };
		state.signedOutGo = new[] { Label("SignedOut", services, 0, 100, "Not signed in").gameObject, Button("SignIn", services, 0, 0, ui.PlayServicesLogin).gameObject };
		Button("CloseGameServices", services, 0, -250, ui.ClosePopUpGameServices);
	}

	/// <summary>An in-app product: its button asks the store, its text shows the store's price.</summary>
	static void Product(string name, Transform parent, float x, float y, InAppRef inapp)
	{
		AdvancedButton b = Button(name, parent, x, y);
		InAppPrice p = b.gameObject.AddComponent<InAppPrice>();
		p.inapp = inapp;
		p.btn = b;
		p.txt = Label("Price", b.transform, 0, -40);
	}

	/// <summary>The +n / -n that rises over a DNA total when it changes.</summary>
	static void Feedback(TotalStarsTxt total)
	{
		Text t = Label("Feedback", total.transform, 0, -40);
		feedbackCoinSpend f = t.gameObject.AddComponent<feedbackCoinSpend>();
		f.txt = t;
		f.rect = t.rectTransform;
		f.myCurve = AnimationCurve.Linear(0, 0, 1, 1);
		f.gO = t.gameObject;
		total.makeFeedBackSpend = true;
		total.fBCS = f;
	}

	/// <summary>A button that flips one of UIManager's sound preferences and shows its on or off icon.</summary>
	static void SoundButton(string name, Transform parent, float x, float y, string field)
	{
		AdvancedButton b = Button(name, parent, x, y);
		GlobalSoundButton s = b.gameObject.AddComponent<GlobalSoundButton>();
		s.preference = new ScriptFieldPlayerPreferenceBool { script = ui, fieldName = field };
		s.img = b.GetComponent<Image>();
		s.imgStatus = new[] { Art(name.ToLower() + "_on"), Art(name.ToLower() + "_off") };
		s.Setting = true;
		b.onClick.AddListener(s.OnClickButton);
	}
}
