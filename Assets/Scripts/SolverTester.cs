/*
 * Test harness: Start initialises Engine; each time avance is set, it solves and logs the current
 * level, then moves to the next one, and cmp mirrors Solver.collisions.
 */
using UnityEngine;
using System.Collections.Generic;

public class SolverTester : MonoBehaviour {
	public int level;
	public bool avance=false;
	public int cmp;
	void Start () {
		Engine.Initialize();	
	}
	void Update()
	{
		cmp = Solver.collisions;
		if(avance)
		{
			avance = false;
			Level lvl = Engine.GetLevel(null,level);
			Debug.Log(Solver.pr(lvl.map));
			List<Solver.Move> moves = Solver.solution(lvl.map);
			Debug.Log(moves.Count);
			level++;
		}
	}
}
