// The Game scene's decor behaviours, on the objects they are written for.
using UnityEngine;

public static partial class GameScene
{
	static void Decor()
	{
	}
}
