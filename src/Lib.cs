using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: prefabs, particles, the clock text and the upgrade waits.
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

	/// <summary>Starts a wait of the given seconds, saved under key as the clock time it ends at, so it
	/// runs on whatever screen shows and between starts.</summary>
	public static void startWait(string key, int seconds) {
		Rms.saveRMSString(key, System.DateTime.UtcNow.AddSeconds(seconds).Ticks + string.Empty);
	}

	/// <summary>Seconds left of the wait saved under key; 0 when none runs or it is over.</summary>
	public static float getWait(string key) {
		string end = Rms.loadRMSString(key);
		if (string.IsNullOrEmpty(end)) return 0;
		return Mathf.Max(0, (float)new System.TimeSpan(long.Parse(end) - System.DateTime.UtcNow.Ticks).TotalSeconds);
	}

	/// <summary>True once, when the wait saved under key is over; the save then records it as ended.</summary>
	public static bool endWait(string key) {
		if (string.IsNullOrEmpty(Rms.loadRMSString(key)) || getWait(key) > 0) return false;
		Rms.saveRMSString(key, string.Empty);
		return true;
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
