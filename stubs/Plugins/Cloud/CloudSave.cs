// Stand-in for the cloud-save plug-in's service: there is no cloud here; one file under the data folder stands
// in for the cloud's copy of the game's DataBag. At the game's start the plug-in takes the game's bag, restores
// the cloud's copy where the bag says it wins, then saves the bag after each change the bag registers (at the
// end of that frame's updates, once the values that change with it are set).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cloud
{
	public class CloudSave : MonoBehaviour
	{
		/// <summary>The file that stands in for the cloud; tests point it elsewhere.</summary>
		public static string file = Path.Combine(Application.persistentDataPath, "cloud.bin");
		DataBag bag;
		bool changed;

		public static void Begin()
		{
			Type type = Array.Find(typeof(DataBag).Assembly.GetTypes(), t => t.IsSubclassOf(typeof(DataBag)) && !t.IsAbstract);
			CloudSave cloud = new GameObject("CloudSave").AddComponent<CloudSave>();
			cloud.bag = (DataBag)Activator.CreateInstance(type);
			if (File.Exists(file))
				Restore(cloud.bag);
			cloud.bag.register_onchange(() => cloud.changed = true);
		}

		void Update()
		{
			if (!changed)
				return;
			changed = false;
			Save(bag);
		}

		// The file: the count of entries, each key with its offset and length in the data, then the data.
		static void Save(DataBag bag)
		{
			MemoryStream data = new MemoryStream();
			BinaryWriter d = new BinaryWriter(data);
			using (BinaryWriter w = new BinaryWriter(File.Create(file)))
			{
				w.Write(bag.datas.Count);
				foreach (KeyValuePair<string, OverridableData> e in bag.datas)
				{
					int offset = (int)data.Length;
					e.Value.Write(d);
					w.Write(e.Key);
					w.Write(offset);
					w.Write((int)data.Length - offset);
				}
				w.Write(data.ToArray());
			}
		}

		static void Restore(DataBag bag)
		{
			Dictionary<string, int> offsets = new Dictionary<string, int>(), lengths = new Dictionary<string, int>();
			byte[] data;
			using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
			{
				for (int n = r.ReadInt32(); n > 0; n--)
				{
					string key = r.ReadString();
					offsets[key] = r.ReadInt32();
					lengths[key] = r.ReadInt32();
				}
				data = r.ReadBytes((int)(r.BaseStream.Length - r.BaseStream.Position));
			}
			if (!bag.OverrideValues(data, offsets, lengths))
			{
				Debug.Log("Cloud: kept the phone's copy");
				return;
			}
			foreach (KeyValuePair<string, OverridableData> e in bag.datas)
				if (offsets.ContainsKey(e.Key))
					e.Value.Read(data, offsets[e.Key]);
			Debug.Log("Cloud: restored the cloud's copy");
		}
	}
}
