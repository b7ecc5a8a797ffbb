/*
 * These tests cover the menu side: the loading scene's choice between demo and menu, the planet
 * menu's zones, locks, difficulty and missions, how a win carries over into unlocked zones and
 * stars, the menu tutorial, screen switching, upgrades and the shop. Tests that expect a scene
 * load read its name from SceneManager.sceneLoaded. Saved state is read back through Rms keys, and
 * World.Reset(keepSave: true) is used where a second scene must see what the first one saved.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 1-9: loading screen, demo, planet menu, unlocks, zones, menu tutorial, screens, upgrade, shop.</summary>
public class MenuTests
{
    /// <summary>
    /// Subscribes a recorder, runs 480 frames and unsubscribes, then returns the name of the last
    /// scene loaded in that span, or null if none was. Removing the handler keeps a later call from
    /// also writing into this call's local.
    /// </summary>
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
        // With nothing saved, the loading screen goes to level0. Once demo and tutorial are both
        // saved as 1, it goes to main.
        Assert.Equal("level0", Loaded());
        Rms.saveRMSInt("demo", 1);
        Rms.saveRMSInt("tutorial", 1);
        new GameObject("LoadSave").AddComponent<LoadSave>();
        Assert.Equal("main", Loaded());
        // A sign-in answer that comes again, while the scene loads or after, loads nothing more and
        // reaches no destroyed loading screen.
        System.IO.TextWriter output = System.Console.Out;
        var log = new System.IO.StringWriter();
        // Console output is captured in log and restored before the asserts, so a failing assert
        // does not leave the output redirected.
        System.Console.SetOut(log);
        int loads = 0;
        System.Action<Scene, LoadSceneMode> count = (s, m) => loads++;
        SceneManager.sceneLoaded += count;
        new GameObject("LoadSave").AddComponent<LoadSave>();
        World.Frames(2);
        // Connect is answered twice: two frames after a fresh loading screen starts, and again
        // after the 480 frames in which its scene loads. Only one load may come of it.
        UM_GameServiceManager.Instance.Connect();
        World.Frames(60 * 8);
        UM_GameServiceManager.Instance.Connect();
        World.Frames(2);
        SceneManager.sceneLoaded -= count;
        System.Console.SetOut(output);
        Assert.Equal(1, loads);
        Assert.DoesNotContain("destroyed", log.ToString());
    }

    /// <summary>
    /// Returns the Text shown in the zone description's Info panel.
    /// </summary>
    static Text Info(MainUI ui) => ui.transform.Find("Decription/Info").GetComponentInChildren<Text>();

    [Fact]
    public void PlanetMenuShowsZonesLocksAndMissions()
    {
        World.Reset();
        MainUI ui = World.Menu();
        Transform button = ui.transform.Find("Button");
        // levelUp moves from zone A to zone B. B shows a lock hint because A is not done, and the
        // first panel's lock child is active.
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
        // Three difficultUp calls leave MainUI.difficult[1][0] at 2, from 0 to 1 to 2 and then
        // held, and at that top value the right arrow is hidden.
        ui.difficultUp();
        ui.difficultUp();
        ui.difficultUp();
        Assert.Equal(2, MainUI.difficult[1][0]);
        Assert.False(ui.transform.Find("Decription/Difficult/right").gameObject.activeSelf);
    }
}

public class MenuFlowTests
{
    [Fact]
    public void WinUnlocksNextZoneWithItsStars()
    {
        World.Reset();
        World.Menu();
        World.Prefabs();
        GameObject end = Object.Instantiate(LoadResources.endUI);
        // Win flags 1, 1, 1, 0 save m2 as 1 and leave m3 at -1, matching the third and the fourth
        // flag, and they set jumToNextLevel to 1.
        EndGameFor(end).setArrayWin(new[] { 1, 1, 1, 0 }, new[] { "a", "b", "c", "d" });
        Assert.Equal(1, Rms.loadRMSInt("jumToNextLevel"));
        Assert.Equal(1, Rms.loadRMSInt("m2"));
        Assert.Equal(-1, Rms.loadRMSInt("m3"));
        // The kept save lets the menu open zone 0-1 and record three stars for 0-0-0. The menu
        // also sets jumToNextLevel back to -1 and moves currLevel to 1.
        World.Reset(keepSave: true);
        MainUI ui = World.Menu();
        World.Frames(60 * 5);
        Assert.Equal(1, Rms.loadRMSInt("lockMap0-1"));
        Assert.False(MainUI.lockMap[0][1]);
        Assert.Equal(3, Rms.loadRMSInt("star0-0-0"));
        Assert.Equal(3, MainUI.getTotalStar());
        Assert.Equal(-1, Rms.loadRMSInt("jumToNextLevel"));
        Assert.Equal(1, MainUI.currLevel);
    }

    static EndGame EndGameFor(GameObject end) => end.GetComponent<EndGame>();

    [Fact]
    public void PlayingAZoneLoadsItsLevelUnlessLocked()
    {
        World.Reset();
        MainUI ui = World.Menu();
        ui.levelUp();
        ui.playerGame();
        // Playing the zone reached by levelUp plays sound 50 and loads no scene. After levelDown
        // and one difficultUp, the open zone loads level1 at difficulty 1.
        Assert.True(GameObject.Find("Sound").transform.GetChild(50).GetComponent<AudioSource>().isPlaying);
        World.Frames(30);
        Assert.Equal(1f, Camera.main.GetComponent<AudioSource>().volume);
        ui.levelDown();
        ui.difficultUp();
        string loaded = null;
        SceneManager.sceneLoaded += (s, m) => loaded = s.name;
        ui.playerGame();
        World.Frames(60 * 4);
        Assert.Equal("level1", loaded);
        Assert.Equal(1, Main.level);
        Assert.Equal(1, Main.difficult);
    }

    [Fact]
    public void MenuTutorialWalksThroughItsHintsAndCanBeSkipped()
    {
        World.Reset();
        MainUI.isTutorial = true;
        MainUI ui = World.Menu();
        // Hints advance with time (tut2[0], then [1]) and with actions: levelUp brings [2], and on
        // the upgrade screen selecting gun 0 turns [5] into [6].
        Text hint = GameObject.Find("Dialog(Clone)").GetComponentInChildren<Text>();
        World.Frames(60 * 4);
        Assert.Equal(AllText.tut2[0], hint.text);
        World.Frames(60 * 5);
        Assert.Equal(AllText.tut2[1], hint.text);
        ui.levelUp();
        World.Frames(60 * 4);
        Assert.Equal(AllText.tut2[2], hint.text);
        ui.goToChar();
        World.Frames(60);
        Transform upgradeHint = MainUI.charactor.transform.Find("Hint");
        Assert.Equal(AllText.tut2[5], upgradeHint.GetComponentInChildren<Text>().text);
        MainUI.charactor.transform.Find("List/0").GetComponent<ButtonEvent>().selectGunUpdate();
        Assert.Equal(AllText.tut2[6], upgradeHint.GetComponentInChildren<Text>().text);
        GameObject skip = new GameObject("Skip");
        // Skipping clears the flag and saves tutorial as 1, the value that makes the loading
        // screen go straight to main in the test above.
        skip.AddComponent<ButtonEvent>().skipTutorial();
        Assert.False(MainUI.isTutorial);
        Assert.Equal(1, Rms.loadRMSInt("tutorial"));
    }

    [Fact]
    public void MenuScreensOpenAndGoBack()
    {
        World.Reset();
        // deadCount starts at 3. After all the screens and 840 more frames, the Admob object is
        // gone and the count is 0.
        ButtonEvent.deadCount = 3;
        MainUI ui = World.Menu();
        Assert.NotNull(GameObject.Find("Admob"));
        ui.goToChar();
        World.Frames(60);
        Assert.True(MainUI.charactor.activeSelf);
        Assert.False(MainUI.main.activeSelf);
        MainUI.charactor.transform.Find("Back").GetComponent<ButtonEvent>().backToMain();
        World.Frames(60);
        Assert.True(MainUI.main.activeSelf);
        Assert.False(MainUI.charactor.activeSelf);
        ui.goToShop();
        World.Frames(60);
        Assert.True(MainUI.shop.activeSelf);
        ui.gotToSetting();
        Assert.True(MainUI.setting.activeSelf);
        ui.gotoTop();
        World.Frames(60 * 2);
        Assert.False(MainUI.top.activeSelf);
        // Opening the leaderboard without a sign-in shows no top screen; a dialog asks to log in.
        Assert.Equal(AllText.loginGameCenter, GameObject.Find("Dialog(Clone)").GetComponentInChildren<Text>().text);
        World.Frames(60 * 14);
        Assert.Null(GameObject.Find("Admob"));
        Assert.Equal(0, ButtonEvent.deadCount);
    }
}

public class UpgradeAndShopTests
{
    static bool Played(int sound) => GameObject.Find("Sound").transform.GetChild(sound).GetComponent<AudioSource>().isPlaying;

    /// <summary>
    /// Returns the Upgrade on a fresh menu's upgrade screen, with the given money and after 60
    /// frames to open it.
    /// </summary>
    static Upgrade OpenUpgrade(int money)
    {
        World.Reset();
        MainUI ui = World.Menu();
        Upgrade.setMoney(money);
        ui.goToChar();
        World.Frames(60);
        return MainUI.charactor.GetComponent<Upgrade>();
    }

    [Fact]
    public void UpgradeScreenUpgradesGunsItemsAndHp()
    {
        Upgrade up = OpenUpgrade(1000);
        ButtonEvent buttons = up.transform.Find("Buttons").GetComponent<ButtonEvent>();
        up.transform.Find("List/1").GetComponent<ButtonEvent>().selectGunUpdate();
        Assert.Equal(1, up.gun.getID());
        Assert.True(Played(50));
        up.transform.Find("List/0").GetComponent<ButtonEvent>().selectGunUpdate();
        Assert.Equal(0, up.gun.getID());
        // Money is traced through the purchases: a gun level takes 1000 to 900, an item 900 to 800
        // and an hp level 800 to 500.
        buttons.nextGunLevel();
        Assert.Equal(900, Upgrade.getMoney());
        World.Frames(1);
        Assert.Contains("0:20", up.transform.Find("Info").GetComponentInChildren<Text>().text);
        // Once gunEnd0 is saved, one frame raises gun 0 to level 1 and saves it.
        Rms.saveRMSString("gunEnd0", "1");
        World.Frames(1);
        Assert.Equal(1, Gun.getGun(0).getLevel());
        Assert.Equal(1, Rms.loadRMSInt("gunLevel0"));
        buttons.setTabItem();
        Assert.Equal(1, up.getType());
        buttons.buyItem();
        Assert.Equal(1, Item.getItem(0).getNum());
        Assert.Equal(800, Upgrade.getMoney());
        buttons.nextHpLevel();
        Assert.Equal(500, Upgrade.getMoney());
        Rms.saveRMSString("hpEnd", "1");
        World.Frames(1);
        Assert.Equal(1, Player.getLevel());
        Assert.True(Upgrade.getCharHpRefresh());
        // With no connection, asking for a reward shows the internet hint.
        buttons.showReward();
        Assert.Equal(AllText.internet, up.transform.Find("Hint").GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ShopPurchasesAnswerUnpaid()
    {
        World.Reset();
        MainUI ui = World.Menu();
        ui.goToShop();
        World.Frames(60);
        // Purchases stay unpaid by default: buying items 0 and 2 and restoring leaves all three
        // flags false and shows the internet hint. After SetPaid for shoot_ads, buying item 2 sets
        // remove-ads and saves it as 1.
        MainUI.shop.transform.Find("Items/0/Buy").GetComponent<ButtonEvent>().buy();
        MainUI.shop.transform.Find("Items/2/Buy").GetComponent<ButtonEvent>().buy();
        MainUI.shop.transform.Find("Items/1/Buy").GetComponent<ButtonEvent>().restorePurchase();
        Assert.False(InApp.alreadyX2Money || InApp.alreadyX2Time || InApp.alreadyRemoveAds);
        Assert.Equal(-1, Rms.loadRMSInt("shoot_x2money"));
        Assert.Equal(AllText.internet, MainUI.shop.transform.Find("Hint").GetComponentInChildren<Text>().text);
        BillingService.SetPaid("shoot_ads");
        MainUI.shop.transform.Find("Items/2/Buy").GetComponent<ButtonEvent>().buy();
        Assert.True(InApp.alreadyRemoveAds);
        Assert.Equal(1, Rms.loadRMSInt("shoot_ads"));
    }
}
