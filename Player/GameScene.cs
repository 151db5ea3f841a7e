// The Game scene, built as the editor held it: the board (Game and its prefabs), the UI canvas with every
// panel that UIManager names, Data with its preferences and in-app products, and the sound manager.
// The canvas is a Screen Space - Camera canvas: centred on the camera, 640 x 960 pixels at the camera's scale;
// the board is laid out in the same units.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class GameScene
{
	/// <summary>
	/// The root transform of every screen-space object; Build sets it before any builder runs, and
	/// Panel, Board, Levels and Decor all hang their objects from it.
	/// </summary>
	static Transform canvas;
	/// <summary>
	/// UIManager on the Managers object; builders fill its fields in turn, and later builders read
	/// objects that earlier ones stored here (BackC, gjScript, selectP, TutoLabel).
	/// </summary>
	static UIManager ui;
	static Game game;
	static Data data;

	/// <summary>
	/// The call order is load-bearing: Engine.Initialize must precede Levels and Decor (pack
	/// counts), Panels must precede Board (BackC), Board must precede Levels (the Prefabs parent),
	/// Home must precede GoodJobPanel (the Collection button lookup), and Levels and GoodJobPanel
	/// must precede Menus and Decor.
	/// </summary>
	public static void Build()
	{
		GameObject managers = new GameObject("Managers");
		data = managers.AddComponent<Data>();
		ui = managers.AddComponent<UIManager>();
		game = new GameObject("Game").AddComponent<Game>();
		canvas = Ui("Canvas", null, 0, 0, 640, 960).transform;
		// An orthographic camera shows 2 × orthographicSize world units over Screen.height pixels,
		// so one canvas unit spans one screen pixel; with size 5 and a 1920-pixel screen the scale
		// is 10/1920, and the 960-unit canvas fills half the view height.
		canvas.localScale = Vector3.one * (2 * Camera.main.orthographicSize / Screen.height);
		Sound(managers);
		Preferences();
		Engine.Initialize();
		Panels();
		Board();
		Home();
		Levels();
		GoodJobPanel();
		Menus();
		Decor();
		Keys(game);
		Keys(ui);
	}

	// ---- building blocks

	static GameObject Ui(string name, Transform parent, float x, float y, float w = 120, float h = 50, bool active = true)
	{
		// Passing typeof(RectTransform) makes the transform a RectTransform, which the cast on the
		// next line relies on.
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = (RectTransform)go.transform;
		// worldPositionStays false makes the size and position below local to the parent; a null
		// parent puts the object at the scene root, as for the canvas.
		rt.SetParent(parent, false);
		rt.sizeDelta = new Vector2(w, h);
		// A new RectTransform is anchored at its parent's centre, so x and y are offsets from the
		// parent's centre.
		rt.localPosition = new Vector3(x, y, 0);
		// Activation comes last, so objects built inactive (popups, hidden icons) still receive
		// their components and children first.
		go.SetActive(active);
		return go;
	}

	static Text Label(string name, Transform parent, float x, float y, string text = "", bool active = true)
	{
		// Every label gets the same 300 × 40 box, whatever its text.
		Text t = Ui(name, parent, x, y, 300, 40, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, Transform parent, float x, float y, float w = 100, float h = 100, bool active = true)
	{
		return Ui(name, parent, x, y, w, h, active).AddComponent<Image>();
	}

	/// <summary>
	/// Only the name is set, and each call makes a new object, so two calls with the same name give
	/// two distinct sprites.
	/// </summary>
	static Sprite Art(string name) { return new Sprite { name = name }; }

	/// <summary>A button whose click calls the given function (a persistent call set in the editor).</summary>
	static AdvancedButton Button(string name, Transform parent, float x, float y, UnityAction click = null, bool active = true)
	{
		// Buttons are 120 × 60 and get an Image, the AdvancedButton's graphic.
		GameObject go = Ui(name, parent, x, y, 120, 60, active);
		go.AddComponent<Image>();
		AdvancedButton b = go.AddComponent<AdvancedButton>();
		b.playSound = true;
		// This names the "click" clip, which Sound registers by hand because it is not a UIManager
		// field.
		b.clickSound = new RefAudioClip { username = "click" };
		// With no click, no listener is added, and the caller wires the button itself (Play,
		// Adopt, the product buttons).
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	/// <summary>A menu button: MyBtn opens its panel or does its action through UIManager.</summary>
	static GameObject MenuButton(string name, Transform parent, float x, float y, EnumManager.UiPanel panel, EnumManager.UiButton action = EnumManager.UiButton.none)
	{
		// No listener is added: the MyBtn component, given its panel and action, is what reacts to
		// the click.
		GameObject go = Button(name, parent, x, y).gameObject;
		MyBtn m = go.AddComponent<MyBtn>();
		m.myTypeOfPanel = panel;
		m.myTypeOfButton = action;
		return go;
	}

	/// <summary>
	/// Panels cover the whole 640 × 960 canvas and start hidden unless active is passed; only the
	/// home panel is passed true.
	/// </summary>
	static GameObject Panel(string name, bool active = false) { return Ui(name, canvas, 0, 0, 640, 960, active); }

	static T Pref<T>(string key, object defaultValue = null) where T : new()
	{
		// T must have public fields named key and defaultValue, and the default must match
		// defaultValue's type, e.g. 1f for a float preference or 0 for an int one.
		T p = new T();
		typeof(T).GetField("key").SetValue(p, key);
		// A null default is skipped, so T's own default stands; boxed 0 or false are not null and
		// are set.
		if (defaultValue != null) typeof(T).GetField("defaultValue").SetValue(p, defaultValue);
		return p;
	}

	/// <summary>Gives each TranslatedString field its default key, as the editor's drawer does.</summary>
	static void Keys(MonoBehaviour b)
	{
		// GetFields() with no flags returns only public fields, so non-public serialized fields
		// never get a key here.
		foreach (FieldInfo f in b.GetType().GetFields())
		{
			default_translation_key k = f.GetCustomAttribute<default_translation_key>();
			// The attribute and the exact TranslatedString type must both match; any value already
			// in the field is replaced by a new one carrying only the key.
			if (k != null && f.FieldType == typeof(TranslatedString)) f.SetValue(b, new TranslatedString { key = k.key });
		}
	}

	/// <summary>
	/// The top byte is alpha, then red, green and blue: 0x80ff0000 gives r 1, g 0, b 0 and a
	/// 128/255 ≈ 0.5; shifting a uint right by 24 leaves only the top byte, so alpha needs no mask.
	/// </summary>
	static Color Hex(uint argb) { return new Color(((argb >> 16) & 255) / 255f, ((argb >> 8) & 255) / 255f, (argb & 255) / 255f, (argb >> 24) / 255f); }

	// ---- the parts of the scene

	static readonly string[] Music = { "menuSound", "inGameBackGroundSound", "collectionSound", "musicIngame1", "musicIngame2", "musicIngame3", "goodJobMusic" };

	/// <summary>The sound manager with every clip the scripts name (music a 30 s loop, sounds 1 s, screams 1.5 s).</summary>
	static void Sound(GameObject managers)
	{
		// The sound manager sits on Managers beside Data and UIManager.
		SoundEventManager s = managers.AddComponent<SoundEventManager>();
		// These use the same keys that Preferences gives UIManager's float volumes.
		s.sfxVolume = Pref<PlayerPreferenceFloat>("sfx_volumeF", 1f);
		s.musicVolume = Pref<PlayerPreferenceFloat>("music_volumeF", 1f);
		s.clips.Add(new AudioClipConfig { username = "click", length = 0.2f });
		// Only public fields of exactly RefAudioClip type match, so the screamMonster array is
		// handled separately below.
		foreach (FieldInfo f in typeof(UIManager).GetFields())
			if (f.FieldType == typeof(RefAudioClip))
			{
				// A name listed in Music makes the clip a 30 s music loop; every other field gets
				// a 1 s sound.
				bool music = Array.IndexOf(Music, f.Name) >= 0;
				// The field's clip is named after the field, the same username registered on the
				// next line.
				f.SetValue(ui, new RefAudioClip { username = f.Name });
				s.clips.Add(new AudioClipConfig { username = f.Name, length = music ? 30 : 1, music = music });
			}
		// Thirty-four scream references are created; the registered clip names run from
		// voice/monster0 to voice/monster33, each 1.5 s long.
		ui.screamMonster = new RefAudioClip[34];
		for (int i = 0; i < 34; i++)
		{
			ui.screamMonster[i] = new RefAudioClip();
			s.clips.Add(new AudioClipConfig { username = "voice/monster" + i, length = 1.5f });
		}
	}

	static void Preferences()
	{
		// Each preference key equals the field it fills; defaults follow the preference type
		// (bools true or false, floats 1, counters 0).
		ui.sfx_volume = Pref<PlayerPreferenceBool>("sfx_volume", true);
		ui.music_volume = Pref<PlayerPreferenceBool>("music_volume", true);
		ui.sfx_volumeF = Pref<PlayerPreferenceFloat>("sfx_volumeF", 1f);
		ui.music_volumeF = Pref<PlayerPreferenceFloat>("music_volumeF", 1f);
		data.level_done = Pref<PlayerPreferenceArray2DBoolPackaged>("level_done", false);
		data.leveldone = Pref<PlayerPreference>("leveldone", 0);
		data.MonsterCollect = Pref<PlayerPreference>("MonsterCollect", 0);
		data.packIsBuy = Pref<PlayerPreferenceArrayBoolPackaged>("packIsBuy", false);
		data.currentLevel = Pref<PlayerPreferenceArrayIntPackaged>("currentLevel", 0);
		data.numberOfAdnByLvl = Pref<PlayerPreferenceArray2DIntPackaged>("numberOfAdnByLvl", 0);
		// Collected-monster entries default to -1, while the other packaged int arrays default to
		// 0.
		data.collectMonster = Pref<PlayerPreferenceArrayIntPackaged>("collectMonster", -1);
		data.monsterVoice = Pref<PlayerPreferenceArrayIntPackaged>("monsterVoice", 0);
		data.collectMonsterSize = Pref<PlayerPreference>("collectMonsterSize", 0);
		data.jar = Pref<PlayerPreferenceArrayIntPackaged>("jar", 0);
		data.jarSize = Pref<PlayerPreference>("jarSize", 0);
		data.firstAskForRate = Pref<PlayerPreferenceBool>("firstAskForRate", false);
		data.dontRate = Pref<PlayerPreferenceBool>("dontRate", true);
		data.dontShare = Pref<PlayerPreferenceBool>("dontShare", true);
		data.date = Pref<PlayerPreferenceString>("date", "");
		data.totalAdn = Pref<PlayerPreferenceTransaction>("totalAdn", 0);
		data.adsRemoved = Pref<PlayerPreferenceBool>("adsRemoved", false);
		// Both products are InAppRef objects holding an identifier and a price text; Menus hands
		// them to the shop's InAppPrice buttons.
		data.inapp_50ADN = new InAppRef("adn_50", "0,99 €");
		data.inapp_100ADN = new InAppRef("adn_100", "1,79 €");
		// Progress is stored on Game, not on Data.
		game.myProgress = Pref<PlayerPreference>("myProgress", 0);
	}
}

public static partial class GameScene
{
	/// <summary>The eight colour sets of the creatures: body, outline (and links), eyes.</summary>
	static colorArray[] FlubyColors()
	{
		// One body colour per set, in ARGB as Hex reads it.
		uint[] body = { 0xff7cc4f6, 0xffa8e54c, 0xff7869ba, 0xfff6c04c, 0xffec8983, 0xff5ed6c0, 0xffe87ce0, 0xffb0b0b0 };
		colorArray[] c = new colorArray[8];
		for (int i = 0; i < 8; i++)
			c[i] = new colorArray { name = "set" + i, colorArrayValue = new[] { Hex(body[i]), Hex(body[i]) * 0.7f, Color.white } };
		return c;
	}

	/// <summary>
	/// Sprites get a plain Transform, not a RectTransform; z sets each part's depth relative to the
	/// other parts of the same creature.
	/// </summary>
	static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		SpriteRenderer r = go.AddComponent<SpriteRenderer>();
		// The sprite takes the object's name, so Art and the object share that name.
		r.sprite = Art(name);
		return r;
	}

	/// <summary>The board: Game with its creature prefab (a box 2 x 2, as the hex placement needs), its cell
	/// prefab, the root and area of the board, the hint hand and the seven cartridges.</summary>
	static void Board()
	{
		game.hexa = true;
		game._blue = new Color(0.2f, 0.5f, 1f);
		game._red = new Color(1f, 0.2f, 0.2f);
		GameObject board = new GameObject("Board");
		// The board sits at canvas point (0, 60) in world space and takes the canvas scale, so its
		// children are laid out in canvas units, like the 560 × 520 Area below.
		board.transform.position = canvas.TransformPoint(new Vector3(0, 60, 0));
		board.transform.localScale = canvas.localScale;
		game.areaMC = (RectTransform)Ui("Area", board.transform, 0, 0, 560, 520).transform;
		// root has the same parent as Area but is a plain Transform, and it carries the tutorial
		// hand.
		game.root = new GameObject("root").transform;
		game.root.SetParent(board.transform, false);
		// The hint hand starts hidden at z -5, in front of the creature parts, and carries the
		// "tuto" tag.
		game.handTuto = Sprite("Hand", game.root, 0, 0, -5, false).gameObject;
		game.handTuto.tag = "tuto";

		// the prefabs: assets, out of the scene
		Transform prefabs = new GameObject("Prefabs").transform;
		// The Prefabs parent is inactive, so the templates under it stay hidden and do not run as
		// scene objects.
		prefabs.gameObject.SetActive(false);
		// The eye template, whose AnimCurve runs at half speed, is a sibling of the creature
		// template, not a child; the Slot only refers to it through eyes.
		GameObject eye = Sprite("Eye", prefabs).gameObject;
		AnimCurve eyeAnim = eye.AddComponent<AnimCurve>();
		eyeAnim.speed = 0.5f;
		GameObject fluby = new GameObject("Fluby");
		fluby.transform.SetParent(prefabs, false);
		fluby.SetActive(false);
		Slot s = fluby.AddComponent<Slot>();
		s.myGo = fluby;
		// node starts at -1 on the template.
		s.node = -1;
		s.myBoxColl = fluby.AddComponent<BoxCollider2D>();
		s.myBoxColl.size = new Vector2(2, 2);
		s.BodyGo = new GameObject("Body");
		s.BodyGo.transform.SetParent(fluby.transform, false);
		s.BodyGo.SetActive(false);
		// The face sits at z -1, in front of the three body parts at z 0.
		s.spritBody = Sprite("Face", s.BodyGo.transform, 0, 0, -1);
		s.BodyPart = new[] { Sprite("BodyColour", s.BodyGo.transform), Sprite("Outline", s.BodyGo.transform), Sprite("Belly", s.BodyGo.transform) };
		s.animFluby = s.BodyGo.AddComponent<AnimCurve>();
		// The connection sprite is at z 1, behind the body; its AnimCurve joins the body's in
		// AnimCurveSpeed.
		s.spritConnect = Sprite("Connect", fluby.transform, 0, 0, 1);
		s.AnimCurveSpeed = new[] { s.animFluby, s.spritConnect.gameObject.AddComponent<AnimCurve>() };
		s.eyes = eye;
		// The sleeping-eyes and Zzz sprites sit at z -3, in front of the face.
		s.eyesForZero = Sprite("EyesZero", fluby.transform, 0, 0, -3).gameObject;
		s.particuleZ = Sprite("Zzz", fluby.transform, 0.6f, 0.6f, -3).gameObject;
		s.hintColor = Sprite("HintColor", fluby.transform, 0, 0, 0.5f, false).gameObject;
		s.range = new GameObject("Range");
		s.range.transform.SetParent(fluby.transform, false);
		s.range.SetActive(false);
		s.MeshRange = s.range.AddComponent<MeshRenderer>();
		// The range display's material uses the "Range" shader, looked up by name.
		s.MeshRange.sharedMaterial = new Material(Shader.Find("Range"));
		s.linkFloby = new SpriteRenderer[6];
		// Six link sprites, Link0 to Link5, each at z 0.5.
		for (int i = 0; i < 6; i++) s.linkFloby[i] = Sprite("Link" + i, fluby.transform, 0, 0, 0.5f);
		// Each template gets its own arrays from a fresh FlubyColors call, so editing one never
		// changes another.
		s.FlubyColor = FlubyColors();
		game.pref = s;
		game.slotPrefab = Sprite("CellEmpty", prefabs);

		// the cartridges, under the board
		Transform cartridges = Ui("Cartridges", ui.BackC.transform, 0, 0, 620, 120).transform;
		BoxCollider2D area = cartridges.gameObject.AddComponent<BoxCollider2D>();
		area.size = new Vector2(620, 120);
		// The collider matches the strip's 620 × 120 box and starts disabled.
		area.enabled = false;
		game.CartrigeRect = area;
		// These three arrays are parallel, indexed by cartridge number.
		game.numOfFluby = new Text[7];
		game.flubyCartouche = new GameObject[7];
		game.flubyCartoucheHint = new Image[7];
		for (int i = 0; i < 7; i++)
		{
			// x = -270 + 90i gives -270, -180 … 270; each 80-wide cartridge leaves a 10-unit gap,
			// and together they span -310 to 310 inside the 620-unit strip. All start hidden.
			GameObject c = Ui("Cartridge" + i, cartridges, -270 + 90 * i, 0, 80, 100, false);
			PopFluby p = c.AddComponent<PopFluby>();
			p.index = i;
			p.img = c.AddComponent<Image>();
			p.FlubyColor = FlubyColors();
			p.BodyPart = new[] { Picture("Body", c.transform, 0, 0, 70, 70), Picture("Outline", c.transform, 0, 0, 70, 70), Picture("Belly", c.transform, 0, 0, 40, 40) };
			game.numOfFluby[i] = Label("Count", c.transform, 0, -40);
			game.flubyCartouche[i] = c;
			game.flubyCartoucheHint[i] = Picture("Hint", c.transform, 0, 0, 80, 100, false);
		}
	}
}

public static partial class GameScene
{
	/// <summary>Every panel and popup that UIManager names, with the buttons that the editor wired to it.</summary>
	static void Panels()
	{
		// The machine background is created first, so it is the canvas's first child and draws
		// behind every later panel.
		ui.BgMachine = Panel("BgMachine");
		// Only the home panel starts active.
		ui.homePanel = Panel("HomePanel", true);
		ui.panelLevel = Panel("LevelsPanel");
		ui.listLevel = Ui("ListLevel", ui.panelLevel.transform, 0, -100, 560, 560, false);
		ui.inGamePanel = Panel("InGamePanel");
		// BackC is a child of the canvas, not of the in-game panel: a strip 140 tall centred at
		// -390, covering -460 to -320.
		ui.BackC = Ui("BackC", canvas, 0, -390, 640, 140, false);
		ui.goodJobPanel = Panel("GoodJobPanel");
		ui.settingPanel = Panel("SettingPanel");
		ui.pausePanel = Panel("PausePanel");
		ui.quitPanel = Panel("QuitPanel");
		ui.askForRate = Panel("AskForRatePanel");
		ui.ask4RateNo = Panel("Ask4RateNoPanel");
		ui.gameServices = Panel("GameServicesPanel");
		ui.DnaBoutique = Panel("DnaShopPanel");
		ui.collectionMonster = Panel("CollectionPanel");
		ui.gallery = Panel("GalleryPanel");
		// The gallery and the trash both live under GalleryPanel.
		ui.gallerypanel = Ui("Gallery", ui.gallery.transform, 0, 0, 640, 960);
		ui.trashPanel = Ui("Trash", ui.gallery.transform, 0, 0, 640, 960, false);
		ui.WatchVideo = Panel("WatchVideoPanel");
		ui.trickPanel = Panel("TrickPanel");
		ui.BoxTxtTop = Ui("TutoBox", canvas, 0, 330, 600, 220, false);
		foreach (string popup in new[] { "videoForJarPopUp", "adnForJarPopUp", "noMoney", "noAds", "goTakeMonsterPopUp", "removeMonsterPopUp", "MakeSpaceInCollect" })
			typeof(UIManager).GetField(popup).SetValue(ui, Ui(char.ToUpper(popup[0]) + popup.Substring(1), canvas, 0, 0, 500, 400, false));
		ui.toastPack = Ui("ToastPack", canvas, 0, 0, 500, 80, false);
		ui.textToastPack = Label("Text", ui.toastPack.transform, 0, 0);
		ui.toastLevel = Ui("ToastLevel", canvas, 0, -300, 500, 80, false);
		ui.textToastLevel = Label("Text", ui.toastLevel.transform, 0, 0);
		// BlackWindows comes after the other canvas-level panels, so it draws over them; Decor
		// gives its Image the transition material and wipe.
		ui.BlackWindows = Panel("BlackWindows");
		ui.BlackWindows.AddComponent<Image>().color = Color.black;

		// in game: the info bar with the level and the time bar, pause, hint and trick
		Transform inGame = ui.inGamePanel.transform;
		ui.InfoBar = Ui("InfoBar", inGame, 0, 420, 400, 60);
		game.infoBar = ui.InfoBar.AddComponent<BarUi>();
		game.GfxlvlTxt = new[] { Label("LevelText", ui.InfoBar.transform, 0, 10) };
		game.BarTime = Picture("TimeBar", ui.InfoBar.transform, 0, -20, 360, 12);
		// A filled image, so its fillAmount sets how much of the time bar shows.
		game.BarTime.type = Image.Type.Filled;
		ui.BtnPause = MenuButton("Pause", inGame, 260, 420, EnumManager.UiPanel.pause);
		ui.BtnHint = MenuButton("Hint", inGame, -260, 420, EnumManager.UiPanel.askHint);
		ui.Btntrick = MenuButton("Trick", inGame, -260, 340, EnumManager.UiPanel.trick);
		// The Trick button's pulse starts disabled.
		ui.Btntrick.AddComponent<AnimCurve>().enabled = false;

		// pause, trick and hint popups
		Transform pause = ui.pausePanel.transform;
		Button("Resume", pause, 0, 100, ui.ClosePause);
		Button("Levels", pause, 0, 0, ui.BackToLevel);
		Button("Home", pause, 0, -100, ui.BackToMyHome);
		Button("CloseTrick", ui.trickPanel.transform, 0, -200, ui.CloseTrick);
		Label("TrickText", ui.trickPanel.transform, 0, 100, "Tap a creature and drag it onto another cell to swap them.");
		Button("GiveMeSolution", ui.WatchVideo.transform, 0, 0, ui.GiveMeSolution);
		// Closing only hides the video panel and calls nothing on UIManager.
		Button("CloseVideo", ui.WatchVideo.transform, 0, -120, () => ui.WatchVideo.SetActive(false));

		// the tutorial's text box
		TextTuto tuto = ui.BoxTxtTop.AddComponent<TextTuto>();
		// TextTuto's translated fields get their keys as soon as it is added, before the rest of
		// its wiring.
		Keys(tuto);
		tuto.RayCastImg = ui.BoxTxtTop.AddComponent<Image>();
		tuto.BoxTxt = Label("TutoText", ui.BoxTxtTop.transform, 0, 20);
		tuto.btnNextStep = Button("Next", ui.BoxTxtTop.transform, 220, -80, tuto.NextStep).gameObject;
		// Close shares Next's spot but starts hidden.
		tuto.btnEndStep = Button("Close", ui.BoxTxtTop.transform, 220, -80, tuto.CloseBox, false).gameObject;
		tuto.back = Ui("TutoBack", ui.inGamePanel.transform, 0, 0, 640, 960, false);
		// GoodJobPanel later hands the Adopt pulse to this object, so Panels must come first.
		ui.TutoLabel = tuto;
	}

	/// <summary>The home panel: play, the collection, the DNA shop, settings, game services, quit.</summary>
	static void Home()
	{
		Transform home = ui.homePanel.transform;
		// The title is read from TextManager.translate under "app_title" once, at build time, so
		// that key must be present then.
		Label("Title", home, 0, 300, TextManager.translate["app_title"]);
		MenuButton("Collection", home, -150, -250, EnumManager.UiPanel.collectionMonster);
		MenuButton("DnaShop", home, 150, -250, EnumManager.UiPanel.none, EnumManager.UiButton.dnaBoutique);
		MenuButton("Settings", home, -200, -380, EnumManager.UiPanel.setting);
		MenuButton("GameServices", home, 0, -380, EnumManager.UiPanel.none, EnumManager.UiButton.gameCenter);
		// Quit switches UIManager's current panel directly instead of going through MyBtn.
		Button("Quit", home, 200, -380, () => ui.myCurrentPanel = EnumManager.UiPanel.quit);
		Button("QuitGame", ui.quitPanel.transform, 0, 0, ui.QuitGame);
		Button("Cancel", ui.quitPanel.transform, 0, -120, ui.BackToMyHome);
	}
}

public static partial class GameScene
{
	/// <summary>
	/// Packs cycle through these three colours by index mod 3, so a fourth pack would reuse the
	/// first.
	/// </summary>
	static readonly Color[] PackColours = { new Color(0.3f, 0.8f, 1f), new Color(0.6f, 1f, 0.3f), new Color(1f, 0.5f, 0.8f) };

	/// <summary>The levels screen: the pack machines (MoveTo) behind it, SelectPack with the home's Play button,
	/// Selector with its level-button prefab, and the pack buying popups.</summary>
	static void Levels()
	{
		// Every per-pack array below is sized by this count, which Engine.Initialize must already
		// have set.
		int packs = Engine.content.Count;
		// the machines: three windows side by side, the middle one on screen
		Transform machines = Ui("Machines", ui.BgMachine.transform, 0, 150, 640, 400).transform;
		MoveTo mTo = ui.BgMachine.AddComponent<MoveTo>();
		mTo.MyTime = 0.5f;
		// maxValueMachine is the last pack index: 2 for three packs.
		mTo.maxValueMachine = packs - 1;
		mTo.windows = new RectTransform[3];
		mTo.machineImg = new Image[3];
		mTo.machineBrokenImg = new Image[3];
		mTo.liquidImg = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			// x = -640 + 640i gives -640, 0 and 640: the middle window on screen and one full
			// screen width on each side.
			Transform w = Ui("Machine" + i, machines, -640 + 640 * i, 0, 400, 400).transform;
			mTo.windows[i] = (RectTransform)w;
			// The liquid, the machine and the broken machine are created in that order, so they
			// draw back to front; the broken one starts hidden.
			mTo.liquidImg[i] = Picture("Liquid", w, 0, -20, 300, 300);
			mTo.liquidImg[i].type = Image.Type.Filled;
			mTo.machineImg[i] = Picture("Machine", w, 0, 0, 400, 400);
			mTo.machineBrokenImg[i] = Picture("MachineBroken", w, 0, 0, 400, 400);
			mTo.machineBrokenImg[i].enabled = false;
		}
		mTo.SpriteImgMachine = new Sprite[packs];
		mTo.SpriteImgMachineBroken = new Sprite[packs];
		mTo.SpriteImgLiquidM = new Sprite[packs];
		mTo.colorL = new Color[packs];
		for (int i = 0; i < packs; i++)
		{
			// Art names use the 1-based pack number: pack index 0 gets "machine1",
			// "machine1_broken" and "liquid1".
			mTo.SpriteImgMachine[i] = Art("machine" + (i + 1));
			mTo.SpriteImgMachineBroken[i] = Art("machine" + (i + 1) + "_broken");
			mTo.SpriteImgLiquidM[i] = Art("liquid" + (i + 1));
			mTo.colorL[i] = PackColours[i % PackColours.Length];
		}
		mTo.listLevel = ui.listLevel;
		// This MoveTo is stored for GoodJobPanel, Menus and Decor.
		machinesMoveTo = mTo;

		// the levels list and its selector
		Transform levelsPanel = ui.panelLevel.transform;
		Selector sel = ui.gameObject.AddComponent<Selector>();
		Keys(sel);
		mTo.mySelector = sel;
		sel.mTo = mTo;
		sel.cam = Camera.main;
		// The top and bottom reference points sit at y 200 and -420 on the levels panel.
		sel.topRef = Ui("TopRef", levelsPanel, 0, 200, 10, 10).transform;
		sel.bottomRef = Ui("BottomRef", levelsPanel, 0, -420, 10, 10).transform;
		sel.shaderImg = new Material(Shader.Find("UI/ClipImage"));
		sel.shaderTxt = new Material(Shader.Find("UI/ClipText"));
		// The scroll view inside the level list carries both the ScrollRect and the ScrollBar,
		// which holds a reference to it; its content starts at zero size.
		GameObject scroll = Ui("Scroll", ui.listLevel.transform, 0, 0, 560, 560);
		ScrollRect sr = scroll.AddComponent<ScrollRect>();
		sel.sB = scroll.AddComponent<ScrollBar>();
		sel.sB._myscroll = sr;
		GameObject content = Ui("Levels", scroll.transform, 0, 0, 0, 0);
		sr.content = (RectTransform)content.transform;
		sel.parentLevel = content;
		// The level-button template goes under the creature template's parent, so Board must have
		// run.
		sel.prefabButton = LevelButtonPrefab();
		sel.txtLevel = Label("MachineName", levelsPanel, 0, 420);
		sel.MessagePackUI = Ui("BuyPackPopUp", levelsPanel, 0, 150, 400, 300, false);
		sel.PackLock = Picture("PackLock", sel.MessagePackUI.transform, 0, 50);
		sel.BtnMessagePack = Button("BuyPack", sel.MessagePackUI.transform, 0, -80, sel.BuyPack).gameObject;
		sel.TxtBtnPack = Label("Price", sel.BtnMessagePack.transform, 0, 0);
		sel.PackMessageAdn = Ui("MissingDnaPopUp", levelsPanel, 0, 150, 400, 300, false);
		sel.lackOfCoinsTxt2 = Label("Missing", sel.PackMessageAdn.transform, 0, 50);
		sel.lackOfCoinsPrice = Label("MissingPrice", sel.PackMessageAdn.transform, 0, -20);
		Button("Close", sel.PackMessageAdn.transform, 0, -100, () => sel.PackMessageAdn.SetActive(false));
		sel.ImgPack = new Sprite[packs];
		for (int i = 0; i < packs; i++) sel.ImgPack[i] = Art("pack" + (i + 1) + "_locked");

		// the pack choice and the Play button
		SelectPack sp = ui.gameObject.AddComponent<SelectPack>();
		ui.selectP = sp;
		sp.mySelector = sel;
		sp.mTo = mTo;
		// Play lives on the home panel; Decor later adds ScrollBackGround.moveInit and
		// ScrollBar.PositionLevelNow to its click.
		sp.play = Button("Play", ui.homePanel.transform, 0, -100);
		sp.next = Button("NextPack", levelsPanel, 260, 150);
		sp.prev = Button("PreviousPack", levelsPanel, -260, 150);
		sp.nextBtn = sp.next.gameObject;
		sp.prevBtn = sp.prev.gameObject;
		sp.colorE = new[] { new Color(0.4f, 0.4f, 0.4f) };
		sp.colorI = PackColours;
		sp.IdPackE = new Image[packs];
		sp.IdPackI = new Image[packs];
		for (int i = 0; i < packs; i++)
		{
			// The dots are centred: x = -20(packs - 1) + 40i, so three packs give -40, 0 and 40,
			// with 20-wide dots on a 40-unit pitch.
			sp.IdPackE[i] = Picture("PackDot" + i, levelsPanel, -20 * (packs - 1) + 40 * i, -440, 20, 20);
			sp.IdPackI[i] = Picture("PackDotOn", sp.IdPackE[i].transform, 0, 0, 14, 14);
		}
		// This is the only direct child named "Back" on the levels panel, which Decor finds by
		// name to hook the black wipe.
		Button("Back", levelsPanel, -260, 420, ui.BackToMyHome);
		// Both totals get a feedback label later, found in Menus by GetComponentInChildren.
		DnaTotal(levelsPanel);
		DnaTotal(ui.homePanel.transform);
	}

	static MoveTo machinesMoveTo;

	static GameObject LevelButtonPrefab()
	{
		// The template sits under the inactive Prefabs object, beside the creature template.
		Transform prefabs = game.pref.transform.parent;
		GameObject b = Ui("LevelButton", prefabs, 0, 0, 100, 100, false);
		ButtonForSelector bs = b.AddComponent<ButtonForSelector>();
		bs.baseImg = b.AddComponent<Image>();
		// Unlike Button, this AdvancedButton is given no clickSound.
		b.AddComponent<AdvancedButton>().playSound = true;
		bs.imgBtn = Picture("Frame", b.transform, 0, 0, 90, 90);
		bs.txt = Label("Number", b.transform, 0, 10);
		bs.SprLocked = Picture("Lock", b.transform, 0, 10, 40, 40);
		bs.SprLocked.sprite = Art("lock");
		bs.AdnImg = new Image[3];
		// x = -25 + 25i puts the three DNA icons at -25, 0 and 25.
		for (int i = 0; i < 3; i++) bs.AdnImg[i] = Picture("Dna" + i, b.transform, -25 + 25 * i, -35, 20, 20);
		bs.AdnGood = Art("dna_won");
		bs.AdnLocked = Art("dna_none");
		bs.ImgC = Art("level_cartridge");
		// Col and Col2 refer to the same PackColours array.
		bs.Col = PackColours;
		bs.Col2 = PackColours;
		bs.Col3 = new Color(0.5f, 0.5f, 0.5f);
		bs.Col4 = new Color(0.3f, 0.3f, 0.3f);
		return b;
	}

	/// <summary>The DNA total of the player.</summary>
	static TotalStarsTxt DnaTotal(Transform parent)
	{
		// The total sits in the top-right corner at (220, 420), the point the good-job coins fly
		// to.
		GameObject go = Ui("DnaTotal", parent, 220, 420, 120, 50);
		TotalStarsTxt t = go.AddComponent<TotalStarsTxt>();
		t.txt = Label("Count", go.transform, 0, 0);
		return t;
	}
}

public static partial class GameScene
{
	/// <summary>
	/// Collection sets this; GoodJobPanel and Decor read it.
	/// </summary>
	static myCollection collection;
	static MoveTo galleryMoveTo;

	/// <summary>
	/// Gallery monsters pass a zero size and are sized by anchors afterwards.
	/// </summary>
	static PopMonster Monster(string name, Transform parent, float x, float y, float w, float h, bool gallery = false)
	{
		GameObject go = Ui(name, parent, x, y, w, h);
		PopMonster p = go.AddComponent<PopMonster>();
		p.MonsterPlace = (RectTransform)go.transform;
		p.gallery = gallery;
		p.gOMonster = new GameObject("MonsterSpot");
		p.gOMonster.transform.SetParent(go.transform, false);
		return p;
	}

	/// <summary>The good-job panel: the machine's crack, the monster that pops out with its rays and
	/// explosions, the level, the DNA coins flying to the counter, then next, retry and adopt.</summary>
	static void GoodJobPanel()
	{
		Transform panel = ui.goodJobPanel.transform;
		GoodJob gj = ui.goodJobPanel.AddComponent<GoodJob>();
		// The same GoodJob is stored on UIManager and on Data.
		ui.gjScript = data.gJ = gj;
		gj.mTo = machinesMoveTo;
		gj.crackle = new[] { Picture("Crackle0", panel, -60, 150, 200, 300), Picture("Crackle1", panel, 60, 150, 200, 300) };
		foreach (Image c in gj.crackle) c.type = Image.Type.Filled;
		gj.PopM = Monster("PopMonster", panel, 0, 150, 300, 300);
		// The rays start hidden; Decor adds their rotation.
		gj.PopM.rayon = Picture("Rays", gj.PopM.transform, 0, 0, 500, 500, false).gameObject;
		// The three explosions are particle systems on UI objects of the default 120 × 50 size.
		gj.PopM.explo = Ui("Explosion", gj.PopM.transform, 0, 0).AddComponent<ParticleSystem>();
		gj.PopM.explo2 = Ui("Explosion2", gj.PopM.transform, 0, 0).AddComponent<ParticleSystem>();
		gj.PopM.explo3 = Ui("Explosion3", gj.PopM.transform, 0, 0).AddComponent<ParticleSystem>();
		gj.titre = Label("Title", panel, 0, 400, "Good job!").gameObject;
		gj.lvlandPackTxt = Label("LevelAndPack", panel, 0, 340);
		gj.infoGoodJobPanel = Ui("Info", panel, 0, -150, 400, 100, false);
		gj.adnTxt = Label("DnaWon", gj.infoGoodJobPanel.transform, -100, 0);
		gj.AdnCoinsStartPos = Ui("CoinsStart", gj.infoGoodJobPanel.transform, -100, 0, 10, 10);
		// The coins fly from CoinsStart inside the Info box to (220, 420), where the DNA totals
		// sit on the other panels.
		gj.AdnCoinsEndPos = Ui("CoinsEnd", panel, 220, 420, 10, 10);
		gj.parentForAdn = Ui("Coins", panel, 0, 0, 10, 10);
		gj.adnCounterScript = gj.AdnCoinsEndPos.AddComponent<AdnCounter>();
		gj.adnCounterScript.txt = Label("DnaCounter", gj.AdnCoinsEndPos.transform, 0, 0);
		// The coin is a template under the inactive Prefabs parent, not a child of this panel.
		GameObject coin = Picture("DnaCoin", game.pref.transform.parent, 0, 0, 30, 30).gameObject;
		coin.AddComponent<AdnAnimGoodJob>();
		gj.AdnCoins = coin;
		gj.BtnGoodJobPanel = Ui("Buttons", panel, 0, -300, 600, 200, false);
		Transform buttons = gj.BtnGoodJobPanel.transform;
		// Next is on the right and Retry on the left; Adopt and the hidden "Adopted!" label share
		// the centre spot.
		GameObject next = MenuButton("NextLevel", buttons, 180, 0, EnumManager.UiPanel.none, EnumManager.UiButton.nextLvl);
		MenuButton("Retry", buttons, -180, 0, EnumManager.UiPanel.none, EnumManager.UiButton.retry);
		Button("Levels", buttons, 0, -100, ui.BackToLevel);
		AdvancedButton adopt = Button("Adopt", buttons, 0, 0);
		GameObject adopted = Label("Adopted", buttons, 0, 0, "Adopted!", false).gameObject;
		// Next's pulse starts disabled and goes to the collection as continuBtn.
		AnimCurve pulse = next.AddComponent<AnimCurve>();
		pulse.enabled = false;
		// Collection runs here because it needs Adopt, its label and the pulse, and because
		// ui.gjScript is already set.
		Collection(adopt, adopted, pulse);
		gj.myCol = collection;
		AnimCurve adoptPulse = adopt.gameObject.AddComponent<AnimCurve>();
		adoptPulse.enabled = false;
		ui.TutoLabel.AdoptBtnAnim = adoptPulse;
	}

	/// <summary>The collection: myCollection (active from the start), its twelve jars (four free, four for a
	/// video, four for sale), the gallery on its own MoveTo, the trash and their popups.</summary>
	static void Collection(AdvancedButton adopt, GameObject adopted, AnimCurve pulse)
	{
		// UI and myCollection sit on the Managers object, beside UIManager.
		GameObject managers = ui.gameObject;
		managers.AddComponent<UI>();
		myCollection c = collection = managers.AddComponent<myCollection>();
		c.saveMonster = adopt;
		c.AdoptItBtn = adopt.gameObject;
		c.AdoptComfirmed = adopted;
		c.continuBtn = pulse;
		c.Gj = ui.gjScript;
		c.CollectionPanel = ui.collectionMonster;
		c.trashPanel = ui.trashPanel;
		c.galleryanel = ui.gallerypanel;

		// the gallery: three jars side by side, the middle one on screen
		Transform gallery = ui.gallerypanel.transform;
		Transform jars = Ui("Jars", gallery, 0, 100, 640, 500).transform;
		// The gallery has its own MoveTo on the gallery panel, separate from the machines' one.
		MoveTo g = galleryMoveTo = ui.gallery.AddComponent<MoveTo>();
		g.gallery = true;
		g.MyTime = 0.5f;
		g.myCollec = c;
		g.jar = new RectTransform[3];
		g.monster = new PopMonster[3];
		g.monsterName = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// Jars sit at -640, 0 and 640 like the machines; with a zero size the rect equals its
			// anchors, 0.1875 to 0.8125 of 640 = 120 to 520, a 400-wide box matching the glass.
			RectTransform j = (RectTransform)Ui("GalleryJar" + i, jars, -640 + 640 * i, 0, 0, 0).transform;
			j.anchorMin = new Vector2(0.1875f, 0);
			j.anchorMax = new Vector2(0.8125f, 1);
			g.jar[i] = j;
			Ui("JarGlass", j, 0, 0, 400, 500).AddComponent<Animator>();
			g.monster[i] = Monster("GalleryMonster", j, 0, -20, 0, 0, true);
			// The monster spans 0.125 to 0.875 of the jar's 400 width and 0.2 to 0.8 of its 500
			// height, a 300 × 300 box.
			g.monster[i].MonsterPlace.anchorMin = new Vector2(0.125f, 0.2f);
			g.monster[i].MonsterPlace.anchorMax = new Vector2(0.875f, 0.8f);
			g.monster[i].rectParent = (RectTransform)jars;
			g.monster[i].rectJar = j;
			g.monster[i].gameObject.AddComponent<Animator>();
			g.monsterName[i] = Label("Name", j, 0, -260);
		}
		// windows refers to the same array as jar, not a copy.
		g.windows = g.jar;
		// The gallery MoveTo gets a three-slot liquid array with no images in it.
		g.liquidImg = new Image[3];
		c.mTo = g;
		c.next = Button("NextMonster", gallery, 260, 100);
		c.prev = Button("PreviousMonster", gallery, -260, 100);
		c.nextBtn = c.next.gameObject;
		c.prevBtn = c.prev.gameObject;
		ClickOnMonster click = ui.gallery.AddComponent<ClickOnMonster>();
		click.mTo = g;
		click.advBtn = Button("TapMonster", gallery, 0, 80);
		click.advBtn2 = Button("TapJar", gallery, 0, 300);
		// Remove only shows the removal popup.
		Button("Remove", gallery, 200, -350, () => ui.removeMonsterPopUp.SetActive(true));
		Button("Back", gallery, -260, 420, c.BackBtn);

		// the trash: the monster thrown away, an animation that ends by calling myEvents.AnimationDone
		c.monsterForTrash = Monster("TrashMonster", ui.trashPanel.transform, 0, 0, 300, 300);
		Animator trash = ui.trashPanel.AddComponent<Animator>();
		// A two-second clip whose AnimationDone event myEvents on the same object receives.
		trash.clipLength = 2;
		trash.clipEvents = new[] { "AnimationDone" };
		myEvents ev = ui.trashPanel.AddComponent<myEvents>();
		ev.mC = c;
		// ani is the middle, on-screen gallery monster's Animator; ani2 is the first Animator
		// under jar 1, found depth-first, which is its JarGlass.
		ev.ani = g.monster[1].GetComponent<Animator>();
		ev.ani2 = g.jar[1].GetComponentInChildren<Animator>(true);
		c.anim = trash;

		// the jars of the collection panel
		Transform panel = ui.collectionMonster.transform;
		c.jar = new EnumManager.CollectionMonster[12];
		c.MyJar = new Jar[12];
		for (int i = 0; i < 12; i++)
		{
			// Jars 0 to 3 start empty, 4 to 7 need a video and 8 to 11 are for sale.
			c.jar[i] = i < 4 ? EnumManager.CollectionMonster.empty : i < 8 ? EnumManager.CollectionMonster.lookVideo : EnumManager.CollectionMonster.BuyIt;
			// Four columns at x = -225, -75, 75, 225 and three rows at y = 250, 50, -150; for
			// example, jar 6 sits at (75, 50).
			AdvancedButton b = Button("Jar" + i, panel, -225 + 150 * (i % 4), 250 - 200 * (i / 4));
			Jar jar = c.MyJar[i] = b.gameObject.AddComponent<Jar>();
			jar.mTo = g;
			jar.img = Picture("Icon", b.transform, 0, 0, 60, 60);
			jar.Txt = Label("Name", b.transform, 0, -70);
			jar.myCreature = Monster("JarMonster", b.transform, 0, 0, 120, 160);
			jar.spt = new[] { Art("jar_video"), Art("jar_buy") };
			jar.price = Label("Price", b.transform, 0, -40).gameObject;
			jar.ImgCoins = Picture("Coin", b.transform, -40, -40, 20, 20).gameObject;
		}
		// The collection panel's Back and the gallery's Back both call BackBtn.
		Button("Back", panel, -260, 420, c.BackBtn);
		// The home "Collection" MenuButton opens its panel through MyBtn; this also calls
		// comeToSelector on click, and the lookup by name needs Home to have run.
		ui.homePanel.transform.Find("Collection").GetComponent<AdvancedButton>().onClick.AddListener(c.comeToSelector);

		// the popups
		Button("Close", ui.goTakeMonsterPopUp.transform, 0, -100, c.NoMonster);
		Label("Text", ui.goTakeMonsterPopUp.transform, 0, 50, "Win a level to get a monster for this jar.");
		// Listeners run in the order added: VideoForJar, then NoVideo.
		Button("VideoForJar", ui.videoForJarPopUp.transform, 0, 0, c.VideoForJar).onClick.AddListener(c.NoVideo);
		Button("Close", ui.videoForJarPopUp.transform, 0, -100, c.NoVideo);
		c.priceJarTxt = Label("Price", ui.adnForJarPopUp.transform, 0, 60);
		Button("BuyJar", ui.adnForJarPopUp.transform, 0, 0, c.BuyJar);
		Button("Close", ui.adnForJarPopUp.transform, 0, -100, c.Nobuy);
		Label("Text", ui.noMoney.transform, 0, 50, "Not enough DNA.");
		Button("Close", ui.noMoney.transform, 0, -100, () => ui.noMoney.SetActive(false));
		// This Yes gets no listener here.
		c.removeMonsterBtn = Button("Yes", ui.removeMonsterPopUp.transform, -100, 0);
		Button("No", ui.removeMonsterPopUp.transform, 100, 0, c.NoRemoveThisMonster);
		// Yes calls GotoRemoveMyMonster and then comeToGoodJob.
		Button("Yes", ui.MakeSpaceInCollect.transform, -100, 0, c.GotoRemoveMyMonster).onClick.AddListener(c.comeToGoodJob);
		Button("No", ui.MakeSpaceInCollect.transform, 100, 0, c.GotoRemoveMyMonsterNo);
	}
}
