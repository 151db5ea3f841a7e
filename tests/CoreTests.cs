/*
 * Tests the hex-board solver, polygon triangulation and the preference wrappers on their own.
 * Preference tests store a value, call PlayerPrefs.Reload and read it back through a new wrapper
 * with the same key. They rely on TestPrefs giving each class its own emptied prefs file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Triangulation;
using Xunit;

public class SolverTests
{
	[Fact]
	public void SolutionSwapsAHexMapGood()
	{
		// two 1s must touch; a 2 must touch both of them
		int[][] map = { new[] { 1, -2, 1 }, new[] { -2, 2, -2 } };
		Assert.False(Solver.good(map, Solver.neighboors(map)));
		// solution works on a copy, so map keeps the unsolved board. The loop below replays each
		// move on map as a swap of the from and to cells, indexed row first.
		List<Solver.Move> moves = Solver.solution(Solver.copy(map));
		Assert.NotEmpty(moves);
		foreach (Solver.Move m in moves)
		{
			int t = map[m.fromY][m.fromX];
			map[m.fromY][m.fromX] = map[m.toY][m.toX];
			map[m.toY][m.toX] = t;
		}
		Assert.True(Solver.good(map, Solver.neighboors(map)));
	}

	[Fact]
	public void NeighboursFollowTheShiftedEvenRows()
	{
		// row 0 is shifted right: its cell 0 touches cells 0 and 1 of row 1, not cell 1 of its own row's right
		int[][] map = { new[] { 0, -2 }, new[] { -2, 0 } };
		int[][] n = Solver.neighboors(map);
		// Each 0 reaches the other only across the shifted rows. The -2 cells around it add
		// nothing, so both counts are 1.
		Assert.Equal(1, n[0][0]);
		Assert.Equal(1, n[1][1]);
	}
}

public class TriangulateTests
{
	[Fact]
	public void ConcavePolygonGivesTrianglesCoveringIt()
	{
		// five corners, and four whose corner 1 is reflex
		float[][] five = { new[] { 0f, 0f }, new[] { 4f, 0f }, new[] { 4f, 4f }, new[] { 2f, 1f }, new[] { 0f, 4f } };
		float[][] four = { new[] { 0f, 0f }, new[] { 2f, 1f }, new[] { 4f, 0f }, new[] { 2f, 4f } };
		foreach (float[][] corners in new[] { five, four })
		{
			Polygon p = new Polygon();
			foreach (float[] v in corners)
				p.Add(v[0], v[1]);
			Polygon t = p.Triangulate();
			// A simple polygon of n corners splits into n - 2 triangles, listed as three points
			// each: 5 corners give 9 points, 4 give 6.
			Assert.Equal((corners.Length - 2) * 3, t.Count);
			float area = 0;
			for (int i = 0; i < t.Count; i += 3)
			{
				Polygon tri = new Polygon();
				tri.Add(t[i]); tri.Add(t[i + 1]); tri.Add(t[i + 2]);
				area += Mathf.Abs(tri.Area);
			}
			// Absolute areas ignore each triangle's winding. Their sum must match the polygon's
			// own area to three decimals.
			Assert.Equal(Mathf.Abs(p.Area), area, 3);
		}
	}
}

public class PreferenceTests : TestPrefs
{
	[Fact]
	public void PreferenceKeepsItsValueAcrossAReloadAndTellsChanges()
	{
		PlayerPreference level = new PlayerPreference { key = "level", defaultValue = 1 };
		int told = 0;
		level.onchange += v => told = v;
		Assert.Equal(1, level.val);
		level.val = 4;
		Assert.Equal(4, told);
		PlayerPrefs.Reload();
		Assert.Equal(4, new PlayerPreference { key = "level", defaultValue = 1 }.val);
	}

	[Fact]
	public void PackagedArraysKeepTheirValuesAndWarnBeforeAChange()
	{
		PlayerPreferenceArrayIntPackaged jar = new PlayerPreferenceArrayIntPackaged { key = "jar", defaultValue = -1 };
		int changed = -1;
		jar.onchange += (i, v) => changed = i;
		jar[3] = 7;
		Assert.Equal(3, changed);
		PlayerPreferenceArray2DIntPackaged adn = new PlayerPreferenceArray2DIntPackaged { key = "adn" };
		int before = -1;
		// onwillchange runs before the value is stored, so reading adn[1, 2] inside it gives the
		// old value, 0 for a cell never set.
		adn.onwillchange += (p, l, v) => before = adn[p, l];
		adn[1, 2] = 3;
		Assert.Equal(0, before);
		PlayerPrefs.Reload();
		PlayerPreferenceArrayIntPackaged jar2 = new PlayerPreferenceArrayIntPackaged { key = "jar", defaultValue = -1 };
		Assert.Equal(7, jar2[3]);
		Assert.Equal(-1, jar2[2]);
		Assert.Equal(3, new PlayerPreferenceArray2DIntPackaged { key = "adn" }[1, 2]);
	}

	[Fact]
	public void TransactionCountsWhatWasSpent()
	{
		PlayerPreferenceTransaction adn = new PlayerPreferenceTransaction { key = "adn" };
		int calls = 0;
		adn.addOnChange(() => calls++);
		adn.val = 10;
		adn.val = 4;
		adn.val = 8;
		adn.val = 5;
		Assert.Equal(5, adn.val);
		// spent adds up only the drops: 10 to 4 spends 6 and 8 to 5 spends 3, for 9. The rise from
		// 4 to 8 adds nothing, yet each of the four sets calls onChange.
		Assert.Equal(9, adn.spent);
		Assert.Equal(4, calls);
	}
}
