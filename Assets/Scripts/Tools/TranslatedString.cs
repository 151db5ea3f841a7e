using System;

// A text of the game's texts file, by its key.
[Serializable]
public class TranslatedString
{
	public string key;

	/// <summary>
	/// Looked up on every read, so an unknown key shows as the key itself.
	/// </summary>
	public string str
	{
		get { return TextManager.translate[key]; }
	}
}
