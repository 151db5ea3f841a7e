using System;
using System.Collections.Generic;
using UnityEngine;

// Plays the game's clips on the phone's speaker: keeps which play, ends each after its length, keeps loops until stopped.
// No speaker here: each clip that starts prints one line.
public class SoundEventManager : MonoBehaviour
{
	private static SoundEventManager I_;

	public PlayerPreferenceFloat sfxVolume;
	public PlayerPreferenceFloat musicVolume;
	public List<AudioClipConfig> clips = new List<AudioClipConfig>();
	private List<AudioClipConfig> playing = new List<AudioClipConfig>();

	/// <summary>
	/// Found once and cached. It is null if no SoundEventManager is in the scene.
	/// </summary>
	public static SoundEventManager I { get { if (!I_) I_ = FindObjectOfType<SoundEventManager>(); return I_; } }

	public AudioClipConfig findcfg(RefAudioClip r)
	{
		// Returns the first clip with the same name, or null, in which case Play ignores the
		// request.
		return clips.Find(c => c.username == r.username);
	}

	public void Play(RefAudioClip r)
	{
		Play(findcfg(r), 0, 0, false, null);
	}

	public void Play(RefAudioClip r, Action onEnd)
	{
		Play(findcfg(r), 0, 0, false, onEnd);
	}

	public void Play(RefAudioClip r, float delay)
	{
		Play(findcfg(r), delay, 0, false, null);
	}

	public void PlayLoop(RefAudioClip r, float delay, float pauseTime)
	{
		PlayLoop(findcfg(r), delay, pauseTime);
	}

	// pauseTime: where in the clip to start (what playedTime was when the loop was paused)
	public void PlayLoop(AudioClipConfig cfg, float delay, float pauseTime)
	{
		Play(cfg, delay, pauseTime, true, null);
	}

	// time: seconds before it stops; 0 or less stops it now
	public void StopLoop(AudioClipConfig cfg, float time)
	{
		if (time <= 0)
			cfg.Stop();
		else
			cfg.stopIn = time;
	}

	public void StopLoopNow(RefAudioClip r)
	{
		AudioClipConfig cfg = findcfg(r);
		if (cfg != null)
			cfg.Stop();
	}

	/// <summary>
	/// Replaying a clip that is already playing resets its state in place. The playing list holds
	/// at most one entry per config.
	/// </summary>
	private void Play(AudioClipConfig cfg, float delay, float from, bool loop, Action onEnd)
	{
		if (cfg == null)
			return;
		cfg.playing = true;
		cfg.started = false;
		cfg.loop = loop;
		cfg.wait = delay;
		cfg.stopIn = 0;
		cfg.playedTime = from;
		cfg.onEnd = onEnd;
		if (!playing.Contains(cfg))
			playing.Add(cfg);
		if (delay <= 0)
			Begin(cfg);
	}

	private void Begin(AudioClipConfig cfg)
	{
		cfg.started = true;
		PlayerPreferenceFloat p = cfg.music ? musicVolume : sfxVolume;
		// With no preference or an empty key the volume is 1.
		float v = p == null || string.IsNullOrEmpty(p.key) ? 1 : p.val;
		Debug.Log("sound: " + cfg.username + " volume " + v);
	}

	void Update()
	{
		// Iterates over a copy so entries can be removed inside the loop.
		foreach (AudioClipConfig cfg in playing.ToArray())
		{
			if (!cfg.playing)
			{
				playing.Remove(cfg);
				continue;
			}
			float dt = Time.deltaTime;
			if (!cfg.started)
			{
				cfg.wait -= dt;
				if (cfg.wait > 0)
					continue;
				// Time past the delay counts as played. For example wait 0.1 and dt 0.15 start the
				// clip with 0.05 s played.
				dt = -cfg.wait;
				Begin(cfg);
			}
			cfg.playedTime += dt;
			if (cfg.stopIn > 0)
			{
				cfg.stopIn -= dt;
				if (cfg.stopIn <= 0)
					cfg.Stop();
			}
			if (cfg.playing && cfg.playedTime >= cfg.length)
			{
				// A loop wraps: length 2 and 2.3 played becomes 0.3. A loop of length 0 runs until
				// it is stopped.
				if (cfg.loop && cfg.length > 0)
					cfg.playedTime %= cfg.length;
				else if (!cfg.loop)
				{
					cfg.Stop();
					playing.Remove(cfg);
					// onEnd fires only when a clip ends by itself, never on Stop.
					if (cfg.onEnd != null)
						cfg.onEnd();
				}
			}
		}
	}
}
