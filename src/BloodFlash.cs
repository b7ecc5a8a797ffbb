using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The red flash when the player is hit: its image shows at once and fades out.
/// </summary>
public class BloodFlash : MonoBehaviour {

	public void flash() {
		Image img = GetComponent<Image>();
		img.color = new Color(img.color.r, img.color.g, img.color.b, 1);
	}

	void Update() {
		Image img = GetComponent<Image>();
		if (img.color.a > 0) {
			img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Clamp01(img.color.a - 3 * Time.unscaledDeltaTime));
		}
	}
}
