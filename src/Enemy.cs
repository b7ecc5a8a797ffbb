using UnityEngine;

/// <summary>
/// Every monster and boss, by type; bosses are types 4, 8, 11, 14, 17 and 21. After its delay it walks
/// at the player (isFollow) or to its point, hurts the player on reaching it, fires when set to shoot
/// (a boss always) and expires after its time to live. At 0 HP it explodes, drops a star and now and
/// then an item, and goes back to its pool; a boss's death ends the waves.
/// </summary>
public class Enemy : NormalWalker {

	/// <summary>Type 10's materials on some levels: 0 normal, 1 the flash when hit.</summary>
	public static Material[] material;

	public bool isBoss = false;
	public float scale = 1;
	public bool isFollow = false;

	static readonly int[] bossTypes = { 4, 8, 11, 14, 17, 21 };
	// Types that stay where they are put: plants, beams, the level's fixed pieces and pickups.
	static readonly int[] fixedTypes = { 2, 3, 5, 6, 16, 18, 20 };

	int type;
	int hp = 1;
	int maxHp = 1;
	int explodeID = -1;
	GameObject explodeEff;
	int blood;
	bool isShoot = false;
	bool havePool = false;
	float timeLive = -1;
	float timeDelay = 0;
	float timeShoot = 0;
	float timeAttack = 0;
	float timeFlash = 0;
	float timeOut = 0;
	int action = 0;
	int shot = 0;
	GameObject laser;
	bool hasPosTo = false;
	Vector3 posTo;
	float lastScale = 1;

	void Awake() {
		init();
		lastScale = transform.localScale.x;
	}

	/// <summary>Resets the enemy for type t: HP, boss flag, what it walks to.</summary>
	public void setType(int t) {
		type = t;
		isBoss = System.Array.IndexOf(bossTypes, t) >= 0;
		maxHp = isBoss ? 5000 * (1 + Main.difficult) : (int)((100 + 50 * Main.difficult) * scale);
		hp = maxHp;
		damage = 10 + 5 * Main.difficult;
		isFollow = System.Array.IndexOf(fixedTypes, t) < 0;
		hasPosTo = false;
		action = 0;
		timeShoot = 2;
		transform.localScale = Vector3.one * lastScale * scale;
	}

	public int getType() { return type; }
	public int getHp() { return hp; }
	public void setBlood(int n) { blood = n; }
	public void setShoot(bool s) { isShoot = s; }
	public void setTimeLive(float s) { timeLive = s; }
	public void setTimeDelay(float s) { timeDelay = s; }
	public void setPool(bool p) { havePool = p; }
	public void setAction(int a) { action = a; }
	public int getAction() { return action; }
	public void setLastScale(float s) { lastScale = s; }

	public void setPosTo(Vector3 pos) {
		posTo = pos;
		hasPosTo = true;
		isFollow = false;
	}

	public void setExplodeEff(int id) {
		if (id == -1) return;
		explodeEff = Lib.loadGameObj(LoadResources.explode[id]);
		explodeEff.SetActive(false);
		explodeID = id;
	}

	/// <summary>Every active enemy of the level's pools within radius, and the boss when withBoss.</summary>
	public static void hitAllEnemyInDistance(Vector3 pos, float radius, int damage, bool withBoss) {
		foreach (GameObject parent in Main.pool.vEnemyPooling) {
			for (int i = 0; i < parent.transform.childCount; i++) {
				Transform e = parent.transform.GetChild(i);
				if (e.gameObject.activeSelf && Vector3.Distance(e.position, pos) <= radius) {
					e.GetComponent<Enemy>().hitHp(damage, e.position, e.rotation);
				}
			}
		}
		Enemy boss = Main.getInstance().boss;
		if (withBoss && boss != null && boss.gameObject.activeSelf && Vector3.Distance(boss.transform.position, pos) <= radius) {
			boss.hitHp(damage, boss.transform.position, boss.transform.rotation);
		}
	}

	public void hitHp(int damage, Vector3 pos, Quaternion rotation) {
		hit(damage);
	}

	public void hitHp(int damage, Vector3 pos, Vector3 normal) {
		hit(damage);
	}

	void hit(int d) {
		if (hp <= 0) return;
		hp -= d;
		timeFlash = 0.1f;
		if (isBoss) Main.imgBossHp.fillAmount = Mathf.Max(0, hp) / (float)maxHp;
		if (hp <= 0) die();
	}

	void die() {
		hp = 0;
		if (explodeEff != null) {
			explodeEff.transform.SetParent(LoadResources.explodeParent[explodeID].transform);
			explodeEff.transform.position = transform.position;
			explodeEff.transform.rotation = transform.rotation;
			explodeEff.SetActive(true);
			Lib.reActiveParticle(explodeEff);
		}
		drop(RandomCreate.STAR, ItemDrop.STAR);
		// One kill in ten also drops a grenade, heal, shield or time-bomb pickup (pools 15 to 18).
		if (Random.Range(0, 10) == 0) {
			int k = Random.Range(0, 4);
			drop(RandomCreate.ITEM_BOMB + k, ItemDrop.BOMB + k);
		}
		if (isBoss) {
			Mission.killBoss();
			Main.getInstance().setCurrMaxTime();
		}
		if (Main.inPlayerRange(gameObject)) Main.sound.PlaySound(3);
		goBack();
	}

	void drop(int pool, int itemType) {
		GameObject g = Main.pool.getEffectPool(pool);
		if (g == null) return;
		g.transform.position = transform.position;
		g.transform.rotation = transform.rotation;
		ItemDrop item = g.GetComponent<ItemDrop>();
		item.setType(itemType);
		item.setMoney(10);
		item.initStar();
		Vector3[] to = Main.canSetGround(transform.position, transform.up);
		item.setTo(to != null ? to : new Vector3[] { transform.position, transform.up });
	}

	/// <summary>Hidden, and a pooled one parked far away, so its pool can hand it out again.</summary>
	void goBack() {
		gameObject.SetActive(false);
		if (havePool || transform.parent != null && transform.parent.name.StartsWith("poolEnemy")) {
			transform.position = Vector3.one * 2000f;
		}
	}

	void FixedUpdate() {
		if (hp <= 0) return;
		if (timeDelay > 0) {
			timeDelay -= Time.deltaTime;
			return;
		}
		if (timeLive > 0) {
			timeLive -= Time.deltaTime;
			if (timeLive <= 0) {
				goBack();
				return;
			}
		}
		if (type == 10 && material != null) {
			timeFlash -= Time.deltaTime;
			foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.material = material[timeFlash > 0 ? 1 : 0];
		}
		// The lightning beams run straight ahead and hit what they are set to hit.
		if (type == RandomCreate.SURROUND) {
			updateMoveToDirection(transform.forward);
			return;
		}
		// Nothing walks, fires or hits while the ship brings the player in.
		if (Main.p == null || Main.startShip && Main.shipAction < 3) return;
		// The rock monster waits where it is until Main wakes it (action 1); it then comes out
		// (action 2), rolls its rocks at the player for five seconds and waits again (action 0).
		if (type == 13) {
			if (action == 1) {
				action = 2;
				timeOut = 5;
				timeShoot = 0;
			}
			if (action != 2) return;
			timeOut -= Time.deltaTime;
			if (timeOut <= 0) action = 0;
			updateShoot();
			return;
		}
		if (isShoot || isBoss) updateShoot();
		if (!isFollow && !hasPosTo) return;
		Vector3 target = isFollow ? Main.p.transform.position : posTo;
		Vector3 way = target - transform.position;
		way -= transform.up * Vector3.Dot(way, transform.up);
		float reach = 2 * scale;
		if (way.magnitude > reach) {
			transform.rotation = Quaternion.FromToRotation(transform.forward, way) * transform.rotation;
			transform.position = Vector3.MoveTowards(transform.position, transform.position + way, getSpeed() * Time.deltaTime);
			Main.setGroundTransform(gameObject);
		} else if (isFollow) {
			// On reaching the player it hits once a second.
			timeAttack -= Time.deltaTime;
			if (timeAttack <= 0) {
				timeAttack = 1;
				Main.p.hitHp(damage, transform.position, transform.rotation);
			}
		}
		updateChild();
	}

	/// <summary>Fires what its level prepares for it every three seconds while near the player:
	/// type 1 plasma (11), type 2 tree (9), type 10 bomb (13), type 13 stone (16); the bosses of
	/// level 4 a ring of lightning beams, of level 6 a ring of plasma, of level 10 in turn its two
	/// shots (14, 15) and its beam (12), of level 14 its rock and of level 25 dark smoke (22).</summary>
	void updateShoot() {
		timeShoot -= Time.deltaTime;
		if (timeShoot > 0 || !Main.inPlayerRange(gameObject)) return;
		timeShoot = 3;
		switch (type) {
		case 4:
			RandomCreate.createSurround(transform, 15, 1, 8, 3, false, 5);
			return;
		case 8:
			RandomCreate.createSurroundBullet(Bullet.BULLET_PLASMA, transform, 15, 8, 2, false, 2);
			return;
		case 11:
			shot = (shot + 1) % 3;
			if (shot != 0) {
				fire(shot == 1 ? Bullet.LASERBOSS_BULLET1 : Bullet.LASERBOSS_BULLET2);
				return;
			}
			// The beam keeps its place under the boss; the last one goes back to its pool.
			if (laser != null) laser.transform.SetParent(Main.pool.getBulletParent(Bullet.LASER_MONSTER));
			laser = fire(Bullet.LASER_MONSTER);
			if (laser != null) laser.transform.SetParent(transform);
			return;
		case 14:
			Bullet rock = Main.getInstance().bossBullet;
			if (rock.gameObject.activeSelf) return;
			rock.transform.position = transform.position + transform.up * 3;
			rock.setTo(Main.p.transform.position);
			rock.gameObject.SetActive(true);
			rock.child.gameObject.SetActive(true);
			return;
		}
		fire(type == 1 ? Bullet.BULLET_PLASMA : type == 2 ? Bullet.BULLET_TREE : type == 10 ? Bullet.BOMB_THROW
			: type == 13 ? Bullet.ROCK_ROLL : type == 21 ? Bullet.DARK_SMOKE : -1);
	}

	/// <summary>A bullet of the type from its pool, aimed at the player and carrying this one's damage.</summary>
	GameObject fire(int bulletType) {
		GameObject b = bulletType == -1 ? null : Main.pool.getBulletPool(bulletType);
		if (b == null) return null;
		b.transform.position = transform.position + transform.up;
		b.transform.rotation = Quaternion.FromToRotation(transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
		Bullet bl = b.GetComponent<Bullet>();
		bl.setType(bulletType);
		bl.setPlayerHit();
		bl.setSpeed(20);
		bl.setLife(3);
		bl.damage = damage;
		bl.setChild();
		return b;
	}
}
