using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the beats of the tempo in game time from Play on and tells its listeners. Beat i falls
/// (i + 1) beat lengths after Play, so the tap that starts the game is not taken for beat 0.
/// </summary>
public class BeatController : MonoBehaviour {

    public static BeatController Instance { get; private set; }

    BeatTimeline timeline;
    List<IBeatListener> listeners = new List<IBeatListener>();
    bool playing;
    float startTime;
    /// <summary>
    /// Half beats passed since Play: an odd one leaves the last beat and enters the next, an even
    /// one is a beat.
    /// </summary>
    int halfBeats;

    public BeatTimeline Timeline {
        get { return timeline; }
    }

    void Awake() {
        Instance = this;
    }

    public void Initialize(BeatTimeline timeline) {
        this.timeline = timeline;
    }

    public void AddBeatListener(IBeatListener listener) {
        listeners.Add(listener);
    }

    public void Play() {
        startTime = Time.time;
        halfBeats = 0;
        playing = true;
        float beatLength = timeline.GetBeatLength();
        for (int i = 0; i < listeners.Count; i++) {
            listeners[i].Play(beatLength);
        }
    }

    public void Stop() {
        playing = false;
        for (int i = 0; i < listeners.Count; i++) {
            listeners[i].Stop();
        }
    }

    void Update() {
        if (!playing) {
            return;
        }
        float half = timeline.GetBeatLength() / 2f;
        // A listener may stop the beats (the ball dies), so each step checks playing again.
        while (playing && Time.time >= startTime + (halfBeats + 1) * half) {
            halfBeats++;
            if (halfBeats % 2 == 0) {
                Send(0, halfBeats / 2 - 1);
            } else {
                if (halfBeats > 1) {
                    Send(-1, halfBeats / 2 - 1);
                }
                Send(1, halfBeats / 2);
            }
        }
    }

    /// <summary>
    /// kind: -1 LeavingBeat, 0 Beat, 1 EnteringBeat.
    /// </summary>
    void Send(int kind, int beatIndex) {
        float beatTime = startTime + (beatIndex + 1) * timeline.GetBeatLength();
        for (int i = 0; i < listeners.Count && playing; i++) {
            if (kind < 0) {
                listeners[i].LeavingBeat(beatIndex, beatTime);
            } else if (kind == 0) {
                listeners[i].Beat(beatIndex, beatTime);
            } else {
                listeners[i].EnteringBeat(beatIndex, beatTime);
            }
        }
    }
}
