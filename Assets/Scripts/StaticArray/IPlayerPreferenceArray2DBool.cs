/*
 * Bool grid indexed by two ints, with an onchange event and a parameterless addOnChange hook.
 */
using System;
public interface IPlayerPreferenceArray2DBool
{
	bool this[int index1,int index2]{get;set;}
	event Action<int,int,bool> onchange;
	void addOnChange (Action a);
}
