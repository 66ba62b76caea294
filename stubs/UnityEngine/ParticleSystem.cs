// Stands in for Unity's ParticleSystem: only whether it plays.
namespace UnityEngine {
	public class ParticleSystem : Component {
		bool playing;

		public bool isPlaying {
			get { return playing; }
		}

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
