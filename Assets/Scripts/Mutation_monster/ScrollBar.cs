/*
 * Scrolls a ScrollRect vertically to 1 - 1/target; a target of 4 gives 0.75, a quarter below the
 * top.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBar : MonoBehaviour {
public float target;
public float numberOfpackBefore;
public float numberOfElement;
	public ScrollRect _myscroll;
	public void PositionLevelNow(){
		_myscroll.verticalNormalizedPosition = 1 - 1 / target; 
	}
}
