/// <summary>
/// Told of the beats by BeatController: Play with the beat length when the beats begin, Stop when
/// they end, and for each beat EnteringBeat half a beat before it (from then on it is the nearest
/// beat), Beat on it and LeavingBeat half a beat after it.
/// </summary>
public interface IBeatListener {
    void Play(float beatLength);
    void Stop();
    void Beat(int beatIndex, float beatTime);
    void EnteringBeat(int beatIndex, float beatTime);
    void LeavingBeat(int beatIndex, float beatTime);
}
