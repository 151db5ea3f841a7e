using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Animates the material's _Cutoff: forward goes from 1 to 0 and reverse from 0 to 1.
/// </summary>
public class AnimTransition : MonoBehaviour {
	public bool reverse;
	public bool playOnAwake;
	public bool playWithDelay;

	public AnimationCurve curve = AnimationCurve.Linear (0f, 0f, 1f, 1f);
	public float time = 0.5f;
	public float delay = 1.0f;
	private Material _mat;
	/// <summary>
	/// The Image's material is copied on first use, so changing _Cutoff does not touch other Images
	/// sharing it.
	/// </summary>
	private Material mat{
		get{
			if (_mat == null) {
				_mat = new Material(GetComponent<Image>().material);
				GetComponent<Image>().material = _mat;
			}
			return _mat;
		}
	}
	/// <summary>
	/// Nothing starts on its own; this must be called, and it acts only when playOnAwake is set.
	/// </summary>
	public void Init()
	{
	
		if (playOnAwake == true)
		{
	
			
			// We start the co-routine for the Animation
			if (playWithDelay == true)
			{
				StartCoroutine(PlayWithDelay());
			}
			else{
				// If we are not doing a delay, than we check the reverse of the menu
				if (reverse == true)
				{
					PlayReverse();
				} else { 
					
					PlayForward();
				}  
			}
		}
	}
	
	private IEnumerator PlayWithDelay()
	{

		// We set the start values of the transition
		InitValue(!reverse);
		// Wait for our delay to pass
		yield return new WaitForSeconds(delay);
		// Now we check if we should play it forward or reverse
		if (reverse == true)
		{
			PlayReverse();
		} else { 
			
			PlayForward();
		}
	}
	public void PlayForward()
	{
		StartCoroutine(Anim(true));
	}
	
	public void PlayReverse()
	{
	
		StartCoroutine(Anim(false));
	}

	private void InitValue(bool _in)
	{
		mat.SetFloat("_Cutoff", _in ? 1 : 0);
	}
	
	private IEnumerator Anim(bool _in)
	{
		// We set the init values first
		InitValue(_in);
		// from is always the start value just set by InitValue.
		float from = mat.GetFloat("_Cutoff");
		float to = _in ? 0 : 1;
		float lerp = 0f;
		float value = from;

		while (lerp < 1f)
		{
			// lerp reaches 1 after time seconds. For example, time 0.5 at 60 frames per second
			// takes about 30 frames.
			lerp += 1f / time * Time.deltaTime;
			
			value = from + (to - from) * curve.Evaluate(lerp);
			mat.SetFloat("_Cutoff", value);


			yield return 0;
			
		}  
	}
}
