/*
 * Checks the shipped content: every level Engine loads gets a solution and its stored solution
 * board passes good. It also checks that monsters built from one seed pick the same parts from the
 * bundle.
 */
using System.Collections.Generic;
using Monsters;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void EveryLevelOfEveryPackLoadsAndIsSolved()
	{
		Engine.Initialize();
		Assert.True(Engine.content.Count >= 2);
		Assert.True(Engine.content[0].Count >= 5);
		for (int i = 0; i < Engine.content.totalLevel; i++)
		{
			Level lvl = Engine.GetLevel(null, i);
			List<Solver.Move> moves = Solver.solution(Solver.copy(lvl.map));
			Assert.NotNull(moves);
			// the solution cells describe a good board
			Assert.True(Solver.good(lvl.solution, Solver.neighboors(lvl.solution)), "level " + i);
		}
	}

	static List<string> Build(int seed)
	{
		Monster m = new Monster(seed);
		List<string> parts = new List<string>();
		for (int i = 0; i < m.Parts.Count; i++) parts.Add(m.Parts[i].Part + ":" + m.Parts[i].Sprite.SpriteName);
		return parts;
	}

	[Fact]
	public void MonsterTakesItsPartsFromTheBundleTheSameForTheSameSeed()
	{
		PlayerLoop.Reset();
		List<string> a = Build(1234);
		Assert.Equal(a, Build(1234));
		ListOf<MonsterPartData> bodies = Monster.Bundle[PartEnum.Body].items;
		Assert.Contains(a, p => p.StartsWith("Body:"));
		// Passes as soon as the body's sprite name matches any body item in the bundle; getting
		// past the loop fails the test.
		for (int i = 0; i < bodies.Count; i++) if (a.Contains("Body:" + bodies[i].name)) return;
		Assert.Fail("the body is not one of the bundle's");
	}
}
