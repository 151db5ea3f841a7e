/*
 * Keeps a private copy of a sound configuration so that a looping clip can be paused and later
 * resumed from where it stopped. Init turns a fade time into a fraction of the clip length:
 * fadeTime 0.5 on a 2 s clip gives a fade-in of 0.25 and a fade-out of 0.75. StartLoop plays a
 * fresh copy starting at _pauseTime. PauseLoop records the played time and stops the loop.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HandleSound  {
    [SerializeField]
    AudioClipConfig _config;
    [SerializeField]
    float _pauseTime;
    float _fadePercent;

    public void Init( RefAudioClip refAudioClip, float fadeTime)
    {
        AudioClipConfig cfg = SoundEventManager.I.findcfg( refAudioClip );
        _config = cfg.dup();
        SetFadePercent(cfg, fadeTime);
        _config.fadeInTime = _fadePercent;
        _config.fadeOutTime = 1 - _fadePercent;
        _pauseTime = 0;
    }

    void SetFadePercent(AudioClipConfig config, float fadeTime) {
        _fadePercent = fadeTime / config.length;
    }

    public void StartLoop(float delay = 0) {

        _config = _config.dup();
        SoundEventManager.I.PlayLoop(_config, delay, _pauseTime);
    }

    public void PauseLoop()
    {
        _pauseTime = _config.playedTime;
        SoundEventManager.I.StopLoop(_config, -1);
    }
}
