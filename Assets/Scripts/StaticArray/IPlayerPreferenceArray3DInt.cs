/*
 * Int store indexed by three ints, with an onchange event and a parameterless addOnChange hook.
 */
using System;
public interface IPlayerPreferenceArray3DInt
{
	int this[int index1,int index2,int index3]{get;set;}
	event Action<int,int,int,int> onchange;
	void addOnChange (Action a);
}
