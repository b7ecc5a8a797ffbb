using UnityEngine;

/// <summary>
/// The save, backed by PlayerPrefs. A missing int reads -1 and a missing string null; changes are
/// written to disk by update(), which Main and MainUI call every FixedUpdate.
/// </summary>
public class Rms {

	static bool isChange = false;

	public static int loadRMSInt(string key) {
		return PlayerPrefs.GetInt(key, -1);
	}

	public static void saveRMSInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		isChange = true;
	}

	public static string loadRMSString(string key) {
		return PlayerPrefs.GetString(key, null);
	}

	public static void saveRMSString(string key, string value) {
		PlayerPrefs.SetString(key, value);
		isChange = true;
	}

	public static void update() {
		if (isChange) {
			isChange = false;
			PlayerPrefs.Save();
		}
	}
}
