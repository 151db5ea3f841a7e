// Stand-in for the cloud-save plug-in (Cloud.* and CloudUtils): the types the game's CloudBag builds on; each
// saved value is written as little-endian ints and read back into its preference (CloudSave.cs uses them).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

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
		internal abstract void Write(BinaryWriter w);
		/// <summary>Puts the value saved at offset back into the preference.</summary>
		internal abstract void Read(byte[] data, int offset);
	}

	public class OverridableTransaction : OverridableData
	{
		public readonly PlayerPreferenceTransaction pref;
		public OverridableTransaction(PlayerPreferenceTransaction pref) { this.pref = pref; }
		internal override void Write(BinaryWriter w) { w.Write(pref.val); w.Write(pref.spent); }
		internal override void Read(byte[] data, int offset)
		{
			pref.val = (int)CloudUtils.GetTransactionVal(data, offset);
			pref.spent = (int)CloudUtils.GetTransactionSpent(data, offset);
		}
	}

	public class OverridablePlayerPrefBool : OverridableData
	{
		public readonly PlayerPreferenceBool pref;
		public OverridablePlayerPrefBool(PlayerPreferenceBool pref) { this.pref = pref; }
		internal override void Write(BinaryWriter w) { w.Write(pref.val ? 1 : 0); }
		internal override void Read(byte[] data, int offset) { pref.val = CloudUtils.Int(data, offset) != 0; }
	}

	public class OverridablePlayerPref : OverridableData
	{
		public readonly PlayerPreference pref;
		public OverridablePlayerPref(PlayerPreference pref) { this.pref = pref; }
		internal override void Write(BinaryWriter w) { w.Write(pref.val); }
		internal override void Read(byte[] data, int offset) { pref.val = CloudUtils.Int(data, offset); }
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
		internal override void Write(BinaryWriter w) { for (int i = 0; i < size; i++) w.Write(pref[i]); }
		internal override void Read(byte[] data, int offset) { for (int i = 0; i < size; i++) pref[i] = CloudUtils.Int(data, offset + 4 * i); }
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
		internal override void Write(BinaryWriter w) { for (int i = 0; i < size; i++) w.Write(pref[i] ? 1 : 0); }
		internal override void Read(byte[] data, int offset) { for (int i = 0; i < size; i++) pref[i] = CloudUtils.Int(data, offset + 4 * i) != 0; }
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
		internal override void Write(BinaryWriter w)
		{
			for (int i = 0; i < size1; i++)
				for (int j = 0; j < size2; j++) w.Write(pref[i, j]);
		}
		internal override void Read(byte[] data, int offset)
		{
			for (int i = 0; i < size1; i++)
				for (int j = 0; j < size2; j++) pref[i, j] = CloudUtils.Int(data, offset + 4 * (i * size2 + j));
		}
	}
}

// A money record in the saved bytes: two little-endian ints, the value then what was spent.
public static class CloudUtils
{
	public static long GetTransactionVal(byte[] data, int offset)
	{
		return Int(data, offset);
	}

	public static long GetTransactionSpent(byte[] data, int offset)
	{
		return Int(data, offset + 4);
	}

	/// <summary>A little-endian int of the saved bytes.</summary>
	internal static int Int(byte[] data, int offset)
	{
		return BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(data, offset, 4));
	}
}
