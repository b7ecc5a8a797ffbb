/*
 * These are integration tests for level scenes. Each test resets the World, loads a level by
 * number and then drives it through the static helpers below, which press and release joysticks
 * with synthetic pointer events, count active children under a pool parent and place a pooled
 * enemy. Time moves only through World.Frames, and results are read from static members of Main,
 * Item, Gun, Mission and Rms. Those statics outlive a test, which is why every test, and every
 * second scene inside one, begins with World.Reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10-18 in a level scene on a box planet.</summary>
public class LevelTests
{
    /// <summary>
    /// Only the position is filled in on the pointer event. Callers pass offsets such as (100, 0)
    /// for right or (0, -100) for down, and they call Release when the press must end; otherwise
    /// the stick stays held across all later frames of the test.
    /// </summary>
    public static void Hold(JoyStick stick, float x, float y)
    {
        stick.OnPointerDown(new PointerEventData { position = new Vector2(x, y) });
    }

    /// <summary>
    /// An empty event is enough to end the press; its position is left at the default.
    /// </summary>
    public static void Release(JoyStick stick) => stick.OnPointerUp(new PointerEventData());

    /// <summary>
    /// Counts direct children whose own active flag is set, so an object parked inactive in a pool
    /// is not counted, and grandchildren are never visited. Enumeration goes over a copy of the
    /// child list, so a child that moves during the loop does not disturb it.
    /// </summary>
    public static int Active(Transform parent)
    {
        int n = 0;
        foreach (Transform t in parent) if (t.gameObject.activeSelf) n++;
        return n;
    }

    /// <summary>
    /// Takes an object from the enemy pool for this type, places it with no rotation and only then
    /// sets its type. Callers can tune the returned Enemy further, for example with setTimeDelay or
    /// by changing scale and calling setType again.
    /// </summary>
    public static Enemy Spawn(int type, Vector3 pos)
    {
        GameObject g = Main.pool.getEnemyPool(type);
        g.transform.position = pos;
        g.transform.rotation = Quaternion.identity;
        g.GetComponent<Enemy>().setType(type);
        return g.GetComponent<Enemy>();
    }

    [Fact]
    public void LevelStartsWithItsPoolsAndTheShipLands()
    {
        World.Reset();
        Main main = World.Level(1, withShip: true);
        // Enemy pool 0 must hold 50 objects and effect pool 4 must hold 100 as soon as the level
        // has started, before any frame has run.
        Assert.Equal(50, main.gameObject.GetComponent<Main>() == main ? Main.pool.getEnemyParent(0).childCount : 0);
        Assert.NotNull(Main.pool.getEnemyParent(3));
        Assert.Equal(100, Main.pool.vEffectPooling.Find(g => g.name == "poolEffect4").transform.childCount);
        Assert.True(Main.startShip);
        Assert.False(main.getCanvas().activeSelf);
        // While the ship lands, the game canvas stays hidden. After 2400 frames the landing has
        // ended, the canvas and player body are shown and the Skip button is gone.
        World.Frames(60 * 40);
        Assert.False(Main.startShip);
        Assert.True(main.getCanvas().activeSelf);
        Assert.True(Main.p.getTransform().gameObject.activeSelf);
        Assert.Null(GameObject.Find("Skip"));
    }

    [Fact]
    public void SkipButtonEndsTheLanding()
    {
        World.Reset();
        Main main = World.Level(2, withShip: true);
        // Skipping and then waiting only 120 frames must reach the same end state that the full
        // landing reaches in the test above.
        GameObject.Find("Skip").AddComponent<ButtonEvent>().skip();
        World.Frames(60 * 2);
        Assert.False(Main.startShip);
        Assert.True(main.getCanvas().activeSelf);
        Assert.Null(GameObject.Find("Skip"));
    }

    [Fact]
    public void WavesComeOutOfThePortals()
    {
        World.Reset();
        World.Level(3);
        // The shoot stick is held pointing down for the whole run. After 720 frames at least two
        // enemies from pool 9 must be active and the time scale must be back at 1.
        Hold(Main.joyStickShoot, 0, -100);
        World.Frames(60 * 12);
        Assert.True(Active(Main.pool.getEnemyParent(9)) >= 2);
        Assert.Equal(1f, Time.timeScale);
        // Level 13's first wave opens five portals, plus one for each step of difficulty.
        World.Reset();
        // At difficulty 1 the first wave needs 5 + 1 = 6 portals.
        Main.difficult = 1;
        World.Level(13);
        Transform portals = GameObject.Find("Level/Capsule/ground/Portal").transform;
        // Portal objects from index 6 on are destroyed, which leaves exactly the six the wave
        // needs, so the count of active portal effects must be exactly 6.
        for (int i = 6; i < portals.childCount; i++) Object.Destroy(portals.GetChild(i).gameObject);
        World.Frames(60 * 11);
        Assert.Equal(6, Active(Main.pool.vEffectPooling.Find(g => g.name == "poolEffect" + RandomCreate.PORTAL).transform));
    }

    [Fact]
    public void PlayerMovesAimsAndShoots()
    {
        World.Reset();
        World.Level(1);
        // Holding the move stick to the right for 30 frames must carry the player more than 3
        // units along +x.
        Vector3 start = Main.p.transform.position;
        Hold(Main.joyStickMove, 100, 0);
        World.Frames(30);
        Release(Main.joyStickMove);
        Assert.True(Main.p.transform.position.x > start.x + 3);
        // The target is placed 6 units along +x, the direction that the shoot stick's (100, 0)
        // aims at. Its hp is then checked against 100, the full hp a type-0 monster shows
        // elsewhere in these tests.
        Enemy e = Spawn(0, Main.p.transform.position + new Vector3(6, 0, 0));
        e.setTimeDelay(100);
        Hold(Main.joyStickShoot, 100, 0);
        World.Frames(60);
        Assert.True(Active(Main.p.getPool().getBulletParent(Bullet.BASIC_ME)) > 0);
        Assert.True(e.getHp() < 100);
        Release(Main.joyStickShoot);
        // A homing missile that comes close to a monster beside its course hits it once and is gone.
        World.Frames(60);
        // The first monster is hit for exactly its remaining hp, so only the large monster placed
        // next stands near the missile's path.
        e.hitHp(e.getHp(), e.transform.position, Vector3.up);
        Transform body = Main.p.getTransform();
        // The target is 9.5 units ahead of the body and 1.5 to its right, beside the straight
        // course rather than on it. Scale 3 is set before setType is called again, so the type
        // setup runs with the new scale.
        Enemy big = Spawn(0, body.position + body.forward * 9.5f + body.right * 1.5f);
        big.scale = 3;
        big.setType(0);
        big.setTimeDelay(100);
        int full = big.getHp();
        Main.p.shoot(2, null);
        World.Frames(60 * 2);
        // Exactly one hit: hp falls by gun 2's damage once, and afterwards no player missile is
        // still active.
        Assert.Equal(full - Gun.getGun(2).getDamage(), big.getHp());
        Assert.Equal(0, Active(Main.p.getPool().getBulletParent(Bullet.MISSILE_ME)));
    }
}

public class LevelPlayTests
{
    /// <summary>
    /// Returns the AudioSource on child i of the scene's Sound object; the tests check slot 50.
    /// </summary>
    static AudioSource Sound(int i) => GameObject.Find("Sound").transform.GetChild(i).GetComponent<AudioSource>();

    [Fact]
    public void GrenadeFromTheItemStickHurtsMonstersInItsBlast()
    {
        World.Reset();
        World.Level(1);
        // Two grenades are in stock, so the short drag below must leave 2 and the long one must
        // leave 1.
        Item.getItem(0).setNum(2);
        Enemy near = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(3, 0, 3));
        Enemy far = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(15, 0, 0));
        near.setTimeDelay(100);
        far.setTimeDelay(100);
        Transform itemStick = GameObject.Find("Game/Canvas/item/0").transform;
        JoyStick stick = itemStick.gameObject.AddComponent<JoyStick>();
        // The stick stands 100 units from the camera, as on a camera-space canvas; its knob stays in that plane.
        itemStick.position = new Vector3(0, 0, 100);
        Transform knob = itemStick.GetChild(1);
        World.Frames(1);
        // A drag of 10 is released without using a grenade, while the drag of 300 below uses one,
        // so the threshold for throwing lies between the two.
        LevelTests.Hold(stick, 10, 0);
        World.Frames(5);
        LevelTests.Release(stick);
        Assert.Equal(2, Item.getItem(0).getNum());
        LevelTests.Hold(stick, 300, 0);
        World.Frames(5);
        // The knob follows the pointer to x = 300 and keeps the z of 100 that was given to the
        // stick above.
        Assert.Equal(new Vector3(300, 0, 100), knob.position);
        LevelTests.Release(stick);
        Assert.Equal(1, Item.getItem(0).getNum());
        Assert.Equal("1", itemStick.GetComponentInChildren<Text>().text);
        // near sits at (3, 0, 3), about 4.24 units away, and must be killed by the blast. far sits
        // 15 units away and must keep its full 100 hp.
        World.Frames(60 * 4);
        Assert.True(near.getHp() <= 0);
        Assert.Equal(100, far.getHp());
        // With time stopped the idle knob stays where it is.
        Time.timeScale = 0;
        World.Frames(1);
        Assert.False(float.IsNaN(knob.position.x));
        // The next level keeps none of this one's blasts, which would count against its own.
        Assert.True(LoadResources.explodeParent[5].transform.childCount > 0);
        World.Reset();
        World.Level(1);
        Assert.Equal(0, LoadResources.explodeParent[5].transform.childCount);
    }

    [Fact]
    public void ItemsHealShieldAndStarsArePickedUp()
    {
        World.Reset();
        World.Level(1);
        ButtonEvent heal = GameObject.Find("Game/Canvas/item/1").AddComponent<ButtonEvent>();
        Item.getItem(1).setNum(1);
        // Using heal at full hp plays sound 50 but keeps the single heal in stock.
        heal.useHP();
        Assert.True(Sound(50).isPlaying);
        Assert.Equal(1, Item.getItem(1).getNum());
        // 50 damage takes 100 hp down to 50. The heal then gives 80, so a spent heal adds 30, and
        // the stock drops to 0.
        Main.p.hitHp(50, Vector3.zero, Quaternion.identity);
        heal.useHP();
        Assert.Equal(80, Main.p.getHp());
        Assert.Equal(0, Item.getItem(1).getNum());
        Item.getItem(2).setNum(1);
        // With the shield opened, a second 50 damage leaves hp at 80.
        GameObject.Find("Game/Canvas/item/2").AddComponent<ButtonEvent>().useShield();
        Main.p.hitHp(50, Vector3.zero, Quaternion.identity);
        Assert.Equal(80, Main.p.getHp());
        // A star worth 7 and a bomb pickup are both placed on the player and sent toward him.
        // After 60 frames the map money is 7, one grenade (item 0) is in stock and the star object
        // is inactive again.
        GameObject star = Main.pool.getEffectPool(RandomCreate.STAR);
        star.transform.position = Main.p.transform.position;
        ItemDrop drop = star.GetComponent<ItemDrop>();
        drop.setType(ItemDrop.STAR);
        drop.setMoney(7);
        drop.initStar();
        drop.setTo(new[] { Main.p.transform.position, Vector3.up });
        GameObject bomb = Main.pool.getEffectPool(RandomCreate.ITEM_BOMB);
        bomb.transform.position = Main.p.transform.position;
        bomb.GetComponent<ItemDrop>().setType(ItemDrop.BOMB);
        bomb.GetComponent<ItemDrop>().initStar();
        bomb.GetComponent<ItemDrop>().setTo(new[] { Main.p.transform.position, Vector3.up });
        World.Frames(60);
        Assert.Equal(7, Main.getMoneyOnMap());
        Assert.Equal(1, Item.getItem(0).getNum());
        Assert.False(star.activeSelf);
    }

    [Fact]
    public void MonstersChaseHitDieAndDrop()
    {
        World.Reset();
        World.Level(4);
        // A monster 8 units away must close to within 3 units and hurt the player during 180
        // frames.
        Enemy e = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(8, 0, 0));
        World.Frames(60 * 3);
        Assert.True(Vector3.Distance(e.transform.position, Main.p.transform.position) < 3);
        Assert.True(Main.p.getHp() < 100);
        Transform stars = Main.pool.vEffectPooling.Find(g => g.name == "poolEffect4").transform;
        // 1000 damage kills it at once: it goes inactive and exactly one star becomes active in
        // effect pool 4.
        e.hitHp(1000, e.transform.position, Vector3.up);
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal(1, LevelTests.Active(stars));
        Main main = Main.getInstance();
        Assert.True(main.boss.isBoss);
        Assert.False(Mission.bossHasDie());
        // getHp() / 2 is integer division, so an odd hp leaves one point over; the fill check uses
        // two decimals. The hit that follows uses the boss's remaining hp, so it kills the boss.
        main.boss.hitHp(main.boss.getHp() / 2, Vector3.zero, Quaternion.identity);
        Assert.Equal(0.5f, Main.imgBossHp.fillAmount, 2);
        main.boss.hitHp(main.boss.getHp(), Vector3.zero, Quaternion.identity);
        Assert.True(Mission.bossHasDie());

        // While the ship brings the player in, the boss waits where the level put it.
        World.Reset();
        main = World.Level(4, withShip: true);
        Vector3 bossStart = main.boss.transform.position;
        // Frames run one at a time until the landing ends, with a cap of 1800, so the checks read
        // the state right as it ends.
        for (int f = 0; f < 60 * 30 && Main.startShip; f++) World.Frames(1);
        Assert.False(Main.startShip);
        Assert.Equal(100, Main.p.getHp());
        Assert.Equal(bossStart, main.boss.transform.position);

        // Level 14's boss walks at the player and throws its rock at him: one hit of the boss's damage.
        World.Reset();
        main = World.Level(14);
        // The boss starts 15 units from the player along -z and must move more than 3 units toward
        // +z in 180 frames. The player's hp must show exactly one hit of the boss's damage.
        Vector3 bossAt = Main.p.transform.position + new Vector3(0, 0, -15);
        main.boss.transform.position = bossAt;
        main.boss.setSpeed(2);
        World.Frames(60 * 3);
        Assert.True(main.boss.transform.position.z > bossAt.z + 3);
        Assert.Equal(100 - main.boss.damage, Main.p.getHp());

        // Killing level 25's boss ends the waves: the ship comes and the level is won.
        World.Reset();
        // The menu runs first and its save is kept across the reset, so level 25 starts from what
        // the menu wrote.
        World.Menu();
        World.Reset(keepSave: true);
        main = World.Level(25);
        // Item 2 is the shield used in the test above; its value is set to 1e7 and it is opened
        // before the long run.
        Item.getItem(2).setVlue(1e7f);
        Main.p.openShield();
        main.boss.hitHp(main.boss.getHp(), Vector3.zero, Quaternion.identity);
        World.Frames(20 * 30, 0.05f);
        Assert.True(main.end.GetComponent<EndGame>().isWin);
    }
}

public class EndOfLevelTests
{
    [Fact]
    public void ShipReturnWinsWithRewardAndUnlocksAGun()
    {
        World.Reset();
        World.Menu();
        // currLevel is set to 2 after the menu and carried into the level through the kept save.
        MainUI.currLevel = 2;
        World.Reset(keepSave: true);
        Main main = World.Level(24);
        Item.getItem(2).setVlue(1e7f);
        Main.p.openShield();
        // 50 money is on the map before the run, and after the win the bank must hold at least
        // 150.
        Main.addMoneyOnMap(50);
        LevelTests.Hold(Main.joyStickShoot, 0, -100);
        World.Frames(20 * 140, 0.05f);
        Assert.True(Main.shipAction >= 4);
        World.Frames(20 * 7, 0.05f);
        EndGame end = main.end.GetComponent<EndGame>();
        Assert.True(end.isWin);
        Assert.Equal(2, Rms.loadRMSInt("gunUnlock"));
        Assert.Equal(1, Rms.loadRMSInt("gunUnlockNew1"));
        int[] status = Mission.missionStatusArray();
        // The first three entries of the mission status must all be 1.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { status[0], status[1], status[2] });
        Assert.True(Upgrade.getMoney() >= 150);
        World.Frames(20 * 5, 0.05f);
        Assert.Equal("UNLOCK SHOTGUN", main.end.transform.Find("Complete/Star/bone/StarAll/4").GetComponentInChildren<Text>().text);
        // Once the ship has come back, the level clock stands still: 1200 more frames leave
        // getTotalTime unchanged.
        float clock = main.getTotalTime();
        World.Frames(20 * 60, 0.05f);
        Assert.True(Main.shipAction >= 4);
        Assert.Equal(clock, main.getTotalTime());
    }

    [Fact]
    public void DeathShowsTheEndScreenLost()
    {
        World.Reset();
        Main main = World.Level(1);
        Main.addMoneyOnMap(30);
        // 60 damage of 100 leaves 40, a bar of 0.4. The second 60 takes hp past zero.
        Main.p.hitHp(60, Vector3.zero, Quaternion.identity);
        Assert.Equal(0.4f, Main.imgHp.fillAmount, 2);
        Assert.Equal(0, Mission.missionStatusArray()[3]);
        Main.p.hitHp(60, Vector3.zero, Quaternion.identity);
        World.Frames(60);
        Assert.True(main.end.activeSelf);
        Assert.False(main.end.GetComponent<EndGame>().isWin);
        Assert.True(main.end.transform.Find("Lose").gameObject.activeSelf);
        // The end screen's score shows the 30 money that was added to the map.
        Assert.Equal("30", main.end.transform.Find("Score").GetComponentInChildren<Text>().text);
        // A heal used after death leaves hp at 0.
        Main.getInstance().useItem(1);
        Assert.Equal(0, Main.p.getHp());
    }
}

public class LevelFlowTests
{
    /// <summary>
    /// Reads the first Text under the dialog clone; the true argument includes inactive children.
    /// </summary>
    static string Hint() => GameObject.Find("Dialog(Clone)").GetComponentInChildren<Text>(true).text;

    [Fact]
    public void LevelTutorialLeadsThroughItsSteps()
    {
        World.Reset();
        Main.isTutorial = true;
        // Level 0 with the tutorial flag raises gun 0 to level 30 and hides the move stick by
        // scaling it to zero.
        Main main = World.Level(0, withShip: true);
        Assert.Equal(30, Gun.getGun(0).getLevel());
        Assert.Equal(Vector3.zero, Main.joyStickMove.transform.localScale);
        World.Frames(60 * 40);
        Assert.False(Main.startShip);
        World.Frames(60 * 5);
        Assert.Equal(AllText.tut1[0], Hint());
        LevelTests.Hold(Main.joyStickMove, 100, 0);
        World.Frames(60 * 7);
        Assert.Equal(AllText.tut1[1], Hint());
        Assert.True(Main.joyStickShoot.gameObject.activeSelf);
        // backToMain is a coroutine and must be started on main. After 420 frames the level
        // tutorial flag is off, the menu tutorial flag is on and gunLevel0 reads -1.
        main.StartCoroutine(main.backToMain());
        World.Frames(60 * 7);
        Assert.False(Main.isTutorial);
        Assert.True(MainUI.isTutorial);
        Assert.Equal(-1, Rms.loadRMSInt("gunLevel0"));
    }

    [Fact]
    public void PauseResumeRestartAndHome()
    {
        World.Reset();
        Main main = World.Level(1);
        ButtonEvent buttons = GameObject.Find("Game/Canvas/Pause").AddComponent<ButtonEvent>();
        buttons.gameObject.AddComponent<Button>();
        buttons.pauseGame();
        // Pausing sets the time scale to 0.01 rather than 0.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.True(main.isPause);
        Assert.NotNull(GameObject.Find("pause"));
        buttons.resumeGame();
        World.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("pause"));
        string loaded = null;
        // This handler stays subscribed for the rest of the test, so loaded first records level1
        // from the restart and later main from home.
        SceneManager.sceneLoaded += (s, m) => loaded = s.name;
        buttons.resetGame();
        World.Frames(60 * 2);
        Assert.Equal("level1", loaded);
        Assert.False(Main.isInitShip);
        World.Reset();
        World.Level(1);
        buttons = GameObject.Find("Game/Canvas/Pause").AddComponent<ButtonEvent>();
        buttons.gameObject.AddComponent<Button>();
        buttons.home();
        World.Frames(60 * 2);
        Assert.Equal("main", loaded);
    }

    [Fact]
    public void WeaponPanelSwitchesGunsAndFillsTheReload()
    {
        World.Reset();
        World.Level(1);
        Transform list = GameObject.Find("Game/Canvas/MainGun/ListGun").transform;
        ButtonEvent shotgun = list.GetChild(1).gameObject.AddComponent<ButtonEvent>();
        shotgun.gameObject.AddComponent<Image>();
        // With the lock child active, gun2 keeps gun 0; once the lock is inactive, the shotgun at
        // index 1 is chosen.
        list.GetChild(1).Find("lock").gameObject.SetActive(true);
        shotgun.gun2();
        Assert.Equal(0, Main.myGun);
        list.GetChild(1).Find("lock").gameObject.SetActive(false);
        shotgun.gun2();
        Assert.Equal(1, Main.myGun);
        LevelTests.Hold(Main.joyStickShoot, 0, 100);
        World.Frames(3);
        Image fill = shotgun.GetComponent<Image>();
        // After 3 frames of shooting, the shotgun icon's fill is below 0.2 and at least 5 pellets
        // are active. Within 60 frames of release the fill is back at 1.
        Assert.True(fill.fillAmount < 0.2f);
        Assert.True(LevelTests.Active(Main.p.getPool().getBulletParent(Bullet.SHOTGUN_ME)) >= 5);
        LevelTests.Release(Main.joyStickShoot);
        World.Frames(60);
        Assert.Equal(1f, fill.fillAmount);
        // After a switch to the plasma gun its shots leave the shotgun's icon full.
        ButtonEvent plasma = list.GetChild(4).gameObject.AddComponent<ButtonEvent>();
        // Gun slot 4 is the plasma gun; while it fires, the shotgun's icon stays at 1.
        list.GetChild(4).Find("lock").gameObject.SetActive(false);
        plasma.gun5();
        LevelTests.Hold(Main.joyStickShoot, 0, 100);
        World.Frames(3);
        Assert.Equal(1f, fill.fillAmount);
    }

    [Fact]
    public void TimeBombSlowsTimeAndIdleSticksReleaseIt()
    {
        World.Reset();
        Main main = World.Level(1);
        // Left idle for 360 frames, the level slows time to 0.05, and two frames of move input
        // bring it back to 1.
        World.Frames(60 * 6);
        Assert.Equal(0.05f, Time.timeScale);
        LevelTests.Hold(Main.joyStickMove, 100, 0);
        World.Frames(2);
        Assert.Equal(1f, Time.timeScale);
        Item.getItem(3).setNum(1);
        // One time bomb in stock is used. After 300 frames time runs below 0.3, and after another
        // 300 frames it is back at 1.
        main.useItem(3);
        Assert.Equal(0, Item.getItem(3).getNum());
        World.Frames(60 * 5);
        Assert.True(Time.timeScale < 0.3f);
        // Main.scale() must equal the inverse of the time scale to three decimals: 0.25, for
        // example, gives 4.
        Assert.Equal(1 / Time.timeScale, Main.scale(), 3);
        World.Frames(60 * 5);
        Assert.Equal(1f, Time.timeScale);
    }
}

public class AllLevelsTests
{
    [Fact]
    public void EveryLevelStartsAndRunsItsWaves()
    {
        // Levels 0 to 29 are each loaded fresh and run 400 frames with the shoot stick held down.
        // The level number goes into the assert message, so a failure names the level.
        for (int level = 0; level < 30; level++)
        {
            World.Reset();
            Main main = World.Level(level);
            Assert.NotEmpty(Main.pool.vEnemyPooling);
            LevelTests.Hold(Main.joyStickShoot, 0, -100);
            World.Frames(20 * 20, 0.05f);
            Assert.True(main.getTotalTime() >= 19, "level " + level);
        }
    }
}
