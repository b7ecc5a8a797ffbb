using UnityEngine;

/// <summary>
/// The player, at the root of prefab LoadResources.mainPlayer. Its children: the moving body (child),
/// "Body" (the model that turns to aim, with "Weapons", one weapon per slot, each holding its muzzle
/// at child 0 of child 0) and "shadow". The bullet prefabs of its guns are set on the prefab.
/// </summary>
public class Player : NormalWalker {

	public static int gunUnlock = -1;

	/// <summary>Bullet prefabs by gun id: 0 Laser .. 5 Plasma, 6 the mounted machine gun.</summary>
	public GameObject[] bullet = new GameObject[7];
	public GameObject grenade, timeBomb, plasmaHit;

	public Transform gunTransform;
	public bool stopMove = false;

	static readonly int[] bulletType = { Bullet.BASIC_ME, Bullet.SHOTGUN_ME, Bullet.MISSILE_ME, Bullet.FLAME_ME,
		Bullet.CHAINSAW, Bullet.BULLET_PLASMA_ME, Bullet.MACHINE_GUN };
	static readonly int[] explodeId = { 3, 3, 10, -1, -1, 4, 3 };
	// The level's weapon slots 0..4 hold guns 0, 1, 3, 4 and 5.
	static readonly int[] slotGun = { 0, 1, 3, 4, 5 };

	Pooling pool;
	Transform body;
	int hp;
	float shieldTime = 0;
	float timeShoot = 0;
	int state = 0;

	/// <summary>The saved HP level.</summary>
	public static int getLevel() {
		return Mathf.Max(0, Rms.loadRMSInt("hpLevel"));
	}

	void Awake() {
		init();
		hp = getMaxHp();
		body = transform.Find("Body");
	}

	/// <summary>The guns' pools are built once Main.Start has loaded the guns.</summary>
	void Start() {
		pool = new Pooling();
		for (int i = 0; i < bullet.Length; i++) {
			if (bullet[i] != null) pool.setBulletPool(bulletType[i], 30, bullet[i], explodeId[i]);
		}
		if (grenade != null) pool.setBulletPool(Bullet.BOMB_THROW_ME, 5, grenade, 5);
		if (timeBomb != null) pool.setBulletPool(Bullet.ENERGY_EXPLODE, 2, timeBomb, -1);
		if (plasmaHit != null) pool.setEffectPool(Bullet.BOMB_THROW, 10, plasmaHit);
		setWeapon(0);
	}

	void FixedUpdate() {
		shieldTime -= Time.deltaTime;
		timeShoot -= Time.deltaTime * Main.scale();
	}

	public Transform getTransform() {
		return body;
	}

	public Pooling getPool() {
		return pool;
	}

	public int getHp() {
		return hp;
	}

	public int getMaxHp() {
		return 100 + 20 * getLevel();
	}

	public void setWeapon(int slot) {
		Transform weapons = body.Find("Weapons");
		if (weapons == null) return;
		for (int i = 0; i < weapons.childCount; i++) {
			weapons.GetChild(i).gameObject.SetActive(i == slot);
		}
		gunTransform = weapons.GetChild(slot).GetChild(0).GetChild(0);
		// The plasma gun's charge effect is its weapon's child "Charge".
		Transform charge = weapons.GetChild(slot).Find("Charge");
		BulletMn.Instance().plasmaCharge = slotGun[slot] == 5 && charge != null ? charge.gameObject : null;
	}

	/// <summary>
	/// Fires gun (6 a mounted machine gun) from the muzzle at the gun's rate; the shotgun fires five
	/// pellets and the chainsaw cuts what is just in front.
	/// </summary>
	public void shoot(int gun, Transform from) {
		if (timeShoot > 0) return;
		Gun g = Gun.getGun(gun == 6 ? 0 : gun);
		timeShoot = gun == 6 ? 0.1f : g.getRate();
		if (gun == 1 || gun == 5) Main.timeShot = timeShoot;
		setLoopSound(gun == 3);
		if (gun == 4) {
			Enemy.hitAllEnemyInDistance(body.position + body.forward * 2, 2.5f, g.getDamage(), true);
			return;
		}
		if (gun == 5 && BulletMn.Instance().plasmaCharge != null) {
			BulletMn.Instance().plasmaCharge.SetActive(true);
			Main.sound.PlaySound(56);
		}
		if (from == null) from = body;
		int n = gun == 1 ? 5 : 1;
		for (int i = 0; i < n; i++) {
			GameObject b = pool.getBulletPool(bulletType[gun]);
			if (b == null) return;
			Bullet bl = b.GetComponent<Bullet>();
			b.transform.position = from.position;
			b.transform.rotation = Quaternion.AngleAxis((i - n / 2) * 10, body.up) * body.rotation;
			bl.setType(bulletType[gun]);
			if (gun < 5) bl.damage = g.getDamage();
			bl.setSpeed(50 * Main.scale());
			bl.setLife(gun == 3 ? 0.4f : 1f);
			bl.setChild();
		}
	}

	/// <summary>Animation state: 0 idle, 2 aim, 3 forward, 4 back, 5 and 6 sideways, 7 throw.</summary>
	public void crossFadeTo(int state) {
		this.state = state;
	}

	/// <summary>The flame's looping sound, on the player's own audio source.</summary>
	public void setLoopSound(bool loop) {
		AudioSource a = GetComponent<AudioSource>();
		if (a == null) return;
		if (loop && !a.isPlaying) a.Play();
		if (!loop) a.Stop();
	}

	/// <summary>Ignored under a shield and once the ship has picked the player up; at 0 HP the player
	/// dies and the end screen shows lost.</summary>
	public void hitHp(int damage, Vector3 pos, Quaternion rot) {
		if (hp <= 0 || haveShield() || !gameObject.activeSelf) return;
		hp = Mathf.Max(0, hp - damage);
		Main.imgHp.fillAmount = (float)hp / getMaxHp();
		Main.bloodFlash.splash();
		Mission.hitPlayer();
		if (hp == 0) {
			body.gameObject.SetActive(false);
			GameObject end = Main.getInstance().end;
			end.SetActive(true);
			end.GetComponent<EndGame>().setWin(false);
			end.GetComponent<EndGame>().setMoney((int)Main.getMoneyOnMap());
		}
	}

	public void healing() {
		hp = Mathf.Min(getMaxHp(), hp + (int)Item.getItem(1).getValue());
		Main.imgHp.fillAmount = (float)hp / getMaxHp();
	}

	public void openShield() {
		shieldTime = Item.getItem(2).getValue();
	}

	public bool haveShield() {
		return shieldTime > 0;
	}
}
