using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: prefabs, particles and the clock text.
/// </summary>
public class Lib {

	public static GameObject loadGameObj(GameObject prefab) {
		return Object.Instantiate(prefab);
	}

	public static GameObject loadResource(string path) {
		return Resources.Load(path, typeof(GameObject)) as GameObject;
	}

	public static void reActiveParticle(GameObject obj) {
		foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>(true)) {
			ps.Clear();
			ps.Play();
		}
	}

	public static void setLoop(GameObject obj, bool loop) {
		foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>(true)) {
			ps.loop = loop;
		}
	}

	/// <summary>Seconds as m:ss, e.g. 75 gives "1:15".</summary>
	public static string getTime(int seconds) {
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}

	/// <summary>Scales the emitting object, so its particles come from a larger area.</summary>
	public static void ScaleParticleEmitter(GameObject obj, float factor) {
		obj.transform.localScale *= factor;
	}

	/// <summary>Multiplies the size of every particle system's particles by factor.</summary>
	public static void ScaleParticle(GameObject obj, float factor) {
		foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>(true)) {
			ps.startSize *= factor;
		}
	}
}
