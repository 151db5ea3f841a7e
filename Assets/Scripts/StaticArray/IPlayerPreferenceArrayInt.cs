/*
 * Int array indexed by one int, with an onchange event and a parameterless addOnChange hook.
 */
using System;
public interface IPlayerPreferenceArrayInt
{
	int this[int index]{get;set;}
	event Action<int,int> onchange;
	void addOnChange (Action a);
}
