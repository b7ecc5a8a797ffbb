/*
 * Keeps pre-built bullets, enemies and effects under one parent GameObject per type, so the game
 * reuses them instead of creating and destroying objects. The setXxxPool methods build each parent
 * and name it with a prefix plus the type number. They park the inactive copies at 2000 on every
 * axis. The getXxxPool methods later find that parent by the same name, switch on its first
 * inactive child and return it, and when none is inactive a per-category counter hands out active
 * children in turn. The scan methods walk the same parents to report whether enemies or stars are
 * live and which enemy is nearest the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pooling
{
  /// <summary>
  /// Each list holds parent objects whose children are the pooled instances; lookups match on the
  /// parent's name and take the first hit, so a second pool built for the same type is never
  /// returned by the getters.
  /// </summary>
  public List<GameObject> vBulletPooling = new List<GameObject>();
  public List<GameObject> vEnemyPooling  = new List<GameObject>();
  public List<GameObject> vEffectPooling = new List<GameObject>();
  
  /// <summary>
  /// Counters for the full-pool case, one per category. They are 0 after a free child was found,
  /// otherwise 1..childCount. They are shared by every type in a category, so a full draw from one
  /// type moves the position used for another.
  /// </summary>
  private int nearEnemyIndex;
  private int nearBulletIndex;
  private int nearEffectIndex;
  
  public void setEnemyPool(int type, int nEnemy, GameObject gameObj, int exlodeID)
  {
    // This empty GameObject becomes the pool's parent; the name given after the loop is the key
    // that getEnemyPool, getEnemyParent and RandomCreate.cantCreateMore search for.
    GameObject g = new GameObject();
        
    for (int i=0;i<nEnemy;i++)
    {
      GameObject b = Lib.loadGameObj(gameObj);
      b.SetActive(false);
      // The Enemy's child is turned off along with the instance; getEnemyPool turns both back on
      // when it hands the enemy out.
      b.GetComponent<Enemy>().child.gameObject.SetActive(false);
      b.GetComponent<Enemy>().setExplodeEff(exlodeID);
      // Blood is set to 0 once here, not on each reuse by getEnemyPool.
      b.GetComponent<Enemy>().setBlood(0);
      b.transform.SetParent(g.transform);
      // Idle instances sit at (2000, 2000, 2000) until a spawner sets their position.
      b.transform.position = Vector3.one * 2000f;
    }
    
    g.name = "poolEnemy" + type;
    // Only enemy parents get a tag; bullet and effect parents are found by name alone.
    g.tag = "EnemyParent";
    vEnemyPooling.Add(g);
  }
  
  public void setEffectPool(int type, int nEffect, GameObject gameObj)
  {
    GameObject g = new GameObject();
        
    for (int i=0;i<nEffect;i++)
    {
      GameObject b = Lib.loadGameObj(gameObj);
      b.SetActive(false);
      b.transform.SetParent(g.transform);
      
      b.transform.position = Vector3.one * 2000f;
    }
    
    g.name = "poolEffect" + type;
    vEffectPooling.Add(g);
  }
  
  public void setBulletPool(int type, int nBullet, GameObject obj, int idEx)
  {
    GameObject g = new GameObject();
        
    for (int i=0;i<nBullet;i++)
    {
      GameObject b = Lib.loadGameObj(obj);
      b.SetActive(false);
      b.GetComponent<Bullet>().child.gameObject.SetActive(false);
      b.transform.SetParent(g.transform);
      b.GetComponent<Bullet>().setExplodeEff(idEx);
      // Pooled flag and type are given once at creation; getBulletPool does not set them again.
      b.GetComponent<Bullet>().setPool(true);
      b.GetComponent<Bullet>().setType(type);
      b.transform.position = Vector3.one * 2000f;
    }
    
    g.name = "poolBullet" + type;
    vBulletPooling.Add(g);
  }
  
  public static List<Enemy> getAllEnemy()
  {
    return null;
  }
  
  public bool haveStarOnMap()
  {
    for (int i=0;i<vEffectPooling.Count;i++)
    {
      GameObject p = vEffectPooling[i];
      // Only the effect pool named with RandomCreate.STAR is examined, and any active child in it
      // makes the result true.
      if (p.name.Equals("poolEffect" + RandomCreate.STAR))
      {
        for (int j=0;j<p.transform.childCount;j++)
        {
          Transform h = p.transform.GetChild(j);
          if (!h.gameObject.activeSelf)
            continue;

          ItemDrop item = h.GetComponent<ItemDrop>();
          if (item.gameObject.activeSelf)
            return true;
        }
      }
      
    }

    return false;
  }
  
  public bool haveEnemyOnMap()
  {
    for (int i=0;i<vEnemyPooling.Count;i++)
    {
      GameObject p = vEnemyPooling[i];

      for (int j=0;j<p.transform.childCount;j++)
      {
        Transform h = p.transform.GetChild(j);
        if (!h.gameObject.activeSelf)
          continue;

        Enemy e = h.GetComponent<Enemy>();
        // Bosses and the listed type numbers are not counted, so the result is true only while
        // some other active enemy exists.
        if (e.isBoss)
          continue;

        if (e.getType() == 16)
          continue;

        if (e.getType() == RandomCreate.SURROUND)
          continue;

        if (e.getType() == 18)
          continue;

        if (e.getType() == 5)
          continue;

        if (e.getType() == 6)
          continue;

        if (e.gameObject.activeSelf)
          return true;
      }
    }

    return false;
  }
  
  public Transform getNearestEnemy()
  {
    // The first eligible enemy nearer than 1,000,000 units becomes the candidate, and nearer ones
    // replace it.
    float distanceMin = 1000000;
    int indexMin = -1;
    int childIndexMin = -1;
    for (int i=0;i<vEnemyPooling.Count;i++)
    {
      GameObject p = vEnemyPooling[i];

      for (int j=0;j<p.transform.childCount;j++)
      {
        Transform h = p.transform.GetChild(j);
        
        if (!h.gameObject.activeSelf)
          continue;

        Enemy e = h.GetComponent<Enemy>();
        int eType = e.getType();
        
        if (eType == 20)
          continue;

        if (eType == 16)
          continue;


        if (eType == 2)
          continue;

        if (eType == RandomCreate.SURROUND)
          continue;

        if (eType == 5)
          continue;

        if (eType == 6)
          continue;

        if (eType == 18)
          continue;
        
        if (e.isBoss)
          continue;

        // Rock monsters (type 13) are targetable only while they are out (action 2).
        if (eType == 13)
        {
          if (e.getAction() != 2)
            continue;
        }
          
        // Distance is measured to Main.p, so Main.p must be set before this runs.
        float distance = Vector3.Distance(h.position, Main.p.transform.position);
          
        if (distance < distanceMin)
        {
          distanceMin = distance;
          indexMin = i;
          childIndexMin = j;
        }
      }
    }

    if (indexMin != -1 && childIndexMin != -1)
    {
      Transform child = vEnemyPooling[indexMin].transform.GetChild(childIndexMin);
      // The nearest eligible enemy is returned only within 10 units; for example a nearest enemy
      // at 12 units gives null.
      if (child != null && Vector3.Distance(child.position, Main.p.transform.position) <= 10)
        return child;
    }

    return null;
    
  }
  /// <summary>
  /// Returns the first parent whose name matches, or null when no pool of that type was built.
  /// </summary>
  public Transform getBulletParent(int type)
  {
    for (int i=0;i<vBulletPooling.Count;i++)
    {
      GameObject p = vBulletPooling[i];
      if (p.name.Equals("poolBullet" + type))
        return p.transform;
    }

    return null;
  }
  
  public Transform getEnemyParent(int type)
  {
    for (int i=0;i<vEnemyPooling.Count;i++)
    {
      GameObject p = vEnemyPooling[i];
      if (p.name.Equals("poolEnemy" + type))
        return p.transform;
    }

    return null;
  }
  
  public GameObject getEnemyPool(int type)
  {
    GameObject objCheck = null;
    
    for (int i=0;i<vEnemyPooling.Count;i++)
    {
      GameObject p = vEnemyPooling[i];
      if (p.name.Equals("poolEnemy" + type))
      {
        objCheck = p;
        break;
      }
    }

    if (objCheck == null)
      return null;

    bool hasRipOut = false;
    for (int i=0;i<objCheck.transform.childCount;i++)
    {
      GameObject objChild = objCheck.transform.GetChild(i).gameObject;
      if (!objChild.activeSelf)
      {
        // Finding a free child resets the shared counter, so the next full-pool call starts again
        // at child 0.
        nearEnemyIndex = 0;
        hasRipOut = true;
        objChild.SetActive(true);
        objChild.GetComponent<Enemy>().child.gameObject.SetActive(true);
        // A handed-out enemy starts with shooting off; RandomCreate.createMonster sets it from its
        // isShoot argument after taking it.
        objChild.GetComponent<Enemy>().setShoot(false);

        return objChild;
      }
    }

    // obj not available
    if (!hasRipOut)
    {
      // Pool is full: recycles an active child without resetting it. The counter runs
      // 1..childCount and the child used is counter-1, so with 4 children calls return children
      // 0,1,2,3,0,1.
      nearEnemyIndex += 1;
      if (nearEnemyIndex > objCheck.transform.childCount)
        nearEnemyIndex = 1;

      return objCheck.transform.GetChild(nearEnemyIndex-1).gameObject;
    }

    return null;
  }
  
  public GameObject getBulletPool(int type)
  {
    GameObject objCheck = null;
    for (int i=0;i<vBulletPooling.Count;i++)
    {
      GameObject p = vBulletPooling[i];
      if (p.name.Equals("poolBullet" + type))
      {
        objCheck = p;
        break;
      }
    }

    if (objCheck == null)
      return null;

    bool hasRipOut = false;
    for (int i=0;i<objCheck.transform.childCount;i++)
    {
      GameObject objChild = objCheck.transform.GetChild(i).gameObject;
      if (!objChild.activeSelf)
      {
        nearBulletIndex = 0;
        hasRipOut = true;
        objChild.SetActive(true);
        // Unlike enemies, a bullet only gets its child re-enabled here; no shooting or other state
        // is changed.
        objChild.GetComponent<Bullet>().child.gameObject.SetActive(true);
        return objChild;
      }
    }

    // obj not available
    if (!hasRipOut)
    {
      // Same counter scheme as enemies; with 3 bullets, full-pool calls return children 0, 1, 2,
      // 0.
      nearBulletIndex += 1;
      if (nearBulletIndex > objCheck.transform.childCount)
        nearBulletIndex = 1;

      return objCheck.transform.GetChild(nearBulletIndex-1).gameObject;
    }

    return null;
  }
  
  public GameObject getEffectPool(int type)
  {
    GameObject objCheck = null;
    for (int i=0;i<vEffectPooling.Count;i++)
    {
      GameObject p = vEffectPooling[i];
      if (p.name.Equals("poolEffect" + type))
      {
        objCheck = p;
        break;
      }
    }

    if (objCheck == null)
      return null;

    bool hasRipOut = false;
    for (int i=0;i<objCheck.transform.childCount;i++)
    {
      GameObject objChild = objCheck.transform.GetChild(i).gameObject;
      if (!objChild.activeSelf)
      {
        nearEffectIndex = 0;
        hasRipOut = true;
        objChild.SetActive(true);
        return objChild;
      }
    }

    // obj not available
    if (!hasRipOut)
    {
      // Same scheme for effects; a child taken this way is still active and keeps its position
      // until the caller moves it.
      nearEffectIndex += 1;
      if (nearEffectIndex > objCheck.transform.childCount)
        nearEffectIndex = 1;

      return objCheck.transform.GetChild(nearEffectIndex-1).gameObject;
    }

    return null;
  }
}
