using System;
using System.Collections.Generic;
using UnityEngine;

// All the values in one PlayerPrefs string under key, as 0/1 comma separated; a missing value is defaultValue.
[Serializable]
public class PlayerPreferenceArrayBoolPackaged : IPlayerPreferenceArrayBool
{
	public string key;
	public bool defaultValue;
	public event Action<int, bool> onchange;
	private Action anyChange;
	[NonSerialized]
	private string raw;
	[NonSerialized]
	private List<bool> values;

	public bool this[int index]
	{
		get
		{
			List<bool> v = Load();
			return index < v.Count ? v[index] : defaultValue;
		}
		set
		{
			if (this[index] == value)
				return;
			List<bool> v = Load();
			while (v.Count <= index)
				v.Add(defaultValue);
			v[index] = value;
			raw = string.Join(",", v.ConvertAll(b => b ? "1" : "0"));
			PlayerPrefs.SetString(key, raw);
			PlayerPrefs.Save();
			if (onchange != null)
				onchange(index, value);
			if (anyChange != null)
				anyChange();
		}
	}

	public void addOnChange(Action a)
	{
		anyChange += a;
	}

	private List<bool> Load()
	{
		string s = PlayerPrefs.GetString(key, "");
		if (values == null || s != raw)
		{
			raw = s;
			values = s.Length == 0 ? new List<bool>() : new List<string>(s.Split(',')).ConvertAll(x => x == "1");
		}
		return values;
	}
}
