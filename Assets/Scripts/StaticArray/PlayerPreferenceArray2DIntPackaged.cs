/*
 * A two-dimension int array preference on PlayerPreferencePackaged, written and read in invariant
 * culture so the saved string parses the same on any locale. Setting cell (1, 2) on an empty array
 * adds rows 0 and 1 and pads row 1 with defaultValue up to index 2.
 */
using System;
using System.Globalization;

// onwillchange is raised before a new value is saved, onchange after.
[Serializable]
public class PlayerPreferenceArray2DIntPackaged : PlayerPreferencePackaged<int>, IPlayerPreferenceArray2DInt
{
	public event Action<int, int, int> onwillchange;
	public event Action<int, int, int> onchange;

	public int this[int index1, int index2]
	{
		get { return Get(index1, index2); }
		set
		{
			// An unchanged value raises neither event and writes nothing.
			if (this[index1, index2] == value)
				return;
			if (onwillchange != null)
				onwillchange(index1, index2, value);
			Store(index1, index2, value);
			if (onchange != null)
				onchange(index1, index2, value);
			Changed();
		}
	}

	protected override string Write(int value) { return value.ToString(CultureInfo.InvariantCulture); }
	protected override int Read(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }
}
