using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component of prefab "prefabs/Shop": its "Hint" child tells the player what a purchase or
/// restore answered.
/// </summary>
public class Shop : MonoBehaviour {

	float timeHint = 0;

	public void setHint(string text, float seconds) {
		Transform hint = transform.Find("Hint");
		hint.gameObject.SetActive(true);
		hint.GetComponentInChildren<Text>().text = text;
		timeHint = seconds;
	}

	void Update() {
		if (timeHint <= 0) return;
		timeHint -= Time.unscaledDeltaTime;
		if (timeHint <= 0) transform.Find("Hint").gameObject.SetActive(false);
	}
}
