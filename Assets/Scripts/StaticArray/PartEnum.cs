using UnityEngine;
namespace Monsters{
	/// <summary>
	/// Values are implicit from 0, so inserting a member shifts every later value.
	/// </summary>
	public enum PartEnum
	{
		Unknown,  // monster
		Reserved, // progress
		Body,     // liste
		Eyes,     // liste
		Arm,      // mirror
		Leg,      // mirror
		Mouth,    // one
		Horn,     // mirror
		Wing,     // mirror
		Accessory, // mirror
		Texture   // decal
	}
}
