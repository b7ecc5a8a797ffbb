using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dialog text: types its text letter by letter; the dialog box is its parent.
/// </summary>
public class TextMove : MonoBehaviour {

	const float timeLetter = 0.03f;

	string fullText = string.Empty;
	float timeText = 0;
	float maxTime = -1;

	public void setText(string text) {
		setText(text, -1);
	}

	/// <summary>
	/// Shows text typed letter by letter; with maxTime above 0 the box hides after that many seconds.
	/// </summary>
	public void setText(string text, float maxTime) {
		fullText = text == null ? string.Empty : text;
		this.maxTime = maxTime;
		timeText = 0;
		GetComponent<Text>().text = string.Empty;
	}

	public void show() {
		transform.parent.gameObject.SetActive(true);
	}

	public void hide() {
		transform.parent.gameObject.SetActive(false);
	}

	void Update() {
		timeText += Time.unscaledDeltaTime;
		int n = System.Math.Min((int)(timeText / timeLetter), fullText.Length);
		GetComponent<Text>().text = fullText.Substring(0, n);
		if (maxTime > 0 && timeText > maxTime) {
			maxTime = -1;
			hide();
		}
	}
}
