/*
 * An int setting in PlayerPrefs under key; it reads defaultValue until set, and each real change
 * is saved at once and sent to onchange.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreference
{
	public string key;
	public int defaultValue;
	public event Action<int> onchange;

	public int val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set
		{
			if (value == val)
				return;
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
			if (onchange != null)
				onchange(value);
		}
	}
}
