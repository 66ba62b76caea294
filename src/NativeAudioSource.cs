/*
 * Wraps a cloned AudioSource with a play clock of its own, kept on unscaled time, plus a volume
 * fade aligned to beats. The base class keeps only the bookkeeping of start, pause and stop state,
 * and subclasses override the play and stop calls to drive the AudioSource as well. Volumes are
 * set as fractions of the prefab's own volume. Fades wait for a target beat, then step the volume
 * over real time. Two static fields record the latest source asked to fade in and to fade out, so
 * a newer request in the same direction ends an older fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NativeAudioSource : IBeatListener
{
    // Fade
    private static NativeAudioSource nextFadeIn = null;
    private static NativeAudioSource nextFadeOut = null;
    /// <summary>
    /// Raised when a fade in either direction completes, not when it is superseded.
    /// </summary>
    public static Action onEndFadeIn = delegate(){};

    // Native
    public AudioSource audioSource;
    /// <summary>
    /// The prefab's volume, used as a ceiling that every SetVolume value is multiplied by.
    /// </summary>
    public float defaultVolume;
    public bool activeFade;

    /// <summary>
    /// Unscaled time from which elapsed playback is measured; Resume moves it forward by the pause
    /// length and StopAudio sets it to 0.
    /// </summary>
    protected float startTime;
    protected float pausedTime;
    protected float startFadeTime;
    protected bool paused;
    protected bool stopped;
    protected bool isDirectMute;

    protected MonoBehaviour monoBehaviourScript;

    public NativeAudioSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent)
    {
        if (audioSourcePrefab)
        {
            // The clone takes the volume changes, leaving the prefab's volume intact to serve as
            // defaultVolume.
            audioSource = GameObject.Instantiate(audioSourcePrefab);
            this.defaultVolume = audioSource.volume; // Save defaultVolume before changing it.
            // Starts at the music setting times the prefab volume, so prefab 0.5 and music 0.4
            // give 0.2; sound sources start this way too.
            audioSource.volume = GetGameMusicVolume() * defaultVolume;
            audioSource.transform.parent = parent;
        }
        this.monoBehaviourScript = script;
    }

    //[ System ]
    public static float GetGameMusicVolume()
    {
        // Product of two settings, so music 0.5 and master 0.8 give 0.4.
        return SaveManager.Instance.MusicVolume * SaveManager.Instance.MasterVolume;
    }

    public static float GetGameSoundVolume()
    {
        return SaveManager.Instance.SoundVolume * SaveManager.Instance.MasterVolume;
    }


    //[ Generals ]


    public virtual void Release()
    {
        // StopAudio is virtual, so the subclass overrides also stop the AudioSource here.
        StopAudio();
    }

    public virtual bool IsPaused()
    {
        return paused;
    }

    public virtual bool IsStopped()
    {
        return stopped;
    }

    public virtual bool IsPlaying()
    {
        if(this == null ||  audioSource == null)
        {
            return false;
        }
        // A looping source counts as playing from its flags alone. A one-shot counts while its
        // clip has not run out since startTime, or while the AudioSource reports playing; one
        // started at 10 s with a 3 s clip counts until 13 s.
        if (IsLoop() && !IsPaused() && !IsStopped())
        {
            return true;
        }
        if ((audioSource.clip != null && startTime + GetDuration() > Time.unscaledTime && !IsLoop()) || audioSource.isPlaying)
        {
            return true;
        }

        return false;
    }

    public virtual bool IsDirectMute()
    {
        return this.isDirectMute;
    }

    public virtual bool IsMuted()
    {
        // Compares the real AudioSource volume, ceiling included, against a small threshold rather
        // than zero.
        return GetVolume() <= 0.01f;
    }

    public virtual float GetVolume()
    {
        return audioSource.volume;
    }

    public virtual float GetDuration()
    {
        return audioSource.clip.length;
    }

    public virtual float GetPosition()
    {
        return audioSource.time;
    }

    public virtual float GetSlipping()
    {
        // Positive when the audio runs ahead of the clock: started at 10 s, now 12 s and position
        // 2.1 s gives 0.1.
        return GetPosition() - (Time.unscaledTime - startTime);
    }

    public virtual void SetPosition(float time)
    {
        audioSource.time = time;
    }

    public virtual void SetVolume(float volume)
    {
        audioSource.volume = volume * defaultVolume;
    }

    public virtual void SetPitch(float pitch)
    {
        audioSource.pitch = pitch;
    }

    public virtual void PlayScheduled(float time)
    {
        // startTime lies ahead by the delay, so elapsed time stays negative until playback is due.
        startTime = Time.unscaledTime + time;
        paused = false;
        stopped = false;
    }

    public virtual void Play()
    {
        // A paused source resumes instead, so the time elapsed before the pause is kept.
        if (IsPaused())
        {
            Resume();
            return;
        }
        startTime = Time.unscaledTime;
        paused = false;
        stopped = false;
    }

    public virtual void Pause()
    {
        pausedTime = Time.unscaledTime;
        paused = true;
    }

    public virtual void Resume()
    {
        // Keeps elapsed time: started at 10, paused at 14 and resumed at 20 gives startTime 16, so
        // 4 s have passed.
        startTime = Time.unscaledTime - (pausedTime - startTime);
        paused = false;
    }

    public virtual void Mute(bool mute, bool isDirectMute = false)
    {
        // The direct-mute flag is set only when isDirectMute is passed; unmuting restores the
        // music setting level.
        this.isDirectMute = isDirectMute ? mute : false;

        SetVolume(mute ? 0 : GetGameMusicVolume());
    }

    public virtual void StopAudio()
    {
        stopped = true;
        paused = false;
        startTime = 0;
    }

    public virtual void Play(float beatLength){}

    public virtual void Stop(){}

    public virtual void Beat(int beatIndex, float beatTime){}

    public virtual void EnteringBeat(int beatIndex, float beatTime){}

    public virtual void LeavingBeat(int beatIndex, float beatTime) {}

    public bool IsAndroidAudio(bool musicCuts)
    {
        return false;
    }

    public bool IsLoop()
    {
        return audioSource.loop;
    }

    protected Coroutine StartCoroutine(IEnumerator enumerator)
    {
        // Coroutines run on the supplied MonoBehaviour and end when its GameObject is deactivated
        // or destroyed.
        return monoBehaviourScript.StartCoroutine(enumerator);
    }

    public void Fade(bool fadeIn, float fadeTime, int exchangeRate, NativeAudioType audioType)
    {
        float beatLength = BeatController.Instance.Timeline.GetBeatLength();
        // Targets the beat exchangeRate beats after the current one, or beat exchangeRate counted
        // from the clip start when that lies past the clip end. With beats of 0.5 s and a position
        // of 3.1 s the current beat is 6, and 6 plus 4 is beat 10 at 5 s, past a 4 s clip, so the
        // target becomes beat 4.
        float rate = Mathf.Round(GetPosition() / beatLength);

        float nextRate;
        if (((nextRate = rate + exchangeRate) * beatLength) >= GetDuration())
        {
            nextRate = exchangeRate;
        }

        if(fadeIn) 
            nextFadeIn = this;
        else
            nextFadeOut = this;
        // The start volume is passed without the prefab's ceiling, which SetVolume applies again.
        StartCoroutine(FadeStarterEnumerator(nextRate, beatLength, fadeIn, fadeTime, audioSource.volume / defaultVolume, audioType));
    }

    IEnumerator FadeStarterEnumerator(float nextRate, float beatLength, bool fadeIn, float fadeTime, float startVolume, NativeAudioType audioType)
    {
        yield return null;
        // A target that wrapped past the clip end is reached only after the position has wrapped:
        // the first poll finds the position past the target, and the next ones wait until it is not.
        bool wrapped = true;
        while (true)
        {
            int rate = Mathf.RoundToInt(GetPosition() / beatLength);
            wrapped = wrapped && rate > nextRate;
            if (!wrapped && rate >= nextRate)
            {
                // The fade lasts fadeTime real seconds and aims at the sound or music setting
                // according to audioType.
                float startTime = Time.unscaledTime;
                StartCoroutine(FadeEnumerator(fadeIn, startVolume, audioType == NativeAudioType.Sound ? GetGameSoundVolume() : GetGameMusicVolume(), startTime, startTime + fadeTime));
                break;
            }

            // Polling four times per beat on real time starts the fade within about a quarter beat
            // of the target.
            yield return new WaitForSecondsRealtime(beatLength / 4f);
        }
    }

    IEnumerator FadeEnumerator(bool fadeIn, float startVolume, float gameVolume, float startTime, float endTime)
    {
        yield return null;

        // Volume changes in steps, not every frame: after each update the next waits until
        // progress t has grown by 0.33, so updates land near t 0, 0.33, 0.66 and 0.99, then at the
        // end.
        float step = 0f;
        while (true)
        {
            float t = Mathf.InverseLerp(startTime, endTime, Time.unscaledTime);
            if(t < step && t < 1f)
            {
                yield return null;
                continue;
            }

            Logger.Log("Music fade step:" + step);
            float volume = GetVolume();
            step = t + 0.33f;
            if ((fadeIn && volume < gameVolume * defaultVolume)
             || (!fadeIn && volume > 0f))
            {
                if(fadeIn) 
                {
                    // A newer fade in the same direction stops this one at its current volume
                    // without raising the callback.
                    if(nextFadeIn != this)
                        break;
                    SetVolume(Mathf.Lerp(startVolume, gameVolume, t));
                }
                else      
                {
                    if(nextFadeOut != this)
                        break;
                    SetVolume(Mathf.Lerp(startVolume, 0, t));
                }

                yield return null;
                continue;
            }
            else
            {
                if (fadeIn && nextFadeIn != this)
                {
                    // A fade-in superseded after it reached full volume is muted instead.
                    Mute(true, true);
                    break;
                }
                
                // A fade-out ends directly muted; a fade-in clears the mute and settles at the
                // target setting times the ceiling.
                Mute(!fadeIn, true);
                if(fadeIn)
                    SetVolume(gameVolume);

                onEndFadeIn.Invoke();
                break;
            }
        }
    }

    protected IEnumerator PlayScheduledAudioEnumerator(float time, bool musicCuts = false)
    {
        // Without a BeatController the stopped flag clears at once and Play is never called; the
        // wait uses scaled time, unlike the fades.
        if (BeatController.Instance == null)
        {
            stopped = false;
        }

        yield return new WaitForSeconds(time);

        if (BeatController.Instance != null)
        {
            if (!musicCuts)
            {
                Play();
            }
        }
    }
}
