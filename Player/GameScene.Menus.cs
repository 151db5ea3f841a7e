// The Game scene's menus: the DNA shop, settings, rating and game services panels.
using UnityEngine;

public static partial class GameScene
{
	static void Menus()
	{
	}
}
