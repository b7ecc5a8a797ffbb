using UnityEngine;

/// <summary>
/// The shop's purchases through the billing service. Products follow the shop entries' order:
/// x2 money, half upgrade time, remove ads, then the three "more" packs. A paid answer saves the
/// product's key as 1 and sets its flag; any other answer leaves it off and the Shop says so.
/// </summary>
public class InApp {

	public static bool alreadyX2Money, alreadyX2Time, alreadyRemoveAds, alreadyMore1, alreadyMore2, alreadyMore3;

	static readonly string[] keys = { "shoot_x2money", "shoot_x2time", "shoot_ads", "more1", "more2", "more3" };

	public static void init() {
		for (int i = 0; i < keys.Length; i++) {
			setFlag(i, Rms.loadRMSInt(keys[i]) == 1);
		}
	}

	static void setFlag(int index, bool value) {
		switch (index) {
			case 0: alreadyX2Money = value; break;
			case 1: alreadyX2Time = value; break;
			case 2: alreadyRemoveAds = value; break;
			case 3: alreadyMore1 = value; break;
			case 4: alreadyMore2 = value; break;
			case 5: alreadyMore3 = value; break;
		}
	}

	public void purchase(int index) {
		BillingService.Purchase(keys[index], answer);
	}

	public void restorePurchase() {
		bool any = false;
		BillingService.Restore((key, paid) => { any |= paid; answer(key, paid); });
		if (!any) setHint(AllText.internet);
	}

	void answer(string key, bool paid) {
		int index = System.Array.IndexOf(keys, key);
		if (!paid || index < 0) {
			setHint(AllText.internet);
			return;
		}
		Rms.saveRMSInt(key, 1);
		Rms.update();
		setFlag(index, true);
		setHint(index == 0 ? AllText.x2Money_complete : index == 1 ? AllText.x2Time_comeplete : AllText.bought);
	}

	static void setHint(string text) {
		GameObject shop = GameObject.Find("Shop");
		if (shop != null) shop.GetComponent<Shop>().setHint(text, 5);
	}
}
