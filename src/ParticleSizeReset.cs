using UnityEngine;

/// <summary>
/// Remembers the particle sizes at Awake so a scaled effect can be put back before scaling again.
/// </summary>
public class ParticleSizeReset : MonoBehaviour {

	ParticleSystem[] particles;
	float[] sizes;

	void Awake() {
		particles = GetComponentsInChildren<ParticleSystem>(true);
		sizes = new float[particles.Length];
		for (int i = 0; i < particles.Length; i++) {
			sizes[i] = particles[i].startSize;
		}
	}

	public void resetParticle() {
		for (int i = 0; i < particles.Length; i++) {
			particles[i].startSize = sizes[i];
		}
	}
}
