// The three tool scenes that SolverTester.cs, MonstersSample.cs and main.cs are written for, built as the
// editor held them.
using UnityEngine;

public static class ToolScenes
{
	/// <summary>SolverTester with its level set and its "avance" box ticked: it prints that level and its solution.</summary>
	public static void SolverTester(int level)
	{
		SolverTester t = new GameObject("SolverTester").AddComponent<SolverTester>();
		t.level = level;
		t.avance = true;
	}

	public static void MonstersSample()
	{
		// its camera shows the 640 x 960 pixels around the point where the sample puts the monster
		GameObject cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(320, 480, -10);
		Camera c = cam.AddComponent<Camera>();
		c.orthographic = true;
		// The orthographic size is half the view height, so 480 shows 960 high, and 640 wide on a
		// 2:3 screen.
		c.orthographicSize = 480;
		new GameObject("MonstersSample").AddComponent<MonstersSample>();
	}

	/// <summary>The board prototype: a 4 x 5 grid of cells, each a sprite with a 1 x 1 box, in a 6 x 8 area at the
	/// centre of the world (the camera shows 6.4 x 9.6).</summary>
	public static void Prototype()
	{
		GameObject slot = new GameObject("Slot");
		// Inactive, so the template neither shows nor runs its own Awake; main only gets it as
		// pref.
		slot.SetActive(false);
		Slot s = slot.AddComponent<Slot>();
		s.myGo = slot;
		s.spritBody = slot.AddComponent<SpriteRenderer>();
		s.myBoxColl = slot.AddComponent<BoxCollider2D>();
		GameObject board = new GameObject("Board");
		GameObject root = new GameObject("root");
		root.transform.SetParent(board.transform, false);
		RectTransform area = new GameObject("area", typeof(RectTransform)).GetComponent<RectTransform>();
		area.SetParent(board.transform, false);
		// With the default centred anchors, sizeDelta is the whole size, so the rect is 6 x 8
		// around the board's origin.
		area.sizeDelta = new Vector2(6, 8);
		main m = new GameObject("main").AddComponent<main>();
		m.cols = 4;
		m.rows = 5;
		m.pref = s;
		m.root = root.transform;
		m.area = area;
	}
}
