/*
 * Sound-effect source whose public calls each route through an internal method given the sound's
 * name, which runs the base bookkeeping and then acts on the AudioSource. Position comes from the
 * unscaled clock alone, and fades aim at the sound setting.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NativeSoundSource : NativeAudioSource
{
    public SoundType type;
    public bool nativeSound;
    protected NativeAudioType nativeAudioType = NativeAudioType.Sound;

    /// <summary>
    /// With no type given the type field keeps its default value; volume starts at the music level
    /// set by the base constructor.
    /// </summary>
    public NativeSoundSource(AudioSource audioSourcePrefab, MonoBehaviour script, Transform parent, SoundType? type) : base(audioSourcePrefab, script, parent)
    {
        if (type.HasValue)
            this.type = type.Value;
        audioSource.gameObject.name = type.ToString();
    }

    //* System
    public static void Initialize(int soundNumber, NativeAudioType audioType = NativeAudioType.Sound) { }

    public static void Load(string id, string directory, NativeAudioType audioType = NativeAudioType.Sound)
    {
    }

    public static void Load(string id, string path, string file, NativeAudioType audioType = NativeAudioType.Sound)
    {
    }

    public static bool IsLoaded(string id, NativeAudioType audioType = NativeAudioType.Sound)
    {
        return false;
    }

    public static void Unload(string id, NativeAudioType audioType = NativeAudioType.Sound)
    {

    }

    public static void Unload(SoundType type, NativeAudioType audioType = NativeAudioType.Sound)
    {
        // Forwards with the enum's name as the id.
        Unload(type.ToString(), audioType);
    }

    public static void UnloadAll(NativeAudioType audioType = NativeAudioType.Sound)
    {

    }

    //* Generals

    public override float GetPosition()
    {
        // Ignores AudioSource.time: started at 5 s, now 7 s gives 2 s; while paused it keeps
        // growing until Resume moves startTime forward.
        return Time.unscaledTime - startTime;
    }

    public override void SetVolume(float volume)
    {
        SetVolume(type.ToString(), volume);
    }

    public override void Play()
    {
        Play(type.ToString());
    }

    public override void Pause()
    {
        Pause(type.ToString());
    }

    public override void Resume()
    {
        Resume(type.ToString());
    }

    public override void StopAudio()
    {
        StopAudio(type.ToString());
    }

    public override void Release()
    {
        Release(type.ToString());
    }

    //* Native
    internal void SetVolume(string id, float volume)
    {
        // Scaled by the prefab volume in the base, so prefab 0.5 and 0.6 give 0.3.
        base.SetVolume(volume);
    }

    internal void Play(string id)
    {
        base.Play();

        if (audioSource)
            audioSource.Play();
    }

    internal void Pause(string id)
    {
        base.Pause();
        if (audioSource)
            audioSource.Pause();
    }

    internal void Resume(string id)
    {
        base.Resume();
        if (audioSource)
            audioSource.Play();
    }

    internal void StopAudio(string id)
    {
        base.StopAudio();
        if (audioSource)
            audioSource.Stop();
    }

    internal void Release(string id)
    {
        // base.Release calls the virtual StopAudio, which routes back to StopAudio(id) and stops
        // the AudioSource.
        base.Release();
    }

    //[ Fade ]

    public void Fade(bool fadeIn, float fadeTime, int exchangeRate)
    {
        // Fades toward the sound setting rather than the music one.
        Fade(fadeIn, fadeTime, exchangeRate, NativeAudioType.Sound);
    }
}
