using UnityEngine;

/// <summary>
/// The base of everything that moves on a planet's surface. updateMoveToDirection moves it along the
/// ground; on meeting what it is set to hit (enemies, or the player after setPlayerHit, walls after
/// setWallHit) it deals damage and, with setExplodeHit(true), ends there. The visible body, child,
/// follows at moveChildSpeed and rotateChildSpeed.
/// </summary>
public class NormalWalker : MonoBehaviour {

	public static LayerMask layerPlanet, layerPlayer, layerEnemy, layerWall;

	public Transform child;
	public int damage = 1;
	public bool playerHit = false;
	public bool enemySingleHit = false;
	public bool passWall = false;
	public bool isWallHit = false;
	public float moveChildSpeed = 100f;
	public float rotateChildSpeed = 10f;

	float speed = 10f;
	bool wallHit = false;
	bool explodeHit = false;
	bool in2Layer = false;
	bool multiTarget = false;
	float multiRate = 0;
	float timeMulti = 0;
	Transform follow;

	/// <summary>Layers: 8 planet ground, 9 player, 10 enemy, 12 wall.</summary>
	public static void setLayerMask() {
		layerPlanet = 1 << 8;
		layerPlayer = 1 << 9;
		layerEnemy = 1 << 10;
		layerWall = 1 << 12;
	}

	/// <summary>The ground mask to ray-cast at pos.</summary>
	public static LayerMask getNearLayerOne(Vector3 pos) {
		return layerPlanet;
	}

	public static LayerMask getNearLayerTwo(Vector3 pos) {
		return layerPlanet;
	}

	public LayerMask getNearLayerByForward(Vector3 pos) {
		return in2Layer ? getNearLayerTwo(pos) : getNearLayerOne(pos);
	}

	/// <summary>True for the ground.</summary>
	public bool isColliderLayer(GameObject obj) {
		return obj.layer == 8;
	}

	public void init() {
		if (child == null && transform.childCount > 0) child = transform.GetChild(0);
		playerHit = false;
		wallHit = false;
		explodeHit = false;
		multiTarget = false;
	}

	public void setSpeed(float s) { speed = s; }
	public float getSpeed() { return speed; }
	public void setPlayerHit() { playerHit = true; }
	public void setWallHit() { wallHit = true; }
	public void setExplodeHit(bool e) { explodeHit = e; }
	public void setIn2Layer() { in2Layer = true; }
	public void setEnemySingleHit() { enemySingleHit = true; }
	public void followTarget(Transform t) { follow = t; }
	public Transform getFollow() { return follow; }

	/// <summary>The flame: hits every enemy it passes, each hit at most once every rate seconds.</summary>
	public void setMultiTarget(float rate) {
		multiTarget = true;
		multiRate = rate;
	}

	public void updateMoveToDirection(Vector3 dir) {
		Vector3 d = dir.normalized;
		float dist = speed * Time.deltaTime;
		isWallHit = false;
		timeMulti -= Time.deltaTime;
		LayerMask mask = layerWall | (playerHit ? layerPlayer : layerEnemy);
		RaycastHit hit;
		if (Physics.Raycast(new Ray(transform.position + transform.up * 0.5f, d), out hit, dist + 0.5f, mask)) {
			if (hit.transform.gameObject.layer == 12) {
				isWallHit = true;
				if (wallHit && explodeHit) {
					endHit();
					return;
				}
				if (!passWall) {
					updateChild();
					return;
				}
			} else if (!multiTarget || timeMulti <= 0) {
				timeMulti = multiRate;
				if (playerHit) {
					hit.transform.GetComponentInParent<Player>().hitHp(damage, hit.point, transform.rotation);
				} else {
					hit.transform.GetComponentInParent<Enemy>().hitHp(damage, hit.point, hit.normal);
				}
				if (explodeHit && !multiTarget) {
					endHit();
					return;
				}
			}
		}
		transform.position += d * dist;
		Ray down = new Ray(transform.position + transform.up, -transform.up);
		if (Physics.Raycast(down, out hit, 3f, getNearLayerByForward(transform.position))) {
			transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
			transform.position = hit.point + transform.up * 0.1f;
		}
		updateChild();
	}

	/// <summary>Moves the body toward this object.</summary>
	public void updateChild() {
		if (child == null) return;
		child.position = Vector3.MoveTowards(child.position, transform.position, moveChildSpeed * Time.deltaTime);
		child.rotation = Quaternion.Slerp(child.rotation, transform.rotation, rotateChildSpeed * Time.deltaTime);
	}

	/// <summary>A bullet ends in its own explosion; anything else goes back to its pool.</summary>
	void endHit() {
		Bullet bullet = this as Bullet;
		if (bullet != null) {
			bullet.explode();
		} else {
			gameObject.SetActive(false);
		}
	}
}
