using UnityEngine;
using UnityEngine.UI;

// Shows the player's DNA on the good-job panel: Reset starts it below the total by the coins still to come, each coin counts one.
public class AdnCounter : MonoBehaviour
{
	public Text txt;
	private int _value;

	public void Reset(int coming)
	{
		// For example coming 3 and a total of 10 shows 7, and the display reaches 10 after three
		// Count calls.
		_value = Data.I.totalAdn.val - coming;
		txt.text = _value.ToString();
	}

	public void Count()
	{
		_value++;
		txt.text = _value.ToString();
	}
}
