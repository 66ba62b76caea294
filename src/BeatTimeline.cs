/// <summary>
/// The tempo of a game: beats per minute.
/// </summary>
public class BeatTimeline {
    public float bpm;

    public BeatTimeline(float bpm) {
        this.bpm = bpm;
    }

    /// <summary>
    /// Seconds per beat.
    /// </summary>
    public float GetBeatLength() {
        return 60f / bpm;
    }
}
