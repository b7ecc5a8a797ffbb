/*
 * Spawns enemies, bullets and effects at points around a transform or the player, and takes every
 * object from Main.pool. Placement uses a temporary transform that it rotates about its own up
 * axis. It steps out along the new forward and casts a ray down onto the ground layer from
 * NormalWalker.getNearLayerTwo. The hit point and normal then position and orient the spawned
 * object, and the temporary transform is destroyed at the end. Delayed spawns run as coroutines on
 * Main's instance and check cantCreateMore first, so a type whose pool has no inactive child is
 * skipped rather than recycled. The integer constants serve both as effect pool types and as enemy
 * or pattern types.
 */
using System;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Component = UnityEngine.Component;

public class RandomCreate
{
  /// <summary>
  /// These values are pool keys: getEffectPool(PORTAL), getEnemyPool(SURROUND) and Pooling's
  /// "poolEffect"+STAR name all use them, so changing a value changes which pool is searched.
  /// </summary>
  public const int CIRCLE             = 0;
  public const int PORTAL             = 1;
  public const int THUNDER_RANDOM     = 2;
  public const int SURROUND           = 3;
  public const int STAR               = 4;
  public const int CRACK              = 5;
  public const int CRACK2             = 6;
  public const int CACTUS_DRILL       = 7;
  public const int BOTL               = 8;
  public const int DUST_BOSS          = 9;
  public const int PLASMA_LIGHT       = 10;
  public const int ROCK_DRILL         = 11;
  public const int SHATTEREDGROUND    = 12;
  public const int PLASMA_EFF         = 13;
  public const int PLASMA_CHARGE      = 14;
  public const int ITEM_BOMB          = 15;
  public const int ITEM_HEATH         = 16;
  public const int ITEM_SHIELD        = 17;
  public const int ITEM_ENERGY        = 18;
  
  /// <summary>
  /// Places a portal effect at tr, then a coroutine spawns num monsters of typeMonster there, one
  /// every time seconds, at scale 1. The sound plays only when Main.inPlayerRange accepts the
  /// portal.
  /// </summary>
  public static void createMonterPortal(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot)
  {
    GameObject portal = Main.pool.getEffectPool(PORTAL);
    portal.transform.position = tr.position;
    portal.transform.rotation = tr.rotation;

    if (Main.inPlayerRange(portal))
      Main.sound.PlaySound(5);
    
    Main.getInstance().StartCoroutine(createMonster(typeMonster, portal, time, num, isShoot, 1));
  }

  /// <summary>
  /// Same as the overload above, but each monster gets the caller's scale.
  /// </summary>
  public static void createMonterPortal(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot, float scale)
  {
    GameObject portal = Main.pool.getEffectPool(PORTAL);
    portal.transform.position = tr.position;
    portal.transform.rotation = tr.rotation;

    if (Main.inPlayerRange(portal))
      Main.sound.PlaySound(5);

    Main.getInstance().StartCoroutine(createMonster(typeMonster, portal, time, num, isShoot, scale));
  }
  
  /// <summary>
  /// Same body as the scale overload of createMonterPortal.
  /// </summary>
  public static void createMonterPortalScale(Transform tr, int typePortal, int typeMonster, float time, int num, bool isShoot, float scale)
  {
    GameObject portal = Main.pool.getEffectPool(PORTAL);
    portal.transform.position = tr.position;
    portal.transform.rotation = tr.rotation;

    if (Main.inPlayerRange(portal))
      Main.sound.PlaySound(5);

    Main.getInstance().StartCoroutine(createMonster(typeMonster, portal, time, num, isShoot, scale));
  }

  public static void createSurround(Transform p, int speed, float delay, int num, int radius, bool wayIn, float timeLive)
  {
    // This transform is only a rotating frame. Its rotation is assigned after up, so p.rotation
    // decides its final orientation.
    Transform start = new GameObject().transform;
    start.up = p.up;
    start.position = p.position;
    start.rotation = p.rotation;

    for (int i = 0; i < num; i++)
    {
      if (i > 0)
      {
        // Steps of 360 / num degrees close the ring, e.g. num 7 gives 51.4 degrees. num 0 places
        // nothing and never reaches the division.
        start.RotateAround(start.position, start.up, 360f / num);
      }
      // The point lies radius units along forward and 1 unit up from the centre. The ray goes down
      // at most 10 units, so a point with no ground in that range gets no beam.
      Vector3 pos1 = start.position + (start.forward * radius) + start.up * 1;
      Ray r1 = new Ray(pos1, -start.up);
      if (Physics.Raycast(r1, out var h1, 10, NormalWalker.getNearLayerTwo(pos1)))
      {
        // When the SURROUND enemy pool is full, getEnemyPool returns an active beam, which is then
        // moved here.
        GameObject obj = Main.pool.getEnemyPool(RandomCreate.SURROUND);
        obj.name = "LightningBeams";
        obj.transform.position = h1.point;

        // With wayIn the beam faces the centre; without it, the beam faces away.
        Vector3 wayToShoot = wayIn
          ? start.position - obj.transform.position
          : -(start.position - obj.transform.position);
        // The three steps face the object along wayToShoot, tilt its up onto the ground normal,
        // then face wayToShoot again to undo the turn the tilt gave forward.
        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, wayToShoot) * obj.transform.rotation;
        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.up, h1.normal) * obj.transform.rotation;
        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, wayToShoot) * obj.transform.rotation;
        obj.GetComponent<Enemy>().setTimeLive(timeLive);
        obj.GetComponent<Enemy>().setPlayerHit();
        obj.GetComponent<Enemy>().setSpeed(speed);
        obj.GetComponent<Enemy>().setPool(true);
        // Type SURROUND is skipped by Pooling.haveEnemyOnMap and getNearestEnemy, so these beams
        // never count as enemies on the map or as targets.
        obj.GetComponent<Enemy>().setType(SURROUND);
        obj.GetComponent<Enemy>().setTimeDelay(delay);
      }
    }

    UnityEngine.Object.Destroy(start.gameObject);
  }
  
  /// <summary>
  /// Bullet ring. It casts no ray, so each of the num bullets sits 1 unit above its ring point
  /// wherever the ground is, and start.up takes the place of a hit normal.
  /// </summary>
  public static void createSurroundBullet(int type, Transform p, int speed, int num, int radius, bool wayIn, float timeLive)
  {
    Transform start = new GameObject().transform;
    start.up = p.up;
    start.position = p.position;
    start.rotation = p.rotation;

    for (int i = 0; i < num; i++)
    {
      if (i > 0)
      {
        start.RotateAround(start.position, start.up, 360f / num);
      }
      Vector3 pos1 = start.position + (start.forward * radius) + start.up * 1;
      
      // If this bullet pool is full, an active bullet is taken and moved.
      GameObject obj = Main.pool.getBulletPool(type);
      obj.transform.position = pos1;
      
      Vector3 wayToShoot = wayIn ? start.position - obj.transform.position: -(start.position - obj.transform.position);
      obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, wayToShoot) * obj.transform.rotation;
      obj.transform.rotation = Quaternion.FromToRotation(obj.transform.up, start.up) * obj.transform.rotation;
      obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, wayToShoot) * obj.transform.rotation;
      obj.GetComponent<Bullet>().setLife(timeLive);
      obj.GetComponent<Bullet>().setPlayerHit();
      obj.GetComponent<Bullet>().setSpeed(speed);
      obj.GetComponent<Bullet>().setPool(true);
      obj.GetComponent<Bullet>().setType(type);
      obj.GetComponent<Bullet>().setChild();
    }
    UnityEngine.Object.Destroy(start.gameObject);
  }
  
  public static void createCircleMonster(int type, int num)
  {
    Transform start = new GameObject().transform;
    start.up = Main.p.getTransform().up;
    start.position = Main.p.getTransform().position;
    // Ring of num monsters at radius 12 around the player; num 10 from createRandom gives 36
    // degrees between them.
    for (int i = 0; i < num; i++)
    {
      if (i > 0)
      {
        start.RotateAround(start.position, start.up, 360f / num);
      }
      else
      {
        start.RotateAround(start.position, start.up, 0);
      }
      Vector3 pos1 = start.position + start.forward * 12 + start.up * 1;
      Ray r1 = new Ray(pos1, -start.up);

      if (Physics.Raycast(r1, out var h1, 10, NormalWalker.getNearLayerTwo(pos1)))
      {
        // A CIRCLE effect marks each grounded spot. A monster spawns there 2 seconds later through
        // the delayed createMonster overload.
        GameObject obj = Main.pool.getEffectPool(CIRCLE);
        obj.transform.position = h1.point;

        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, start.position - obj.transform.position) * obj.transform.rotation;
        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.up, h1.normal) * obj.transform.rotation;
        obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, start.position - obj.transform.position) * obj.transform.rotation;
      
        obj.name = "name " + i;
        Main.getInstance().StartCoroutine(createMonster(type, 2, obj.transform.position, obj.transform.rotation));
      }
    }
    // The sound plays once per call, even when no ray hits ground.
    Main.sound.PlaySound(5);
    UnityEngine.Object.Destroy(start.gameObject);
  }

  public static void createRandom(int type, int typeMonster)
  {
    switch (type)
    {
      case CIRCLE: // spawn circle monsters around the player
        createCircleMonster(typeMonster, 10);
        break;
      case PORTAL:
        // Needs a child named Portal under Main.planet. Each of its active children gets a portal
        // effect that spawns 5 monsters of type 0, one every 2 seconds.
        Transform ptr = Main.planet.Find("Portal");
        for (int i = 0; i < ptr.childCount; i++)
        {
          if (ptr.GetChild(i).gameObject.activeSelf)
          {
            GameObject portal = Main.pool.getEffectPool(RandomCreate.PORTAL);
            portal.transform.localEulerAngles = new Vector3(0, 0, 0);
            portal.transform.position = ptr.GetChild(i).position;
            portal.transform.rotation = ptr.GetChild(i).rotation;
            Lib.reActiveParticle(portal);
            Main.getInstance().StartCoroutine(createMonster(0, portal, 2, 5, false, 1));
            if (Main.inPlayerRange(portal))
              Main.sound.PlaySound(5);
          }
        }
        break;
      case THUNDER_RANDOM: // spawn thunders at player
        Transform  start = new GameObject().transform;
        start.up = Main.p.getTransform().up;
        start.position = Main.p.getTransform().position;
        // One random heading per call. The three ground points lie 5 units behind the player, at
        // the player, and 5 units ahead along that heading.
        start.RotateAround(start.position, start.up, Random.Range(0, 360));
        Vector3[]  listPoints = {-start.forward * 5, Vector3.zero, start.forward * 5};
        for (int i = 0; i < listPoints.Length; i++)
        {
          Vector3 pos1 = start.position + listPoints[i];
          Ray     r1   = new Ray(pos1, -start.up);

          if (Physics.Raycast(r1, out var h1, 5, NormalWalker.getNearLayerTwo(pos1)))
          {
            // Delays are 0, 0.25 and 0.5 seconds by index, so the strikes land in order.
            // createThunder divides them by Main.difficult, so difficulty 2 gives 0, 0.125 and
            // 0.25.
            Main.getInstance().StartCoroutine(createThunder(h1.point, h1.normal, 0.25f * i));
          }
        }
        Main.sound.PlaySound(8);
        UnityEngine.Object.Destroy(start.gameObject);
        break; // spawn 3 thunders at the player
      case SURROUND: // "lasersphere"
        start         = new GameObject().transform;
        start.up      = Main.p.getTransform().up;
        start.position = Main.p.getTransform().position;
        // Five beams 72 degrees apart at radius 10, each aimed at the player's position.
        for (int i = 0; i < 5; i++)
        {
          if (i > 0)
          {
            start.RotateAround(start.position, start.up, 72);
          }
          Vector3 pos1 = start.position + start.forward * 10 + start.up * 1;
          Ray r1 = new Ray(pos1, -start.up);
          if (Physics.Raycast(r1, out var h1, 10, NormalWalker.getNearLayerTwo(pos1)))
          {
            GameObject obj = Main.pool.getEnemyPool(SURROUND);
            obj.name = "LightningBeams";
            obj.transform.position = h1.point;
            Vector3 up = h1.normal;
            obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, start.position - obj.transform.position) * obj.transform.rotation;
            obj.transform.rotation = Quaternion.FromToRotation(obj.transform.up, up) * obj.transform.rotation;
            obj.transform.rotation = Quaternion.FromToRotation(obj.transform.forward, start.position - obj.transform.position) * obj.transform.rotation;  
            // Ending with the up alignment makes the beam's up match the ground normal exactly,
            // while forward may lean off the player direction.
            obj.transform.rotation = Quaternion.FromToRotation(obj.transform.up, up) * obj.transform.rotation;
            obj.GetComponent<Enemy>().setPlayerHit();
            obj.GetComponent<Enemy>().setSpeed(5);
            // Unlike createSurround, these beams also get wall hit and explode hit, and no
            // lifetime or delay is set here.
            obj.GetComponent<Enemy>().setWallHit();
            obj.GetComponent<Enemy>().setExplodeHit(true);
            obj.GetComponent<Enemy>().setPool(true);
            obj.GetComponent<Enemy>().setType(SURROUND);
          }
        }
        UnityEngine.Object.Destroy(start.gameObject);
        break;
    }
  }

  /// <summary>
  /// Returns true when the enemy pool of this type has no inactive child, and also when no such
  /// pool exists. Callers then skip the spawn instead of letting getEnemyPool recycle a live enemy.
  /// </summary>
  private static bool cantCreateMore(int type)
  {
    Transform parentObj = null;
    for (int i=0;i<Main.pool.vEnemyPooling.Count;i++)
    {
      GameObject p = Main.pool.vEnemyPooling[i];
      if (p.name.Equals("poolEnemy" + type))
      {
        parentObj = p.transform;
        break;
      }
    }

    bool hasRipOut = true;
    if (parentObj != null)
    {
      for (int i = 0; i < parentObj.childCount; i++)
      {
        if (!parentObj.GetChild(i).gameObject.activeSelf)
        {
          hasRipOut = false;
          break;
        }
      }
    }

    return hasRipOut;
  }
  
  public static IEnumerator createMonster(int typeMonster, GameObject portal, float timeCreate, int numCreate, bool isShoot, float scale)
  {
    // The portal effect loops while spawning and is set back to non-looping after the last wait.
    Lib.setLoop(portal, true);
    
    for (int i = 0; i < numCreate; i++)
    {
      // The wait comes before each spawn, so 5 monsters at 2 seconds appear at 2, 4, 6, 8 and 10
      // seconds.
      yield return new WaitForSeconds(timeCreate);
      // A full pool skips only that iteration; the loop goes on, so fewer than numCreate monsters
      // may appear.
      if (cantCreateMore(typeMonster))
        continue;

      GameObject p = Main.pool.getEnemyPool(typeMonster);
      p.name = portal.name;
      p.transform.position = portal.transform.position;
      p.transform.rotation = portal.transform.rotation;
      p.GetComponentInChildren<Enemy>().setShoot(isShoot);
      p.GetComponentInChildren<Enemy>().scale = scale;
      p.GetComponentInChildren<Enemy>().setType(typeMonster);
    }
    Lib.setLoop(portal, false);
  }
  
  public static IEnumerator createMonster(int typeMonster, float delay, Vector3 pos, Quaternion q)
  {
    yield return new WaitForSeconds(delay);
    if (cantCreateMore(typeMonster))
      yield break;

    GameObject p = Main.pool.getEnemyPool(typeMonster);
    p.transform.position = pos;
    p.transform.rotation = q;
    
    // On level 9 this overload shrinks monsters to 0.7, the next one to 0.5.
    if (Main.level == 9)
      p.GetComponentInChildren<Enemy>().scale = 0.7f;
    
    p.GetComponentInChildren<Enemy>().setType(typeMonster);
  }
  
  public static IEnumerator createMonster(int typeMonster, float delay, Vector3 pos, Vector3 up, Vector3 forward, bool isShoot)
  {
    yield return new WaitForSeconds(delay);
    if (cantCreateMore(typeMonster))
      yield break;

    GameObject p = Main.pool.getEnemyPool(typeMonster);
    p.transform.position = pos;
    // Forward is aligned first and up second, so the final up matches the given up and forward may
    // drift from the given forward.
    p.transform.rotation = Quaternion.FromToRotation(p.transform.forward, forward) * p.transform.rotation;
    p.transform.rotation = Quaternion.FromToRotation(p.transform.up, up) * p.transform.rotation;
    if (Main.level == 9)
      p.GetComponentInChildren<Enemy>().scale = 0.5f;

    p.GetComponentInChildren<Enemy>().setShoot(isShoot);
    p.GetComponentInChildren<Enemy>().setType(typeMonster);
  }
  
  public static IEnumerator createThunder(Vector3 pos, Vector3 up, float timeDelay)
  {
    // The delay is divided only for a positive difficulty, so zero or negative values leave it
    // unchanged.
    if (Main.difficult > 0)
      timeDelay /= Main.difficult;
    yield return new WaitForSeconds(timeDelay);

    GameObject thunder = Main.pool.getEffectPool(THUNDER_RANDOM);
    // The thunder is placed one normal length above the hit point; a hit with normal (0,1,0) puts
    // it 1 unit up.
    thunder.transform.position = pos + up;
    thunder.transform.rotation = Quaternion.FromToRotation(thunder.transform.up, up) * thunder.transform.rotation;
  }
}
