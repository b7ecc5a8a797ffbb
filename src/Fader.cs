using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Screen fader kept across scene loads. Each chained step waits for the one before it, so
/// Fader.Instance.FadeIn(1).LoadLevel("main").FadeOut(1) covers the screen, loads the scene, then
/// uncovers it. Fades count real time, so they run the same whatever the time scale.
/// </summary>
public class Fader : MonoBehaviour {

	static Fader instance;

	/// <summary>0 uncovered, 1 covered.</summary>
	public float alpha = 0;

	Queue<IEnumerator> steps = new Queue<IEnumerator>();
	bool running = false;

	public static Fader Instance {
		get {
			if (instance == null) {
				GameObject g = new GameObject("Fader");
				DontDestroyOnLoad(g);
				instance = g.AddComponent<Fader>();
			}
			return instance;
		}
	}

	public Fader FadeIn(float time) {
		return add(fade(1, time));
	}

	public Fader FadeOut(float time) {
		return add(fade(0, time));
	}

	public Fader LoadLevel(string scene) {
		return add(load(scene));
	}

	public Fader StartCoroutine(MonoBehaviour host, IEnumerator routine) {
		return add(run(host, routine));
	}

	Fader add(IEnumerator step) {
		steps.Enqueue(step);
		if (!running) StartCoroutine(runSteps());
		return this;
	}

	IEnumerator runSteps() {
		running = true;
		while (steps.Count > 0) {
			IEnumerator step = steps.Dequeue();
			while (step.MoveNext()) yield return step.Current;
		}
		running = false;
	}

	IEnumerator fade(float target, float time) {
		float from = alpha;
		for (float t = 0; t < time; t += Time.unscaledDeltaTime) {
			alpha = Mathf.Lerp(from, target, t / time);
			yield return null;
		}
		alpha = target;
	}

	IEnumerator load(string scene) {
		SceneManager.LoadScene(scene);
		yield return null;
	}

	IEnumerator run(MonoBehaviour host, IEnumerator routine) {
		yield return host.StartCoroutine(routine);
	}
}
