// The three tool scenes that SolverTester.cs, MonstersSample.cs and main.cs are written for, built as the
// editor held them.
using UnityEngine;

public static class ToolScenes
{
	static void Camera() { new GameObject("Main Camera").AddComponent<UnityEngine.Camera>(); }

	/// <summary>SolverTester with its level set and its "avance" box ticked: it prints that level and its solution.</summary>
	public static void SolverTester(int level)
	{
		Camera();
		SolverTester t = new GameObject("SolverTester").AddComponent<SolverTester>();
		t.level = level;
		t.avance = true;
	}

	public static void MonstersSample()
	{
		Camera();
		new GameObject("MonstersSample").AddComponent<MonstersSample>();
	}

	/// <summary>The board prototype: a 4 x 5 grid of cells, each a sprite with a 1 x 1 box, in a 600 x 800 area.</summary>
	public static void Prototype()
	{
		Camera();
		GameObject slot = new GameObject("Slot");
		slot.SetActive(false);
		Slot s = slot.AddComponent<Slot>();
		s.myGo = slot;
		s.spritBody = slot.AddComponent<SpriteRenderer>();
		s.myBoxColl = slot.AddComponent<BoxCollider2D>();
		GameObject board = new GameObject("Board");
		board.transform.position = new Vector3(320, 480, 0);
		GameObject root = new GameObject("root");
		root.transform.SetParent(board.transform, false);
		RectTransform area = new GameObject("area", typeof(RectTransform)).GetComponent<RectTransform>();
		area.SetParent(board.transform, false);
		area.sizeDelta = new Vector2(600, 800);
		main m = new GameObject("main").AddComponent<main>();
		m.cols = 4;
		m.rows = 5;
		m.pref = s;
		m.root = root.transform;
		m.area = area;
	}
}
