/// <summary>
/// The tempo of a game: beats per minute.
/// </summary>
public class BeatTimeline {
    public float bpm;

    public BeatTimeline(float bpm) {
        this.bpm = bpm;
    }

    public float GetBeatLength() {
        return 60f / bpm;
    }
}
