using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a demo scene's images and texts in over one second.
/// </summary>
public class ImageTextFadeIn : MonoBehaviour {

	float alpha = 0;

	void Start() {
		setAlpha(0);
	}

	void Update() {
		if (alpha >= 1) return;
		alpha = Mathf.Clamp01(alpha + Time.deltaTime);
		setAlpha(alpha);
	}

	void setAlpha(float a) {
		foreach (Graphic g in GetComponentsInChildren<Graphic>(true)) {
			g.color = new Color(g.color.r, g.color.g, g.color.b, a);
		}
	}
}
