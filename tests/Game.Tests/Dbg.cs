using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Dbg
{
    readonly ITestOutputHelper o;
    public Dbg(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void D()
    {
        World.Reset();
        Main m = World.Level(3);
        LevelTests.Hold(Main.joyStickShoot, 0, 100);
        for (int i = 0; i < 12; i++) { World.Frames(60); o.WriteLine(i + " t=" + m.getTotalTime() + " ts=" + Time.timeScale + " act=" + LevelTests.Active(Main.pool.getEnemyParent(9)) + " portal=" + LevelTests.Active(Main.pool.vEffectPooling.Find(g => g.name == "poolEffect1").transform) + " dir=" + Main.joyStickShoot.getDirection()); }
    }
}
