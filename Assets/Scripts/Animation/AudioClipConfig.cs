using System;

// A clip SoundEventManager can play: its name, its length in seconds, and whether it is music (music volume) or a sound effect.
[Serializable]
public class AudioClipConfig
{
	public string username;
	public float length;
	public bool music;
	public float fadeInTime;
	public float fadeOutTime;

	/// <summary>
	/// Runtime state owned by SoundEventManager. It is not saved with the asset.
	/// </summary>
	[NonSerialized]
	public float playedTime;
	[NonSerialized]
	internal bool playing;
	[NonSerialized]
	internal bool started;
	[NonSerialized]
	internal bool loop;
	[NonSerialized]
	internal float wait;
	[NonSerialized]
	internal float stopIn;
	[NonSerialized]
	internal Action onEnd;

	public bool isPlaying
	{
		get { return playing; }
	}

	public AudioClipConfig dup()
	{
		// The copy keeps the settings and runtime fields but starts stopped, with no end callback.
		AudioClipConfig c = (AudioClipConfig)MemberwiseClone();
		c.playing = false;
		c.onEnd = null;
		return c;
	}

	public void Stop()
	{
		playing = false;
	}
}
