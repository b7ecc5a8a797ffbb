using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The four missions of the level being played, by id: 0 Waiting spacecraft, 1 Kill all monsters,
/// 2 Not using HP, 3 Discover new planet, 4 Don't get damaged, 5 Kill Boss, 6 Not lost 20,
/// 7 HP over 70%, 8 Not using any item, 9 Not using Grenade, 10 Not using Shield, 11 Get all,
/// 12 Not moving. The "not" missions start done and are broken by the level's events; the others
/// start undone and are done by theirs.
/// </summary>
public class Mission {

	static Mission[] missions = new Mission[4];
	static bool bossDie = false;
	static int missCount = 0;

	int id;
	int status;
	Transform icon;

	Mission(int id) {
		this.id = id;
		status = id == 2 || id == 3 || id == 4 || id == 6 || id == 8 || id == 9 || id == 10 || id == 12 ? 1 : 0;
	}

	public static void setAllMisson(int a, int b, int c, int d) {
		missions = new Mission[] { new Mission(a), new Mission(b), new Mission(c), new Mission(d) };
		bossDie = false;
		missCount = 0;
	}

	public static Mission getMissionByIndex(int i) {
		return missions[i];
	}

	public string getName() {
		string[] names = { AllText.SONGSOT, AllText.TIEUDIET, AllText.KHONGSUDUNG, AllText.TIMHIEUHANHTINH,
			AllText.KHONGMATMAU, AllText.TIEUDIETBOSS, AllText.KHONGBOSOTSAO, AllText.TREN80, AllText.DONUSEITEM,
			AllText.DONUSELUUDA, AllText.DONUSESHIELD, AllText.ANHETSAO, AllText.KHONGDICHUYEN };
		return names[id];
	}

	public Sprite getImg() {
		return LoadResources.spriteMission[id];
	}

	/// <summary>The mission's HUD icon, greyed when the mission is broken.</summary>
	public void setTransform(Transform t) {
		icon = t;
	}

	static void set(int id, int status) {
		foreach (Mission m in missions) {
			if (m.id != id || m.status == status) continue;
			m.status = status;
			if (status == 0 && m.icon != null) m.icon.GetComponent<Image>().color = Color.grey;
		}
	}

	public static void shipComing() { set(0, 1); }
	public static void killAllMonster() { set(1, 1); }
	public static void useHp() { set(2, 0); }
	public static void hitPlayer() { set(4, 0); }
	public static void killBoss() { bossDie = true; set(5, 1); }
	public static void useItem() { set(8, 0); }
	public static void useLuudan() { set(9, 0); }
	public static void useShield() { set(10, 0); }
	/// <summary>Level 17's stars are all picked up: the waves end and the ship can come.</summary>
	public static void getAllStar() {
		set(11, 1);
		Main.getInstance().setCurrMaxTime();
	}
	public static void move() { set(12, 0); }

	/// <summary>A star left to expire; the twentieth breaks "Not lost 20".</summary>
	public static void missGem() {
		missCount++;
		if (missCount >= 20) set(6, 0);
	}

	/// <summary>True once the level's boss has died, and always on a level without the Kill Boss mission.</summary>
	public static bool bossHasDie() {
		foreach (Mission m in missions) {
			if (m.id == 5) return bossDie;
		}
		return true;
	}

	/// <summary>1 done, 0 not, in the four slots' order; "HP over 70%" is read now.</summary>
	public static int[] missionStatusArray() {
		set(7, Main.p != null && Main.p.getHp() >= 0.7f * Main.p.getMaxHp() ? 1 : 0);
		int[] a = new int[4];
		for (int i = 0; i < 4; i++) a[i] = missions[i].status;
		return a;
	}

	public static string[] missionNameArray() {
		string[] a = new string[4];
		for (int i = 0; i < 4; i++) a[i] = missions[i].getName();
		return a;
	}
}
