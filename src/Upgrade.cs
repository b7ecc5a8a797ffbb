using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The money and the upgrade screen, the component at the root of prefab "prefabs/Upgrade". The
/// screen's children: "Money" (the money), "List" (one entry per gun or item, its child 2 marking a
/// locked one), "Info" (the selected one's text, level and price or wait), "Hp" (the player's HP
/// upgrade) and "Hint".
/// </summary>
public class Upgrade : MonoBehaviour {

	public static bool isShow = false;
	public static bool isFinishTutorial = false;

	const int maxHpLevel = 20;
	const int reward = 500;

	static bool hpRefresh = false;
	static System.DateTime rewardEnd;

	public Gun gun;
	public Item item;

	int type = 0;
	int tutStep = -1;
	float timeTut = 0;

	/// <summary>The money lives in the save, as the string "money".</summary>
	public static int getMoney() {
		string m = Rms.loadRMSString("money");
		return string.IsNullOrEmpty(m) ? 0 : int.Parse(m);
	}

	public static void setMoney(int m) {
		Rms.saveRMSString("money", m + string.Empty);
	}

	public static void addMoney(int m) {
		setMoney(getMoney() + m);
	}

	/// <summary>True once a player HP upgrade has finished and the screen has not been opened since.</summary>
	public static bool getCharHpRefresh() {
		return hpRefresh;
	}

	static int getHpPrice() {
		return 300 * (Player.getLevel() + 1);
	}

	/// <summary>Checks the player HP upgrade's wait; when it is over the HP level goes up one.</summary>
	public static void updateHpTimeUpgrade() {
		if (!Lib.endWait("hpEnd")) return;
		Rms.saveRMSInt("hpLevel", Mathf.Min(Player.getLevel() + 1, maxHpLevel));
		hpRefresh = true;
	}

	/// <summary>The wait between two video rewards is read against the clock when a video is asked
	/// for, so nothing counts here.</summary>
	public static void updateTimeReward() {
	}

	public void init() {
		isShow = true;
		hpRefresh = false;
		setTabGun();
		if (MainUI.isTutorial) {
			tutStep = 0;
			setHint(AllText.tut2[5]);
		}
	}

	public void setHint(string text) {
		Transform hint = transform.Find("Hint");
		hint.gameObject.SetActive(!string.IsNullOrEmpty(text));
		hint.GetComponentInChildren<Text>().text = text;
	}

	public void setTabGun() {
		type = 0;
		showList(Gun.guns.Count);
		selectGun(0, false);
	}

	public void setTabItem() {
		type = 1;
		showList(Item.items.Length);
		selectItem(0);
		if (tutStep >= 2) {
			tutStep = 5;
			setHint(AllText.tut2[9]);
		}
	}

	public int getType() {
		return type;
	}

	void showList(int count) {
		Transform list = transform.Find("List");
		int gunUnlocked = Mathf.Max(1, Rms.loadRMSInt("gunUnlock"));
		for (int i = 0; i < list.childCount; i++) {
			list.GetChild(i).gameObject.SetActive(i < count);
			if (i < count) {
				list.GetChild(i).GetChild(2).gameObject.SetActive(type == 0 ? i >= gunUnlocked : Item.items[i].getLock());
			}
		}
	}

	public void selectGun(int index, bool click) {
		gun = Gun.guns[index];
		gun.isRefresh = false;
		if (gun.isUnlock) {
			gun.isUnlock = false;
			Rms.saveRMSInt("gunUnlockNew" + gun.getID(), -1);
		}
		if (click && tutStep == 0) {
			tutStep = 1;
			setHint(AllText.tut2[6]);
		}
		refresh();
	}

	public void selectItem(int index) {
		item = Item.items[index];
		refresh();
	}

	public void buyItem() {
		if (item == null || item.getNum() >= item.getMaxNum() || getMoney() < item.getPrice()) {
			MainUI.sound.PlaySound(50);
			return;
		}
		addMoney(-item.getPrice());
		item.setNum(item.getNum() + 1);
		refresh();
	}

	public void showVideoReward() {
		if (System.DateTime.UtcNow < rewardEnd) {
			setHint(AllText.tryagain);
		} else if (!AdService.ShowRewardedVideo()) {
			setHint(AllText.internet);
		} else {
			addMoney(reward);
			rewardEnd = System.DateTime.UtcNow.AddSeconds(300);
			setHint(AllText.receive + reward + " " + AllText.money);
		}
	}

	public void setWaitToNextHpLevel() {
		if (Lib.getWait("hpEnd") > 0 || getMoney() < getHpPrice()) {
			MainUI.sound.PlaySound(50);
			return;
		}
		addMoney(-getHpPrice());
		int t = 60 * (Player.getLevel() + 1);
		Lib.startWait("hpEnd", InApp.alreadyX2Time ? t / 2 : t);
	}

	static string levelText(int level, int maxLevel, float wait, int price) {
		return "Lv " + level + "/" + maxLevel + "  " + (wait > 0 ? Lib.getTime(Mathf.CeilToInt(wait)) : AllText.update + " " + price + " " + AllText.money);
	}

	void refresh() {
		transform.Find("Money").GetComponentInChildren<Text>().text = getMoney() + string.Empty;
		string info = type == 0
			? AllText.updateGun[gun.getID()] + "\n" + levelText(gun.getLevel(), gun.getMaxLevel(), gun.getWait(), gun.getPrice())
			: AllText.itemInfo[item.getID()] + "\n" + item.getNum() + "/" + item.getMaxNum() + "\n"
				+ levelText(item.getLevel(), item.getMaxLevel(), item.getWait(), item.getUpgradePrice());
		transform.Find("Info").GetComponentInChildren<Text>().text = info;
		transform.Find("Hp").GetComponentInChildren<Text>().text =
			AllText.upgradeHp + "\n" + levelText(Player.getLevel(), maxHpLevel, Lib.getWait("hpEnd"), getHpPrice());
	}

	void Update() {
		// The menu, which raises the finished upgrades, is hidden while this screen shows.
		Gun.UpdateAll();
		updateHpTimeUpgrade();
		refresh();
		// Menu tutorial: once an upgrade is waiting, the hints about waiting, the Time button and the
		// item tab follow every four seconds.
		if (tutStep < 1 || tutStep > 3) return;
		if (tutStep == 1) {
			if (gun.getWait() <= 0) return;
			tutStep = 2;
			timeTut = 0;
			setHint(AllText.tut2[7]);
		}
		timeTut += Time.unscaledDeltaTime;
		if (timeTut > 4) {
			timeTut = 0;
			tutStep++;
			setHint(tutStep == 3 ? AllText.tut2[8] : AllText.tut2[11]);
		}
	}
}
