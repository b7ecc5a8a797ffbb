using UnityEngine;

/// <summary>
/// The menu's planet pages: child "Panel" holds one planet per page and slides so the current one is
/// centred. The "Next" and "Pre" buttons turn the page, and a turned page tells MainUI.
/// </summary>
public class ScrollSnapRect : MonoBehaviour {

	const float speed = 3000f;

	Transform panel;
	int page = 0;

	void Awake() {
		panel = transform.Find("Panel");
	}

	Vector3 pagePosition(int p) {
		return new Vector3(-panel.GetChild(p).localPosition.x, panel.localPosition.y, panel.localPosition.z);
	}

	/// <summary>Scrolls to planet p with zone lv, sliding there.</summary>
	public void ToPage(int p, int lv) {
		page = p;
		MainUI.currPage = p;
		MainUI.currLevel = lv;
	}

	/// <summary>Scrolls to planet p with zone lv at once.</summary>
	public void ToPageNow(int p, int lv) {
		ToPage(p, lv);
		panel.localPosition = pagePosition(p);
	}

	public void NextScreen() {
		if (page < panel.childCount - 1) turnTo(page + 1);
	}

	public void PreviousScreen() {
		if (page > 0) turnTo(page - 1);
	}

	void turnTo(int p) {
		ToPage(p, MainUI.lastLevel[p]);
		MainUI mainUI = GetComponentInParent<MainUI>();
		mainUI.setRetMapName();
		mainUI.checkLockMap();
		mainUI.lockArrow(p, MainUI.lastLevel[p]);
	}

	void Update() {
		panel.localPosition = Vector3.MoveTowards(panel.localPosition, pagePosition(page), speed * Time.unscaledDeltaTime);
	}
}
