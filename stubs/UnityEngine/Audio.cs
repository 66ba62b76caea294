// Stands in for Unity's audio: silent clips and sources whose play position follows the unscaled clock.
namespace UnityEngine {
	public static class AudioSettings {
		// The audio clock: the unscaled time.
		public static double dspTime {
			get { return Time.unscaledTime; }
		}
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		// Host-facing: a silent clip of the given length in seconds.
		public static AudioClip Silent(string name, float length) {
			return new AudioClip { name = name, length = length };
		}
	}

	// The position is worked out when read: it moves on by the unscaled time passed since it was last
	// worked out (times pitch) while playing; it wraps at the clip's end when looping, else playing stops.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		float pitchValue = 1f;
		float position;
		double since;
		bool playing;
		bool paused;

		void OnEnable() {
			if (playOnAwake && clip != null) {
				Play();
			}
		}

		public float pitch {
			get { return pitchValue; }
			set { Advance(); pitchValue = value; }
		}

		public float time {
			get { Advance(); return position; }
			set {
				Advance();
				position = value;
			}
		}

		public bool isPlaying {
			get { Advance(); return playing && !paused; }
		}

		void Advance() {
			double now = AudioSettings.dspTime;
			if (!playing || paused || now < since) {
				return;
			}
			position += (float)(now - since) * pitchValue;
			since = now;
			float length = clip != null ? clip.length : 0f;
			if (position >= length) {
				if (loop && length > 0f) {
					position %= length;
				} else {
					playing = false;
					position = 0f;
				}
			}
		}

		public void Play() {
			PlayScheduled(AudioSettings.dspTime);
		}

		// Starts when the audio clock reaches dspTime; until then it counts as playing at its start position.
		public void PlayScheduled(double dspTime) {
			if (playing && !paused) {
				position = 0f;
			}
			playing = true;
			paused = false;
			since = dspTime;
		}

		public void Pause() {
			Advance();
			paused = true;
		}

		public void Stop() {
			playing = false;
			paused = false;
			position = 0f;
		}
	}
}
