/*
 * Drives the Game scene with typed commands and checks the decor: machine backgrounds, zooming
 * between machines, the levels list, the black wipe, the good-job rays, blinking eyes, a lifted
 * creature's depth and the DNA count. Most tests reach the levels screen through StartAt and Play,
 * then read mesh, transform or material values after waiting game time. The mesh tests keep the
 * sharedMesh fetched before a redraw, so they expect it rebuilt in place.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens' decor behaviours, from the start: the machines, the levels screen, the fade, the good job,
// the creatures and the DNA counts.
public class DecorTests : TestPrefs
{
	/// <summary>
	/// StartAt(2) marks two levels of pack 1 done; tapping Play and waiting a second lands on the
	/// levels screen.
	/// </summary>
	static void LevelsScreen() { StartAt(2); Run("tap Play", "wait 1"); }

	/// <summary>
	/// Children of Machines in order: 0 is the left machine, 1 the middle and 2 the next.
	/// </summary>
	static Transform Machine(int i) { return GameObject.Find("Machines").transform.GetChild(i); }

	// ---- the machines

	[Fact]
	public void EachMachineHasItsCrackedGlassTheSameForTheSameSeed()
	{
		LevelsScreen();
		MonsterCrackedBg[] cracks = Enumerable.Range(0, 3).Select(i => Machine(i).GetComponentInChildren<MonsterCrackedBg>()).ToArray();
		Mesh mesh = cracks[0].GetComponent<MeshFilter>().sharedMesh;
		Vector3[] first = mesh.vertices;
		// Over six vertices and a multiple of three: separate triangles, at least three of them.
		Assert.True(first.Length > 6 && first.Length % 3 == 0);
		Assert.NotEqual(first, cracks[1].GetComponent<MeshFilter>().sharedMesh.vertices);
		// Dirty rebuilds the mesh; with the same seed the vertices must come out identical.
		cracks[0].Dirty = true;
		Run("wait 0.1");
		Assert.Equal(first, mesh.vertices);
		Assert.Contains("CrackedGlass @(320,630) mesh=", Program.Show(Machine(1).gameObject));
		// the glass texture spans the 400 x 400 box from its bottom left corner
		float left = first.Min(v => v.x), bottom = first.Min(v => v.y);
		for (int i = 0; i < first.Length; i++)
			Assert.Equal(new Vector2((first[i].x - left) / 400, (first[i].y - bottom) / 400), mesh.uv[i]);
	}

	[Fact]
	public void EachMachineHasALoopedBackgroundShiftedByItsOffset()
	{
		LevelsScreen();
		Mesh left = Machine(0).GetComponentInChildren<MonsterLoopedBg>().GetComponent<MeshFilter>().sharedMesh;
		Mesh middle = Machine(1).GetComponentInChildren<MonsterLoopedBg>().GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(4, left.vertices.Length);
		Assert.Equal(new Vector2(0, 1), middle.uv[0]);
		// The left machine's UVs are shifted to -1.6 against the middle's 0. Its next corner at
		// -0.6 shows the quad spans one texture width.
		Assert.Equal(new Vector2(-1.6f, 1), left.uv[0]);
		Assert.Equal(new Vector2(-0.6f, 1), left.uv[1]);
		// clipped at half its height, it shows the texture's lower half
		MonsterLoopedBg bg = Machine(1).GetComponentInChildren<MonsterLoopedBg>();
		// _clippingY is private, so reflection sets it before the redraw.
		typeof(MonsterLoopedBg).GetField("_clippingY", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(bg, 0.5f);
		bg.Dirty = true;
		Run("wait 0.1");
		// Half of the 400 height stays between corners 0 and 3, and the UVs shrink by the same
		// half.
		Assert.Equal(0.5f, (middle.vertices[0].y - middle.vertices[3].y) / 400, 4);
		Assert.Equal(0.5f, middle.uv[0].y - middle.uv[3].y, 4);
	}

	// ---- the levels screen

	[Fact]
	public void ZoomNextZoomsToTheNextMachineAndZoomPreviousBack()
	{
		LevelsScreen();
		Transform machines = GameObject.Find("Machines").transform, list = UIManager.Instance.listLevel.transform;
		Transform first = Machine(1), next = Machine(2);
		// At 0.2 s the zoom is midway, with the machines scaled down and the background's uv x
		// between its ends. After the rest, the next machine sits at (0, 1.5) at full scale.
		Run("tap ZoomNext", "wait 0.2");
		Assert.True(machines.localScale.x < 1);
		Assert.InRange(UIManager.Instance.BgMachine.GetComponent<RawImage>().uvRect.x, 0.1f, 0.9f);
		Run("wait 0.5");
		Assert.Equal(new Vector3(0, 1.5f, 0), next.position);
		Assert.Equal(Vector3.one, machines.localScale);
		Assert.Equal(new Vector3(0, -1, 0), list.position);
		Run("tap ZoomPrevious", "wait 1");
		Assert.Equal(new Vector3(0, 1.5f, 0), first.position);
	}

	[Fact]
	public void PlayScrollsTheLevelsListToItsTarget()
	{
		StartAt(2);
		ScrollRect scroll = UIManager.Instance.listLevel.GetComponentInChildren<ScrollRect>(true);
		// The list starts away from 0.5, so reading 0.5 after Play shows the scroll moved it.
		Assert.NotEqual(0.5f, scroll.verticalNormalizedPosition);
		Run("tap Play", "wait 1");
		Assert.Equal(0.5f, scroll.verticalNormalizedPosition);
		Assert.Contains("scroll=(0,0.5)", Program.Show(scroll.gameObject));
	}

	[Fact]
	public void BackFromTheLevelsScreenWipesTheBlackPanelInOverItsTime()
	{
		LevelsScreen();
		Image black = UIManager.Instance.BlackWindows.GetComponent<Image>();
		Run("tap Back");
		Assert.True(Active("BlackWindows"));
		// _Cutoff starts near 1 and falls toward 0 over about half a second. It stays on the same
		// material instance, checked at 0.25 s and 0.45 s.
		Assert.InRange(black.material.GetFloat("_Cutoff"), 0.85f, 1f);
		Material wipe = black.material;
		Run("wait 0.25");
		Assert.Same(wipe, black.material);
		Assert.InRange(black.material.GetFloat("_Cutoff"), 0.35f, 0.6f);
		Run("wait 0.2");
		Assert.InRange(black.material.GetFloat("_Cutoff"), 0f, 0.15f);
	}

	// ---- the good job

	[Fact]
	public void GoodJobRaysTurnAtTheirSpeed()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1", "key g", "wait 4");
		Transform rays = UIManager.Instance.gjScript.PopM.rayon.transform;
		Assert.True(rays.gameObject.activeInHierarchy);
		float before = rays.localEulerAngles.z;
		Run("wait 1");
		// Adding 360 before the modulo keeps the turn positive across the wrap from 359 to 0; one
		// second must turn 30 degrees.
		Assert.Equal(30, (rays.localEulerAngles.z - before + 360) % 360, 0);
	}

	// ---- the creatures

	[Fact]
	public void CreaturesEyesBlinkNowAndThenInTheLevelsColour()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1");
		wink[] eyes = Object.FindObjectsOfType<wink>();
		Assert.NotEmpty(eyes);
		Assert.All(eyes, w => Assert.False(w.eye.enabled));
		wink blinking = null;
		// Polls every 0.01 s for up to 960 steps until any eye shows.
		for (int i = 0; i < 16 * 60 && blinking == null; i++)
		{
			Run("wait 0.01");
			blinking = eyes.FirstOrDefault(w => w.eye.enabled);
		}
		Assert.NotNull(blinking);
		Assert.Equal("eyelid1", blinking.eye.sprite.name);
		// The eyelid takes the first colour of the level's selected creature colour.
		Assert.Equal(Game.Instance.pref.FlubyColor[Game.Instance.colorSelect].colorArrayValue[0], blinking.eye.color);
		Assert.Contains("Eyelid @", Program.Show(blinking.transform.parent.gameObject));
		Run("wait 0.2");
		Assert.False(blinking.eye.enabled);
	}

	[Fact]
	public void ALiftedCreaturesChildrenFollowItsDepth()
	{
		StartAt(2);
		Run("tap Play", "wait 1", "tap LevelButton(Clone)[2]", "wait 1");
		Slot s = Object.FindObjectsOfType<ZOrder>().Select(z => z.Parent).First(p => p.playableCreature && p.myRoot == Game.Instance.root);
		Transform body = s.BodyGo.transform;
		float z = body.localPosition.z;
		Vector3 p = s.transform.position, right = p + new Vector3(0.1f, 0, 0);
		// The small move starts the drag. While held, origine.z is -4 and the body sits one unit
		// lower in z; release restores it.
		Run("down " + P(p), "move " + P(right), "wait 0.1");
		Assert.Equal(-4, s.origine.z);
		Assert.Equal(z - 1, body.localPosition.z);
		Run("up " + P(right), "wait 0.1");
		Assert.Equal(z, body.localPosition.z);
	}

	// ---- the DNA counts

	[Fact]
	public void DnaCountKeepsItsPlaceAndSizeWhateverItsParentsScale()
	{
		StartAt(1, 7);
		Transform count = UIManager.Instance.homePanel.GetComponentInChildren<TotalStarsTxt>().txt.transform;
		Assert.Equal(0.018f, count.lossyScale.x, 5);
		count.parent.localScale = new Vector3(2, 2, 1);
		count.localPosition = new Vector3(30, 30, 0);
		Run("wait 0.1");
		// After doubling the parent's scale and moving the text, the lossy scale returns to 0.018
		// and the local position to zero within 0.1 s.
		Assert.Equal(0.018f, count.lossyScale.x, 5);
		Assert.Equal(Vector3.zero, count.localPosition);
		Assert.Contains("Count @(540,900) scale=(0.9,0.9) text=\"7\"", Program.Show(count.parent.gameObject));
	}
}
