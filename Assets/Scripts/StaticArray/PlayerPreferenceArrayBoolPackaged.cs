/*
 * A one-dimension bool array preference kept as row 0 of PlayerPreferencePackaged; a set that
 * changes a value stores it, raises onchange, then the any-change actions.
 */
using System;

// Values kept as 0/1.
[Serializable]
public class PlayerPreferenceArrayBoolPackaged : PlayerPreferencePackaged<bool>, IPlayerPreferenceArrayBool
{
	public event Action<int, bool> onchange;

	public bool this[int index]
	{
		get { return Get(0, index); }
		set
		{
			if (this[index] == value)
				return;
			Store(0, index, value);
			if (onchange != null)
				onchange(index, value);
			Changed();
		}
	}

	protected override string Write(bool value) { return value ? "1" : "0"; }
	protected override bool Read(string s) { return s == "1"; }
}
