using UnityEngine;

// Pulses its object's scale between its rest scale and (xMax, yMax), speed times a second, while playAnim and enabled.
public class AnimCurve : MonoBehaviour
{
	public float speed = 1;
	public float xMax = 1.1f;
	public float yMax = 1.1f;
	[SerializeField]
	private bool _playAnim = true;
	private bool _running;
	private Vector3 _rest;
	private float _t;

	public bool playAnim
	{
		get { return _playAnim; }
		set
		{
			_playAnim = value;
			if (!value)
				StopAnim();
		}
	}

	void Update()
	{
		if (!_playAnim)
			return;
		if (!_running)
		{
			// The rest scale is captured on the first running frame, so a scale set while stopped
			// becomes the new rest.
			_rest = transform.localScale;
			_running = true;
			_t = 0;
		}
		_t += Time.deltaTime * speed;
		// k goes 0, 1, 0 over each cycle: at _t = 0.5 the scale is at (xMax, yMax).
		float k = (1 - Mathf.Cos(_t * 2 * Mathf.PI)) / 2;
		transform.localScale = new Vector3(Mathf.Lerp(_rest.x, xMax, k), Mathf.Lerp(_rest.y, yMax, k), _rest.z);
	}

	void OnDisable()
	{
		StopAnim();
	}

	void StopAnim()
	{
		if (_running)
			transform.localScale = _rest;
		_running = false;
	}
}
