/*
 * A bool setting kept in PlayerPrefs as the int 1 or 0; any nonzero stored int reads true, and
 * only a real change is saved and announced.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerPreferenceBool
{
	public string key;
	public bool defaultValue;
	public event Action<bool> onchange;

	public bool val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0; }
		set
		{
			if (value == val)
				return;
			PlayerPrefs.SetInt(key, value ? 1 : 0);
			PlayerPrefs.Save();
			if (onchange != null)
				onchange(value);
		}
	}
}
