using System;
using System.Collections.Generic;
using UnityEngine;

// All the values in one PlayerPrefs string under key: rows separated by ';', 0/1 values by ','; a missing value is defaultValue.
[Serializable]
public class PlayerPreferenceArray2DBoolPackaged : IPlayerPreferenceArray2DBool
{
	public string key;
	public bool defaultValue;
	public event Action<int, int, bool> onchange;
	private Action anyChange;
	[NonSerialized]
	private string raw;
	[NonSerialized]
	private List<List<bool>> values;

	public bool this[int index1, int index2]
	{
		get
		{
			List<List<bool>> v = Load();
			return index1 < v.Count && index2 < v[index1].Count ? v[index1][index2] : defaultValue;
		}
		set
		{
			if (this[index1, index2] == value)
				return;
			List<List<bool>> v = Load();
			while (v.Count <= index1)
				v.Add(new List<bool>());
			while (v[index1].Count <= index2)
				v[index1].Add(defaultValue);
			v[index1][index2] = value;
			raw = string.Join(";", v.ConvertAll(row => string.Join(",", row.ConvertAll(b => b ? "1" : "0"))));
			PlayerPrefs.SetString(key, raw);
			PlayerPrefs.Save();
			if (onchange != null)
				onchange(index1, index2, value);
			if (anyChange != null)
				anyChange();
		}
	}

	public void addOnChange(Action a)
	{
		anyChange += a;
	}

	private List<List<bool>> Load()
	{
		string s = PlayerPrefs.GetString(key, "");
		if (values == null || s != raw)
		{
			raw = s;
			values = s.Length == 0 ? new List<List<bool>>() : new List<string>(s.Split(';')).ConvertAll(row =>
				row.Length == 0 ? new List<bool>() : new List<string>(row.Split(',')).ConvertAll(x => x == "1"));
		}
		return values;
	}
}
