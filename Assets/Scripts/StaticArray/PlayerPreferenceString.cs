/*
 * A string setting in PlayerPrefs under key, empty by default; an unchanged value is not written
 * again.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceString
{
	public string key;
	public string defaultValue = "";

	public string val
	{
		get { return PlayerPrefs.GetString(key, defaultValue); }
		set
		{
			if (value == val)
				return;
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}
	}
}
