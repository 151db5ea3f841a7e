/*
 * Three-value enum in the Monsters namespace separating a center side from left and right.
 */
using UnityEngine;

namespace Monsters{
	public enum SideEnum{
		Center,
		Left,
		Right
	}
	
}
