/*
 * A float setting in PlayerPrefs under key; setting it saves at once unless unchanged, and raises
 * no event.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceFloat
{
	public string key;
	public float defaultValue;

	public float val
	{
		get { return PlayerPrefs.GetFloat(key, defaultValue); }
		set
		{
			if (value == val)
				return;
			PlayerPrefs.SetFloat(key, value);
			PlayerPrefs.Save();
		}
	}
}
