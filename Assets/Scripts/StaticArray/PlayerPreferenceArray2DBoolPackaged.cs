/*
 * A two-dimension bool array preference on PlayerPreferencePackaged. Setting a cell to a new value
 * stores it, raises onchange with both indices, then the array's any-change actions; setting the
 * same value does nothing.
 */
using System;

// Values kept as 0/1.
[Serializable]
public class PlayerPreferenceArray2DBoolPackaged : PlayerPreferencePackaged<bool>, IPlayerPreferenceArray2DBool
{
	public event Action<int, int, bool> onchange;

	public bool this[int index1, int index2]
	{
		get { return Get(index1, index2); }
		set
		{
			if (this[index1, index2] == value)
				return;
			Store(index1, index2, value);
			if (onchange != null)
				onchange(index1, index2, value);
			Changed();
		}
	}

	protected override string Write(bool value) { return value ? "1" : "0"; }
	protected override bool Read(string s) { return s == "1"; }
}
