using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 10-18 in a level scene on a box planet.</summary>
public class LevelTests
{
    public static void Hold(JoyStick stick, float x, float y)
    {
        stick.OnPointerDown(new PointerEventData { position = new Vector2(x, y) });
    }

    public static void Release(JoyStick stick) => stick.OnPointerUp(new PointerEventData());

    public static int Active(Transform parent)
    {
        int n = 0;
        foreach (Transform t in parent) if (t.gameObject.activeSelf) n++;
        return n;
    }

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
        Assert.Equal(50, main.gameObject.GetComponent<Main>() == main ? Main.pool.getEnemyParent(0).childCount : 0);
        Assert.NotNull(Main.pool.getEnemyParent(3));
        Assert.Equal(100, Main.pool.vEffectPooling.Find(g => g.name == "poolEffect4").transform.childCount);
        Assert.True(Main.startShip);
        Assert.False(main.getCanvas().activeSelf);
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
        Hold(Main.joyStickShoot, 0, -100);
        World.Frames(60 * 12);
        Assert.True(Active(Main.pool.getEnemyParent(9)) >= 2);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PlayerMovesAimsAndShoots()
    {
        World.Reset();
        World.Level(1);
        Vector3 start = Main.p.transform.position;
        Hold(Main.joyStickMove, 100, 0);
        World.Frames(30);
        Release(Main.joyStickMove);
        Assert.True(Main.p.transform.position.x > start.x + 3);
        Enemy e = Spawn(0, Main.p.transform.position + new Vector3(6, 0, 0));
        e.setTimeDelay(100);
        Hold(Main.joyStickShoot, 100, 0);
        World.Frames(60);
        Assert.True(Active(Main.p.getPool().getBulletParent(Bullet.BASIC_ME)) > 0);
        Assert.True(e.getHp() < 100);
    }
}

public class LevelPlayTests
{
    static AudioSource Sound(int i) => GameObject.Find("Sound").transform.GetChild(i).GetComponent<AudioSource>();

    [Fact]
    public void GrenadeFromTheItemStickHurtsMonstersInItsBlast()
    {
        World.Reset();
        World.Level(1);
        Item.getItem(0).setNum(2);
        Enemy near = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(3, 0, 3));
        Enemy far = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(15, 0, 0));
        near.setTimeDelay(100);
        far.setTimeDelay(100);
        Transform itemStick = GameObject.Find("Game/Canvas/item/0").transform;
        JoyStick stick = itemStick.gameObject.AddComponent<JoyStick>();
        World.Frames(1);
        LevelTests.Hold(stick, 300, 0);
        World.Frames(5);
        LevelTests.Release(stick);
        Assert.Equal(1, Item.getItem(0).getNum());
        Assert.Equal("1", itemStick.GetComponentInChildren<Text>().text);
        World.Frames(60 * 4);
        Assert.True(near.getHp() <= 0);
        Assert.Equal(100, far.getHp());
    }

    [Fact]
    public void ItemsHealShieldAndStarsArePickedUp()
    {
        World.Reset();
        World.Level(1);
        ButtonEvent heal = GameObject.Find("Game/Canvas/item/1").AddComponent<ButtonEvent>();
        Item.getItem(1).setNum(1);
        heal.useHP();
        Assert.True(Sound(50).isPlaying);
        Assert.Equal(1, Item.getItem(1).getNum());
        Main.p.hitHp(50, Vector3.zero, Quaternion.identity);
        heal.useHP();
        Assert.Equal(80, Main.p.getHp());
        Assert.Equal(0, Item.getItem(1).getNum());
        Item.getItem(2).setNum(1);
        GameObject.Find("Game/Canvas/item/2").AddComponent<ButtonEvent>().useShield();
        Main.p.hitHp(50, Vector3.zero, Quaternion.identity);
        Assert.Equal(80, Main.p.getHp());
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
        Enemy e = LevelTests.Spawn(0, Main.p.transform.position + new Vector3(8, 0, 0));
        World.Frames(60 * 3);
        Assert.True(Vector3.Distance(e.transform.position, Main.p.transform.position) < 3);
        Assert.True(Main.p.getHp() < 100);
        Transform stars = Main.pool.vEffectPooling.Find(g => g.name == "poolEffect4").transform;
        e.hitHp(1000, e.transform.position, Vector3.up);
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal(1, LevelTests.Active(stars));
        Main main = Main.getInstance();
        Assert.True(main.boss.isBoss);
        Assert.False(Mission.bossHasDie());
        main.boss.hitHp(main.boss.getHp() / 2, Vector3.zero, Quaternion.identity);
        Assert.Equal(0.5f, Main.imgBossHp.fillAmount, 2);
        main.boss.hitHp(main.boss.getHp(), Vector3.zero, Quaternion.identity);
        Assert.True(Mission.bossHasDie());
    }
}
