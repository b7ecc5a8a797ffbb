// Test helper: plays the scene's part. It builds the few objects, names and components the scripts
// look up (the scenes and prefabs are Unity data, not in this repository) and steps frames.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    /// <summary>
    /// This inactive holder keeps every prefab built for the current test out of the scene's
    /// updates. It survives scene loads and is replaced on each Reset.
    /// </summary>
    static GameObject assets;

    /// <summary>An empty scene, a fresh save folder and the game's statics back at their start.</summary>
    public static void Reset(bool keepSave = false)
    {
        // Loading the scene does not remove the "Fader" and "Assets" objects, so they are found
        // and destroyed by name here.
        SceneManager.LoadScene("test");
        foreach (string name in new[] { "Fader", "Assets" })
        {
            GameObject g = GameObject.Find(name);
            if (g != null) UnityEngine.Object.Destroy(g);
        }
        if (assets != null) UnityEngine.Object.Destroy(assets);
        // Unity's Destroy takes effect at the end of a frame, so one frame is stepped before
        // anything new is built.
        Frames(1);
        // Each test gets its own empty save folder under the system temp path, named by a fresh
        // GUID. With keepSave set, the previous folder, and so the previous saves, stays in use.
        if (!keepSave) Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Time.timeScale = 1;
        // Registered assets, time scale and the game's static flags, level, difficulty and Main.p
        // all return to their start values. This way one test's state cannot reach the next.
        Resources.assets.Clear();
        Main.isTutorial = Main.isStartDemo = MainUI.isTutorial = MainUI.jumToNextLevel = MainUI.jumToNextPage = false;
        Main.level = Main.difficult = 0;
        Main.p = null;
        MainUI.missionComplete = null;
        Main.timeBack = 0;
        // The new holder is made inactive and DontDestroyOnLoad before LoadResources.init runs.
        assets = new GameObject("Assets");
        assets.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(assets);
        LoadResources.init();
    }

    /// <summary>
    /// Each step advances the engine by seconds, 1/60 by default. With the default, 60 frames are
    /// one second and 60 * 2 are two.
    /// </summary>
    public static void Frames(int n, float seconds = 1f / 60)
    {
        for (int i = 0; i < n; i++) Engine.Step(seconds);
    }

    /// <summary>The object at path ("a/b/c"), made with its parents where missing.</summary>
    public static GameObject Make(string path, GameObject under = null)
    {
        // Without a parent, the first segment is looked up only among root objects through the
        // leading "/". With a parent, every segment is looked up relative to it.
        Transform t = under == null ? null : under.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = t == null ? GameObject.Find("/" + part)?.transform : t.Find(part);
            // Each missing segment is created and attached without keeping its world position. For
            // "a/b/c" where only "a" exists, "b" and "c" are created under it.
            if (next == null)
            {
                next = new GameObject(part).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        return t.gameObject;
    }

    /// <summary>
    /// Make finds an existing object, so calling Add twice on one path puts a second component on
    /// the same object.
    /// </summary>
    public static T Add<T>(string path, GameObject under = null) where T : Component, new() => Make(path, under).AddComponent<T>();

    public static Text Text(string path, GameObject under = null) => Add<Text>(path, under);

    /// <summary>A prefab: kept under an inactive holder, so only its clones run.</summary>
    public static GameObject Prefab(string name) => Make(name, assets);

    public static GameObject Particle(string name)
    {
        // The particle prefab has a ParticleSystem on its root and on child "a", an empty child
        // "b", and a ParticleSizeReset on the root.
        GameObject g = Prefab(name);
        g.AddComponent<ParticleSystem>();
        Make("a", g).AddComponent<ParticleSystem>();
        Make("b", g);
        g.AddComponent<ParticleSizeReset>();
        return g;
    }

    /// <summary>A bullet prefab: root, its moving child and the child's model.</summary>
    public static GameObject BulletPrefab(string name)
    {
        GameObject g = Prefab(name);
        // The model at child/model gets both a collider and a particle system, and the root gets
        // its own collider, audio source and line renderer before Bullet.
        Make("child/model", g).AddComponent<BoxCollider>();
        g.transform.Find("child/model").gameObject.AddComponent<ParticleSystem>();
        g.AddComponent<BoxCollider>();
        g.AddComponent<AudioSource>();
        g.AddComponent<LineRenderer>();
        g.AddComponent<Bullet>();
        return g;
    }

    public static GameObject EnemyPrefab(string name)
    {
        GameObject g = Prefab(name);
        // Enemies use layer 10, the same as the level's boss. The player uses 9 and the ground 8.
        g.layer = 10;
        Make("body/model", g).AddComponent<MeshRenderer>();
        // The collider is 2 by 4 by 2 units.
        g.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
        g.AddComponent<Enemy>();
        return g;
    }

    public static GameObject Pickup(string name)
    {
        GameObject g = Prefab(name);
        Make("model", g);
        g.AddComponent<ItemDrop>();
        return g;
    }

    /// <summary>The sound effects: "Sound" with one audio source per index.</summary>
    public static void Sound()
    {
        // This makes 70 children, "Sound/0" to "Sound/69", each with one AudioSource. "Sound"
        // itself is made at the root.
        for (int i = 0; i < 70; i++) Add<AudioSource>("Sound/" + i);
    }

    /// <summary>The prefabs LoadResources names, put into its fields.</summary>
    public static void Prefabs()
    {
        // One prefab of each kind fills every slot of its kind. All 14 explosions share one
        // object, as do all 5 appear effects and all 13 enemy types, so a pool index picks a pool
        // but not a different model.
        GameObject explode = Particle("Explode");
        LoadResources.explode = new GameObject[14];
        for (int i = 0; i < 14; i++) LoadResources.explode[i] = explode;
        GameObject effect = Particle("Effect");
        LoadResources.appears = new[] { effect, effect, effect, effect, effect };
        // The glow effect is also registered under "prefabs/glow" for code that loads it by path.
        Resources.assets["prefabs/glow"] = effect;
        LoadResources.glow = LoadResources.seekerFlare = LoadResources.LightningStrike = effect;
        LoadResources.crack = LoadResources.crack2 = LoadResources.cactusDrill = effect;
        LoadResources.dustBoss = LoadResources.rockDrill2 = LoadResources.ShatteredGround = effect;
        GameObject enemy = EnemyPrefab("Monster");
        LoadResources.enemy = new GameObject[13];
        for (int i = 0; i < 13; i++) LoadResources.enemy[i] = enemy;
        LoadResources.LightningBeams = enemy;
        LoadResources.star = Pickup("Star");
        LoadResources.itemBomb = LoadResources.itemHealth = LoadResources.itemShield = LoadResources.itemEnergy = Pickup("Item");
        // A single bullet prefab stands for every bullet and projectile field and is handed to the
        // player for its weapons.
        GameObject bullet = BulletPrefab("Bullet");
        LoadResources.bulletPlasma = LoadResources.bulletTree = LoadResources.bulletStone = LoadResources.tornado = bullet;
        LoadResources.missle = LoadResources.lazer = LoadResources.frame = LoadResources.bomb = LoadResources.darkSmoke = bullet;
        LoadResources.machineGun = Prefab("MachineGun");
        Make("Fire", LoadResources.machineGun);
        LoadResources.rockFall = Prefab("RockFall");
        LoadResources.ship = Prefab("Ship");
        Make("model", LoadResources.ship);
        LoadResources.skip = Prefab("Skip");
        LoadResources.pauseUI = Prefab("Pause");
        Add<Button>("Resume", LoadResources.pauseUI);
        LoadResources.missionComplete = Prefab("MissionComplete");
        Make("text", LoadResources.missionComplete);
        LoadResources.diaglog = Prefab("Dialog");
        Add<TextMove>("Box/Text", LoadResources.diaglog).gameObject.AddComponent<Text>();
        LoadResources.endUI = EndPrefab();
        LoadResources.mainPlayer = PlayerPrefab(bullet);
    }

    static GameObject EndPrefab()
    {
        GameObject end = Prefab("End");
        // Home and Restart each get a Button, an Image and an arrow position.
        foreach (string b in new[] { "Home", "Restart" })
        {
            Add<Button>(b, end).gameObject.AddComponent<Image>();
            Make(b + "/ArrowPos", end);
        }
        Make("Complete/Effect", end);
        Make("Complete/Star/ArrowPos", end);
        Add<starFxController>("Complete/Star/fx", end);
        // The completion screen gets five stars under Complete/Star/bone/StarAll, each with a
        // renderer, a sound, a glow child and a text child.
        for (int i = 0; i < 5; i++)
        {
            GameObject s = Make("Complete/Star/bone/StarAll/" + i, end);
            s.AddComponent<ParticleSystemRenderer>();
            s.AddComponent<AudioSource>();
            Add<ParticleSystemRenderer>("glow", s);
            Add<Text>("Image", s);
        }
        Make("Lose", end);
        Text("Score/Text", end);
        // The four mission texts are Mission/0 to Mission/3. EndGame is added only once all of
        // these children exist.
        for (int i = 0; i < 4; i++) Text("Mission/" + i, end);
        end.AddComponent<EndGame>();
        return end;
    }

    static GameObject PlayerPrefab(GameObject bullet)
    {
        GameObject p = Prefab("Player");
        // The player starts 0.1 above the top face of the level's box planet, at the centre.
        p.transform.position = new Vector3(0, 20.1f, 0);
        p.layer = 9;
        p.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        Make("child", p);
        // There are five weapon slots, each with a Gun/Fire point, and slot 4 also gets a Charge
        // child.
        for (int i = 0; i < 5; i++) Make("Body/Weapons/" + i + "/Gun/Fire", p);
        Make("Body/Weapons/4/Charge", p);
        Make("shadow", p);
        Player player = p.AddComponent<Player>();
        // The shared bullet prefab fills seven bullet entries as well as the grenade and time
        // bomb.
        for (int i = 0; i < 7; i++) player.bullet[i] = bullet;
        player.grenade = player.timeBomb = bullet;
        player.plasmaHit = Particle("PlasmaHit");
        return p;
    }

    /// <summary>
    /// A level scene on a box planet (40 units wide, centred on the origin, top face at y = 20) with the
    /// HUD Main looks up, then Main on the camera. The first frame runs Main.Start.
    /// </summary>
    public static Main Level(int level, bool withShip = false)
    {
        // Main.level and Main.isInitShip are set before Main is added at the end, so its Start
        // sees them.
        Prefabs();
        Main.level = level;
        Main.isInitShip = withShip;
        Make("Canvas");
        Add<AudioSource>("Level");
        GameObject ground = Make("Level/Capsule/ground");
        ground.layer = 8;
        // The 40-unit box collider centred on the origin puts the top face at y = 20. Every spawn
        // mark below is placed on that face.
        ground.AddComponent<BoxCollider>().size = new Vector3(40, 40, 40);
        Make("Pos", ground).transform.position = new Vector3(0, 20, 0);
        // The 18 portals run along z = 12 at x = -17, -15, ... up to 17. The eight "Pos" marks run
        // along z = 8 at x = -14 to 14 in steps of 4.
        for (int i = 0; i < 18; i++) Make("Portal/" + i, ground).transform.position = new Vector3(-17 + 2 * i, 20, 12);
        for (int i = 0; i < 8; i++) Make("Pos/" + i, ground).transform.position = new Vector3(-14 + 4 * i, 20, 8);
        // The marks other levels spawn from: four rows of eight, each with four points.
        for (int r = 0; r < 4; r++)
            for (int i = 0; i < 8; i++)
                for (int k = 0; k < 4; k++)
                    Make("Pos" + r + "/" + i + "/" + k, ground).transform.position = new Vector3(-14 + 4 * i, 20, -12 + 3 * r + k);
        foreach (string name in new[] { "Portal2", "PosPlant", "EPos" })
            for (int i = 0; i < 2; i++) Make(name + "/" + i, ground).transform.position = new Vector3(-8 + 16 * i, 20, -6);
        foreach (Transform e in ground.transform.Find("EPos")) e.gameObject.AddComponent<BoxCollider>();
        Make("Hold", ground);
        Make("Level/Capsule/collider");
        GameObject boss = Make("Boss");
        // The two bosses start 0.1 above the face in the far corners, at x = 15 and x = -15 with z
        // = 15.
        boss.transform.position = new Vector3(15, 20.1f, 15);
        boss.layer = 10;
        Make("body", boss);
        boss.AddComponent<BoxCollider>();
        boss.AddComponent<Enemy>();
        GameObject boss2 = Make("Boss2/boss");
        boss2.transform.position = new Vector3(-15, 20.1f, 15);
        Make("body", boss2);
        boss2.AddComponent<Enemy>();
        Resources.assets["prefabs/Storm"] = BulletPrefab("Storm");
        GameObject boss3 = Prefab("Boss3");
        // The Boss3 prefab's hand is a Bullet whose child is the stone under it. The prefab is
        // registered under "prefabs/Monster/Boss3".
        Make("body/hand", boss3).AddComponent<Bullet>().child = Make("body/hand/stone", boss3).transform;
        Make("body/hand/stone/model", boss3);
        boss3.AddComponent<Enemy>();
        Resources.assets["prefabs/Monster/Boss3"] = boss3;
        Add<MeshRenderer>("Level/Capsule/bg/cloud/0");
        GameObject canvas = Make("Game/Canvas");
        // The HUD has four mission images and four item slots. Each slot has a count text, a fill
        // image, a focus effect, an arrow position and a Cooldown, while only slot 0 also gets a
        // ButtonEvent.
        for (int i = 0; i < 4; i++) Add<Image>("Mission/" + i, canvas);
        for (int i = 0; i < 4; i++)
        {
            Text("item/" + i + "/num", canvas);
            Add<Image>("item/" + i + "/fill", canvas);
            Add<FocusEff>("item/" + i + "/focus", canvas);
            Make("item/" + i + "/ArrowPos", canvas);
            Add<Cooldown>("item/" + i, canvas);
        }
        Add<ButtonEvent>("item/0", canvas);
        foreach (string s in new[] { "Stick1", "Stick2" })
        {
            // Each stick gets four children and an arrow position before its JoyStick is added.
            for (int i = 0; i < 4; i++) Make(s + "/" + i, canvas);
            Make(s + "/ArrowPos", canvas);
            Add<JoyStick>(s, canvas);
        }
        Text("Time", canvas);
        Text("Money1/icon", canvas);
        Add<Image>("Hp/Hp", canvas);
        Make("Hp/ArrowPos", canvas);
        Make("Hp/2", canvas);
        Make("Arrow", canvas);
        Add<Image>("BossHp/Hp", canvas);
        for (int i = 0; i < 5; i++)
        {
            Make("MainGun/ListGun/" + i + "/icon", canvas);
            Make("MainGun/ListGun/" + i + "/lock", canvas);
            Make("MainGun/ListGun/" + i + "/arrow", canvas);
        }
        Make("Pause", canvas);
        Make("IconGun/ArrowPos", canvas);
        Make("IconGun2/ArrowPos", canvas);
        Add<Image>("Splash", canvas).gameObject.AddComponent<SplashColor>();
        Text("Game/UI/FPS");
        Make("Game/Enemy");
        Add<Image>("Game/Damage/flash").gameObject.AddComponent<BloodFlash>();
        Add<Camera>("Game/CameraUI");
        Sound();
        GameObject cam = Make("Game/Cam/Camera");
        // The camera is tagged MainCamera before Main is added last, once every object it looks up
        // exists.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<SoundMn>();
        Main main = cam.AddComponent<Main>();
        Frames(1);
        return main;
    }

    /// <summary>
    /// The menu scene: "Main" holds MainUI with its buttons, zone description and the planet pages;
    /// the screens it opens are prefabs under "prefabs/". The first frame runs MainUI.Start.
    /// </summary>
    public static MainUI Menu()
    {
        // The menu needs the same 70 sound sources as a level.
        Sound();
        GameObject cam = Make("Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        // Each screen the menu opens is built as an inactive prefab and registered under its
        // "prefabs/" path.
        Resources.assets["prefabs/glow"] = Particle("Glow");
        GameObject admob = Prefab("Admob");
        admob.AddComponent<Admob>();
        Resources.assets["prefabs/Admob"] = admob;
        GameObject dialog = Prefab("Dialog");
        Add<TextMove>("Box/Text", dialog).gameObject.AddComponent<Text>();
        Resources.assets["prefabs/Dialog"] = dialog;
        Resources.assets["prefabs/Setting"] = Prefab("Setting");
        GameObject top = Prefab("Top");
        // The leaderboard prefab has ten rows, 0 to 9, each with name and score texts.
        for (int i = 0; i < 10; i++) { Text(i + "/name", top); Text(i + "/score", top); }
        top.AddComponent<LeaderBoard>();
        Resources.assets["prefabs/Top"] = top;
        GameObject shop = Prefab("Shop");
        Text("Hint/Text", shop);
        for (int i = 0; i < 3; i++) Add<ButtonEvent>("Items/" + i + "/Buy", shop);
        shop.AddComponent<Shop>();
        Resources.assets["prefabs/Shop"] = shop;
        GameObject up = Prefab("Upgrade");
        foreach (string t in new[] { "Money", "Info", "Hp", "Hint" }) Text(t + "/Text", up);
        // The upgrade screen lists six entries, each with icon, level and lock children and a
        // ButtonEvent.
        for (int i = 0; i < 6; i++)
        {
            Make("List/" + i + "/icon", up);
            Make("List/" + i + "/level", up);
            Make("List/" + i + "/lock", up);
            Add<ButtonEvent>("List/" + i, up);
        }
        Add<Button>("Back", up).gameObject.AddComponent<ButtonEvent>();
        Add<ButtonEvent>("Buttons", up);
        up.AddComponent<Upgrade>();
        Resources.assets["prefabs/Upgrade"] = up;

        GameObject main = Make("Main");
        Text("Button/Name", main);
        Make("Button/Zone/focus", main);
        foreach (string b in new[] { "Rank", "Shop", "Setting", "Tool", "Play", "left", "right" })
        {
            Add<Button>("Button/" + b, main).gameObject.AddComponent<Image>();
        }
        Make("Button/Setting/focus", main);
        Add<Image>("Button/Setting/new", main);
        Make("Button/Play/focus", main);
        Add<Image>("Decription/Difficult/Image", main);
        Make("Decription/Difficult/left", main);
        Make("Decription/Difficult/right", main);
        for (int i = 0; i < 4; i++) { Text("Decription/Missions/" + i + "/Text", main); Add<Image>("Decription/Missions/" + i + "/Icon", main); }
        Text("Decription/Info/Text", main);
        // Each planet page is placed 1000 units further along x than the one before. It gets three
        // rows of four star marks and one monster mark for each level in MainUI.levelPlanet.
        for (int i = 0; i < MainUI.levelPlanet.Length; i++)
        {
            GameObject planet = Make("Scroll/Panel/" + i, main);
            planet.transform.localPosition = new Vector3(1000 * i, 0, 0);
            Make("lock", planet);
            Make("star", planet);
            for (int r = 0; r < 3; r++) for (int s = 0; s < 4; s++) Make("stars/" + r + "/" + s, planet);
            for (int z = 0; z < MainUI.levelPlanet[i].Length; z++) Make("boneUI/ground/monster/" + z, planet);
            planet.AddComponent<MeshRenderer>();
            planet.AddComponent<LinkMaterial>();
        }
        Add<Button>("Scroll/Next", main);
        Add<Button>("Scroll/Pre", main);
        Add<ScrollSnapRect>("Scroll", main);
        Make("focus", main);
        Make("Tutorial", main);
        // The canvas is bound to the menu camera, and MainUI is added last.
        main.AddComponent<Canvas>().worldCamera = cam.GetComponent<Camera>();
        main.AddComponent<GraphicRaycaster>();
        main.AddComponent<SoundMn>();
        MainUI ui = main.AddComponent<MainUI>();
        // 62 frames are stepped, so MainUI.Start and just over a second of its updates have run
        // before the caller reads the menu.
        Frames(62);
        return ui;
    }
}
