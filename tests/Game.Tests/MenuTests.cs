using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-9: loading screen, demo, planet menu, unlocks, zones, menu tutorial, screens, upgrade, shop.</summary>
public class MenuTests
{
    static string Loaded()
    {
        string loaded = null;
        System.Action<Scene, LoadSceneMode> record = (s, m) => loaded = s.name;
        SceneManager.sceneLoaded += record;
        World.Frames(60 * 8);
        SceneManager.sceneLoaded -= record;
        return loaded;
    }

    [Fact]
    public void LoadingScreenAsksForDemoThenMenu()
    {
        World.Reset();
        new GameObject("LoadSave").AddComponent<LoadSave>();
        Assert.Equal("level0", Loaded());
        Rms.saveRMSInt("demo", 1);
        Rms.saveRMSInt("tutorial", 1);
        new GameObject("LoadSave").AddComponent<LoadSave>();
        Assert.Equal("main", Loaded());
    }

    static Text Info(MainUI ui) => ui.transform.Find("Decription/Info").GetComponentInChildren<Text>();

    [Fact]
    public void PlanetMenuShowsZonesLocksAndMissions()
    {
        World.Reset();
        MainUI ui = World.Menu();
        Transform button = ui.transform.Find("Button");
        Assert.Equal("Soyama A", button.GetComponentInChildren<Text>().text);
        Assert.Equal(AllText.decription1[0], Info(ui).text);
        Assert.Equal(AllText.SONGSOT, ui.transform.Find("Decription/Missions/0").GetComponentInChildren<Text>().text);
        ui.levelUp();
        Assert.Equal("Soyama B", button.GetComponentInChildren<Text>().text);
        Assert.Equal("Complete Soyama A to unlock this zone", Info(ui).text);
        Assert.True(ui.transform.Find("Scroll/Panel/0/lock").gameObject.activeSelf);
        ui.GetComponentInChildren<ScrollSnapRect>().NextScreen();
        Assert.Equal(1, MainUI.currPage);
        Assert.Equal("Get more 15 Star to unlock this planet", Info(ui).text);
        ui.difficultUp();
        ui.difficultUp();
        ui.difficultUp();
        Assert.Equal(2, MainUI.difficult[1][0]);
        Assert.False(ui.transform.Find("Decription/Difficult/right").gameObject.activeSelf);
    }
}
