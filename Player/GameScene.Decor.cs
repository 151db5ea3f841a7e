// The Game scene's decor behaviours, on the objects they are written for.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
	static void Decor()
	{
		MachinesDecor();
		LevelsDecor();
		CreatureDecor();

		// the good-job rays turn
		GameObject rays = ui.gjScript.PopM.rayon;
		animRota rota = rays.AddComponent<animRota>();
		rota.Rect = (RectTransform)rays.transform;
		rota.speed = 30;

		// the fade's black panel wipes in, played by the levels screen's Back after its fade starts
		Image black = ui.BlackWindows.GetComponent<Image>();
		black.material = new Material(Shader.Find("UI/Transition"));
		AnimTransition wipe = ui.BlackWindows.AddComponent<AnimTransition>();
		wipe.time = 0.5f;
		ui.panelLevel.transform.Find("Back").GetComponent<AdvancedButton>().onClick.AddListener(wipe.PlayForward);

		// the DNA totals' counts keep their place and size
		foreach (TotalStarsTxt total in canvas.GetComponentsInChildren<TotalStarsTxt>(true))
		{
			txtCount c = total.txt.gameObject.AddComponent<txtCount>();
			c.myTransform = total.txt.transform;
			c.myTxt = total.txt;
			c.pos = total.txt.transform.localPosition;
		}
	}

	/// <summary>A serialized field that has no setter, as the inspector sets it.</summary>
	static void Serialized(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
	}

	/// <summary>A mesh object (the editor adds the MeshFilter and MeshRenderer that T requires).</summary>
	static T MeshObject<T>(string name, Transform parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<T>();
	}

	/// <summary>Each machine window: a looped background behind it (its offset the window's place, so the loop
	/// runs on from one window to the next) and its cracked glass in front, a crack seed each.</summary>
	static void MachinesDecor()
	{
		Texture2D wall = new Texture2D(400, 400) { name = "machine_bg" };
		Texture2D glass = new Texture2D(400, 400) { name = "machine_glass" };
		for (int i = 0; i < 3; i++)
		{
			RectTransform w = machinesMoveTo.windows[i];
			MonsterLoopedBg bg = MeshObject<MonsterLoopedBg>("LoopedBg", w);
			bg.transform.SetAsFirstSibling();
			bg.Texture = wall;
			bg.InnerWidth = bg.InnerHeight = 400;
			Serialized(bg, "_offsetX", w.localPosition.x);
			MonsterCrackedBg crack = MeshObject<MonsterCrackedBg>("CrackedGlass", w);
			crack.Texture = glass;
			crack.InnerWidth = crack.InnerHeight = 400;
			Serialized(crack, "_seed", i + 1);
		}
	}

	/// <summary>The levels screen: the background and zoom of the machines (ScrollBackGround, started by Play,
	/// moved by ZoomNext and ZoomPrevious) and the list's scroll (ScrollBar, placed by Play).</summary>
	static void LevelsDecor()
	{
		SelectPack sp = ui.selectP;
		Transform levels = ui.panelLevel.transform;
		ScrollBackGround zoom = ui.BgMachine.AddComponent<ScrollBackGround>();
		zoom.imageBackground = ui.BgMachine.AddComponent<RawImage>();
		zoom.imageBackground.texture = new Texture2D(640, 960) { name = "levels_background" };
		zoom.Machines = (RectTransform)machinesMoveTo.windows[0].parent;
		zoom.RectRef = (RectTransform)levels;
		// pack k's machine is window k + 1 (mod 3), as MoveTo turns them; its view is the screen around it as
		// the levels screen shows it
		zoom.Zooming = new RectTransform[3];
		for (int k = 0; k < 3; k++)
			zoom.Zooming[k] = (RectTransform)Ui("View", machinesMoveTo.machineImg[(k + 1) % 3].transform, 0, -zoom.Machines.localPosition.y, 640, 960).transform;
		// the list stays on the levels panel, where MoveTo's pack choice shows it: its place there for each machine
		Vector3 list = ui.listLevel.transform.localPosition;
		RectTransform spot = (RectTransform)Ui("ListSpot", levels, list.x, list.y, 560, 560).transform;
		spot.SetSiblingIndex(ui.listLevel.transform.GetSiblingIndex());
		zoom.ZoomingLvl = new[] { spot, spot, spot };
		zoom.Selectorlevel = ui.listLevel;
		zoom.rectSelectorlevel = (RectTransform)ui.listLevel.transform;
		zoom.myCol = collection;
		sp.play.onClick.AddListener(zoom.moveInit);
		Button("ZoomNext", levels, 260, -440, zoom.moveRight);
		Button("ZoomPrevious", levels, -260, -440, zoom.moveLeft);

		ScrollBar bar = sp.mySelector.sB;
		bar.numberOfpackBefore = 0;
		bar.numberOfElement = Engine.content.packs[0].Count;
		bar.target = 2;
		sp.play.onClick.AddListener(bar.PositionLevelNow);
	}

	/// <summary>The creature prefab: its children follow its depth (ZOrder); its eye prefab blinks an eyelid in
	/// the body colour of the level's colour set (wink).</summary>
	static void CreatureDecor()
	{
		game.pref.gameObject.AddComponent<ZOrder>().Parent = game.pref;
		GameObject eye = game.pref.eyes;
		wink w = eye.AddComponent<wink>();
		w.blinkEyeImage = new[] { Art("eyelid0"), Art("eyelid1"), Art("eyelid2") };
		w.eye = Sprite("Eyelid", eye.transform, 0, 0, -0.1f);
		w.eye.sprite = w.blinkEyeImage[0];
		w.eye.enabled = false;
		w.winkColor = Array.ConvertAll(FlubyColors(), c => c.colorArrayValue[0]);
	}
}
