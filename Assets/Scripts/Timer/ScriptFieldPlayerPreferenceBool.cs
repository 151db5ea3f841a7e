using System;
using UnityEngine;

// Points at a PlayerPreferenceBool field of a script in the scene: the script and the field's name.
[Serializable]
public class ScriptFieldPlayerPreferenceBool
{
	public MonoBehaviour script;
	public string fieldName;

	public PlayerPreferenceBool f
	{
		// Reflection: fieldName must name a public instance field of the script's type, or
		// GetField returns null and this throws.
		get { return (PlayerPreferenceBool)script.GetType().GetField(fieldName).GetValue(script); }
	}
}
