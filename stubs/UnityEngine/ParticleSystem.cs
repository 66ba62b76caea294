// Stands in for Unity's ParticleSystem: a component the game holds; nothing is emitted.
namespace UnityEngine {
	public class ParticleSystem : Component {
	}
}
