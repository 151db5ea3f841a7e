using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// All the values in one PlayerPrefs string under key: rows separated by ';', values by ','; a missing value is defaultValue.
[Serializable]
public class PlayerPreferenceArray2DIntPackaged : IPlayerPreferenceArray2DInt
{
	public string key;
	public int defaultValue;
	public event Action<int, int, int> onwillchange;
	public event Action<int, int, int> onchange;
	private Action anyChange;
	[NonSerialized]
	private string raw;
	[NonSerialized]
	private List<List<int>> values;

	public int this[int index1, int index2]
	{
		get
		{
			List<List<int>> v = Load();
			return index1 < v.Count && index2 < v[index1].Count ? v[index1][index2] : defaultValue;
		}
		set
		{
			if (this[index1, index2] == value)
				return;
			if (onwillchange != null)
				onwillchange(index1, index2, value);
			List<List<int>> v = Load();
			while (v.Count <= index1)
				v.Add(new List<int>());
			while (v[index1].Count <= index2)
				v[index1].Add(defaultValue);
			v[index1][index2] = value;
			raw = string.Join(";", v.ConvertAll(row => string.Join(",", row.ConvertAll(x => x.ToString(CultureInfo.InvariantCulture)))));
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

	private List<List<int>> Load()
	{
		string s = PlayerPrefs.GetString(key, "");
		if (values == null || s != raw)
		{
			raw = s;
			values = s.Length == 0 ? new List<List<int>>() : new List<string>(s.Split(';')).ConvertAll(row =>
				row.Length == 0 ? new List<int>() : new List<string>(row.Split(',')).ConvertAll(x => int.Parse(x, CultureInfo.InvariantCulture)));
		}
		return values;
	}
}
