/*
 * These are two xUnit tests that build small scenes by hand with World helpers and drive them
 * frame by frame. The first assembles a Demo prefab of five scenes with captions, then checks the
 * captions, their timed reveal, the skip path and the tutorial gun level. The second checks the
 * cloud's fade, the arrow's bob, the console that opens only on the eleventh tap, and the money
 * cheat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2 and 19: the opening demo and the small helpers.</summary>
public class HelperTests
{
    [Fact]
    public void OpeningDemoShowsItsCaptionsAndCanBeSkipped()
    {
        World.Reset();
        GameObject demo = World.Prefab("Demo");
        // Captions per scene: scenes 0 and 1 get two each and scenes 2 to 4 one each, seven Text
        // objects in all. Filled in order they take AllText.demo 0-1, 2-3, 4, 5 and 6, so scene
        // 4's first caption is index 6.
        int[] captions = { 2, 2, 1, 1, 1 };
        for (int s = 0; s < 5; s++)
            for (int c = 0; c < captions[s]; c++) World.Add<Image>("Scene" + s + "/" + c, demo).gameObject.AddComponent<Text>();
        World.Add<ButtonEvent>("SkipDemo", demo);
        demo.AddComponent<Demo>();
        Resources.assets["prefabs/Demo"] = demo;
        Main.isStartDemo = Main.isTutorial = true;
        World.Level(0, withShip: true);
        Transform shown = GameObject.Find("Demo").transform;
        Assert.Equal(AllText.demo[0], shown.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(AllText.demo[6], shown.GetChild(4).GetChild(0).GetComponent<Text>().text);
        Assert.False(shown.GetChild(0).GetChild(1).gameObject.activeSelf);
        World.Frames(60 * 5);
        Assert.True(shown.GetChild(0).GetChild(1).gameObject.activeSelf);
        World.Frames(60 * 5);
        Assert.True(shown.GetChild(1).gameObject.activeSelf);
        Assert.NotNull(shown.GetChild(1).GetComponent<ImageTextFadeIn>());
        shown.Find("SkipDemo").GetComponent<ButtonEvent>().skipDemo();
        World.Frames(60 * 2);
        Assert.Equal(1, Rms.loadRMSInt("demo"));
        Assert.False(Main.isStartDemo);
        Assert.Null(GameObject.Find("Demo"));
        Assert.Equal(30, Gun.getGun(0).getLevel());
    }

    [Fact]
    public void CloudArrowConsoleAndCheat()
    {
        World.Reset();
        GameObject cloud = new GameObject("Cloud");
        Material m = cloud.AddComponent<MeshRenderer>().material;
        m.SetColor("_TintColor", new Color(1, 1, 1, 0.8f));
        cloud.AddComponent<Cloud>();
        // After 60 frames the tint alpha must have moved off its starting 0.8 without reaching 0.
        World.Frames(60);
        float a = m.GetColor("_TintColor").a;
        Assert.True(a > 0 && a < 0.8f);
        RectTransform arrow = (RectTransform)new GameObject("Arrow").transform;
        arrow.gameObject.AddComponent<ArrowHint>();
        // The arrow must first dip below 0 on y, and 30 frames later it must be back above -12.5.
        World.Frames(20);
        Assert.True(arrow.anchoredPosition.y < 0);
        World.Frames(30);
        Assert.True(arrow.anchoredPosition.y > -12.5f);
        Resources.assets["prefabs/console"] = World.Prefab("Console");
        ButtonEvent button = new GameObject("Version").AddComponent<ButtonEvent>();
        // Ten taps leave no console clone, and the eleventh creates one, so the count that opens
        // it is reached on tap eleven.
        for (int i = 0; i < 10; i++) button.showConsole();
        Assert.Null(GameObject.Find("Console(Clone)"));
        button.showConsole();
        Assert.NotNull(GameObject.Find("Console(Clone)"));
        button.addMoney();
        Assert.Equal(100000, Upgrade.getMoney());
    }
}
