/*
 * Builds one random monster at position (320, 480) when the component starts, rebuilds it from a
 * fresh seed on space, and advances it each frame.
 */
using UnityEngine;
using System;
using Monsters;

public class MonstersSample : MonoBehaviour {
	
	public static Monster Mo;
	
	[Range(0, 1)] public float anim;
	
				
			
	void Start () 
	{
		if (Mo != null)
		{
			Mo.Destroy();
		}
		Mo = new Monster(System.Environment.TickCount);
		Mo.Pos.x = 320;
		Mo.Pos.y = 480;		
	}
	
	void Update()
	{
		if (Input.GetKeyDown("space"))
		{
			Start();
		}
		
		Mo.Update(Time.deltaTime);
	}
	
	
	void OnDrawGizmos()
	{
		if (Mo == null)
		{
			return;
		}
	}
}
