/*
 * Loads the prefabs, sprites and textures the scripts read by index or name. Later calls to init
 * only remake the explode parents, and only when the old ones are gone, because isInit stays set
 * in a static field across scenes.
 */
using UnityEngine;

/// <summary>
/// Every prefab, sprite and texture the scripts read, loaded once from Resources.
/// </summary>
public class LoadResources {

	/// <summary>
	/// The counts come from loadAll: 13 enemies, 5 appears, 14 explodes. An explode id indexes both
	/// explode and explodeParent, so the two arrays must stay the same length.
	/// </summary>
	public static GameObject[] enemy, appears, explode, explodeParent;
	public static Texture[] spriteGun;
	public static Sprite[] spriteMission;
	public static GameObject endUI, mainPlayer, ship, skip, diaglog, pauseUI, missionComplete, seekerFlare, glow, star,
		itemBomb, itemHealth, itemShield, itemEnergy, LightningBeams, LightningStrike, crack, crack2, bulletPlasma,
		bulletTree, bulletStone, tornado, machineGun, rockFall, rockDrill2, missle, lazer, frame, bomb, dustBoss,
		darkSmoke, ShatteredGround, cactusDrill;

	static bool isInit = false;

	public static void init() {
		// One parent per explode id holds the effects that outlive their bullet (Bullet.IExplode).
		// They belong to the scene, so each level starts with empty ones and IExplode's limit of 100
		// counts only that level's effects.
		if (explodeParent == null || explodeParent[0] == null) {
			explodeParent = new GameObject[14];
			for (int i = 0; i < explodeParent.Length; i++) {
				explodeParent[i] = new GameObject("explode" + i);
			}
		}
		if (isInit) return;
		isInit = true;
		enemy = loadAll("prefabs/Monster/", 13);
		appears = loadAll("prefabs/Appear/", 5);
		explode = loadAll("prefabs/Explode/", 14);
		spriteGun = new Texture[5];
		for (int i = 0; i < spriteGun.Length; i++) {
			// Gun textures are numbered from 1, e.g. slot 0 reads "UI/Gun/1".
			spriteGun[i] = Resources.Load("UI/Gun/" + (i + 1), typeof(Texture)) as Texture;
		}
		spriteMission = new Sprite[13];
		for (int i = 0; i < spriteMission.Length; i++) {
			// Mission.getImg indexes this array by mission id, 0 to 12.
			spriteMission[i] = Resources.Load("UI/Mission/" + i, typeof(Sprite)) as Sprite;
		}
		endUI = load("End");
		mainPlayer = load("Player");
		ship = load("Ship");
		skip = load("Skip");
		diaglog = load("Dialog");
		pauseUI = load("Pause");
		missionComplete = load("MissionComplete");
		seekerFlare = load("SeekerFlare");
		glow = load("glow");
		star = load("Star");
		itemBomb = load("Item/Bomb");
		itemHealth = load("Item/Health");
		itemShield = load("Item/Shield");
		itemEnergy = load("Item/Energy");
		LightningBeams = load("LightningBeams");
		LightningStrike = load("LightningStrike");
		crack = load("Crack");
		crack2 = load("Crack2");
		bulletPlasma = load("Bullet/Plasma");
		bulletTree = load("Bullet/Tree");
		bulletStone = load("Bullet/Stone");
		tornado = load("Bullet/Tornado");
		machineGun = load("MachineGun");
		rockFall = load("RockFall");
		rockDrill2 = load("RockDrill2");
		missle = load("Bullet/Missle");
		lazer = load("Bullet/Lazer");
		frame = load("Bullet/Frame");
		bomb = load("Bullet/Bomb");
		dustBoss = load("DustBoss");
		darkSmoke = load("Bullet/DarkSmoke");
		ShatteredGround = load("ShatteredGround");
		cactusDrill = load("CactusDrill");
	}

	static GameObject load(string name) {
		// "prefabs/" is put in front, e.g. "Item/Bomb" reads "prefabs/Item/Bomb".
		return Lib.loadResource("prefabs/" + name);
	}

	static GameObject[] loadAll(string path, int count) {
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++) {
			// Entries are numbered from 0, e.g. i = 3 reads "prefabs/Monster/3".
			list[i] = Lib.loadResource(path + i);
		}
		return list;
	}
}
