/*
 * A one-dimension int array preference, row 0 of PlayerPreferencePackaged, written in invariant
 * culture; setting an index past the row's end pads it with defaultValue before storing.
 */
using System;
using System.Globalization;

[Serializable]
public class PlayerPreferenceArrayIntPackaged : PlayerPreferencePackaged<int>, IPlayerPreferenceArrayInt
{
	public event Action<int, int> onchange;

	public int this[int index]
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

	protected override string Write(int value) { return value.ToString(CultureInfo.InvariantCulture); }
	protected override int Read(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
}
