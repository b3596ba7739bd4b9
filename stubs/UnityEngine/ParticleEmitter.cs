// Stand-in for the Unity engine: the legacy ParticleEmitter, a plain holder (no particles exist).

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;

		public void Simulate(float deltaTime) { }
	}
}
