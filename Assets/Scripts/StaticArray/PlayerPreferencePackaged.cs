using System;
using System.Collections.Generic;
using UnityEngine;

// A packaged array preference: all its values in one PlayerPrefs string under key, rows separated by ';',
// values by ','; a missing value is defaultValue. A one-dimension array is its row 0.
[Serializable]
public abstract class PlayerPreferencePackaged<T>
{
	public string key;
	public T defaultValue;
	private Action anyChange;
	[NonSerialized]
	private string raw;
	[NonSerialized]
	private List<List<T>> values;

	protected abstract string Write(T value);
	protected abstract T Read(string s);

	/// <summary>
	/// Indices past the stored rows or values read as defaultValue.
	/// </summary>
	protected T Get(int index1, int index2)
	{
		List<List<T>> v = Load();
		return index1 < v.Count && index2 < v[index1].Count ? v[index1][index2] : defaultValue;
	}

	// Saves the value; the caller raises its events, then Changed.
	protected void Store(int index1, int index2, T value)
	{
		List<List<T>> v = Load();
		// Missing rows are added empty and missing values as defaultValue. For example, with
		// default 0, Store(2, 3, 5) on an empty key saves ";;0,0,0,5".
		while (v.Count <= index1)
			v.Add(new List<T>());
		while (v[index1].Count <= index2)
			v[index1].Add(defaultValue);
		v[index1][index2] = value;
		// raw is kept equal to what was saved, so the next Load reuses the cached lists instead of
		// parsing again.
		raw = string.Join(";", v.ConvertAll(row => string.Join(",", row.ConvertAll(Write))));
		PlayerPrefs.SetString(key, raw);
		PlayerPrefs.Save();
	}

	protected void Changed()
	{
		if (anyChange != null)
			anyChange();
	}

	public void addOnChange(Action a)
	{
		anyChange += a;
	}

	private List<List<T>> Load()
	{
		string s = PlayerPrefs.GetString(key, "");
		// The string is parsed again only when the saved string differs from the last one seen,
		// that is, when something else wrote the key.
		if (values == null || s != raw)
		{
			raw = s;
			// An empty string gives no rows and an empty row gives an empty list, matching what
			// Store writes for them.
			values = s.Length == 0 ? new List<List<T>>() : new List<string>(s.Split(';')).ConvertAll(row =>
				row.Length == 0 ? new List<T>() : new List<string>(row.Split(',')).ConvertAll(Read));
		}
		return values;
	}
}
