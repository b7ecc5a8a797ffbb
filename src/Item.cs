using UnityEngine;

/// <summary>
/// The five items: 0 grenade, 1 heal, 2 shield, 3 time bomb, 4 magnet. Counts are carried into
/// levels; a level comes from an upgrade bought with money, after a wait.
/// </summary>
public class Item {

	public static Item[] items;

	const int maxLevel = 10;
	// Strength at level 0 and per level: grenade damage, heal amount, shield seconds, time-bomb damage
	// and slow-motion seconds, magnet (its radius is read from the level).
	static readonly float[] values = { 300, 30, 5, 5, 0 };
	static readonly float[] valuesPerLevel = { 100, 5, 1, 0.5f, 0 };
	static readonly int[] prices = { 100, 150, 200, 300, 0 };

	int id;
	int level;
	int num;
	float value;
	bool isLock;

	Item(int id) {
		this.id = id;
	}

	public static void initItem() {
		items = new Item[5];
		for (int i = 0; i < items.Length; i++) {
			items[i] = new Item(i);
			items[i].init();
		}
	}

	public static Item getItem(int id) {
		return items[id];
	}

	/// <summary>Back to the saved state: level, count, lock and strength.</summary>
	public void init() {
		level = Mathf.Max(0, Rms.loadRMSInt("itemLevel" + id));
		num = Mathf.Max(0, Rms.loadRMSInt("itemNum" + id));
		// The time bomb starts locked; Main unlocks it outside the tutorial.
		isLock = id == 3 && Rms.loadRMSInt("itemUnlock" + id) != 1;
		value = values[id] + valuesPerLevel[id] * level;
	}

	public int getID() { return id; }
	public int getLevel() { return level; }
	public int getMaxLevel() { return maxLevel; }
	public bool getLock() { return isLock; }
	public int getNum() { return num; }
	public int getMaxNum() { return 5 + level; }
	public float getValue() { return value; }
	public float getCoolDown() { return 10 - 0.5f * level; }
	public int getPrice() { return prices[id]; }
	public int getUpgradePrice() { return 200 * (level + 1) * (id + 1); }
	public float getWait() { return Lib.getWait("itemEnd" + id); }

	public void unlock() {
		isLock = false;
		Rms.saveRMSInt("itemUnlock" + id, 1);
	}

	/// <summary>The tutorial's counts are not saved.</summary>
	public void setNum(int n) {
		num = n;
		if (!Main.isTutorial) Rms.saveRMSInt("itemNum" + id, n);
	}

	public void setVlue(float v) {
		value = v;
	}

	public void setItem(int level) {
		this.level = level;
		value = values[id] + valuesPerLevel[id] * level;
		if (!Main.isTutorial) Rms.saveRMSInt("itemLevel" + id, level);
	}

	/// <summary>Seconds the next upgrade takes, halved with the x2 time purchase.</summary>
	public int getWaitTime() {
		int t = 30 * (level + 1);
		return InApp.alreadyX2Time ? t / 2 : t;
	}

	/// <summary>Pays the upgrade and starts its wait; refused with the error sound without the money
	/// or while a wait is running.</summary>
	public void setWaitToNextLevel() {
		if (getWait() > 0 || Upgrade.getMoney() < getUpgradePrice()) {
			MainUI.sound.PlaySound(50);
			return;
		}
		Upgrade.addMoney(-getUpgradePrice());
		Lib.startWait("itemEnd" + id, getWaitTime());
	}

	/// <summary>Checks the upgrade waits; a finished wait raises the item one level.</summary>
	public static void UpdateAll() {
		if (items == null) return;
		foreach (Item it in items) {
			if (Lib.endWait("itemEnd" + it.id)) it.setItem(Mathf.Min(it.level + 1, maxLevel));
		}
	}
}

/// <summary>
/// Item ids used by the item buttons (ButtonEvent.useHP, useShield, useEnergy).
/// </summary>
public enum ITEM {
	HP = 1,
	SHIELD = 2,
	ENERGY = 3
}
