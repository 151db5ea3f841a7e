using UnityEngine;

// Keeps the screen at the full frame rate for a while when something animates, and at idleFrameRate otherwise.
public class UI : MonoBehaviour
{
	/// <summary>
	/// Rates are read when applied, so edits take effect on the next animateFor call or the next
	/// return to idle.
	/// </summary>
	public int idleFrameRate = 30;
	public int animateFrameRate = 60;
	private float _until;

	public void animateFor(int seconds)
	{
		_until = Time.time + seconds;
		Application.targetFrameRate = animateFrameRate;
	}

	void Update()
	{
		// An _until of zero means nothing is pending, so the idle rate is applied once per
		// animation, not every frame.
		if (_until > 0 && Time.time >= _until)
		{
			_until = 0;
			Application.targetFrameRate = idleFrameRate;
		}
	}
}
