// Stand-in for the cloud-save plug-in (Cloud.* and CloudUtils): no cloud service here; only the types the game's CloudBag builds on.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace Cloud
{
	// The game's saved values the cloud save would carry.
	public abstract class DataBag
	{
		public abstract Dictionary<string, OverridableData> datas { get; }
		public abstract bool OverrideValues(byte[] bytes, Dictionary<string, int> offsets, Dictionary<string, int> lengths);
		public abstract void register_onchange(Action onchange);
	}

	public abstract class OverridableData
	{
	}

	public class OverridableTransaction : OverridableData
	{
		public readonly PlayerPreferenceTransaction pref;
		public OverridableTransaction(PlayerPreferenceTransaction pref) { this.pref = pref; }
	}

	public class OverridablePlayerPrefBool : OverridableData
	{
		public readonly PlayerPreferenceBool pref;
		public OverridablePlayerPrefBool(PlayerPreferenceBool pref) { this.pref = pref; }
	}

	public class OverridablePlayerPref : OverridableData
	{
		public readonly PlayerPreference pref;
		public OverridablePlayerPref(PlayerPreference pref) { this.pref = pref; }
	}

	public class OverridablePlayerPrefArrayInt : OverridableData
	{
		public readonly IPlayerPreferenceArrayInt pref;
		public readonly int size;
		public readonly int defaultValue;
		public OverridablePlayerPrefArrayInt(IPlayerPreferenceArrayInt pref, int size, int defaultValue)
		{
			this.pref = pref;
			this.size = size;
			this.defaultValue = defaultValue;
		}
	}

	public class OverridablePlayerPrefArrayBool : OverridableData
	{
		public readonly IPlayerPreferenceArrayBool pref;
		public readonly int size;
		public readonly bool defaultValue;
		public OverridablePlayerPrefArrayBool(IPlayerPreferenceArrayBool pref, int size, bool defaultValue)
		{
			this.pref = pref;
			this.size = size;
			this.defaultValue = defaultValue;
		}
	}

	public class OverridablePlayerPrefArray2DInt : OverridableData
	{
		public readonly IPlayerPreferenceArray2DInt pref;
		public readonly int size1;
		public readonly int size2;
		public readonly int defaultValue;
		public OverridablePlayerPrefArray2DInt(IPlayerPreferenceArray2DInt pref, int size1, int size2, int defaultValue)
		{
			this.pref = pref;
			this.size1 = size1;
			this.size2 = size2;
			this.defaultValue = defaultValue;
		}
	}
}

// A money record in the saved bytes: two little-endian ints, the value then what was spent.
public static class CloudUtils
{
	public static long GetTransactionVal(byte[] data, int offset)
	{
		return BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, offset, 4));
	}

	public static long GetTransactionSpent(byte[] data, int offset)
	{
		return BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, offset + 4, 4));
	}
}
