using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// All the values in one PlayerPrefs string under key, comma separated; a missing value is defaultValue.
[Serializable]
public class PlayerPreferenceArrayIntPackaged : IPlayerPreferenceArrayInt
{
	public string key;
	public int defaultValue;
	public event Action<int, int> onchange;
	private Action anyChange;
	[NonSerialized]
	private string raw;
	[NonSerialized]
	private List<int> values;

	public int this[int index]
	{
		get
		{
			List<int> v = Load();
			return index < v.Count ? v[index] : defaultValue;
		}
		set
		{
			if (this[index] == value)
				return;
			List<int> v = Load();
			while (v.Count <= index)
				v.Add(defaultValue);
			v[index] = value;
			raw = string.Join(",", v.ConvertAll(x => x.ToString(CultureInfo.InvariantCulture)));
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

	private List<int> Load()
	{
		string s = PlayerPrefs.GetString(key, "");
		if (values == null || s != raw)
		{
			raw = s;
			values = s.Length == 0 ? new List<int>() : new List<string>(s.Split(',')).ConvertAll(x => int.Parse(x, CultureInfo.InvariantCulture));
		}
		return values;
	}
}
