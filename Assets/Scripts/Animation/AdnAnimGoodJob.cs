using UnityEngine;

// A DNA coin that flies from one object to another in duration seconds, then counts one on the counter and goes.
public class AdnAnimGoodJob : MonoBehaviour
{
	public float duration = 0.5f;
	private Vector3 _from;
	private Transform _to;
	private AdnCounter _counter;
	private float _t;
	private bool _flying;

	public void Init(GameObject from, GameObject to, GameObject parent, AdnCounter counter)
	{
		// The start point is read once but the target is read every frame, so the coin follows a
		// moving target.
		_from = from.transform.position;
		_to = to.transform;
		_counter = counter;
		transform.SetParent(parent.transform);
		transform.position = _from;
		_t = 0;
		_flying = true;
	}

	void Update()
	{
		if (!_flying)
			return;
		// Lerp clamps _t, so a duration of 0 lands the coin on its first frame.
		_t += Time.deltaTime / duration;
		transform.position = Vector3.Lerp(_from, _to.position, _t);
		if (_t >= 1)
		{
			_flying = false;
			_counter.Count();
			Destroy(gameObject);
		}
	}
}
