/*
 * DateTime array indexed by one int, with an onchange event and a parameterless addOnChange hook.
 */
using System;

public interface IPlayerPreferenceArrayDateTime
{
	DateTime this[int index]{get;set;}
	event Action<int,DateTime> onchange;
	void addOnChange (Action a);
}
