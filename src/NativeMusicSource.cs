/*
 * Music source that drives the AudioSource alongside the base clock and follows a chain of
 * MusicCuts as game beats arrive. Each cut spans beatPackValue game beats. On each beat that
 * starts a new pack, PrevBeat decides whether to move to the next cut or search ahead in the
 * chain, and StartNextBeat applies the change after scheduledTime. Every instance also joins the
 * static pause-all and resume-all events until Release removes it.
 */
using System;
using System.Collections;

using UnityEngine;

public class NativeMusicSource : NativeAudioSource
{
    /// <summary>
    /// Game beats per cut; PrevBeat acts only on beat indices divisible by it.
    /// </summary>
    public static int beatPackValue = 8;

    public int waitForEndOfFrame;
    public float scheduledTime;

    public static int soundNumber = 0;

    public MusicType type;
    public MusicCuts actualMusicCut;
    /// <summary>
    /// PrevBeat also advances once the pack number exceeds this count: with 2, beat 24 is pack 4
    /// and the cut advances.
    /// </summary>
    public int cutNumber = 2;
    private bool musicCuts = true;
    /// <summary>
    /// Lets the first StartNextBeat start playback although the source is still stopped.
    /// </summary>
    private bool firstPlay = true;

    public static Action onPlayMusicCutEvent = delegate () { };
    private static Action onPauseAllEvent    = delegate () { };
    private static Action onResumeAllEvent   = delegate () { };


    public NativeMusicSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, MusicType type, bool musicCuts) : base(audioSourcePrefab, script, parent)
    {
        this.type = type;
        this.musicCuts = musicCuts;

        // audioSource is used here, so a music source requires a prefab.
        audioSource.gameObject.name = type.ToString();
        // Starting stopped makes PrevBeat ignore packs until beat 0 starts the first cut.
        stopped = true;

        // Inicializálás.
        if (BeatController.Instance != null)
        {
            BeatController.Instance.AddBeatListener(this);

            if (actualMusicCut != null)
            {
                StartCoroutine(Load(actualMusicCut.id));
            }
        }

        // The static events keep this object reachable, so Release removes the handlers; the
        // finalizer runs only after that.
        onResumeAllEvent += OnResume;
        onPauseAllEvent += OnPause;
    }

    // Mikor felszabadul a level ez a destructor felszabadul és eloltja az eseményeket
    ~NativeMusicSource()
    {
        onResumeAllEvent -= OnResume;
        onPauseAllEvent -= OnPause;
    }

    public void MuteCut()
    {

    }


    //[ System ]
    public static void Initialize(int soundNumber) {NativeMusicSource.soundNumber = soundNumber;}

    public static void Load(string id, string directory, bool musicCuts)
    {

    }

    public static void Load(string id, string path, string file, bool musicCuts)
    {

    }

    public static void UnloadAll()
    {

    }

    public static bool IsLoaded(string id, bool musicCuts)
    {
        return false;
    }

    //[ Native ]

    public override void SetVolume(float volume)
    {
        base.SetVolume(volume);
    }

    //[ Generals ]

    public override float GetDuration()
    {
        if (IsAndroidAudio(musicCuts))
        {
            return 0.33898306f * beatPackValue * cutNumber;
        }

        return base.GetDuration();
    }

    public override float GetPosition()
    {
        if(IsAndroidAudio(musicCuts))
        {
            return ((actualMusicCut.beat - 1) * GetMusicCutDuration()) + (Time.unscaledTime - startTime);
        }

        return base.GetPosition();
    }

    public override void Play()
    {
        base.Play();

        // When paused, base.Play goes through the overridden Resume, which plays the AudioSource
        // as well.
        if (audioSource)
            audioSource.Play();
    }

    private IEnumerator PlayMusic()
    {
        for (int i = 0; i < waitForEndOfFrame; i++)
        {
            yield return null;
        }
        
        if (IsPlaying())
        {
            onPlayMusicCutEvent();
        }
    }

    public override void PlayScheduled(float time)
    {
        base.PlayScheduled(time);
        // The AudioSource is scheduled on the DSP clock with the same delay the base adds to
        // startTime.
        audioSource.PlayScheduled(AudioSettings.dspTime + time);
    }

    public override void Pause()
    {
        base.Pause();
        if (audioSource)
            audioSource.Pause();
    }

    public override void Resume()
    {
        base.Resume();
        if (audioSource)
            audioSource.Play();
    }

    public float GetMusicCutDuration()
    {
        return 0.33898306f * beatPackValue;
    }
    
    public void OnPause()
    {
        // Pause-all and resume-all update only the clock and flags; the AudioSource is not paused
        // or played by these calls.
        base.Pause();
    }

    public void OnResume()
    {
        base.Resume();
    }

    public static void PauseAll()
    {
        onPauseAllEvent();
    }

    public static void ResumeAll()
    {
        onResumeAllEvent();
    }

    public override void StopAudio()
    {
        base.StopAudio();
        if (audioSource)
            audioSource.Stop();
    }

    public override void Release()
    {
        // Removing the handlers frees the static events' hold on this object.
        base.Release();
        onResumeAllEvent -= OnResume;
        onPauseAllEvent -= OnPause;
    }

    //[ BeatListener ]

    public override void Beat(int beatIndex, float beatTime)
    {
        base.EnteringBeat(beatIndex, beatTime);
    }

    // Régi Metódus.
    public void PrevBeat(int beatIndex)
    {
        // Beat 16 is pack 2, so the next cut is due when its beat is 3; a cutNumber below 3 also
        // advances the cut.
        if (!stopped && !paused)
        {
            if (beatIndex % beatPackValue == 0)
            {
                Logger.Log("MusicSource PrevBeat [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");

                if (actualMusicCut.nextMusicCuts.beat == beatIndex / beatPackValue + 1)
                    StartCoroutine(StartNextBeat(true));
                else if (cutNumber < (beatIndex / beatPackValue) + 1)
                {
                    StartCoroutine(StartNextBeat(true));
                }
                else
                {
                    // Elcsúszott a Music Cut..

                    int robotBreaker = 300;
                    MusicCuts mC = actualMusicCut.nextMusicCuts;
                    // Walks the chain for the cut whose successor's beat equals the pack number,
                    // then jumps to that successor; after 301 misses it restarts the current cut
                    // without advancing.
                    while (true)
                    {
                        if (robotBreaker-- < 0)
                        {
                            StartCoroutine(StartNextBeat(false, mC));
                            break;
                        }

                        if (mC.nextMusicCuts.beat == beatIndex / beatPackValue)
                        {
                            StartCoroutine(StartNextBeat(true, mC));
                            break;
                        }

                        mC = mC.nextMusicCuts;
                    }

                    Logger.Log("MusicSource [Elcsúszott]");
                    Logger.Log("MusicSource [gameBeat:" + beatIndex + ", musicBeat" + actualMusicCut.beat + "]");
                }
            }
        }
        else if(beatIndex == 0)
        {
            // While stopped or paused only beat 0 acts, starting the current cut without
            // advancing.
            StartCoroutine(StartNextBeat(false));
        }
    }

    /// <summary>
    /// Waits scheduledTime in scaled seconds before switching. A given cut makes its successor
    /// current; otherwise the current cut's successor does. Playback restarts only if the source
    /// still plays or has never played, then the load of the following cut starts, so the chain
    /// must continue past the new cut.
    /// </summary>
    IEnumerator StartNextBeat(bool nextCut = true, MusicCuts cut = null)
    {
        yield return new WaitForSeconds(scheduledTime);

        StopMusicCut();
        if (nextCut)
        {
            if (cut == null)
            {
                actualMusicCut = actualMusicCut.nextMusicCuts;
            }
            else
            {
                actualMusicCut = cut.nextMusicCuts;
            }
            
            Logger.Log("MusicSource [Next]");
        }
        
        if (IsPlaying() || firstPlay)
        {
            Play();
            firstPlay = false;
            StartCoroutine(Load(actualMusicCut.nextMusicCuts.id));
        }
    }

    private void StopMusicCut()
    {
        
    }

    //[ Fade ]

    public void Fade(bool fadeIn, float fadeTime, int exchangeRate)
    {
        // Fades toward the music setting.
        Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Music);
    }
    
    private IEnumerator Load(string id)
    {
        for (int i = 0; i < waitForEndOfFrame + 5; i++)
        {
            yield return null;
        }
    }
}
