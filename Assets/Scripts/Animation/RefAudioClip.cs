using System;

// Names a clip of SoundEventManager's list.
[Serializable]
public class RefAudioClip
{
	/// <summary>
	/// Matched to AudioClipConfig.username by exact string equality.
	/// </summary>
	public string username;
}
