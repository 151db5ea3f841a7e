using UnityEngine;

// The in-game bar: adnWin is the DNA the level being played gives.
public class BarUi : MonoBehaviour
{
	/// <summary>
	/// Game.SelecLevel sets this to 3 on every level load.
	/// </summary>
	public int adnWin;
}
