using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The six guns: 0 Laser, 1 Shotgun, 2 Missile, 3 Flame, 4 Chainsaw, 5 Plasma. A level comes from an
/// upgrade bought with money, after a wait; levels and waits are saved.
/// </summary>
public class Gun {

	public static List<Gun> guns;

	static readonly string[] names = { "Laser", "Shotgun", "Missile", "Flame", "Chainsaw", "Plasma" };
	// Seconds between shots at level 0; each level takes 1% off.
	static readonly float[] rates = { 0.15f, 0.8f, 1f, 0.05f, 0.1f, 2f };
	static readonly int[] damages = { 50, 40, 150, 20, 60, 500 };
	const int maxLevel = 30;

	int id;
	int level;

	public bool isRefresh = false;
	public bool isUnlock = false;

	Gun(int id) {
		this.id = id;
	}

	public static void initGun() {
		guns = new List<Gun>();
		for (int i = 0; i < names.Length; i++) {
			Gun g = new Gun(i);
			g.level = Mathf.Max(0, Rms.loadRMSInt("gunLevel" + i));
			guns.Add(g);
		}
	}

	public static Gun getGun(int id) {
		return guns[id];
	}

	/// <summary>Checks the guns' and items' upgrade waits; a finished wait raises the gun one
	/// level.</summary>
	public static void UpdateAll() {
		Item.UpdateAll();
		if (guns == null) return;
		foreach (Gun g in guns) {
			if (!Lib.endWait("gunEnd" + g.id)) continue;
			g.nextLevel();
			g.isRefresh = true;
		}
	}

	public int getID() { return id; }
	public int getLevel() { return level; }
	public int getMaxLevel() { return maxLevel; }
	public string getName() { return names[id]; }
	public float getRate() { return rates[id] * (1 - 0.01f * level); }
	public int getDamage() { return (int)(damages[id] * (1 + 0.1f * level)); }
	public int getPrice() { return 100 * (level + 1) * (id + 1); }
	public float getWait() { return Lib.getWait("gunEnd" + id); }

	/// <summary>Seconds the next upgrade takes, halved with the x2 time purchase.</summary>
	public int getWaitTime() {
		int t = 20 * (level + 1);
		return InApp.alreadyX2Time ? t / 2 : t;
	}

	public void nextLevel() {
		setGun(Mathf.Min(level + 1, maxLevel));
	}

	/// <summary>The tutorial's levels are not saved.</summary>
	public void setGun(int level) {
		this.level = level;
		if (!Main.isTutorial) Rms.saveRMSInt("gunLevel" + id, level);
	}

	/// <summary>Pays the upgrade and starts its wait; refused with the error sound without the money
	/// or while a wait is running.</summary>
	public void setWaitToNextLevel() {
		if (getWait() > 0 || Upgrade.getMoney() < getPrice()) {
			MainUI.sound.PlaySound(50);
			return;
		}
		Upgrade.addMoney(-getPrice());
		Lib.startWait("gunEnd" + id, getWaitTime());
	}
}

/// <summary>
/// Gun ids of the level's weapon slots (ButtonEvent.gun1-gun5 set Main.myGun to these).
/// </summary>
public enum GUN {
	Pistol = 0,
	ShotGun = 1,
	Missile = 3,
	Plasma = 4,
	Laze = 5
}
