using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen flash, such as when the time bomb goes off: its image shows at once and fades out.
/// </summary>
public class SplashColor : MonoBehaviour {

	public void splash() {
		Image img = GetComponent<Image>();
		img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
	}

	void Update() {
		Image img = GetComponent<Image>();
		if (img.color.a > 0) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Clamp01(img.color.a - 2 * Time.unscaledDeltaTime));
		}
	}
}
