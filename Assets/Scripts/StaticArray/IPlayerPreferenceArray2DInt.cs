/*
 * Int grid indexed by two ints, with an onchange event and a parameterless addOnChange hook.
 */
using System;
public interface IPlayerPreferenceArray2DInt
{
	int this[int index1,int index2]{get;set;}
	event Action<int,int,int> onchange;
	void addOnChange (Action a);
}
