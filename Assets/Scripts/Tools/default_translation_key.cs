using System;

// The key a TranslatedString field starts with.
[AttributeUsage(AttributeTargets.Field)]
public class default_translation_key : Attribute
{
	/// <summary>
	/// The key given with the attribute on the field.
	/// </summary>
	public string key;

	public default_translation_key(string key)
	{
		this.key = key;
	}
}
