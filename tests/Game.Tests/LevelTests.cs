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
