using UnityEngine;

/// <summary>
/// The component of prefab "prefabs/Admob": asks the ad service for an interstitial and removes its
/// object after its time to live.
/// </summary>
public class Admob : MonoBehaviour {

	float timeLive = -1;

	public void setTimeLive(float seconds) {
		timeLive = seconds;
	}

	public void showInternalAdmob() {
		AdService.ShowInterstitial();
	}

	void Update() {
		if (timeLive < 0) return;
		timeLive -= Time.unscaledDeltaTime;
		if (timeLive <= 0) Destroy(gameObject);
	}
}
