/*
 * Bool array indexed by one int, with an onchange event and a parameterless addOnChange hook.
 */
using System;
public interface IPlayerPreferenceArrayBool
{
	bool this[int index]{get;set;}
	event Action<int,bool> onchange;
	void addOnChange (Action a);
}
