using System;
using UnityEngine;

// The money: val is what is left, spent all that was ever taken off it (kept under key + "_spent").
[Serializable]
public class PlayerPreferenceTransaction
{
	public string key;
	public int defaultValue;
	public event Action<int> onchange;
	private Action anyChange;

	public int val
	{
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		// Only a decrease counts as spending: going from 100 to 70 adds 30 to spent, while a raise
		// leaves spent alone. So val + spent never drops when set through here.
		set
		{
			int old = val;
			if (value == old)
				return;
			if (value < old)
				PlayerPrefs.SetInt(key + "_spent", spent + old - value);
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
			if (onchange != null)
				onchange(value);
			if (anyChange != null)
				anyChange();
		}
	}

	public int spent
	{
		get { return PlayerPrefs.GetInt(key + "_spent", 0); }
		set { PlayerPrefs.SetInt(key + "_spent", value); PlayerPrefs.Save(); }
	}

	public void addOnChange(Action a)
	{
		anyChange += a;
	}
}
