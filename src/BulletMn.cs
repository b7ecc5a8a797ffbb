using UnityEngine;

/// <summary>
/// Holds the plasma gun's charge effect, shown while the plasma gun fires.
/// </summary>
public class BulletMn {

	static BulletMn instance;

	public GameObject plasmaCharge;

	public static BulletMn Instance() {
		if (instance == null) instance = new BulletMn();
		return instance;
	}
}
