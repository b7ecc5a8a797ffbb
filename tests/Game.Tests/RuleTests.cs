/*
 * Checks the game's rules one scenario at a time with xUnit facts. Every test except the mission
 * one first calls World.Reset. It then builds only what it needs: the prefab fields, the menu or a
 * level scene. It drives the game classes directly and steps frames with World.Frames so timed
 * behaviour can run, at 60 frames per simulated second. Saved values are read back through Rms,
 * where a missing int key answers -1, so an unchanged -1 shows that nothing was written.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void PoolingHandsOutFreeObjectsThenRecycles()
    {
        World.Reset();
        // Only the prefab fields are filled here, with no level scene, so the pool below is built
        // by hand and made the one Main uses.
        World.Prefabs();
        Pooling pool = new Pooling();
        Main.pool = pool;
        // Index 0 gets a pool of three enemies. Index 7 was never set up, so asking for it yields
        // null.
        pool.setEnemyPool(0, 3, LoadResources.enemy[0], 0);
        Assert.Null(pool.getEnemyPool(7));
        // Three requests give three distinct objects, and the next three requests return them in
        // the same order. The pool hands them out again in turn rather than growing.
        GameObject[] got = { pool.getEnemyPool(0), pool.getEnemyPool(0), pool.getEnemyPool(0) };
        Assert.Equal(3, new System.Collections.Generic.HashSet<GameObject>(got).Count);
        Assert.Same(got[0], pool.getEnemyPool(0));
        Assert.Same(got[1], pool.getEnemyPool(0));
        Assert.Same(got[2], pool.getEnemyPool(0));
        // The cycle would next give got[0], so getting the deactivated got[2] instead shows that
        // an inactive object is preferred.
        got[2].SetActive(false);
        Assert.Same(got[2], pool.getEnemyPool(0));
        // With the three enemies set to types 4, 3 and 16, none counts as on the map. Switching
        // one to type 0 turns haveEnemyOnMap true.
        got[0].GetComponent<Enemy>().setType(4);
        got[1].GetComponent<Enemy>().setType(3);
        got[2].GetComponent<Enemy>().setType(16);
        Assert.False(pool.haveEnemyOnMap());
        got[2].GetComponent<Enemy>().setType(0);
        Assert.True(pool.haveEnemyOnMap());
    }

    [Fact]
    public void RingsAndPortalsSpawnOnTheGround()
    {
        World.Reset();
        World.Level(1);
        Transform centre = new GameObject("centre").transform;
        // The centre sits 0.1 above the box planet's top face at y = 20, and the ring members must
        // land on that face.
        centre.position = new Vector3(0, 20.1f, 0);
        RandomCreate.createSurround(centre, 20, 0, 4, 10, true, 15);
        Assert.Equal(4, LevelTests.Active(Main.pool.getEnemyParent(RandomCreate.SURROUND)));
        foreach (Transform beam in Main.pool.getEnemyParent(RandomCreate.SURROUND))
            if (beam.gameObject.activeSelf) Assert.Equal(20f, beam.position.y, 1);
        // A second ring, made with 30 in place of 10, still leaves exactly four members active.
        RandomCreate.createSurround(centre, 20, 0, 4, 30, true, 15);
        Assert.Equal(4, LevelTests.Active(Main.pool.getEnemyParent(RandomCreate.SURROUND)));
        Transform portal = GameObject.Find("Level/Capsule/ground/Portal/0").transform;
        // Three monsters at scale 0.5 come from portal 0. After two seconds one is active and
        // after four seconds all three are.
        RandomCreate.createMonterPortal(portal, 0, 0, 1, 3, false, 0.5f);
        World.Frames(60 * 2);
        Transform monsters = Main.pool.getEnemyParent(0);
        Assert.Equal(1, LevelTests.Active(monsters));
        World.Frames(60 * 2);
        Assert.Equal(3, LevelTests.Active(monsters));
        foreach (Transform m in monsters)
            if (m.gameObject.activeSelf) Assert.Equal(0.5f, m.GetComponent<Enemy>().scale);
    }

    [Fact]
    public void SaveAnswersMissingKeysAndKeepsWhatIsWritten()
    {
        World.Reset();
        // Keys never written answer -1 for ints and null for strings.
        Assert.Equal(-1, Rms.loadRMSInt("nothing"));
        Assert.Null(Rms.loadRMSString("money"));
        // An int and the money are both written before Rms.update and both read back unchanged
        // afterwards.
        Rms.saveRMSInt("zone0", 2);
        Upgrade.setMoney(40);
        Rms.update();
        Application.persistentDataPath = Application.persistentDataPath;
        Assert.Equal(2, Rms.loadRMSInt("zone0"));
        Assert.Equal(40, Upgrade.getMoney());
    }

    [Fact]
    public void MissionStatusesFollowTheLevelsEvents()
    {
        // Mission.setAllMisson is called without World.Reset, so the statuses depend only on the
        // Mission calls made here.
        Mission.setAllMisson(2, 5, 6, 12);
        Assert.Equal(new[] { 1, 0, 1, 1 }, Mission.missionStatusArray());
        Assert.False(Mission.bossHasDie());
        // One useHp, one killBoss and 19 missGem calls turn the first status to 0 and the second
        // to 1.
        Mission.useHp();
        Mission.killBoss();
        for (int i = 0; i < 19; i++) Mission.missGem();
        Assert.Equal(new[] { 0, 1, 1, 1 }, Mission.missionStatusArray());
        // The twentieth missGem call together with one move call turns the last two statuses to 0.
        Mission.missGem();
        Mission.move();
        Assert.Equal(new[] { 0, 1, 0, 0 }, Mission.missionStatusArray());
        Assert.True(Mission.bossHasDie());
        // A new setAllMisson call leaves bossHasDie true, so the boss kill outlasts the mission
        // reset.
        Mission.setAllMisson(0, 1, 4, 7);
        Assert.True(Mission.bossHasDie());
        Mission.shipComing();
        Mission.killAllMonster();
        Mission.hitPlayer();
        Main.p = null;
        Assert.Equal(new[] { 1, 1, 0, 0 }, Mission.missionStatusArray());
        Assert.Equal(AllText.KHONGMATMAU, Mission.getMissionByIndex(2).getName());
    }

    [Fact]
    public void UpgradesCostMoneyWaitAndAreRefusedWithoutIt()
    {
        World.Reset();
        World.Menu();
        Gun.initGun();
        Item.initItem();
        Gun laser = Gun.getGun(0), flame = Gun.getGun(3);
        // The flame gun costs 400, so 399 is one short. The request is refused, the wait stays 0,
        // the money is untouched and the source at child 50 of "Sound" plays.
        Assert.Equal(400, flame.getPrice());
        Upgrade.setMoney(399);
        flame.setWaitToNextLevel();
        Assert.Equal(0f, flame.getWait());
        Assert.Equal(399, Upgrade.getMoney());
        Assert.True(GameObject.Find("Sound").transform.GetChild(50).GetComponent<AudioSource>().isPlaying);
        // With alreadyX2Time set, the laser's wait rounds up to 10 seconds. The two laser requests
        // together take 100 of the money.
        InApp.alreadyX2Time = true;
        laser.setWaitToNextLevel();
        Assert.Equal(10, Mathf.CeilToInt(laser.getWait()));
        laser.setWaitToNextLevel();
        Assert.Equal(299, Upgrade.getMoney());
        InApp.alreadyX2Time = false;
        // The grenade costs 200, taking 299 down to 99, and its wait rounds up to 30 seconds.
        Item grenade = Item.getItem(0);
        grenade.setWaitToNextLevel();
        Assert.Equal(99, Upgrade.getMoney());
        Assert.Equal(30, Mathf.CeilToInt(grenade.getWait()));
        // The waits are over once their saved end times lie in the past: each raises its level once,
        // and a new start, reading the save, raises nothing again.
        Rms.saveRMSString("gunEnd0", "1");
        Rms.saveRMSString("itemEnd0", "1");
        // UpdateAll is called twice, yet each level rises only once. The grenade's value then
        // reads 400.
        Gun.UpdateAll();
        Gun.UpdateAll();
        Assert.Equal(1, laser.getLevel());
        Assert.Equal(1, grenade.getLevel());
        Assert.Equal(400f, grenade.getValue());
        // Rebuilding the guns and items re-reads the save, and a further UpdateAll leaves both
        // levels at 1.
        Gun.initGun();
        Item.initItem();
        Gun.UpdateAll();
        Assert.Equal(1, Gun.getGun(0).getLevel());
        Assert.Equal(1, Item.getItem(0).getLevel());
        // After setGun(29), two nextLevel calls end at level 30, not 31.
        laser.setGun(29);
        laser.nextLevel();
        laser.nextLevel();
        Assert.Equal(30, laser.getLevel());
    }

    [Fact]
    public void RockMonsterWaitsForItsWakeThenRollsRocksWithItsDamage()
    {
        World.Reset();
        World.Level(12);
        // The shoot stick is held downward for the whole test.
        LevelTests.Hold(Main.joyStickShoot, 0, -100);
        Enemy rock = Main.pool.getEnemyParent(13).GetChild(7).GetComponent<Enemy>();
        Vector3 at = rock.transform.position;
        // For one second without a wake the rock monster stays in action 0 and does not move from
        // its start.
        World.Frames(60);
        Assert.Equal(0, rock.getAction());
        Assert.Equal(at, rock.transform.position);
        // Forcing action 1 moves it on to action 2 within two frames. Its rolling rocks appear in
        // the ROCK_ROLL bullet pool carrying its own damage.
        rock.setAction(1);
        World.Frames(2);
        Assert.Equal(2, rock.getAction());
        Transform rolls = Main.pool.getBulletParent(Bullet.ROCK_ROLL);
        Assert.True(LevelTests.Active(rolls) > 0);
        foreach (Transform roll in rolls)
            if (roll.gameObject.activeSelf) Assert.Equal(rock.damage, roll.GetComponent<Bullet>().damage);
        // Six seconds later it is back in action 0.
        World.Frames(60 * 6);
        Assert.Equal(0, rock.getAction());
    }

    [Fact]
    public void EndScreenSavesProgressOnlyForARealWin()
    {
        World.Reset();
        World.Menu();
        World.Prefabs();
        EndGame end = Object.Instantiate(LoadResources.endUI).GetComponent<EndGame>();
        // With no mission won, nothing is saved under missionComplete.
        end.setArrayWin(new[] { 0, 0, 0, 0 }, new[] { "a", "b", "c", "d" });
        Assert.Equal(-1, Rms.loadRMSInt("missionComplete"));
        // In the tutorial, even two won missions save nothing under missionComplete.
        Main.isTutorial = true;
        end.setArrayWin(new[] { 1, 1, 0, 0 }, new[] { "a", "b", "c", "d" });
        Assert.Equal(-1, Rms.loadRMSInt("missionComplete"));
        Assert.Equal(2, end.GetComponentInChildren<starFxController>().ea);
        Main.isTutorial = false;
        // The next two maps of zone 0 are unlocked and a star count is preset. A win at level 2
        // then saves jumToNextPage and missionComplete as 1, while jumToNextLevel is never
        // written.
        MainUI.lockMap[0][1] = MainUI.lockMap[0][2] = false;
        MainUI.star[0][0][0] = 14;
        MainUI.currLevel = 2;
        end.setArrayWin(new[] { 1, 0, 0, 0 }, new[] { "a", "b", "c", "d" });
        Assert.Equal(1, Rms.loadRMSInt("jumToNextPage"));
        Assert.Equal(-1, Rms.loadRMSInt("jumToNextLevel"));
        Assert.Equal(1, Rms.loadRMSInt("missionComplete"));
    }

    [Fact]
    public void MenuStarTotalAndDifficultyBounds()
    {
        World.Reset();
        MainUI ui = World.Menu();
        // The total adds the stars from every zone and level: 3 + 4 = 7.
        MainUI.star[0][0][0] = 3;
        MainUI.star[2][1][2] = 4;
        Assert.Equal(7, MainUI.getTotalStar());
        // Lowering the difficulty from 0 keeps it at 0.
        ui.difficultDown();
        Assert.Equal(0, MainUI.difficult[0][0]);
        // Raising it saves the new value under "difficult<zone>-<level>".
        ui.difficultUp();
        Assert.Equal(1, Rms.loadRMSInt("difficult0-0"));
        // On the next level the difficulty rises to 1 in memory, but no save key is written for
        // it.
        ui.levelUp();
        ui.difficultUp();
        Assert.Equal(1, MainUI.difficult[0][1]);
        Assert.Equal(-1, Rms.loadRMSInt("difficult0-1"));
        // After these level steps currLevel reads 2 and the right arrow button is hidden.
        ui.levelUp();
        ui.levelUp();
        Assert.Equal(2, MainUI.currLevel);
        Assert.False(ui.transform.Find("Button/right").gameObject.activeSelf);
    }

    [Fact]
    public void PickupsAreDrawnInByTheMagnetAndTakenClose()
    {
        World.Reset();
        World.Level(1);
        // Item 4 gets setItem(2) before any pickup appears.
        Item.getItem(4).setItem(2);
        Vector3 start = Main.p.transform.position;
        // Drop places a one-coin star pickup x units to the side of Main.p's start. Its path runs
        // from that point toward Vector3.up.
        ItemDrop Drop(float x)
        {
            GameObject g = Main.pool.getEffectPool(RandomCreate.STAR);
            ItemDrop d = g.GetComponent<ItemDrop>();
            d.setType(ItemDrop.STAR);
            d.setMoney(1);
            d.initStar();
            Vector3 at = start + new Vector3(x, 0, 0);
            g.transform.position = at;
            d.setTo(new[] { at, Vector3.up });
            return d;
        }
        // The distances 6.5 and 7.5 lie on either side of the reach being tested.
        ItemDrop inRange = Drop(6.5f), outOfRange = Drop(7.5f);
        // The far pickup's position is sampled after 20 frames and must be unchanged 60 frames
        // later.
        World.Frames(20);
        Vector3 far = outOfRange.transform.position;
        World.Frames(60);
        // The near pickup is taken and deactivated, and its one coin is counted on the map.
        Assert.False(inRange.gameObject.activeSelf);
        Assert.Equal(far, outOfRange.transform.position);
        Assert.Equal(1, Main.getMoneyOnMap());
    }

    [Fact]
    public void EnemyBombHurtsThePlayerByDistance()
    {
        World.Reset();
        World.Level(8);
        // Blast sets off a thrown enemy bomb at the given distance beside Main.p and returns the
        // hp it took.
        int Blast(float distance)
        {
            GameObject g = Main.pool.getBulletPool(13);
            Bullet b = g.GetComponent<Bullet>();
            b.setType(Bullet.BOMB_THROW);
            b.setPlayerHit();
            g.transform.position = Main.p.transform.position + new Vector3(distance, 0, 0);
            int before = Main.p.getHp();
            b.IExplode();
            return before - Main.p.getHp();
        }
        // The damage falls with distance: 20 at 4 units, 10 at 6 and nothing at 9.
        Assert.Equal(20, Blast(4));
        Assert.Equal(10, Blast(6));
        Assert.Equal(0, Blast(9));
        // A bomb from no pool goes, and its blast plays on under the shared parent.
        Bullet loose = Object.Instantiate(LoadResources.bomb).GetComponent<Bullet>();
        loose.setExplodeEff(3);
        loose.setType(Bullet.BOMB_THROW);
        // The effect is fetched before the explosion so that it can still be checked once the bomb
        // itself is gone.
        GameObject blast = loose.getExplodeEff();
        loose.explode();
        World.Frames(1);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(loose == null);
        Assert.True(blast != null && blast.activeSelf);
    }

    [Fact]
    public void CooldownWaitsItsSecondsAndJoystickAngle()
    {
        World.Reset();
        GameObject slot = new GameObject("slot");
        // The icon and fill children exist before Cooldown is added, and one frame lets its Start
        // run.
        World.Make("icon", slot);
        Image fill = World.Add<Image>("fill", slot);
        Cooldown cool = slot.AddComponent<Cooldown>();
        World.Frames(1);
        // A two-second cooldown has not begun waiting in the same frame it is set.
        cool.setCoolDown(2);
        Assert.False(cool.isWaiting());
        // One second in, it is waiting and the fill reads about 0.5 to one decimal place.
        World.Frames(60);
        Assert.True(cool.isWaiting());
        Assert.Equal(0.5f, fill.fillAmount, 1);
        // After 65 more frames, a little over two seconds in total, it has finished.
        World.Frames(65);
        Assert.False(cool.isWaiting());
        JoyStick stick = new GameObject("stick").AddComponent<JoyStick>();
        // The angle is given in degrees: straight up is 90 and left is 180. A zero direction gives
        // 0.
        stick.direction = new Vector3(0, 5, 0);
        Assert.Equal(90f, stick.getAngleJoy(), 3);
        stick.direction = new Vector3(-5, 0, 0);
        Assert.Equal(180f, stick.getAngleJoy(), 3);
        stick.direction = Vector3.zero;
        Assert.Equal(0f, stick.getAngleJoy());
    }
}
