/*
 * Runs one level of a Unity game on a planet that the ship code treats as centred on the world
 * origin. Start finds scene and UI objects, reads saved gun and boss-hint progress, prepares guns,
 * items and the tutorial HUD, and ends with initLevel, which fills the level's object pools and
 * either starts the landing ship or places the camera. FixedUpdate is the main loop: music fades,
 * item slow motion, the ship state machine in shipAction, then updateLevel's per-level wave
 * scripts, input, shooting and camera follow. Most state is static and shared with other classes,
 * and getInstance reaches this component through the main camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;
using UnityEngine.EventSystems;
using UnityEngine.AI;

/// <summary>
/// getInstance expects this component on the Camera.main object. The camera placement code moves
/// this transform, while checkShaking jitters the local position of its parent.
/// </summary>
public class Main : MonoBehaviour {
    //Static _______________________________________________________________________________
    public static System.Random r = new System.Random();
    /// <summary>
    /// Seconds of camera shake left. Setting it above zero starts a shake. checkShaking counts it
    /// down and, once it reaches zero or below, sets it to exactly zero and puts the camera parent
    /// back at originalPos.
    /// </summary>
    public static float shaking = 0f;
    /// <summary>
    /// Largest offset per axis during a shake. Each shaking call places the camera parent at
    /// originalPos plus an independent random value in -shakeAmount..shakeAmount on x, y and z, so
    /// with 0.1 every jitter stays inside a 0.2-unit cube.
    /// </summary>
    public static float shakeAmount = 0.1f;
    /// <summary>
    /// Multiplier on the shake countdown. With 1 here and scale() equal to 1, a shaking value of
    /// 0.5 runs out after about 0.5 seconds of game time.
    /// </summary>
    public static float decreaseFactor = 1;
    /// <summary>
    /// Resting local position of the camera parent. It is re-read only while shaking is exactly
    /// zero, so a random offset is never taken as a new rest point.
    /// </summary>
    public static Vector3 originalPos;
    /// <summary>
    /// Chooses the path in initLevel: true runs initShip and the landing intro, and false goes
    /// straight to play. hideShip and the no-ship branch of initLevel both set it to false.
    /// </summary>
    public static bool isInitShip = true;
    /// <summary>
    /// Current level index, read by the switches in initLevel and updateLevel, by initShip,
    /// getCamDis and levelCannotUseWp, and by the gun unlocks in endGame. Only 0 to 29 have
    /// per-level code; any other value gets just the shared pickup pools and no waves.
    /// </summary>
    public static int level = 0;
    /// <summary>
    /// Difficulty step, added into pickup counts and wave sizes, for example 2 + difficult bomb
    /// pickups or 5 + difficult portals per wave. The demo and the tutorial set it to 1; the
    /// per-level tables handle 0, 1 and 2 explicitly.
    /// </summary>
    public static int difficult = 0;
    public static List<Vector3> allNormal = new List<Vector3>();
    public static SoundMn sound;
    /// <summary>
    /// Replaced by a new Pooling in Start, so every setEnemyPool, setEffectPool and setBulletPool
    /// call made by initLevel works on the pool created for this scene.
    /// </summary>
    public static Pooling pool = new Pooling();
    public static Transform col;
    /// <summary>
    /// Player prefab instance created in Start; the Player component inside it becomes p.
    /// FixedUpdate ends the step before the level scripts and input handling while this is null.
    /// </summary>
    public static GameObject target;
    public static BloodFlash bloodFlash;
    public static Transform planet;
    public static Transform enemy;
    /// <summary>
    /// Level clock label. Start rebinds it to Canvas/Time, so any inspector value is replaced. The
    /// update methods write either elapsed or remaining seconds, and updateLevel then overwrites it
    /// with Lib.getTime.
    /// </summary>
    public Text time;
    /// <summary>
    /// Set in Start from Canvas/Stick1 and Canvas/Stick2. FixedUpdate reads both directions each
    /// step, and the W, A, S and D keys write straight into joyStickMove.direction.
    /// </summary>
    public static JoyStick joyStickMove;
    public static JoyStick joyStickShoot;
    public static JoyStick joyStickItem;
    public static Player p;
    public static GameObject ship;

    public static GameObject moneyUI;
    public static Text moneyText;
    /// <summary>
    /// Money collected during this level. addMoneyOnMap only changes this number; updateFillMoney
    /// rolls the label toward it, and endGame pays it out multiplied by the number of completed
    /// missions.
    /// </summary>
    private static float moneyOnMap = 0;
    /// <summary>
    /// Value currently shown in moneyText. It trails moneyOnMap, so the counter counts up smoothly
    /// instead of jumping.
    /// </summary>
    private static float lastMoney = 0;
    /// <summary>
    /// Cached result of getInstance, filled lazily from Camera.main on first use.
    /// </summary>
    public static Main instance;
    public GameObject part;
    public GameObject UI;
    /// <summary>
    /// Player and boss health bar fills. Start hides the boss bar's parent, and in this class only
    /// the inits of boss levels 4, 6, 10, 14, 19 and 25 show it again.
    /// </summary>
    public static Image imgHp, imgBossHp;
    /// <summary>
    /// Landing spot and its up vector, taken from planet Pos after Start snaps it to the ground.
    /// The ship lands three units above this point, the player is placed on it, and the exit and
    /// pickup paths are measured from it.
    /// </summary>
    Vector3 playerStartPos;
    Vector3 playerStartUp;
    private GameObject canvas;
    /// <summary>
    /// True while the guided tutorial runs. Start calls setTutorial when it is set and no demo is
    /// playing; backToMain clears it once the end screen has been explained.
    /// </summary>
    public static bool isTutorial = false;
    private Transform web;
    /// <summary>
    /// Hint text component inside the loaded dialog prefab. setHint and setHintBoss write through
    /// it, and its parent's anchored y is moved between 224, 105 and higher values as the end
    /// screen appears.
    /// </summary>
    private static TextMove dialog;
    private Transform bg;
    private Transform startPlayer;
    /// <summary>
    /// True only when running in the Windows editor; Start uses it to decide whether to switch off
    /// the object named Canvas.
    /// </summary>
    private bool isPC;

    private Transform hp;
    private Transform money,weapon,arrow,item;
    public GameObject end;
    private Transform mission;
    /// <summary>
    /// One saved flag per boss, loaded in Start from the keys bossInfo0 to bossInfo5. setHintBoss
    /// shows hints for a boss only while its entry is -1, and stores 1 after the last hint line has
    /// been shown.
    /// </summary>
    public static int[] bossInfo = new int[6];
    private bool isStopMusic = false;
    private float lastVolumn;
    /// <summary>
    /// Set when the energy explosion fires, from item 3 or the 3 key. While it is set, scale()
    /// returns the inverse of the time scale and canUseTimeRelease refuses, so stick-release slow
    /// motion cannot start. stopSlowMotion clears it.
    /// </summary>
    private static bool useTime = false;
    private Quaternion rotation;
    private float timeShoot;
    private float timeScale;
    /// <summary>
    /// Secondary spawn timers. Each level script gives them its own meaning, such as plant spawns,
    /// circle monsters or extra enemies. initLevel does not reset them, and timeCreate3 starts at 3
    /// seconds.
    /// </summary>
    private float timeCreate1 = 0f;
    private float timeCreate2 = 0f;
    private float timeCreate3 = 3f;
    private Vector3 movementDirection;
    private Vector3 shootDirection;
    /// <summary>
    /// Index of the last boss hint shown, -1 for none. setHintBoss advances it only when asked for
    /// hintID + 1, so hints appear strictly in order. initLevel resets it.
    /// </summary>
    public static int hintID = -1;
    private AudioSource music;
    /// <summary>
    /// Length in seconds of the wave phase. When totalTime reaches it, updateLevel stops calling
    /// the level script and waits for the map to be empty. initLevel resets it to 180, some level
    /// inits raise it, and setCurrMaxTime can cut it short.
    /// </summary>
    private float maxTimeUpdate = 180f;
    public static bool isStartDemo = false;
    /// <summary>
    /// Index of the selected gun, also passed to p.shoot. The debug keys F1 to F5 set it to 0, 1,
    /// 3, 4 and 5 while giving setWeapon 0 to 4. The tutorial's weapon stage watches it for any
    /// change.
    /// </summary>
    public static int myGun = 0;
    /// <summary>
    /// Tutorial progress flags in stage order. updateTutorial handles the first stage whose flag is
    /// still false, so setting one moves the tutorial on to the next stage.
    /// </summary>
    private bool alreadyMove = false;
    private bool alreadyShoot = false;
    private bool alreadyHp = false;
    private bool alreadyWeapon = false;
    private bool alreadyMoney = false;
    private bool alreadyChangeWp = false;
    private bool alreadyItem1 = false;
    private bool alreadyItem2 = false;
    private bool alreadyItem3 = false;

    /// <summary>
    /// Timer shared by the tutorial stages and reset when a stage finishes. The weapon stage
    /// instead stores myGun in it, so it can detect a gun change.
    /// </summary>
    private float timeTut = 0f;
    /// <summary>
    /// Wave counter for the current level. Each level script increments it when timeCount drops
    /// below zero and uses it to pick the next wave. initLevel resets it to 0.
    /// </summary>
    private int step = 0;
    //Advance
    public static bool startShip = false;
    /// <summary>
    /// Pickup pool sizes for this level, recomputed at the start of initLevel from level and
    /// difficult. Inits that assign the shield or energy maximum do so after the pools were already
    /// created from the earlier values.
    /// </summary>
    public static int maxStarInLevel = 0;
    public static int maxBombInLevel = 0;
    public static int maxHealthInLevel = 0;
    public static int maxShieldInLevel = 0;
    public static int maxEnergyInLevel = 0;
    /// <summary>
    /// Countdown to the next wave. Starting at 5 means the first wave of most levels fires five
    /// seconds in; the level scripts then usually reload it with 10 or 12 seconds.
    /// </summary>
    private float timeCount = 5f;

    /// <summary>
    /// Distance from the world origin at which the falling ship switches from shipAction -1 to its
    /// sideways pass.
    /// </summary>
    private int disPlanet;
    /// <summary>
    /// Sideways offset of the camera from the ship during the ship sequence. initShip draws it with
    /// the integer Random.Range(-3, 3), so it is one of -3 to 2.
    /// </summary>
    private float randomX;
    private float randomZ;
    /// <summary>
    /// Side of the sideways pass. initShip draws 0 or 1: 0 moves the ship along its right vector,
    /// and 1 along its left.
    /// </summary>
    private int turnPos;
    /// <summary>
    /// Ship spawn point stored by initShip. When the ship comes back to pick the player up, it
    /// starts from here again.
    /// </summary>
    private static Vector3 lastShipPos;
    private int nEnemy = 100;
    /// <summary>
    /// totalTime after which the pickup ship may return, once Mission.bossHasDie reports true.
    /// initLevel resets it to 120 and many inits raise it. totalTime stops growing at the first
    /// step at or past maxTimeUpdate, so a larger value here is reached only after setCurrMaxTime
    /// lowers it to maxTimeUpdate.
    /// </summary>
    private float timeShipBack = 120f;
    /// <summary>
    /// Mounted machine guns and their ground markers, filled together by initLevel15 and
    /// initLevel29, so index i of both lists refers to the same mount. nearGun and nearGunPos each
    /// return the first entry within 5 units of the player.
    /// </summary>
    private List<GameObject> guns = new List<GameObject>();
    private List<Transform> pos = new List<Transform>();

    /// <summary>
    /// Ship motion settings chosen per level in initShip. speedShip1 is the live speed and
    /// speedShip2 its cap during the pass; timeFly is the pass length in seconds, speedDown the
    /// sink rate, and lastSpeed the turn rate in degrees per second on the final approach.
    /// </summary>
    private float speedShip1;
    private float speedShip2;
    private float lastSpeed;
    private int timeFly;
    private float speedDown;

    /// <summary>
    /// Boss of the current level and the transform the boss logic uses. Each boss init sets them;
    /// on level 6, bossTransform is a hidden helper enemy rather than the boss itself.
    /// </summary>
    public Enemy boss;
    public Transform bossTransform;
    public Bullet bossBullet;
    /// <summary>
    /// Empty pivot created at the world origin by the storm and cactus levels. Their wave code
    /// turns it by a fixed angle after each spawn and casts rays along its forward axis, so
    /// successive spawns go round in a ring and the next wave continues where the last one ended.
    /// </summary>
    private Transform startTransform;
    /// <summary>
    /// Storm object loaded inactive by initLevel20 and initLevel23. Their update methods switch it
    /// on after the first wave.
    /// </summary>
    private GameObject storm;

    /// <summary>
    /// Tutorial setup index. Each stage runs its one-time setup only when stepTut equals its own
    /// number and then increments it, so the setup is not repeated. endGame and canShoot check for
    /// 10.
    /// </summary>
    private int stepTut = 0;
    /// <summary>
    /// Makes sound 66 play once per scene, the first time updateLevel runs with totalTime at or
    /// past 5 seconds.
    /// </summary>
    private bool enemySpotSound = false;
    /// <summary>
    /// Set once the mission-complete object has been loaded, so the end phase of updateLevel loads
    /// it only once.
    /// </summary>
    private bool mC = false;
    private GameObject fireStorm;
    /// <summary>
    /// Elapsed level time in seconds. The per-level update methods add Time.deltaTime to it;
    /// updateLevel itself does not, so it only advances while a level script runs.
    /// </summary>
    private float totalTime = 0;

    /// <summary>
    /// Smoothed frame time for the FPS label. Update moves it a tenth of the way toward each new
    /// Time.deltaTime.
    /// </summary>
    public Text fpsText;
    public float deltaTime = 0.0f;

    /// <summary>
    /// Seconds of knockback left, set by moveBack and counted down in FixedUpdate. While it is
    /// above zero the player cannot steer or aim a mounted gun.
    /// </summary>
    public static float timeBack = 0f;

    private float tTest = 0;

    /// <summary>
    /// Timer for ship phases 0, 2 and 4, reset when a phase that uses it ends.
    /// </summary>
    private float timeShip = 0;
    /// <summary>
    /// Ship phase: -1 falling toward the planet, 0 sideways pass, 1 approach to the landing point,
    /// 2 player placed while the camera settles, 3 return to the landing point for pickup, 4 flying
    /// off with the player, 5 holding still. initShip, hideShip and initLevel set it back to -1.
    /// </summary>
    public static int shipAction = -1;

    /// <summary>
    /// Seconds left of item slow motion. setSlowMotion loads it from item 3's value, and
    /// FixedUpdate counts it down, easing the time scale toward 0.1 until it runs out or the player
    /// dies.
    /// </summary>
    private float timeSlow = 0;
    public bool isPause = false;

    public static string mainThreadName;
    /// <summary>
    /// Application.persistentDataPath, captured once in Start.
    /// </summary>
    public static string appPath;
    bool isStarMusic;
    /// <summary>
    /// Direction passed to moveBack; the knockback code pushes the player against it.
    /// </summary>
    private Vector3 backDirection;

    public static float timeShot = 0f;
    /// <summary>
    /// Footstep timer: while the player moves, sound 18 plays each time it passes 0.4 seconds.
    /// </summary>
    private float timeSound = 0f;
    //--------------------------
    private void Update()
    {
        // Exponential moving average of frame time. From 0.016 s, a single 0.033 s frame moves it
        // only to about 0.0177, so the FPS label does not flicker.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float fps = 1.0f / deltaTime;
        // Rounded up, so an average of 59.2 frames per second displays as 60.
        fpsText.text = Mathf.Ceil(fps).ToString();
    }
    /// <summary>
    /// Shakes the parent of the main camera for one step while shaking is positive and restores its
    /// rest position afterwards. FixedUpdate calls it after the camera follow.
    /// </summary>
    public static void checkShaking()
    {
        // The rest position is captured only when no shake is running, so an offset from an
        // earlier frame never becomes the new rest point.
        if (shaking == 0f)
        {
            originalPos = Camera.main.gameObject.transform.parent.localPosition;
        }
        if (shaking > 0)
        {
            Camera.main.gameObject.transform.parent.localPosition = new Vector3(originalPos.x + Random.Range(-shakeAmount, shakeAmount), originalPos.y + Random.Range(-shakeAmount, shakeAmount), originalPos.z + Random.Range(-shakeAmount, shakeAmount));
            // scale() is normally the time scale, so at a time scale of 0.5 the timer drains at a
            // quarter of real speed, because deltaTime is already halved. While useTime is set it
            // is the inverse, which cancels the slowdown, and the shake lasts its real-time
            // length.
            shaking -= Time.deltaTime * decreaseFactor * scale();
        }
        else
        {
            // Also catches a value that went negative in the last step, so the next call treats
            // the camera as resting and re-reads originalPos.
            shaking = 0f;
            Camera.main.gameObject.transform.parent.localPosition = originalPos;
        }
    }
    public static float getMoneyOnMap()
    {
        return moneyOnMap;
    }
    /// <summary>
    /// Sets the stored and displayed value together, so the label jumps instead of rolling. Start
    /// uses it to begin at 0.
    /// </summary>
    private void setMoney(int m)
    {
        lastMoney = m;
        moneyOnMap = m;
        moneyText.text = m + string.Empty;
    }
    /// <summary>
    /// Changes only the stored total; the label catches up through updateFillMoney.
    /// </summary>
    public static void addMoneyOnMap(int m)
    {
        moneyOnMap += m;
    }
    /// <summary>
    /// Starts a one-second fade and calls LoadResources.init before any Start runs. Start and
    /// initLevel read many LoadResources fields, such as endUI, mainPlayer and the enemy prefabs.
    /// </summary>
    private void Awake()
    {
        Fader.Instance.FadeOut(1f);
        LoadResources.init();
    }
    public static Main getInstance()
    {
        // Lazy lookup: if Main is not on the Camera.main object, GetComponent gives null and so
        // does this method.
        if (instance == null) instance = Camera.main.GetComponent<Main>();
        return instance;
    }
    public GameObject getCanvas()
    {
        return this.canvas;
    }
    /// <summary>
    /// Puts the dialog back at anchored y 224, the height Start uses. endGame lowers it to 105 for
    /// the tutorial end screen.
    /// </summary>
    public static void resetDialogPos()
    {
        RectTransform p = dialog.transform.parent.GetComponent<RectTransform>();
        p.anchoredPosition = new Vector2(p.anchoredPosition.x, 224);
    }
    public static void setHint(string hint)
    {
        // Returns quietly if Start has not yet created the dialog.
        if (dialog == null) return;
        dialog.setText(hint);
        // The text is set first; then null or empty text hides the dialog and any other text shows
        // it.
        if (hint == string.Empty || hint == null)
        {
            dialog.hide();
        }
        else
        {
            dialog.show();
        }
    }
    /// <summary>
    /// Same as setHint, but it passes maxTime to the dialog and sets the text after showing it. It
    /// does not check dialog, so it needs Start to have run.
    /// </summary>
    public static void setHint(string hint, float maxTime)
    {
        if (hint == string.Empty || hint == null)
        {
            dialog.hide();
        }
        else
        {
            dialog.show();
        }
        dialog.setText(hint, maxTime);
    }
    public Transform getArrow()
    {
        return this.arrow;
    }
    // Use this for initialization
    void Start()
    {
        // Sets up the scene, and the order matters. Objects that later steps search under (canvas,
        // planet, item, weapon, hp) are found first, and setItemUI and setTutorial need the item
        // counts from Item.initItem. initLevel comes last because the per-level inits use planet,
        // pool, imgBossHp, canvas and p.
        myGun = 0;
        Transform level = GameObject.Find("Level").transform;
        music = level.GetComponent<AudioSource>();
        // Music is switched off by disabling the Level object's AudioSource, not by muting it.
        if (Setting.isMusicOff)
        {
            music.enabled = false;
        }
        else
        {
            music.enabled = true;
        }

        // A demo object named Demo is loaded so that skip can find and destroy it later. The demo
        // runs silent at difficulty 1.
        if (isStartDemo)
        {
            GameObject demo = Lib.loadGameObj(Lib.loadResource("prefabs/Demo"));
            demo.name = "Demo";
            music.enabled = false;
            difficult = 1;
        }
        appPath = Application.persistentDataPath;
        // Time.timeScale persists across scene loads in Unity, so a slowed value left from an
        // earlier scene is cleared here.
        Time.timeScale = 1f;
        // The end screen is created now but kept hidden; endGame activates it.
        end = Lib.loadGameObj(LoadResources.endUI);
        end.SetActive(false);
        canvas = GameObject.Find("Game/Canvas");
        // A new pool for this scene; every pool call in initLevel and the level scripts works on
        // this object.
        pool = new Pooling();
        UI = GameObject.Find("Game/UI");
        enemy = GameObject.Find("Game/Enemy").transform;
        target = Lib.loadGameObj(LoadResources.mainPlayer);
        // planet is the ground object whose children (Pos, Portal, PosPlant, EPos and others) mark
        // spawn points for the level scripts.
        planet = level.Find("Capsule/ground");
        col = level.Find("Capsule/collider");
        bg = level.Find("Capsule/bg");
        mission = canvas.transform.Find("Mission");
        // The missions for this level are chosen first. Then each of the first four children of
        // Mission gets its icon and is bound to its mission, so the panel must have at least four
        // children.
        MainUI.setAllMissionByLevel(Main.level);
        for (int i = 0; i < 4; i++)
        {
            mission.GetChild(i).GetComponent<Image>().sprite = Mission.getMissionByIndex(i).getImg();
            Mission.getMissionByIndex(i).setTransform(mission.GetChild(i));
        }
        item = canvas.transform.Find("item");

        // Only the move and shoot sticks are found here; FixedUpdate reads joyStickItem when the
        // shoot stick is disabled.
        joyStickMove = canvas.transform.Find("Stick1").GetComponent<JoyStick>();
        joyStickShoot = canvas.transform.Find("Stick2").GetComponent<JoyStick>();
        // The dialog sits at anchored y 224, and its parent is deactivated until a hint is shown.
        dialog = Lib.loadGameObj(LoadResources.diaglog).GetComponentInChildren<TextMove>();
        RectTransform r = dialog.transform.parent.GetComponent<RectTransform>();
        r.anchoredPosition = new Vector2(r.anchoredPosition.x, 224);
        dialog.transform.parent.gameObject.SetActive(false);
        // p is the Player found inside the player prefab; nearly all movement, item and camera
        // code goes through it.
        p = target.GetComponentInChildren<Player>();
        ship = Lib.loadGameObj(LoadResources.ship);
        NormalWalker.setLayerMask();
        part = GameObject.Find("part");
        // time is rebound to Canvas/Time here.
        time = canvas.transform.Find("Time").GetComponent<Text>();
        fpsText = UI.transform.Find("FPS").GetComponent<Text>();
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;
        // Money1 holds the money icon as child 0 and a Text below it, which becomes moneyText.
        moneyUI = canvas.transform.Find("Money1").transform.GetChild(0).gameObject;
        money = canvas.transform.Find("Money1");
        moneyText = moneyUI.transform.parent.GetComponentInChildren<Text>();

        bloodFlash = GameObject.Find("Game/Damage").GetComponentInChildren<BloodFlash>();

        hp = canvas.transform.Find("Hp");
        arrow = canvas.transform.Find("Arrow");
        arrow.gameObject.SetActive(false);

        imgHp = GameObject.Find("Game/Canvas/Hp/Hp").GetComponent<Image>();
        imgBossHp = GameObject.Find("Game/Canvas/BossHp/Hp").GetComponent<Image>();
        imgBossHp.transform.parent.gameObject.SetActive(false);

        // Lock overlays for the gun list. The saved gunUnlock value is kept raw in
        // Player.gunUnlock, then mapped to the number of unlocked slots: -1 or 1 gives 1, 2 and 3
        // give 2, 4 gives 3, 5 gives 4 and 6 gives 5. The tutorial and the demo always show 3.
        Transform listGun = GameObject.Find("Game/Canvas/MainGun/ListGun").transform;
        weapon = canvas.transform.Find("MainGun");
        int gunLock = Rms.loadRMSInt("gunUnlock");
        Player.gunUnlock = gunLock;
        if (gunLock == -1) gunLock = 1;
        if (isTutorial) gunLock = 4;
        if (gunLock == 3) gunLock = 2;
        if (gunLock >= 4) gunLock--;
        if (isStartDemo || isTutorial) gunLock = 3;
        // Child 1 of each gun slot is its lock overlay. It is hidden for the first gunLock slots
        // and shown for the rest.
        for (int i = 0; i < listGun.childCount; i++)
        {
            if (i < gunLock)
            {
                listGun.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                listGun.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
        }

        //Clound
        Transform listCloud = bg.Find("cloud");
        // Each cloud under bg/cloud gets a Cloud component if it has none, so no child ever
        // carries two.
        for (int i = 0; i < listCloud.childCount; i++)
        {
            if (listCloud.GetChild(i).GetComponent<Cloud>() == null)
            {
                listCloud.GetChild(i).gameObject.AddComponent<Cloud>();
            }
        }

        // SoundMn's source array is rebuilt from the children of the Sound object, one entry per
        // child and in child order.
        sound = GetComponent<SoundMn>();
        GameObject soundObj = GameObject.Find("Sound");
        sound.SoundAudioSources = new AudioSource[soundObj.transform.childCount];
        for (int i = 0; i < soundObj.transform.childCount; i++)
        {
            sound.SoundAudioSources[i] = soundObj.transform.GetChild(i).GetComponent<AudioSource>();
        }
        // The landing marker is snapped to the ground first, so playerStartPos and playerStartUp
        // describe a point 0.1 units above the surface, aligned with its normal.
        Transform pos = planet.Find("Pos");
        setGroundTransform(pos.gameObject);
        playerStartPos = pos.position;
        // A seeker flare is parked at the landing marker and hidden. FixedUpdate switches it on
        // when the pickup ship is called back.
        GameObject seeker = Lib.loadGameObj(LoadResources.seekerFlare);
        seeker.name = "seeker";
        seeker.transform.SetParent(pos);
        seeker.transform.localPosition = Vector3.zero;
        seeker.transform.localEulerAngles = Vector3.zero;
        seeker.SetActive(false);
        startPlayer = new GameObject().transform;
        startPlayer.position = playerStartPos;
        startPlayer.rotation = planet.Find("Pos").rotation;
        playerStartUp = pos.transform.up;
        // Initial camera pose: getCamDis units above the landing marker and one unit behind it in
        // the marker's local axes, looking at the landing point with the marker's up. It holds
        // until the ship code or the no-ship branch of initLevel moves it.
        Vector3 desiredPosition = pos.TransformPoint(0f, getCamDis(), -1f);
        transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation(playerStartPos - transform.position, playerStartUp);
        transform.rotation = desiredRotation;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            isPC = true;
        }
        else
        {
            isPC = false;
        }
        // Outside the Windows editor, the object that GameObject.Find returns for the name Canvas
        // is switched off; Find only sees active objects.
        if (!isPC && GameObject.Find("Canvas") != null)
        {
            GameObject.Find("Canvas").SetActive(false);
        }
        // Money starts at zero with no roll-up.
        setMoney(0);
        Gun.initGun();
        Item.initItem();
        // Outside the tutorial, item 3 is always unlocked before the item UI is filled.
        if (!isTutorial && Item.getItem(3).getLock())
        {
            Item.getItem(3).unlock();
        }
        setItemUI();
        // Hides the HUD and sets the tutorial stock; the demo skips this.
        if (isTutorial && !isStartDemo) setTutorial();
        // Each item slot is active only when its item is unlocked. This runs after setTutorial,
        // which hides the whole item parent, so in the tutorial the slots are ready but stay
        // invisible until updateTutorial shows the parent.
        for (int i = 0; i < item.childCount; i++)
        {
            if (Item.getItem(i).getLock())
            {
                item.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                item.GetChild(i).gameObject.SetActive(true);
            }
        }
        // Loads one saved boss-hint flag per slot for setHintBoss.
        for (int i = 0; i < bossInfo.Length; i++)
        {
            bossInfo[i] = Rms.loadRMSInt("bossInfo" + i);
        }
        // Resets the time scale, the physics step and the slow motion state before the level
        // starts.
        stopSlowMotion();
        mC = false;
        initLevel();
    }
    /// <summary>
    /// Starts a fade-out in FixedUpdate and remembers the current volume, which the fade-in from
    /// startMusic later returns to.
    /// </summary>
    public void stopMusic()
    {
        isStopMusic = true;
        lastVolumn = music.volume;
    }
    /// <summary>
    /// Puts the scene into tutorial mode. HUD parts are scaled to zero and deactivated, so
    /// updateTutorial can reveal and grow them one by one with scaleToOne, and gun and item stock
    /// is set to fixed values. The first hint shows only if isTutorial was already true before the
    /// call.
    /// </summary>
    public void setTutorial()
    {
        music.enabled = true;
        if (isTutorial)
        {
            setHint(AllText.b0[0]);
        }
        isTutorial = true;
        joyStickMove.gameObject.transform.localScale = Vector3.zero;
        joyStickShoot.gameObject.transform.localScale = Vector3.zero;
        joyStickShoot.gameObject.SetActive(false);
        hp.transform.localScale = Vector3.zero;
        money.transform.localScale = Vector3.zero;
        weapon.transform.localScale = Vector3.zero;
        item.transform.localScale = Vector3.zero;

        hp.gameObject.SetActive(false);
        item.gameObject.SetActive(false);
        canvas.transform.Find("Pause").gameObject.SetActive(false);
       
        money.gameObject.SetActive(false);
        weapon.gameObject.SetActive(false);
        item.gameObject.SetActive(false);
        arrow.gameObject.SetActive(true);
        time.gameObject.SetActive(false);
        mission.gameObject.SetActive(false);
        // Fixed setGun values for guns 0, 1 and 3 in the tutorial.
        Gun.getGun(0).setGun(30);
        Gun.getGun(1).setGun(23);
        Gun.getGun(3).setGun(15);

        // Tutorial stock: five of item 0 and none of the rest. updateTutorial hands out five of
        // item 1 and five of item 2 when their stages begin, and item 2's value is set very large.
        Item.getItem(0).setNum(5);
        Item.getItem(1).setNum(0);
        Item.getItem(2).setNum(0);
        Item.getItem(3).setNum(0);
        Item.getItem(2).setVlue(10000000);
        setItemUI();
    }
    /// <summary>
    /// Counts a health mission use, marks the tutorial heal stage done and clears its highlight,
    /// then heals the player. Callers check that health is below maximum first.
    /// </summary>
    private void healing()
    {
        Mission.useHp();
        if (isTutorial)
        {
            item.GetChild(1).Find("focus").gameObject.SetActive(false);
            alreadyItem2 = true;
        }
        p.healing();
    }
    /// <summary>
    /// Counts a shield mission use, marks the last tutorial item stage done and opens the player's
    /// shield. Callers skip it while a shield is up.
    /// </summary>
    private void shield()
    {
        Mission.useShield();
        if (isTutorial)
        {
            alreadyItem3 = true;
        }
        p.openShield();
    }
    /// <summary>
    /// Uses one item from slot id. The effect fires, the count drops by one, the slot label updates
    /// and a mission use is counted. The effect is chosen by the item's getID, while the UI slot is
    /// chosen by id.
    /// </summary>
    public void useItem(int id)
    {
        // A missing or dead player makes the call do nothing, with no sound.
        if (p == null || p.getHp() <= 0) return;
        Item it = Item.getItem(id);
        // An empty stack plays sound 50 and fires no effect.
        if (it.getNum() <= 0)
        {
            sound.PlaySound(50);
            return;
        }
        // A heal at full health is refused silently, before any count changes.
        if (it.getID() == 1)
        {
            if (p.getHp() < p.getMaxHp())
            {
                healing();
            }
            else
            {
                return;
            }
        }
        if (it.getID() == 2)
        {
            // A shield is refused silently while one is active.
            if (p.haveShield())
            {
                return;
            }
            else
            {
                shield();
            }
        }
        if (it.getID() == 0)
        {
            // Item 0 throws a pooled bomb from the player's position at speed 15; it hits enemies
            // singly and returns to the pool.
            GameObject bullet = p.getPool().getBulletPool(Bullet.BOMB_THROW_ME);
            bullet.GetComponent<Bullet>().setType(Bullet.BOMB_THROW_ME);
            bullet.GetComponent<Bullet>().setEnemySingleHit();
            bullet.GetComponent<Bullet>().setSpeed(15f);
            bullet.GetComponent<Bullet>().setPool(true);
            bullet.transform.position = p.getTransform().position;
            bullet.transform.rotation = p.getTransform().rotation;
            // Turns the bomb so its forward axis points along the player's up, which launches it
            // upward from the surface.
            bullet.transform.rotation = Quaternion.FromToRotation(bullet.transform.forward, p.getTransform().up) * bullet.transform.rotation;
            sound.PlaySound(13);
            // In the tutorial this finishes the first item stage.
            if (isTutorial) getInstance().setAlreadyItem1();
            Mission.useLuudan();
            getInstance().setItemUI();
            p.crossFadeTo(7);
        }
        if (it.getID() == 3)
        {
            // Item 3 spawns a pooled energy explosion at the player that lives 6 seconds.
            GameObject bullet = p.getPool().getBulletPool(Bullet.ENERGY_EXPLODE);
            bullet.GetComponent<Bullet>().setType(Bullet.ENERGY_EXPLODE);
            bullet.GetComponent<Bullet>().setLife(6f);
            bullet.GetComponent<Bullet>().setPool(true);
            bullet.transform.position = p.getTransform().position;
            bullet.transform.rotation = p.getTransform().rotation;
            // Restores normal speed at once and sets useTime, so scale() compensates for any later
            // slowdown, and stick-release slow motion stays off until stopSlowMotion.
            Time.timeScale = 1;
            useTime = true;
        }
        it.setNum(it.getNum() - 1);
        item.GetChild(id).GetComponentInChildren<Text>().text = it.getNum() + string.Empty;
        Mission.useItem();
    }
    /// <summary>
    /// Writes every item count into the Text under the matching slot. Item.items needs at least as
    /// many entries as the item panel has children.
    /// </summary>
    public void setItemUI()
    {
        for (int i = 0; i < item.childCount; i++)
        {
            item.GetChild(i).GetComponentInChildren<Text>().text = Item.items[i].getNum() + string.Empty;
        }
    }
    /// <summary>
    /// Adds one item to slot id and flashes the slot's focus effect for ids 0 to 3.
    /// </summary>
    public void receiveItem(int id)
    {
        // A full stack ignores the pickup and shows no effect.
        if (Item.getItem(id).getNum() >= Item.getItem(id).getMaxNum()) return;
        if (id == 0)
        {
            item.GetChild(0).Find("focus").gameObject.SetActive(true);
            item.GetChild(0).Find("focus").GetComponent<FocusEff>().setEffect();
        }
        if (id == 1)
        {
            item.GetChild(1).Find("focus").gameObject.SetActive(true);
            item.GetChild(1).Find("focus").GetComponent<FocusEff>().setEffect();
        }
        if (id == 2)
        {
            item.GetChild(2).Find("focus").gameObject.SetActive(true);
            item.GetChild(2).Find("focus").GetComponent<FocusEff>().setEffect();
        }
        if (id == 3)
        {
            item.GetChild(3).Find("focus").gameObject.SetActive(true);
            item.GetChild(3).Find("focus").GetComponent<FocusEff>().setEffect();
        }
        Item.getItem(id).setNum(Item.getItem(id).getNum() + 1);
        setItemUI();
    }

    /// <summary>
    /// True when the player is within 3 units of any child of web; FixedUpdate then drops walking
    /// speed from 15 to 2. With no web object it is always false.
    /// </summary>
    private bool nearWeb()
    {
        if (web == null) return false;
        for (int i = 0; i < web.childCount; i++)
        {
            if (Vector3.Distance(p.transform.position, web.GetChild(i).position) < 3f)
            {
                return true;
            }
        }
        return false;
    }

    public void setAlreadyItem1()
    {
        this.alreadyItem1 = true;
    }
    public bool getAlreadyWp()
    {
        return this.alreadyWeapon;
    }
    /// <summary>
    /// Ignores its argument: every ground snap uses the planet layer from NormalWalker.
    /// </summary>
    private static LayerMask getNearLayer(GameObject g)
    {
        return NormalWalker.layerPlanet;
    }
    /// <summary>
    /// Snaps g onto the planet surface below it. The ray starts one unit above g along its up axis
    /// and looks 20 units down on the planet layer. On a hit, g moves to the hit point, turns its
    /// up onto the surface normal, is lifted 0.1 units, and true is returned. On a miss g is left
    /// untouched and false comes back. Example: an object 5 units above flat ground is cast from 6
    /// units up and ends 0.1 units above the surface.
    /// </summary>
    public static bool setGroundTransform(GameObject g)
    {
        Ray rayTo = new Ray(g.transform.position - (g.transform.up * -1), -g.transform.up);
        RaycastHit hit;
        if (Physics.Raycast(rayTo, out hit, 20f, getNearLayer(g)))
        {
            g.transform.position = hit.point;
            // FromToRotation from the current up to the normal keeps the heading as close as
            // possible while standing the object on the slope.
            g.transform.rotation = Quaternion.FromToRotation(g.transform.up, hit.normal) * g.transform.rotation;
            // The 0.1 lift keeps the object from sitting exactly in the surface.
            g.transform.position += g.transform.up * 0.1f;
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Non-moving version of the ground test. It casts from one unit above pos down along -up and
    /// returns the hit point and normal as a two-element array, or null when nothing is hit.
    /// </summary>
    public static Vector3[] canSetGround(Vector3 pos,Vector3 up)
    {
        Vector3[] ar = null;
        Ray rayTo = new Ray(pos - (up * -1), -up);
        RaycastHit hit;
        // Unlike setGroundTransform, the layer comes from NormalWalker.getNearLayerTwo for the
        // given point, and the ray is only 10 units long.
        if (Physics.Raycast(rayTo, out hit, 10f, NormalWalker.getNearLayerTwo(pos)))
        {
            ar = new Vector3[2];
            ar[0] = hit.point;
            ar[1] = hit.normal;
        }
        return ar;
    }
    /// <summary>
    /// Pools for the lightning levels: basic enemies, surround beams, portal and circle effects,
    /// lightning strikes and random thunder. initLevel15 reuses this set.
    /// </summary>
    private void initLevel9()
    {
        pool.setEnemyPool(RandomCreate.SURROUND, 50, LoadResources.LightningBeams, 2);
        pool.setEnemyPool(0, 50, LoadResources.enemy[0], 0);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[2]);
        pool.setEffectPool(RandomCreate.CIRCLE, 10, LoadResources.appears[1]);

        pool.setEffectPool(RandomCreate.BOTL, 10, LoadResources.LightningStrike);

        pool.setEffectPool(RandomCreate.THUNDER_RANDOM, 10, LoadResources.appears[3]);
    }
    private void initLevel24()
    {
        pool.setEffectPool(RandomCreate.BOTL, 10, LoadResources.LightningStrike);
        pool.setEffectPool(RandomCreate.THUNDER_RANDOM, 10, LoadResources.appears[3]);

        pool.setEnemyPool(RandomCreate.SURROUND, 20, LoadResources.LightningBeams, 2);
        pool.setEnemyPool(0, 50, LoadResources.enemy[0], 0);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[2]);
    }
    private void initLevel1()
    {
        pool.setEffectPool(RandomCreate.BOTL, 10, LoadResources.LightningStrike);
        pool.setEffectPool(RandomCreate.THUNDER_RANDOM, 10, LoadResources.appears[3]);

        pool.setEnemyPool(0, 50, LoadResources.enemy[0], 0);
        pool.setEnemyPool(RandomCreate.SURROUND, 50, LoadResources.LightningBeams, 2);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        pool.setEffectPool(RandomCreate.CIRCLE, 10, LoadResources.appears[1]);
    }
    /// <summary>
    /// Prepares a level. It resets the level timers and sizes the four pickup pools, then runs the
    /// per-level init that fills enemy, bullet and effect pools and places level objects. After
    /// that it either starts the ship intro or puts the camera behind the player, and finally sets
    /// up the star pool.
    /// </summary>
    public void initLevel()
    {
        hintID = -1;
        timeShipBack = 120f;
        maxTimeUpdate = 180f;
        timeCount = 5f;
        //Mission
        maxStarInLevel = 100 + 100 * level * difficult;
        // With the star total just above, level 3 at difficulty 2 gives 100 + 600 = 700 stars, and
        // these lines give 4 bomb, 3 health, 3 shield and 3 energy pickups.
        maxBombInLevel = 2 + difficult;
        maxHealthInLevel = 1 + difficult;
        maxShieldInLevel = 1 + difficult;
        maxEnergyInLevel = 1 + difficult;
        pool.setEffectPool(RandomCreate.ITEM_BOMB, maxBombInLevel, LoadResources.itemBomb);
        pool.setEffectPool(RandomCreate.ITEM_HEATH, maxHealthInLevel, LoadResources.itemHealth);
        pool.setEffectPool(RandomCreate.ITEM_SHIELD, maxShieldInLevel, LoadResources.itemShield);
        pool.setEffectPool(RandomCreate.ITEM_ENERGY, maxEnergyInLevel, LoadResources.itemEnergy);
        // The level index picks the init. An index outside 0 to 29 gets only the shared pickup
        // pools and no level objects.
        switch (level)
        {
            case 0:
                initLevel0();
                break;
            case 1:
                initLevel1();
                break;
            case 2:
                initLevel2();
                break;
            case 3:
                initLevel3();
                break;
            case 4:
                initLevel4();
                break;
            case 5:
                initLevel5();
                break;
            case 6:
                initLevel6();
                break;
            case 7:
                initLevel7();
                break;
            case 8:
                initLevel8();
                break;
            case 9:
                initLevel9();
                break;
            case 10:
                initLevel10();
                break;
            case 11:
                initLevel11();
                break;
            case 12:
                initLevel12();
                break;
            case 13:
                initLevel13();
                break;
            case 14:
                initLevel14();
                break;
            case 15:
                initLevel15();
                break;
            case 16:
                initLevel16();
                break;
            case 17:
                initLevel17();
                break;
            case 18:
                initLevel18();
                break;
            case 19:
                initLevel19();
                break;
            case 20:
                initLevel20();
                break;
            case 21:
                initLevel21();
                break;
            case 22:
                initLevel22();
                break;
            case 23:
                initLevel23();
                break;
            case 24:
                initLevel24();
                break;
            case 25:
                initLevel25();
                break;
            case 26:
                initLevel26();
                break;
            case 27:
                initLevel27();
                break;
            case 28:
                initLevel28();
                break;
            case 29:
                initLevel29();
                break;
        }
        totalTime = 0;
        step = 0;
        // isInitShip is true for a fresh intro; otherwise the HUD is shown at once and the ship
        // state is cleared.
        if (isInitShip)
        {
            initShip();
        }
        else
        {
            canvas.SetActive(true);
            startShip = false;
            isInitShip = false;
            shipAction = -1;

            // The camera goes straight to its play pose: getCamDis units above and one unit behind
            // the player in the player's axes, looking at the player with the player's up.
            Transform targetCam = p.transform;
            Vector3 desiredPosition = targetCam.TransformPoint(0f, getCamDis(), -1f);
            transform.position = desiredPosition;
            Quaternion desiredRotation = Quaternion.LookRotation(targetCam.position - transform.position, targetCam.up);
            transform.rotation = desiredRotation;
        }
        // The star pool is sized last. initLevel17 has already set up and used its own star pool
        // before this call runs with maxStarInLevel.
        pool.setEffectPool(RandomCreate.STAR, maxStarInLevel, LoadResources.star);
    }
    /// <summary>
    /// Cuts the intro short. After 0.01 seconds it puts the camera in its play pose, shows the
    /// player, shadow and HUD, parks the ship with hideShip and plays sound 65, the same hand-over
    /// that ship phase 2 performs at its end. A running demo is destroyed and its flag cleared.
    /// </summary>
    public IEnumerator skip()
    {
        yield return new WaitForSeconds(0.01f);
        Transform targetCam = p.transform;
        Vector3 desiredPosition = targetCam.TransformPoint(0f, getCamDis(), -1f);
        transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation(targetCam.position - transform.position, targetCam.up);
        transform.rotation = desiredRotation;

        p.transform.Find("shadow").gameObject.SetActive(true);
        p.getTransform().gameObject.SetActive(true);
        canvas.SetActive(true);
        hideShip();
        sound.PlaySound(65);
        //Start demo
        if(GameObject.Find("Demo") != null)
        {
            Destroy(GameObject.Find("Demo"));
            isStartDemo = false;
        }
    }
    /// <summary>
    /// Starts the landing intro. The ship is placed on the line from the world origin through the
    /// landing point: 190 units out for levels 3, 7, 8 and 10, and 150 for the rest. Example: with
    /// the landing point at (0, 60, 0), the default case puts the ship at (0, 150, 0). The player
    /// and shadow are hidden, the HUD is switched off and the camera is set behind the ship.
    /// </summary>
    private void initShip()
    {
        GameObject skip = Lib.loadGameObj(LoadResources.skip);
        skip.name = "Skip";
        switch (level)
        {
            case 7:
            case 8:
            case 3:
            case 10:
                ship.transform.position = Vector3.zero - ((Vector3.zero - playerStartPos).normalized) * 190f;
                disPlanet = 85;
                speedShip1 = 40f;
                speedShip2 = 80f;
                timeFly = 7;
                speedDown = 2f;
                lastSpeed = 15f;
                break;
            case 18:
                ship.transform.position = Vector3.zero - ((Vector3.zero - playerStartPos).normalized) * 150f;
                disPlanet = 55;
                speedShip1 = 35f;
                speedShip2 = 40f;
                timeFly = 6;
                speedDown = 3.5f;
                lastSpeed = 30f;
                break;
            default:
                ship.transform.position = Vector3.zero - ((Vector3.zero - playerStartPos).normalized) * 150f;
                disPlanet = 85;
                speedShip1 = 30f;
                speedShip2 = 55f;
                timeFly = 8;
                speedDown = 3.5f;
                lastSpeed = 15f;
                break;
        }
        
        // Points the ship's up away from the origin, so moving along -up in phase -1 heads
        // straight at the planet centre.
        ship.transform.rotation = Quaternion.FromToRotation(ship.transform.up, ship.transform.position - Vector3.zero) * ship.transform.rotation;
        shipAction = -1;
        startShip = true;
        // Kept so the pickup ship later returns from the same spot.
        lastShipPos = ship.transform.position;
        p.transform.Find("shadow").gameObject.SetActive(false);
        p.getTransform().gameObject.SetActive(false);

        // randomX and turnPos vary the camera side and the pass direction. Random.Range with
        // integer bounds excludes the upper one, so turnPos is 0 or 1.
        randomX = Random.Range(-3, 3);
        randomZ = Random.Range(-1, 1);
        turnPos = Random.Range(0, 2);

        timeShip = 0;
        canvas.SetActive(false);

        // The camera starts 10 units above and 3 behind the ship in the ship's axes, offset
        // sideways by randomX, looking at the ship with the up of its first child.
        Vector3 desiredPosition = ship.transform.TransformPoint(randomX, 10f, -3f);
        transform.position = desiredPosition;
        Quaternion desiredRotation = Quaternion.LookRotation(ship.transform.position - transform.position, ship.transform.GetChild(0).up);
        transform.rotation = desiredRotation;
    }
    /// <summary>
    /// Parks the ship 10000 units out on each axis instead of disabling it, and clears the ship
    /// state, which hands control back to normal play.
    /// </summary>
    public void hideShip()
    {
        ship.transform.position = Vector3.one * 10000;
        startShip = false;
        isInitShip = false;
        shipAction = -1;
    }
    /// <summary>
    /// Portal effects and 100 type 15 enemies; the ship returns at 180 seconds.
    /// </summary>
    private void initLevel16()
    {
        timeShipBack = 180f;
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        pool.setEnemyPool(15, 100, LoadResources.enemy[8], 10);
    }
    private void initLevel15()
    {
        timeShipBack = 180f;
        // One machine gun per Portal2 child, scaled up fifteen times and snapped to the ground
        // together with its marker. guns and pos get the entries in the same order, so nearGun and
        // nearGunPos stay paired. The lightning pools of level 9 complete the set.
        Transform p = planet.Find("Portal2");
        for (int i = 0; i < p.childCount; i++)
        {
            GameObject g = Lib.loadGameObj(LoadResources.machineGun);
            g.transform.localScale *= 15f;
            g.transform.position = p.GetChild(i).position;
            g.transform.rotation = p.GetChild(i).rotation;
            setGroundTransform(g);
            setGroundTransform(p.GetChild(i).gameObject);
            guns.Add(g);
            pos.Add(p.GetChild(i));
        }
        initLevel9();
    }
    private void initLevel14()
    {
        // Boss 3 setup. The boss's child bullet becomes a pooled rock with explosion effect 8 that
        // can hit more than once. Its child is reparented under it at a fixed local offset, and it
        // deals the boss's damage.
        pool.setEnemyPool(12, 50, LoadResources.enemy[6], 7);
        imgBossHp.transform.parent.gameObject.SetActive(true);
        pool.setEffectPool(RandomCreate.CRACK2, 20, LoadResources.crack2);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        boss = Lib.loadGameObj(Lib.loadResource("prefabs/Monster/Boss3")).GetComponent<Enemy>();
        boss.setType(14);
        bossTransform = boss.gameObject.transform;
        bossBullet = boss.child.GetComponentInChildren<Bullet>();
        bossBullet.setType(Bullet.ROCK_BOSS);
        bossBullet.setPool(true);
        bossBullet.setExplodeEff(8);
        bossBullet.enemySingleHit = false;
        bossBullet.gameObject.SetActive(false);
        bossBullet.child.SetParent(bossBullet.transform);
        bossBullet.child.localPosition = new Vector3(-0.16f, -0.09f, 2.53f);
        bossBullet.damage = boss.damage;
    }
    private void initLevel13()
    {
        timeShipBack = 180f;
        // A hidden rock fall is placed at each child of Pos and parented to it, so it follows its
        // marker.
        pool.setEnemyPool(13, 30,LoadResources.enemy[7],8);
        pool.setBulletPool(Bullet.ROCK_ROLL, 200, LoadResources.bulletStone,6);
        Transform pos = planet.Find("Pos");
        for(int i = 0; i < pos.childCount; i++)
        {
            GameObject r = Lib.loadGameObj(LoadResources.rockFall);
            r.transform.position = pos.GetChild(i).position;
            r.transform.rotation = pos.GetChild(i).rotation;
            r.transform.SetParent(pos.GetChild(i));
            r.SetActive(false);
        }

        pool.setEnemyPool(12, 50, LoadResources.enemy[6], 7);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
    }
    private void initLevel11()
    {
        pool.setEnemyPool(12, 50,LoadResources.enemy[6],7);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
    }
    private void initLevel10()
    {
        // Boss level with a six-minute wave phase. Enemy.material is a static array, so replacing
        // it here changes the materials every Enemy reads. The first boss 2 hint is requested at
        // once, and each BoxCollider under EPos receives a grounded type 18 enemy with its first
        // child hidden.
        maxTimeUpdate = 360f;
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load("model/Monster/5/Materials/2", typeof(Material)) as Material;
        Enemy.material[1] = Resources.Load("model/Monster/5/Materials/3", typeof(Material)) as Material;

        setHintBoss(2, 0);
        imgBossHp.transform.parent.gameObject.SetActive(true);
        boss = GameObject.Find("Boss2").transform.GetComponentInChildren<Enemy>();
        boss.setType(11);
        boss.setExplodeEff(9);
        bossTransform = boss.gameObject.transform;
        pool.setBulletPool(Bullet.LASERBOSS_BULLET1, 50, LoadResources.frame,-1);
        pool.setBulletPool(Bullet.LASERBOSS_BULLET2, 50,LoadResources.missle,10);
        pool.setBulletPool(Bullet.LASER_MONSTER, 50, LoadResources.lazer, 4);
        pool.setEnemyPool(10, 50, LoadResources.enemy[5],0);
        pool.setEnemyPool(18, 50, LoadResources.enemy[10],-1);
        pool.setBulletPool(Bullet.BOMB_THROW, 50, LoadResources.bomb, 5);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        foreach (BoxCollider a in planet.transform.Find("EPos").GetComponentsInChildren<BoxCollider>())
        {
            Transform tran = a.transform;
            Vector3 pos = tran.position;
            GameObject g = pool.getEnemyPool(18);
            g.transform.position = pos;
            g.transform.rotation = tran.rotation;
            setGroundTransform(g);
            g.GetComponent<Enemy>().child.GetChild(0).gameObject.SetActive(false);
            g.GetComponent<Enemy>().setType(18);
        }
    }
    /// <summary>
    /// Loads the shared Enemy materials 2 and 3 and pools type 10 and type 9 enemies together with
    /// thrown bombs.
    /// </summary>
    private void initLevel8()
    {
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load("model/Monster/5/Materials/2", typeof(Material)) as Material;
        Enemy.material[1] = Resources.Load("model/Monster/5/Materials/3", typeof(Material)) as Material;
        pool.setEnemyPool(10, 50, LoadResources.enemy[5],0);
        pool.setBulletPool(Bullet.BOMB_THROW, 50, LoadResources.bomb,5);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        pool.setEnemyPool(9, 20, LoadResources.enemy[4],5);
    }
    /// <summary>
    /// Needs at least eight children under Pos3. Each gets a machine gun as on level 15, and then
    /// the pools of level 28 are added.
    /// </summary>
    private void initLevel29()
    {
        timeShipBack = 180f;
        Transform p = planet.Find("Pos3");
        for(int i = 0; i < 8; i++)
        {
            GameObject g = Lib.loadGameObj(LoadResources.machineGun);
            g.transform.localScale *= 15f;
            g.transform.position = p.GetChild(i).position;
            g.transform.rotation = p.GetChild(i).rotation;
            setGroundTransform(g);
            setGroundTransform(p.GetChild(i).gameObject);
            guns.Add(g);
            pos.Add(p.GetChild(i));
        }
        initLevel28();
    }
    private void initLevel27()
    {
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load("model/Monster/5/Materials/2", typeof(Material)) as Material;
        Enemy.material[1] = Resources.Load("model/Monster/5/Materials/3", typeof(Material)) as Material;
        pool.setEnemyPool(10, 50, LoadResources.enemy[5], 0);
        pool.setBulletPool(Bullet.BOMB_THROW, 50, LoadResources.bomb, 5);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[2]);
        pool.setEnemyPool(18, 50, LoadResources.enemy[10], -1);
        foreach (BoxCollider a in planet.transform.Find("EPos").GetComponentsInChildren<BoxCollider>())
        {
            Transform tran = a.transform;
            Vector3 pos = tran.position;
            GameObject g = pool.getEnemyPool(18);
            g.transform.position = pos;
            g.transform.rotation = tran.rotation;
            setGroundTransform(g);
            g.GetComponent<Enemy>().child.GetChild(0).gameObject.SetActive(false);
            g.GetComponent<Enemy>().setType(18);
        }
    }
    /// <summary>
    /// Raises the shield and energy maxima after initLevel has already built those pools from the
    /// standard values.
    /// </summary>
    private void initLevel26()
    {
        pool.setEnemyPool(9, 30, LoadResources.enemy[4], 5);
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load("model/Monster/5/Materials/1", typeof(Material)) as Material;
        Enemy.material[1] = Resources.Load("model/Monster/5/Materials/3", typeof(Material)) as Material;
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[4]);
        pool.setEnemyPool(10, 30, LoadResources.enemy[5], 0);
        pool.setBulletPool(Bullet.BOMB_THROW, 30, LoadResources.bomb, 5);

        maxShieldInLevel = 15 + difficult;
        maxEnergyInLevel = 10 + difficult;
    }
    private void initLevel7()
    {
        timeShipBack = 150f;
        Enemy.material = new Material[2];
        Enemy.material[0] = Resources.Load("model/Monster/5/Materials/1", typeof(Material)) as Material;
        Enemy.material[1] = Resources.Load("model/Monster/5/Materials/3", typeof(Material)) as Material;

        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[4]);
        pool.setEnemyPool(10, 50, LoadResources.enemy[5],0);
        pool.setBulletPool(Bullet.BOMB_THROW, 50, LoadResources.bomb, 5);
        maxShieldInLevel = 10 + difficult;
        maxEnergyInLevel = 5 + difficult;
    }
    /// <summary>
    /// Boss level with a six-minute wave phase, plasma enemies and crack effects. The loop runs
    /// once and creates a hidden type 6 helper at the boss's pose. bossTransform points at that
    /// helper, and updateLevel6 makes its Enemy follow at step 12.
    /// </summary>
    private void initLevel6()
    {
        maxTimeUpdate = 360f;
        imgBossHp.transform.parent.gameObject.SetActive(true);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[4]);
        pool.setEffectPool(RandomCreate.CRACK, 10, LoadResources.crack);
        pool.setEnemyPool(1, 50, LoadResources.enemy[1],1);
        pool.setBulletPool(Bullet.BULLET_PLASMA, 100, LoadResources.bulletPlasma,4);
        boss = GameObject.Find("Boss").GetComponent<Enemy>();
        boss.setType(8);
        for (int i = 0; i < 1; i++)
        {
            GameObject y2 = Lib.loadGameObj(LoadResources.enemy[3]);
            Lib.ScaleParticleEmitter(y2, 2f);
            y2.transform.position = boss.transform.position;
            y2.transform.rotation = boss.transform.rotation;
            y2.transform.GetComponent<Enemy>().setType(6);
            y2.SetActive(false);
            bossTransform = y2.transform;
        }
    }
    private void initLevel4()
    {
        imgBossHp.transform.parent.gameObject.SetActive(true);
        boss = GameObject.Find("Boss").transform.GetComponentInChildren<Enemy>();
        boss.setType(4);

        bossTransform = boss.gameObject.transform;
        maxTimeUpdate = 360f;
        pool.setEnemyPool(0, 50, LoadResources.enemy[0],0);
        pool.setEnemyPool(RandomCreate.SURROUND, 50, LoadResources.LightningBeams,2);
        pool.setEffectPool(RandomCreate.PORTAL, 8, LoadResources.appears[2]);
    }
    private void initLevel25()
    {
        // The ship return time of 1000 seconds is beyond the 180-second wave phase, so the pickup
        // on this level comes only through setCurrMaxTime.
        timeShipBack = 1000f;
        pool.setEnemyPool(19, 100, LoadResources.enemy[11], 12);
        pool.setEnemyPool(20, 50, LoadResources.enemy[12], 13);
        pool.setEffectPool(RandomCreate.CACTUS_DRILL, 100, LoadResources.cactusDrill);
        // Pivot for the ring spawns of updateLevel25, created at the world origin.
        startTransform = new GameObject().transform;
        startTransform.name = "startTransform";
        pool.setEffectPool(RandomCreate.DUST_BOSS, 10, LoadResources.dustBoss);
        imgBossHp.transform.parent.gameObject.SetActive(true);
        boss = GameObject.Find("Boss").transform.GetComponentInChildren<Enemy>();
        boss.setType(21);
        bossTransform = boss.gameObject.transform;
        pool.setBulletPool(Bullet.DARK_SMOKE, 10, LoadResources.darkSmoke, -1);
        pool.setEffectPool(RandomCreate.ROCK_DRILL, 10, LoadResources.rockDrill2);
        pool.setEffectPool(RandomCreate.SHATTEREDGROUND, 10, LoadResources.ShatteredGround);
    }
    private void initLevel23()
    {
        timeShipBack = 180f;

        startTransform = new GameObject().transform;
        pool.setEnemyPool(20, 50, LoadResources.enemy[12], 13);
        pool.setEnemyPool(19, 100, LoadResources.enemy[11], 12);
        pool.setEffectPool(RandomCreate.CACTUS_DRILL, 50, LoadResources.cactusDrill);
        storm = Lib.loadGameObj(Lib.loadResource("prefabs/Storm"));
        storm.SetActive(false);

    }
    /// <summary>
    /// The cactus levels 20 to 23 share type 19 enemies and cactus drill effects. Levels 21 and 22
    /// add the storm bullet pool, and levels 20 and 23 a storm object.
    /// </summary>
    private void initLevel22()
    {
        timeShipBack = 180f;
        pool.setEnemyPool(19, 100, LoadResources.enemy[11], 12);
        pool.setEffectPool(RandomCreate.CACTUS_DRILL, 100, LoadResources.cactusDrill);
        startTransform = new GameObject().transform;
        startTransform.name = "startTransform";
        pool.setBulletPool(Bullet.STORM, 20, LoadResources.tornado, -1);
    }
    private void initLevel21()
    {
        timeShipBack = 180f;
        pool.setEnemyPool(19, 50, LoadResources.enemy[11], 12);
        pool.setEffectPool(RandomCreate.CACTUS_DRILL, 50, LoadResources.cactusDrill);
        pool.setEnemyPool(20, 50, LoadResources.enemy[12], 12);
        pool.setBulletPool(Bullet.STORM, 20, LoadResources.tornado, -1);
    }
    private void initLevel20()
    {
        timeShipBack = 180f;
        
        pool.setEnemyPool(19, 50, LoadResources.enemy[11], 12);
        pool.setEffectPool(RandomCreate.CACTUS_DRILL, 50, LoadResources.cactusDrill);
        startTransform = new GameObject().transform;
        storm = Lib.loadGameObj(Lib.loadResource("prefabs/Storm"));
        storm.SetActive(false);
    }
    private void initLevel19()
    {
        // Boss level: the boss gets type 17 and a 6-second delay, and the boss bar is shown.
        Enemy b = GameObject.Find("Boss").GetComponent<Enemy>();
        b.setType(17);
        b.setTimeDelay(6f);
        boss = b;
        pool.setEnemyPool(15, 150, LoadResources.enemy[8], 10);
        pool.setEffectPool(RandomCreate.CRACK2, 4, LoadResources.crack2);
        imgBossHp.transform.parent.gameObject.SetActive(true);
        pool.setEffectPool(RandomCreate.PORTAL, 6, LoadResources.appears[2]);
        pool.setEnemyPool(15, 150, LoadResources.enemy[8], 10);
    }
    private void initLevel18()
    {
        pool.setEffectPool(RandomCreate.PORTAL, 6, LoadResources.appears[2]);
        pool.setEnemyPool(15, 100, LoadResources.enemy[8], 10);
        pool.setEnemyPool(16, 30, LoadResources.enemy[9], 11);

        // Starting interval of 5 seconds for the type 16 spawns in updateLevel18.
        timeCreate2 = 5f;
    }
    private void initLevel17()
    {
        // The ship return time is one million seconds; with totalTime stopping at the end of the
        // wave phase, the pickup comes only through setCurrMaxTime.
        timeShipBack = 1000000f;
        pool.setEffectPool(RandomCreate.STAR, 200, LoadResources.star);
        Transform point = planet.Find("PosPlant").transform;
        pool.setEnemyPool(2, point.childCount, LoadResources.enemy[2], 4);

        // Places pooled type 2 plants at each PosPlant child in child order, copying position,
        // scale and angles, and names each one by its index.
        for (int i = 0; i < point.childCount; i++)
        {
            GameObject g = pool.getEnemyParent(2).GetChild(i).gameObject;
            g.SetActive(true);
            g.transform.position = point.GetChild(i).transform.position;
            g.transform.localScale = point.GetChild(i).localScale;
            g.name = i + string.Empty;
            g.transform.localEulerAngles = point.GetChild(i).localEulerAngles;
            g.GetComponent<Enemy>().setLastScale(g.transform.localScale.x);
            g.GetComponent<Enemy>().setType(2);
            g.GetComponent<Enemy>().child.gameObject.SetActive(true);
            // Snaps the PosPlant parent itself to the ground, once per child.
            setGroundTransform(point.gameObject);

            // Ring of stars around each plant: 8 + 2 × difficult stars, spaced by the integer 360
            // / count degrees. Difficulty 1 gives 10 stars 36 degrees apart, and difficulty 2
            // gives 12 stars at 30 degrees.
            int loopTime = 8 + difficult * 2;
            // This local planet hides the static field of the same name inside the loop. It is a
            // temporary pivot, destroyed after its ring is placed.
            Transform planet = new GameObject().transform;
            planet.up = point.GetChild(i).up;
            planet.position = point.GetChild(i).position;
            planet.rotation = point.GetChild(i).rotation;
            for (int j = 0; j < loopTime; j++)
            {
                if (j > 0)
                {
                    planet.RotateAround(planet.position, planet.up, 360/loopTime);
                }
                
                // Each candidate point lies 8 units ahead of and 1 unit above the plant. A 10-unit
                // ray down finds the surface, and a point with no hit gets no star.
                Vector3 posCirc = planet.position + planet.forward * 8f + planet.up * 1f;
                Ray ray = new Ray(posCirc, -planet.up);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10f, NormalWalker.getNearLayerTwo(posCirc)))
                {
                    GameObject star = pool.getEffectPool(RandomCreate.STAR);
                    star.transform.localScale = Vector3.one * 2;
                    star.transform.position = hit.point;
                    star.transform.up = hit.normal;
                    star.GetComponent<ItemDrop>().notUpdate = true;
                    star.GetComponent<ItemDrop>().setType(ItemDrop.STAR);
                    star.GetComponent<ItemDrop>().initStar();
                    star.GetComponent<ItemDrop>().setTimeLive(3000);
                    star.GetComponent<ItemDrop>().setMoney(2);
                }
            }
            Destroy(planet.gameObject);
        }
        pool.setBulletPool(Bullet.BULLET_TREE, 200, LoadResources.bulletTree,2);
    }
    private void initLevel5()
    {
        // Plant level with a four-minute wave phase and the ship returning at 180 seconds. Plants
        // go to PosPlant as on level 17 but without stars, and a hidden type 5 enemy is parented
        // under Hold at each plant point.
        maxTimeUpdate = 240f;
        timeShipBack = 180f;
        Transform point = planet.Find("PosPlant").transform;
        pool.setEnemyPool(2, point.childCount, LoadResources.enemy[2], 4);
        for (int i = 0; i < point.childCount; i++)
        {
            GameObject g = pool.getEnemyParent(2).GetChild(i).gameObject;
            g.SetActive(true);
            g.transform.position = point.GetChild(i).transform.position;
            g.transform.localScale = point.GetChild(i).localScale;
            g.name = i + string.Empty;
            g.transform.localEulerAngles = point.GetChild(i).localEulerAngles;
            g.GetComponent<Enemy>().setLastScale(g.transform.localScale.x);
            g.GetComponent<Enemy>().setType(2);


            g.GetComponent<Enemy>().child.gameObject.SetActive(true);
            setGroundTransform(point.gameObject);
        }



        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[4]);
        pool.setEnemyPool(1, 50, LoadResources.enemy[1],1);
        pool.setBulletPool(Bullet.BULLET_PLASMA, 100, LoadResources.bulletPlasma, 4);

        pool.setBulletPool(Bullet.BULLET_TREE, 200, LoadResources.bulletTree,2);
        Transform hold = planet.Find("Hold").transform;
        for (int i = 0; i < point.childCount; i++)
        {
            GameObject y = Lib.loadGameObj(LoadResources.enemy[3]);
            y.transform.position = point.GetChild(i).transform.position;
            y.transform.rotation = point.GetChild(i).transform.rotation;
            y.transform.localScale = Vector3.one;
            y.transform.GetComponent<Enemy>().setType(5);
            y.transform.SetParent(hold);
            y.transform.GetComponent<Enemy>().child.gameObject.SetActive(false);
            y.SetActive(false);
        }
    }
    /// <summary>
    /// Shield and energy maxima are raised after initLevel has already made their pools.
    /// </summary>
    private void initLevel3()
    {
        pool.setEnemyPool(9, 50, LoadResources.enemy[4],5);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        maxShieldInLevel = 10 + difficult;
        maxEnergyInLevel = 5 + difficult;
    }
    private void initLevel2()
    {
        pool.setEnemyPool(1, 50, LoadResources.enemy[1],1);
        pool.setBulletPool(Bullet.BULLET_PLASMA, 100, LoadResources.bulletPlasma,4);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[4]);
    }
    private void initLevel0()
    {
        // Tutorial overrides: difficulty 1, a six-minute wave phase and the ship returning at 60
        // seconds. They run after initLevel has already sized the pickup pools with the previous
        // difficulty.
        if (isTutorial)
        {
            difficult = 1;
            maxTimeUpdate = 360f;
            timeShipBack = 60f;
        }
        pool.setEffectPool(RandomCreate.BOTL, 10, LoadResources.LightningStrike);
        pool.setEffectPool(RandomCreate.THUNDER_RANDOM, 20, LoadResources.appears[3]);
        
        pool.setEnemyPool(0, 50, LoadResources.enemy[0],0);
        pool.setEnemyPool(RandomCreate.SURROUND, 50, LoadResources.LightningBeams, 2);
        pool.setEffectPool(RandomCreate.PORTAL, 10, LoadResources.appears[2]);
        // All Portal children start hidden; updateLevel0 switches on one more during each of its
        // first four waves.
        Transform portal = planet.Find("Portal");
        for (int i = 0; i < portal.childCount; i++)
        {
            portal.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Grows a HUD element toward full size at 5 units per second, so from zero it reaches 1 in 0.2
    /// seconds. Once x is 1 or more, the scale is set to exactly one.
    /// </summary>
    private void scaleToOne(Transform tr)
    {
        if (tr.localScale.x < 1)
        {
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, 5f * Time.deltaTime);
        }
        else
        {
            tr.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Runs one tutorial stage per call: the first stage whose already flag is false. Each stage
    /// grows its HUD part, runs its setup once when stepTut matches, points the arrow at it and
    /// waits for its exit condition.
    /// </summary>
    private void updateTutorial()
    {
        if (!alreadyMove)
        {
            scaleToOne(joyStickMove.transform);
            if (stepTut == 0)
            {
                stepTut++;
                setHint(AllText.tut1[0], 100f);
                this.arrow.SetParent(joyStickMove.transform.Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localScale = Vector3.one;
            }

            // The move stage needs the stick held for more than 2 seconds in total. The timer
            // keeps its value while the stick is released, and child 3 of the stick shows only
            // while the stick is idle.
            Vector2 direction = (Vector2)joyStickMove.getDirection();
            if (direction != Vector2.zero)
            {
                joyStickMove.transform.GetChild(3).gameObject.SetActive(false);
                timeTut += Time.deltaTime;
                if (timeTut > 2f)
                {
                    timeTut = 0f;
                    alreadyMove = true;
                    joyStickMove.transform.GetChild(3).gameObject.SetActive(false);
                }
            }
            else
            {
                joyStickMove.transform.GetChild(3).gameObject.SetActive(true);
            }
        }
        else if (!alreadyShoot)
        {
            scaleToOne(joyStickShoot.transform);
            if (stepTut == 1)
            {
                stepTut++;
                setHint(AllText.tut1[1], 100f);
                joyStickShoot.gameObject.SetActive(true);
                this.arrow.SetParent(joyStickShoot.transform.Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localScale = Vector3.one;
                joyStickShoot.transform.GetChild(3).gameObject.SetActive(true);
            }

            // Same as the move stage, using the shoot stick and 1.5 seconds.
            Vector2 direction = (Vector2)joyStickShoot.getDirection();
            if (direction != Vector2.zero)
            {
                joyStickShoot.transform.GetChild(3).gameObject.SetActive(false);
                timeTut += Time.deltaTime;
                if (timeTut > 1.5f)
                {
                    timeTut = 0f;
                    alreadyShoot = true;
                    joyStickShoot.transform.GetChild(3).gameObject.SetActive(false);
                }
            }
            else
            {
                joyStickShoot.transform.GetChild(3).gameObject.SetActive(true);
            }
        }
        else if (!alreadyHp)
        {
            scaleToOne(hp);
            if (stepTut == 2)
            {
                stepTut++;
                setHint(AllText.tut1[2]);
                hp.gameObject.SetActive(true);
                this.arrow.SetParent(hp.Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localScale = Vector3.one;
                hp.transform.GetChild(2).gameObject.SetActive(true);
            }
            // The health stage passes after 6 seconds, whatever the player does; the money stage
            // below works the same way.
            timeTut += Time.deltaTime;
            if (timeTut > 6f)
            {
                timeTut = 0f;
                alreadyHp = true;
                hp.transform.GetChild(2).gameObject.SetActive(false);
            }
        }
        else if (!alreadyMoney)
        {
            scaleToOne(money);
            if (stepTut == 3)
            {
                stepTut++;
                setHint(AllText.tut1[3]);
                money.gameObject.SetActive(true);
                this.arrow.SetParent(money.Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localScale = Vector3.one;
                this.arrow.transform.localEulerAngles = new Vector3(0, 0, 180f);
                money.transform.GetChild(3).gameObject.SetActive(true);
            }
            timeTut += Time.deltaTime;
            if (timeTut > 6f)
            {
                timeTut = 0f;
                alreadyMoney = true;
                // Stores the current gun index so the weapon stage can finish as soon as myGun
                // differs from it. For example, it stores 0, and switching to gun 1 completes the
                // stage.
                timeTut = myGun;
                money.transform.GetChild(3).gameObject.SetActive(false);
            }
        }
        else if (!alreadyWeapon)
        {
            scaleToOne(weapon);
            if (this.stepTut == 4)
            {
                stepTut++;
                setHint(AllText.tut1[4],10000f);
                weapon.gameObject.SetActive(true);
                this.arrow.SetParent(canvas.transform.Find("IconGun/ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localEulerAngles = new Vector3(0, 0, 0);
                this.arrow.transform.localScale = Vector3.one;
                weapon.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(true);
                weapon.GetChild(2).gameObject.SetActive(true);
            }
            // Any gun change ends the stage and clears the highlights on the first three gun
            // slots.
            if (myGun != timeTut)
            {
                alreadyWeapon = true;
                timeTut = 0;
                weapon.GetChild(0).GetChild(0).GetChild(2).gameObject.SetActive(false);
                weapon.GetChild(0).GetChild(1).GetChild(2).gameObject.SetActive(false);
                weapon.GetChild(0).GetChild(2).GetChild(2).gameObject.SetActive(false);
                weapon.GetChild(2).gameObject.SetActive(false);
            }
        }
        else if (!alreadyItem1)
        {
            // Waits for useItem with item 0, which calls setAlreadyItem1.
            scaleToOne(item);
            if (this.stepTut == 5)
            {
                item.gameObject.SetActive(true);
                stepTut++;
                setHint(AllText.tut1[5]);
                this.arrow.SetParent(item.GetChild(0).Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localEulerAngles = new Vector3(0, 0, 0);
                this.arrow.transform.localScale = Vector3.one;
                this.item.GetChild(0).Find("focus").gameObject.SetActive(true);
                weapon.GetChild(0).GetChild(0).GetChild(1).gameObject.SetActive(false);
            }
        }
        else if (!alreadyItem2)
        {
            // Waits for a heal through healing; five heal items are handed out so the player can
            // do it.
            if (stepTut == 6)
            {
                stepTut++;
                setHint(AllText.tut1[6]);
                this.arrow.SetParent(item.GetChild(1).Find("ArrowPos"));
                this.arrow.transform.localPosition = Vector3.zero;
                this.arrow.transform.localEulerAngles = new Vector3(0, 0, 0);
                this.arrow.transform.localScale = Vector3.one;

                this.item.GetChild(1).Find("focus").gameObject.SetActive(true);
                this.item.GetChild(0).Find("focus").gameObject.SetActive(false);
                Item.getItem(1).setNum(5);
                setItemUI();
            }

        }
        else if (!alreadyItem3)
        {
            // Last item stage. Before 60 seconds of totalTime, the hint is shown and hidden again
            // every 6 seconds. From 60 seconds on, the shield hint and five shields are given, and
            // every 2 seconds the time scale is set to 0.05 until shield marks the stage done.
            if (stepTut == 7)
            {
                stepTut++;
                setHint(AllText.tut1[7],10f);
                arrow.gameObject.SetActive(false);
                time.gameObject.SetActive(true);
            }
            if (this.totalTime >= 60f)
            {
                if (this.stepTut == 8)
                {
                    this.stepTut++;
                    arrow.gameObject.SetActive(true);

                    setHint(AllText.tut1[8]);
                    this.arrow.SetParent(item.GetChild(2).Find("ArrowPos"));
                    this.arrow.transform.localPosition = Vector3.zero;
                    this.arrow.transform.localEulerAngles = new Vector3(0, 0, 0);
                    this.arrow.transform.localScale = Vector3.one;
                    this.item.GetChild(2).Find("focus").gameObject.SetActive(true);
                    Item.getItem(2).setNum(5);
                    setItemUI();
                    timeTut = 0;
                }

                timeTut += Time.deltaTime;
                if (timeTut > 2f)
                {
                    timeTut = 0f;
                    Time.timeScale = 0.05f;
                }
            }
            else
            {
                timeTut += Time.deltaTime;
                if (timeTut > 6f)
                {
                    timeTut = 0f;
                    setHint(string.Empty);
                    arrow.gameObject.SetActive(false);
                }
            }
        }
        else if (stepTut == 9)
        {
            // Closing step, run once. It restores normal time, shows the last stage hint and loads
            // the mission-complete object with its first child hidden. stepTut becomes 10, which
            // endGame and canShoot react to.
            Time.timeScale = 1f;
            stepTut++;
            arrow.gameObject.SetActive(false);
            setHint(AllText.tut1[9],1000f);

            this.item.GetChild(2).Find("focus").gameObject.SetActive(false);

            GameObject g = Lib.loadGameObj(LoadResources.missionComplete);
            g.transform.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Per-step level driver. In the tutorial, while shipAction is 2 or more, it runs
    /// updateTutorial and returns before any wave until the heal stage is done. When totalTime
    /// reaches maxTimeUpdate it stops the waves and, once no enemy is left, completes the mission.
    /// Otherwise it calls the level's update method and refreshes the clock.
    /// </summary>
    private void updateLevel()
    {
        if (isTutorial)
        {
            if (shipAction >= 2)
            {
                updateTutorial();
                if (!alreadyItem2) return;
            }
        }
        if (totalTime >= maxTimeUpdate)
        {
            // Mission.killAllMonster is called every step while the map stays clear, but the
            // mission-complete object is loaded only the first time.
            if (!pool.haveEnemyOnMap())
            {
                if (!mC)
                {
                    mC = true;
                    Lib.loadGameObj(LoadResources.missionComplete);
                }
                Mission.killAllMonster();
            }
            return;
        }

        // One-time cue at 5 seconds, when the first wave of most levels fires.
        if (totalTime >= 5 && !enemySpotSound)
        {
            enemySpotSound = true;
            sound.PlaySound(66);
        }
        switch (level)
        {
            case 0:
                updateLevel0();
                break;
            case 1:
                updateLevel1();
                break;
            case 2:
                updateLevel2();
                break;
            case 3:
                updateLevel3();
                break;
            case 4:
                updateLevel4();
                break;
            case 5:
                updateLevel5();
                break;
            case 6:
                updateLevel6();
                break;
            case 7:
                updateLevel7();
                break;
            case 8:
                updateLevel8();
                break;
            case 9:
                updateLevel9();
                break;
            case 10:
                updateLevel10();
                break;
            case 11:
                updateLevel11();
                break;
            case 12:
                updateLevel12();
                break;
            case 13:
                updateLevel13();
                break;
            case 14:
                updateLevel14();
                break;
            case 15:
                updateLevel15();
                break;
            case 16:
                updateLevel16();
                break;
            case 17:
                updateLevel17();
                break;
            case 18:
                updateLevel18();
                break;
            case 19:
                updateLevel19();
                break;
            case 20:
                updateLevel20();
                break;
            case 21:
                updateLevel21();
                break;
            case 22:
                updateLevel22();
                break;
            case 23:
                updateLevel23();
                break;
            case 24:
                updateLevel24();
                break;
            case 25:
                updateLevel25();
                break;
            case 26:
                updateLevel26();
                break;
            case 27:
                updateLevel27();
                break;
            case 28:
                updateLevel28();
                break;
            case 29:
                updateLevel29();
                break;
        }

        // Rounds up to a tenth, then truncates, so 12.34 seconds becomes 12.4 and then 12.
        // Lib.getTime's text replaces whatever the level method wrote, including the countdowns of
        // levels 2, 3, 4, 6 and 26.
        float temp = Mathf.Ceil(totalTime * 10) / 10;

        //Time
        time.text = Lib.getTime((int)temp);
    }
    private void initLevel28()
    {
        pool.setEnemyPool(12, 50, LoadResources.enemy[6], 7);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[2]);
    }
    /// <summary>
    /// Eight type 13 enemies are taken from the pool and placed at the first eight Portal children.
    /// updateLevel12 later addresses them by index as children of pool.getEnemyParent(13).
    /// </summary>
    private void initLevel12()
    {
        timeShipBack = 180f;
        pool.setEnemyPool(12, 50, LoadResources.enemy[6], 7);
        pool.setEnemyPool(13, 20, LoadResources.enemy[7],8);
        pool.setEffectPool(RandomCreate.PORTAL, 20, LoadResources.appears[2]);
        pool.setBulletPool(Bullet.ROCK_ROLL, 200, LoadResources.bulletStone,7);
        Transform portal = planet.Find("Portal");
        for (int i = 0; i < 8; i++)
        {
            GameObject g = pool.getEnemyPool(13);
            g.transform.position = portal.GetChild(i).position;
            g.transform.rotation = portal.GetChild(i).rotation;
            g.GetComponent<Enemy>().setType(13);
            g.GetComponent<Enemy>().child.name = "TEST";
        }
    }
    /// <summary>
    /// Star-collecting level with no waves. After 5 seconds, once no star is left on the map, the
    /// all-stars mission is reported every step.
    /// </summary>
    private void updateLevel17()
    {
        if (totalTime > 5 && !pool.haveStarOnMap())
        {
            Mission.getAllStar();
        }

        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

    }
    /// <summary>
    /// Two spawn streams. Waves use Pos0 and Pos1 every 10 seconds with 5 + difficult as the fifth
    /// argument. Separately, groups of four type 16 enemies come from Pos2 every timeCreate2
    /// seconds, and from step 7 also from Pos3.
    /// </summary>
    private void updateLevel18()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        int dif = 5 + difficult;
        if (timeCount < 0)
        {
            switch (step)
            {
                case 0:
                case 1:
                    timeCount = 10;
                    Transform monPos = planet.Find("Pos1");
                    // Turning the marker a quarter turn before each use makes successive spawns
                    // face four directions in turn.
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, false);
                    break;
                case 2:
                case 3:
                    timeCount = 10;
                    monPos = planet.Find("Pos0");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, false);

                    Transform snipersPos = planet.Find("Pos1");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    for(int i = 0; i < 2; i++)
                    {
                        monPos = planet.Find("Pos0");
                        monPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, true);

                        snipersPos = planet.Find("Pos1");
                        snipersPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    }
                    timeCount = 10f;
                    break;
                case 13:
                case 14:
                case 15:
                    for (int i = 0; i < 3; i++)
                    {
                        monPos = planet.Find("Pos0");
                        monPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, true);

                        snipersPos = planet.Find("Pos1");
                        snipersPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    }
                    break;
            }
            step++;
        }

        timeCreate1 += Time.deltaTime;
        // Four type 16 enemies per burst from Pos2, each a quarter turn apart, with speed 10,
        // delay 2 and live time 10.
        if (timeCreate1 > timeCreate2)
        {
            timeCreate1 = 0;

            Transform apeePo = planet.Find("Pos2");
            for (int i = 0; i < 4; i++)
            {
                apeePo.Rotate(0, 90, 0);
                GameObject apee = pool.getEnemyPool(16);
                apee.transform.position = apeePo.position;
                apee.transform.rotation = apeePo.rotation;
                apee.GetComponent<Enemy>().setType(16);
                apee.GetComponent<Enemy>().setSpeed(10);
                apee.GetComponent<Enemy>().setTimeDelay(2f);
                apee.GetComponent<Enemy>().setTimeLive(10);
            }
            if (step > 6)
            {
                Transform apeePo1 = planet.Find("Pos3");
                for (int i = 0; i < 4; i++)
                {
                    apeePo1.Rotate(0, 90, 0);
                    GameObject apee = pool.getEnemyPool(16);
                    apee.transform.position = apeePo1.position;
                    apee.transform.rotation = apeePo1.rotation;
                    apee.GetComponent<Enemy>().setType(16);
                    apee.GetComponent<Enemy>().setSpeed(10);
                    apee.GetComponent<Enemy>().setTimeDelay(2f);
                    apee.GetComponent<Enemy>().setTimeLive(10);
                }
            }
        }
    }
    /// <summary>
    /// Same wave structure as level 18, using Pos1 and Pos2 and without the type 16 stream.
    /// </summary>
    private void updateLevel16()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        int dif = 5 + difficult;
        if (timeCount < 0)
        {
            switch (step)
            {
                case 0:
                case 1:
                    timeCount = 10;
                    Transform monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, false);
                    break;
                case 2:
                case 3:
                    timeCount = 10;
                    monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, false);

                    Transform snipersPos = planet.Find("Pos2");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    for (int i = 0; i < 2; i++)
                    {
                        monPos = planet.Find("Pos1");
                        monPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, true);

                        snipersPos = planet.Find("Pos2");
                        snipersPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    }
                    timeCount = 10f;
                    break;
                case 13:
                case 14:
                case 15:
                    for (int i = 0; i < 3; i++)
                    {
                        monPos = planet.Find("Pos1");
                        monPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(monPos, 4, 15, 1, dif, true);

                        snipersPos = planet.Find("Pos2");
                        snipersPos.Rotate(0, 90, 0);
                        RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, dif, true);
                    }
                    break;
            }
            step++;
        }
    }
    /// <summary>
    /// Portal waves every 12 seconds from all Portal children. The count plant rises to 8 or 10
    /// with difficulty, and the last argument of createMonterPortalScale varies between 0.7 and 1.5
    /// by step. From step 8, a circle of numG monsters spawns every activeGrass seconds.
    /// </summary>
    private void updateLevel15()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        float scale = 1;
        int plant = 7;
        int plantTime = 5;

        int activeGrass = 10;
        int numG = 4;

        if (difficult == 1)
        {
            plant = 8;
            plantTime = 4;
            activeGrass = 10;
            numG = 6;
        }
        if (difficult == 2)
        {
            plant = 10;
            scale = 1;
            plantTime = 3;
            activeGrass = 9;
            numG = 8;
        }


        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            switch (step)
            {
                case 0:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        // The first wave also switches each portal on.
                        portal.GetChild(i).gameObject.SetActive(true);
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant, false, 1f);
                    }
                    break;
                case 1:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant, false, 0.7f);
                    }
                    break;
                case 2:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale + 1, plant - 2, false, 1.5f);
                    }
                    break;
                case 3:
                case 4:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, 1, plant, false, 0.7f);
                    }
                    break;
                case 5:
                case 6:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant, false, 1.5f);
                    }
                    break;
                case 7:
                case 8:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant, false, 1f);
                    }
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant - 2, false, 0.7f);
                    }
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, 1, plant * 2, false, 0.7f);
                    }
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, plant * 2, false, 1.5f);
                    }
                    break;
            }
            timeCount = 12f;
            step++;
        }

        if(step >= 8)
        {
            timeCreate2 += Time.deltaTime;
            if (timeCreate2 > activeGrass)
            {
                RandomCreate.createCircleMonster(0, numG);
                timeCreate2 = 0f;
            }
        }
        
    }
    /// <summary>
    /// Every 10 seconds, 5 + difficult portals under Pos fire. isLoop is false on every third wave
    /// (steps 0, 3, 6 and so on) and true otherwise.
    /// </summary>
    private void updateLevel14()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Pos");
            int pRan = 3;
            int scale = 2;

            if (difficult == 1)
            {
                pRan = 3;
                scale = 3;
            }
            if (difficult == 2)
            {
                pRan = 3;
                scale = 3;
            }
            for (int i = 0; i < 5 + difficult; i++)
            {
                Transform tran = portal.GetChild(i);
                int tameTo = 2;
                int tameActivation = 12;
                float s = pRan;
                int ammo = scale;
                bool isLoop = ((step % 3 == 0) ? false : true);
                RandomCreate.createMonterPortal(tran, tameTo, tameActivation, s, ammo, isLoop);
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Portal waves from 5 + difficult Portal children every 10 seconds. After step 1, a ring of
    /// type 13 monsters also appears around the player every 20 seconds.
    /// </summary>
    private void updateLevel13()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            int pRan = 3;
            int scale = 2;

            if (difficult == 1)
            {
                pRan = 3;
                scale = 2;
            }
            if (difficult == 2)
            {
                pRan = 3;
                scale = 3;
            }
            for (int i = 0; i < 5 + difficult; i++)
            {
                RandomCreate.createMonterPortal(portal.GetChild(i), 2, 12, pRan, scale, true);
            }
            timeCount = 10;
            step++;
        }
        timeCreate1 += Time.deltaTime;
        if (timeCreate1 > 20f && step > 1)
        {
            timeCreate1 = 0;
            Transform g = new GameObject().transform;
            g.up = p.getTransform().up;
            g.position = p.getTransform().position;
            // Ring size is 2 + difficult, plus two from step 10. The spacing is the integer 360 /
            // count degrees, so 3 monsters sit 120 degrees apart.
            int numHolder = 2 + difficult;
            if (step >= 10)
            {
                numHolder += 2;
            }
            for (int i = 0; i < numHolder; i++)
            {
                if (i > 0)
                {
                    g.RotateAround(g.position, g.up, 360 / numHolder);
                }
                else
                {
                    g.RotateAround(g.position, g.up, 0);
                }
                // Candidate spot 12 units ahead of and 1 unit above the pivot at the player. A
                // 10-unit ray down finds the ground, and misses are skipped.
                Vector3 posCirc = g.position + g.forward * 12f + g.up * 1f;
                Ray ray = new Ray(posCirc, -g.up);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 10f, NormalWalker.getNearLayerTwo(posCirc)))
                {
                    Transform temp = new GameObject().transform;
                    Vector3 normal = hit.normal;
                    temp.transform.position = hit.point;
                    // The forward-then-up pair is applied twice, so the marker ends up standing on
                    // the surface normal while facing the player as closely as both rules allow.
                    temp.transform.rotation = Quaternion.FromToRotation(temp.transform.forward, g.position - temp.transform.position) * temp.transform.rotation;
                    temp.transform.rotation = Quaternion.FromToRotation(temp.transform.up, normal) * temp.transform.rotation;
                    temp.transform.rotation = Quaternion.FromToRotation(temp.transform.forward, g.position - temp.transform.position) * temp.transform.rotation;
                    temp.transform.rotation = Quaternion.FromToRotation(temp.transform.up, normal) * temp.transform.rotation;
                    temp.name = "name " + i;
                    setGroundTransform(temp.gameObject);
                    // createMonster gets copies of the position and rotation, which are value
                    // types, so the marker can be destroyed right after.
                    getInstance().StartCoroutine(RandomCreate.createMonster(13, 0.5f, temp.transform.position, temp.transform.rotation));
                    Destroy(temp.gameObject);
                }
            }
            sound.PlaySound(28);
            Destroy(g.gameObject);
        }
    }
    private void updateLevel29()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Pos2");
            int pRan = 2;
            int scale = 4;

            if (difficult == 1)
            {
                pRan = 2;
                scale = 5;
            }
            if (difficult == 2)
            {
                pRan = 2;
                scale = 6;
            }
            for (int i = 0; i < 6; i++)
            {
                // Six Pos2 portals per wave; the last flag is true for indices 0 and 3.
                RandomCreate.createMonterPortal(portal.GetChild(i), 2, 12, pRan, scale, ((i % 3 != 0) ? false : true));
            }
            timeCount = 10;
            step++;
        }
    }
    private void updateLevel28()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            int pRan = 3;
            int scale = 2;

            if (difficult == 1)
            {
                pRan = 3;
                scale = 3;
            }
            if (difficult == 2)
            {
                pRan = 3;
                scale = 4;
            }
            for (int i = 0; i < 8; i++)
            {
                // All eight Portal children fire each wave with the last flag true.
                RandomCreate.createMonterPortal(portal.GetChild(i), 2, 12, pRan, scale, true);
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Portal enemies that wake up one by one. Steps 0 to 7 each call setAction(1) on the pooled
    /// type 13 enemy at index step, and for steps below 5 the other seven portals also spawn. Waves
    /// come 15 seconds apart.
    /// </summary>
    private void updateLevel12()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        int pRan = 2;
        int scale = 3;

        if (difficult == 1)
        {
            scale = 3;
            pRan = 3;
        }
        if (difficult == 2)
        {
            scale = 3;
            pRan = 4;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            switch(step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                    pool.getEnemyParent(13).GetChild(step).GetComponent<Enemy>().setAction(1);
                    if(step < 5)
                    {
                        for(int i = 0; i < 8; i++)
                        {
                            if(i != step)
                            {
                                RandomCreate.createMonterPortal(portal.GetChild(i), 2, 12, scale, pRan, true);
                            }
                        }
                    }
                    break;
            }
            timeCount = 15;
            step++;
        }
        // From step 6, every 15 seconds the first 6 + difficult pooled type 13 enemies are
        // checked. A live one is woken again, and an inactive or dead one is replaced by a portal
        // spawn at the same index, so the pool parent and Portal need that many children.
        if (step > 5)
        {
            timeCreate2 += Time.deltaTime;
            if (timeCreate2 > 15f)
            {
                timeCreate2 = 0f;
                Transform portalR = planet.Find("Portal");
                for (int i = 0; i < 6 + difficult; i++)
                {
                    // This p is the pool parent and hides the static player field within the loop.
                    Transform p = pool.getEnemyParent(13);
                    Enemy e = p.GetChild(i).GetComponent<Enemy>();
                    if(e.gameObject.activeSelf && e.getHp() > 0)
                    {
                        p.GetChild(i).GetComponent<Enemy>().setAction(1);
                    }
                    else
                    {
                        RandomCreate.createMonterPortal(portalR.GetChild(i), 2, 12, scale, pRan, true);
                    }
                }
            }
        }
        
    }
    private void updateLevel11()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Pos");
            int pRan = 2;
            int scale = 2;

            if (difficult == 1)
            {
                pRan = 2;
                scale = 3;
            }
            if (difficult == 2)
            {
                pRan = 2;
                scale = 4;
            }
            for (int i = 0; i < 6 + difficult; i++)
            {
                // Even-indexed Pos children get the last flag true; 6 + difficult markers are
                // needed.
                RandomCreate.createMonterPortal(portal.GetChild(i), 2, 12, pRan, scale, ((i % 2 != 0) ? false : true));
            }
            timeCount = 10;
            step++;
        }
    }
    private void updateLevel10()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        // Here the local p is a spawn count that hides the static player field; p and s depend on
        // difficulty.
        int p = 10;
        float s = 3;
        if (difficult == 1)
        {
            p = 12;
            s = 3;
        }
        if (difficult == 2)
        {
            p = 15;
            s = 2;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("EPos");
            // Only steps 3, 7, 11, 14, 15 and every step above 15 spawn, each from the first two
            // EPos children. p / 2 is integer division, so 15 becomes 7.
            switch (step)
            {
                case 3:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4,10, s, p, false);
                    }
                    break;
                case 7:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, s, p, false);
                    }
                    break;
                case 11:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, s, p/2, true);
                    }
                    break;
                case 14:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, s, p , false);

                    }
                    break;
                case 15:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, s, p/2, true);

                    }
                    break;
                default:
                    if (step > 15)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, s, p, false);

                        }
                    }
                    break;
            }
            timeCount = 10f;
            step++;
        }
    }
    private void updateLevel27()
    {
        // From step 21 the method does nothing, so the clock and totalTime both stop; levels 19,
        // 21 and 25 behave the same way.
        if (step == 21) return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        int p = 2;
        float s = 4;
        if (difficult == 1)
        {
            p = 3;
            s = 4;
        }
        if (difficult == 2)
        {
            p = 4;
            s = 3;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Pos2");
            // Every wave spawns at each grandchild under the first two children of Pos2.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < portal.GetChild(i).childCount; j++)
                {
                    RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(j), 4, 10, s, p , false);
                }
            }
            // Steps 1 to 12 also send a type 18 enemy from Pos2 child 0 on even steps and child 1
            // on odd steps. It is grounded, has no time limit and moves at speed 10 + 2 ×
            // difficult.
            if (step >= 1 && step <= 12)
            {
                Vector3 po = portal.GetChild((step % 2 == 0) ? 0 : 1).position;
                GameObject t = pool.getEnemyPool(18);
                Transform tran = portal.GetChild((step % 2 == 0) ? 0 : 1);
                t.transform.position = po;
                t.transform.rotation = tran.rotation;
                t.transform.rotation = Quaternion.FromToRotation(t.transform.forward, Main.p.transform.position - transform.position) * t.transform.rotation;
                t.transform.rotation = Quaternion.FromToRotation(t.transform.up, tran.up) * t.transform.rotation;
                setGroundTransform(t);
                t.GetComponent<Enemy>().setType(18);
                t.GetComponent<Enemy>().setTimeLive(-1);
                t.GetComponent<Enemy>().setSpeed(10 + difficult * 2);
            }
            timeCount = 10f;
            step++;
        }

    }
    private void updateLevel26()
    {
        timeCount -= Time.deltaTime;
        // This level's label shows the countdown to the next wave.
        int a = (int)timeCount;
        time.text = a + string.Empty;
        totalTime += Time.deltaTime;
        int s = 1;
        int p = 4;
        if (difficult == 1)
        {
            p = 4;
            s = 2;
        }
        if (difficult == 2)
        {
            p = 3;
            s = 3;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            // Each Portal child spawns twice per wave, with 9 and then 10 as the third argument.
            for (int i = 0; i < portal.childCount; i++)
            {
                RandomCreate.createMonterPortal(portal.GetChild(i), 4, 9, p, s, false);
                RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, p, s, false);
            }
            timeCount = 10f;
            step++;
        }
    }
    /// <summary>
    /// Boss level built from rings of type 19 monsters around startTransform at steps 2, 4, 5, 6,
    /// 7, 8 and 12. Before step 4, a single type 19 monster also spawns near the player every 2
    /// seconds; from step 4, pairs of type 20 monsters come every 3 seconds.
    /// </summary>
    private void updateLevel25()
    {
        if (step == 21) return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        if (timeCount < 0)
        {
            int temp = step;
            switch (temp)
            {
                case 2:
                case 4:
                case 7:
                    for(int i = 0; i < 10 + difficult*2; i++)
                    {
                        // Each ray starts 50 units out along the pivot's forward and points back
                        // toward the origin for 30 units, so only surface between 20 and 50 units
                        // from the origin is found. Spawn delays grow by 0.05 seconds per monster.
                        Vector3 circPos = startTransform.position + startTransform.forward * 50 ;
                        Vector3 forward = -startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward, false));
                        }
                        // On difficulty 0, ten monsters at 24 degrees cover 240 degrees; the pivot
                        // keeps that turn, so the next ring starts where this one stopped.
                        startTransform.Rotate(0, 24, 0);
                    }
                    break;
                case 5:
                case 8:
                case 12:
                    for (int i = 0; i < 15 + difficult*2; i++)
                    {
                        Vector3 circPos = startTransform.position + startTransform.forward * 50;
                        Vector3 forward = -startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward, false));
                        }
                        startTransform.Rotate(0, 18, 0);
                    }
                    break;
                case 6:
                    for (int i = 0; i < 5 + difficult*2; i++)
                    {
                        Vector3 circPos = startTransform.position + startTransform.forward * 50;
                        Vector3 forward = -startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward, true));
                        }
                        startTransform.Rotate(0, 24, 0);
                    }
                    break;
            }
            timeCount = 10;
            step++;
        }
        
        timeCreate1 += Time.deltaTime;
        if (timeCreate1 > 2f && step < 4)
        {
            timeCreate1 = 0f;
            GameObject g = pool.getEnemyPool(19);
            // Random heading around the player's up, in integer degrees 0 to 359, at a distance of
            // 8 or 9 units, since integer Random.Range excludes 10.
            Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
            g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 1f;
            g.transform.rotation = p.transform.rotation;

            Vector3 dashPos = g.transform.position;
            // Grounding fallbacks: if the first spot has no ground below, try 5 units ahead of it,
            // then behind, right and left, and finally the player's own pose. Each check re-snaps,
            // so the first spot that hits stays, because later checks hit the same ground again.
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = p.transform.position;
                g.transform.rotation = p.transform.rotation;
            }
            g.GetComponent<Enemy>().setShoot(false);
            g.GetComponent<Enemy>().setType(19);
        }
        // From step 4, pairs of type 20 monsters come every 3 seconds.
        timeCreate2 += Time.deltaTime;
        float numCreate = 3f;
        if (timeCreate2 > numCreate && step >= 4)
        {
            timeCreate2 = 0f;
            for (int i = 0; i < 2; i++)
            {
                GameObject g = pool.getEnemyPool(20);
                // This local p is a Pos1 or Pos2 marker and hides the static player field in this
                // loop. Each type 20 monster starts on a random point one unit around the marker's
                // first child and is sent toward a random point one unit around its second child.
                Transform p = planet.Find("Pos" + (i + 1));
                Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(0).up) * p.GetChild(0).forward;
                g.transform.position = p.GetChild(0).position + temp * 1;
                g.transform.up = p.GetChild(0).up;

                Vector3 temp1 = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(1).up) * p.GetChild(1).forward;
                Vector3 po = p.GetChild(1).position + temp1 * 1;
                g.GetComponent<Enemy>().setShoot(true);
                g.GetComponent<Enemy>().setType(20);
                g.GetComponent<Enemy>().setPosTo(po);
            }
        }
    }
    /// <summary>
    /// Rings of type 19 monsters are cast outward from the origin along the pivot: ten at even
    /// steps 0 to 6 with the last flag false, and 3 + difficult at odd steps 3 to 11 with it true.
    /// Each of those waves adds one large type 19 monster near the player. Type 20 pairs come every
    /// 3 − 0.5 × difficult seconds, so every 2 seconds on difficulty 2.
    /// </summary>
    private void updateLevel23()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            int t = step;
            switch (t) 
            {
                case 0:
                case 2:
                case 4:
                case 6:
                    for (int i = 0; i < 10; i++)
                    {
                        // Rays start at the origin and reach 30 units out, the reverse of level
                        // 25's inward rays.
                        Vector3 circPos = startTransform.position;
                        Vector3 forward = startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward,false));
                        }
                        startTransform.Rotate(0, 24, 0);
                    }
                    GameObject g = pool.getEnemyPool(19);
                    Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
                    g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 5f;
                    g.transform.rotation = p.transform.rotation;

                    Vector3 dashPos = g.transform.position;
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos + g.transform.forward * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos - g.transform.forward * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos + g.transform.right * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos - g.transform.right * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = p.transform.position;
                        g.transform.rotation = p.transform.rotation;
                    }

                    g.GetComponent<Enemy>().scale = 2.5f;
                    g.GetComponent<Enemy>().setShoot(false);
                    g.GetComponent<Enemy>().setType(19);
                    break;
                case 3:
                case 5:
                case 7:
                case 9:
                case 11:
                    for (int i = 0; i < 3+difficult; i++)
                    {
                        Vector3 circPos = startTransform.position;
                        Vector3 forward = startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward, true));
                        }
                        startTransform.Rotate(0, 24, 0);
                    }
                    g = pool.getEnemyPool(19);
                    temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
                    g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 5f;
                    g.transform.rotation = p.transform.rotation;

                    dashPos = g.transform.position;
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos + g.transform.forward * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos - g.transform.forward * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos + g.transform.right * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = dashPos - g.transform.right * 5;
                    }
                    if (!setGroundTransform(g))
                    {
                        g.transform.position = p.transform.position;
                        g.transform.rotation = p.transform.rotation;
                    }

                    g.GetComponent<Enemy>().scale = 2.5f;
                    g.GetComponent<Enemy>().setShoot(false);
                    g.GetComponent<Enemy>().setType(19);
                    break;
            }
            timeCount = 10f;
            step++;
        }
        timeCreate2 += Time.deltaTime;
        float numCreate = 3f - difficult*0.5f;
        if (timeCreate2 > numCreate)
        {
            timeCreate2 = 0f;
            for (int i = 0; i < 2; i++)
            {
                GameObject g = pool.getEnemyPool(20);
                Transform p = planet.Find("Pos" + (i + 1));
                Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(0).up) * p.GetChild(0).forward;
                g.transform.position = p.GetChild(0).position + temp * 1;
                g.transform.up = p.GetChild(0).up;


                Vector3 temp1 = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(1).up) * p.GetChild(1).forward;
                Vector3 po = p.GetChild(1).position + temp1 * 1;
                g.GetComponent<Enemy>().setShoot(true);
                g.GetComponent<Enemy>().setType(20);
                g.GetComponent<Enemy>().setPosTo(po);
            }
        }
        // The storm from initLevel23 is switched on once, after the first wave, with a very long
        // life.
        if (step > 0 && storm != null)
        {
            if (!storm.activeSelf)
            {
                storm.SetActive(true);
                storm.GetComponent<Bullet>().setType(Bullet.STORM);
                storm.GetComponent<Bullet>().setLife(100000);
            }

        }
    }
    /// <summary>
    /// Ring sizes depend on difficulty and are spaced by the integer 360 / count: 10 + 5 ×
    /// difficult gives 10, 15 or 20 monsters at 36, 24 or 18 degrees, and the larger rings use 15 +
    /// 5 × difficult. Storm bullets appear at the player on steps 3, 6 and 9.
    /// </summary>
    private void updateLevel22()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            int t = step;
            switch (t)
            {
                case 0:
                case 1:
                case 2:
                case 13:
                case 17:
                    int num = 10 + difficult * 5;
                    for (int i = 0; i < num; i++)
                    {
                        Vector3 circPos = startTransform.position;
                        Vector3 forward = startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward,false));
                        }
                        startTransform.Rotate(0, 360 / num, 0);
                    }
                    break;
                case 3:
                case 4:
                case 5:
                case 14:
                case 18:
                    if(step == 3)
                    {
                        GameObject gsmoke = pool.getBulletPool(Bullet.STORM);
                        gsmoke.GetComponent<Bullet>().setType(Bullet.STORM);
                        gsmoke.GetComponent<Bullet>().maxParticle = 50;
                        gsmoke.transform.position = p.transform.position;
                        gsmoke.transform.rotation = p.transform.rotation;
                    }
                    
                    num = 15 + difficult * 5;
                    for (int i = 0; i < num; i++)
                    {
                        // These rings are cast inward from 50 units out, as on level 25.
                        Vector3 circPos = startTransform.position + startTransform.forward * 50;
                        Vector3 forward = -startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward,false));
                        }
                        startTransform.Rotate(0, 360 / num, 0);
                    }
                    break;
                case 6:
                    GameObject gsmoked = pool.getBulletPool(Bullet.STORM);
                    gsmoked.GetComponent<Bullet>().setType(Bullet.STORM);
                    gsmoked.GetComponent<Bullet>().maxParticle = 50;
                    gsmoked.transform.position = p.transform.position;
                    gsmoked.transform.rotation = p.transform.rotation;
                    num = 15 + difficult * 5;
                    for (int i = 0; i < num; i++)
                    {
                        Vector3 circPos = startTransform.position;
                        Vector3 forward = startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward, true));
                        }
                        startTransform.Rotate(0, 360 / num, 0);
                    }
                    break;
                case 9:
                    gsmoked = pool.getBulletPool(Bullet.STORM);
                    gsmoked.GetComponent<Bullet>().setType(Bullet.STORM);
                    gsmoked.GetComponent<Bullet>().maxParticle = 50;
                    gsmoked.transform.position = p.transform.position;
                    gsmoked.transform.rotation = p.transform.rotation;
                    break;
                case 7:
                case 15:
                case 20:
                    break;
            }
            timeCount = 10;

            // Every third step from 3 to 15 adds one large type 19 monster near the player,
            // grounded with the same fallbacks as level 25.
            if(step == 3 || step == 6 || step == 9 || step == 12 || step == 15)
            {
                GameObject g = pool.getEnemyPool(19);
                Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
                g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 5f;
                g.transform.rotation = p.transform.rotation;
                Vector3 dashPos = g.transform.position;
                if (!setGroundTransform(g))
                {
                    g.transform.position = dashPos + g.transform.forward * 5;
                }
                if (!setGroundTransform(g))
                {
                    g.transform.position = dashPos - g.transform.forward * 5;
                }
                if (!setGroundTransform(g))
                {
                    g.transform.position = dashPos + g.transform.right * 5;
                }
                if (!setGroundTransform(g))
                {
                    g.transform.position = dashPos - g.transform.right * 5;
                }
                if (!setGroundTransform(g))
                {
                    g.transform.position = p.transform.position;
                    g.transform.rotation = p.transform.rotation;
                }

                g.GetComponent<Enemy>().scale = 2.5f;
                g.GetComponent<Enemy>().setShoot(false);
                g.GetComponent<Enemy>().setType(19);
            }
            step++;
        }
        
    }
    /// <summary>
    /// Storm bullets at steps 0, 4, 8, 12 and 16, at the player's pose; difficulty 1 drops the ones
    /// at 12 and 16, and difficulty 2 the one at 16. From step 1 a type 19 monster spawns near the
    /// player every second, and a type 20 monster comes from Pos1 every 3 − 0.5 × difficult
    /// seconds.
    /// </summary>
    private void updateLevel21()
    {
        if (step == 21) return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            int t = step;
            switch (t)
            {
                case 0:
                case 4:
                case 8:
                case 12:
                case 16:
                    if (difficult == 1)
                    {
                        // This break leaves the switch, so no storm is created for that step.
                        if (step == 12 || step == 16) break;
                    }
                    else if (difficult == 2)
                    {
                        if (step == 16) break;
                    }
                    GameObject gsmoke = pool.getBulletPool(Bullet.STORM);
                    gsmoke.GetComponent<Bullet>().setType(Bullet.STORM);
                    gsmoke.GetComponent<Bullet>().maxParticle = 50;
                    gsmoke.transform.position = p.transform.position;
                    gsmoke.transform.rotation = p.transform.rotation;
                    break;
                default:
                    timeCreate3 = 1f;
                    break;
            }
            timeCount = 10;
            step++;
        }
        timeCreate3 += Time.deltaTime;
        if (timeCreate3 > 15)
        {
            timeCreate3 = 0;
        }
        timeCreate1 += Time.deltaTime;
        int t1 = 1;
        if (timeCreate1 > t1 && step > 0)
        {
            timeCreate1 = 0f;
            GameObject g = pool.getEnemyPool(19);
            Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
            g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 1f;
            g.transform.rotation = p.transform.rotation;

            Vector3 dashPos = g.transform.position;
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = p.transform.position;
                g.transform.rotation = p.transform.rotation;
            }
            g.GetComponent<Enemy>().setShoot(false);
            g.GetComponent<Enemy>().setType(19);
        }
        timeCreate2 += Time.deltaTime;
        float numCreate = 3f - difficult * 0.5f;
        if (timeCreate2 > numCreate)
        {
            timeCreate2 = 0f;
            GameObject g = pool.getEnemyPool(20);
            Transform p = planet.Find("Pos1");
            Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(0).up) * p.GetChild(0).forward;
            g.transform.position = p.GetChild(0).position + temp * 1;
            g.transform.up = p.GetChild(0).up;

            Vector3 temp1 = Quaternion.AngleAxis(Random.Range(0, 360), p.GetChild(1).up) * p.GetChild(1).forward;
            Vector3 po = p.GetChild(1).position + temp1 * 1;
            g.GetComponent<Enemy>().setType(20);
            g.GetComponent<Enemy>().setPosTo(po);
        }
    }
    private void updateLevel20()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        // Ring size is 8 + difficult. timeCreate3 is the interval of the near-player type 19
        // stream: 1 second after each of the first four waves, and 0.5 seconds from step 6.
        int numBom = 8 + difficult;
        if (timeCount < 0)
        {
            int t = step;
            switch (t)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCreate3 = 1f;
                    break;
                case 4:
                case 5:
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                    for (int i = 0; i < numBom; i++)
                    {
                        Vector3 circPos = startTransform.position;
                        Vector3 forward = startTransform.forward;
                        Ray ray = new Ray(circPos, forward);
                        RaycastHit hit = new RaycastHit();
                        if (Physics.Raycast(ray, out hit, 30f, (int)NormalWalker.layerPlanet))
                        {
                            getInstance().StartCoroutine(RandomCreate.createMonster(19, 0.05f * i, hit.point, hit.normal, startTransform.forward,true));
                            // The pivot turns only when the ray hits, so after a miss the next
                            // monster retries the same heading.
                            startTransform.Rotate(0, 360 / numBom, 0);
                        }

                    }
                    timeCreate3 = 0.5f;
                    break;
                case 10:
                    storm = null;
                    if (storm)
                    {
                        storm.GetComponent<Bullet>().setSpeed(15f);
                    }
                    break;
                default:
                    timeCreate3 = 0.5f;
                    break;
            }
            timeCount = 10;
            step++;
        }

        // Non-shooting type 19 monsters near the player every timeCreate3 seconds. Before the
        // first wave, the field's starting value of 3 seconds applies.
        timeCreate1 += Time.deltaTime;
        if (timeCreate1 > timeCreate3)
        {
            timeCreate1 = 0f;
            GameObject g = pool.getEnemyPool(19);
            Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
            g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 1f;
            g.transform.rotation = p.transform.rotation;

            Vector3 dashPos = g.transform.position;
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = p.transform.position;
                g.transform.rotation = p.transform.rotation;
            }
            g.GetComponent<Enemy>().setShoot(false);
            g.GetComponent<Enemy>().setType(19);
        }
        timeCreate2 += Time.deltaTime;
        float numCreate = 7f;
        numCreate -= difficult * 1f;
        // Shooting type 19 monsters, placed 5 units up, every 7 − difficult seconds from step 5.
        if (timeCreate2 > numCreate && step > 4)
        {
            timeCreate2 = 0f;
            GameObject g = pool.getEnemyPool(19);
            Vector3 temp = Quaternion.AngleAxis(Random.Range(0, 360), p.transform.up) * p.transform.forward;
            g.transform.position = p.transform.position + temp * Random.Range(8, 10) + p.transform.up * 5f;
            g.transform.rotation = p.transform.rotation;

            Vector3 dashPos = g.transform.position;
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.forward * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos + g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = dashPos - g.transform.right * 5;
            }
            if (!setGroundTransform(g))
            {
                g.transform.position = p.transform.position;
                g.transform.rotation = p.transform.rotation;
            }
            g.GetComponent<Enemy>().setShoot(true);
            g.GetComponent<Enemy>().setType(19);
        }
        if (step > 0 && storm != null)
        {
            if (storm.activeSelf == false)
            {
                storm.SetActive(true);
                storm.GetComponent<Bullet>().setType(Bullet.STORM);
                storm.GetComponent<Bullet>().setLife(100000);
            }

        }
    }
    /// <summary>
    /// Alternates portal waves at Pos1 and Pos0 every 10 seconds, turning each marker a quarter
    /// turn per use. From step 12 both fire each wave with count 10, and from step 21 the method
    /// stops.
    /// </summary>
    private void updateLevel19()
    {
        if (step == 21) return;
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        if (timeCount < 0)
        {
            int t = step;
            switch (t)
            {
                case 0:
                case 1:
                    timeCount = 10;
                    timeCreate2 = 5;
                    Transform monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 2, 3, false);
                    break;
                case 2:
                case 3:
                    Transform snipersPos = planet.Find("Pos0");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 2, 3, false);
                    timeCount = 10;
                    break;
                case 4:
                case 5:
                    timeCount = 10;
                    monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, 5, false);
                    break;
                case 6:
                case 7:
                    snipersPos = planet.Find("Pos0");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, 5, false);
                    timeCount = 10;
                    break;
                case 8:
                case 9:
                    timeCount = 10;
                    timeCreate2 = 5;
                    monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, 5, false);
                    break;
                case 10:
                case 11:
                    timeCount = 10;
                    timeCreate2 = 3;
                    snipersPos = planet.Find("Pos0");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, 5, false);
                    break;
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                    snipersPos = planet.Find("Pos0");
                    snipersPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(snipersPos, 4, 15, 1, 10, false);
                    monPos = planet.Find("Pos1");
                    monPos.Rotate(0, 90, 0);
                    RandomCreate.createMonterPortal(monPos, 4, 15, 1, 10, false);
                    timeCount = 10;
                    timeCreate2 = 2f;
                    break;
            }
            step++;
        }
    }
    /// <summary>
    /// Waves every 10 seconds from Pos2's two children and their grandchildren. pRan grows with
    /// difficulty: 6, 7 or 8.
    /// </summary>
    private void updateLevel8()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        
        int pRan = 6;
        int monTi = 2;

        if (difficult == 1)
        {
            pRan = 7;
            monTi = 2;
        }
        if (difficult == 2)
        {
            pRan = 8;
            monTi = 2;
        }


        if (timeCount < 0)
        {
            Transform portal = planet.Find("Pos2");
            switch (step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    for (int i = 0; i < 2; i++)
                    {
                        // Steps 0 to 3 use grandchild number step of each side, with count pRan ×
                        // (step + 1), so on difficulty 0 they are 6, 12, 18 and 24.
                        RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(step), 4, 10, monTi, pRan*(step+1), false);
                    }
                    break;
                // Step 4 spawns single monsters at every grandchild of side 1 and a looped wave at
                // both sides. Steps 5, 8, 17 and 19 have no case and spawn nothing.
                case 4:
                    Transform childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, monTi, pRan*3, true);

                    }
                    break;
                case 6:
                    childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    for (int i = 0; i < 2; i++)
                    {
                        // Step 6 uses grandchild 2 of each side; steps 7, 11 and 14 use
                        // grandchildren 2, 1 and 3.
                        RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(step - 4), 4, 10, monTi, pRan*4, false);

                    }
                    break;
                case 7:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(step - 5), 4, 10, monTi, pRan*7, false);

                    }
                    break;
                case 9:
                case 12:
                    childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    break;
                case 10:
                case 13:
                    childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    break;
                case 11:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(step - 10), 4, 10, monTi, pRan*3, true);
                    }
                    break;
                case 14:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i).GetChild(step - 11), 4, 10, monTi, pRan*4, false);
                    }
                    break;
                case 15:
                    
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, monTi, pRan*3 , true);
                    }
                    break;
                case 16:
                    childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    break;
                case 18:
                    childPo = portal.GetChild(1);
                    for (int i = 0; i < childPo.childCount; i++)
                    {
                        Transform tran = childPo.GetChild(i);
                        RandomCreate.createMonterPortal(tran, 4, 9, 1, 1, true);
                    }
                    break;
                case 20:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, 1, 20, false);

                    }
                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Steps 0, 1 and 2 use Portal children 0–1, 2–3 and 3–4. After that every child spawns each
    /// wave: in the tutorial with fixed small values, otherwise with pRan / 2 before step 6 and
    /// pRan − 1 from then on, looped on odd indices. On difficulty 0, pRan / 2 is 2.
    /// </summary>
    private void updateLevel7()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        int pRan = 4;
        float scale = 4f;
        if (difficult == 1)
        {
            pRan = 5;
            scale = 3;
        }
        if (difficult == 2)
        {
            pRan = 6;
            scale = 3;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            switch (step)
            {
                case 0:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, scale, pRan, true);
                    }
                    break;
                case 1:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i + 2), 4, 10, scale, pRan, false);
                    }
                    break;
                case 2:
                    for (int i = 0; i < 2; i++)
                    {
                        RandomCreate.createMonterPortal(portal.GetChild(i + 3), 4, 10, scale, pRan, true);
                    }
                    break;
                default:
                    if (isTutorial)
                    {
                        for (int i = 0; i < portal.childCount; i++)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, 2, 1, false);
                        }
                    }
                    else
                    {
                        if (step >= 6)
                        {
                            for (int i = 0; i < portal.childCount; i++)
                            {
                                RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, scale, pRan - 1, ((i % 2 == 0) ? false : true));
                            }
                        }
                        else
                        {
                            for (int i = 0; i < portal.childCount; i++)
                            {
                                RandomCreate.createMonterPortal(portal.GetChild(i), 4, 10, scale, pRan / 2, ((i % 2 == 0) ? false : true));
                            }
                        }

                    }

                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// Shows the next hint line for a boss whose bossInfo is still -1. bossID 0 to 3 selects the
    /// text arrays b4, b1, b2 and b3. Only the line at hintID + 1 is shown, with a maxTime of 6, so
    /// a repeated or skipped step does nothing. Showing the last line saves bossInfo as 1, so the
    /// hints do not come back.
    /// </summary>
    public static void setHintBoss(int bossID,int step)
    {
        if (bossInfo[bossID] != -1)
        {
            return;
        }
        string[] ar = null;
        if (bossID == 1)
        {
            ar = AllText.b1;
        }
        if (bossID == 2)
        {
            ar = AllText.b2;
        }
        if (bossID == 3)
        {
            ar = AllText.b3;
        }
        if (bossID == 0)
        {
            ar = AllText.b4;
        }

        if (hintID == step - 1)
        {
            hintID = step;
            setHint(ar[step], 6);
            if (step == ar.Length - 1)
            {
                Debug.Log("Step= "+step);
                Rms.saveRMSInt("bossInfo" + bossID, 1);
                bossInfo[bossID] = 1;
            }
        }
    }
    /// <summary>
    /// Boss 1 level; the label shows the countdown. While no hint has been shown, the first boss
    /// hint is requested once the camera is within 80 units of a fixed point, measured with
    /// Vector2.Distance, which compares only x and y.
    /// </summary>
    private void updateLevel6()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)timeCount;
        time.text = a + string.Empty;

        if (hintID == -1)
        {
            Vector3 hintPos = new Vector3(-14.43047f, -33.43505f, 1.276763f);
            if (Vector2.Distance(transform.position, hintPos) <= 80)
            {
                setHintBoss(1, 0);
            }
        }

        float scale = 4;
        int plant = 10;
        if (difficult == 1)
        {
            scale = 3;
            plant = 10;
        }
        if (difficult == 2)
        {
            scale = 3;
            plant = 10;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            // Steps 0 to 5 use Portal child step, and step 6 is a pause. Step 12 tells the helper
            // enemy in bossTransform to follow. Steps 13 to 15 reuse children 3 to 5, step 16 uses
            // child 0, and every other step spawns at child 0, looped on even steps.
            switch (step)
            {
                case 0:
                case 2:
                    Transform tran = portal.GetChild(step);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, false);
                    break;
                case 1:
                    tran = portal.GetChild(step);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, true);
                    break;
                case 3:
                case 4:
                case 5:
                    tran = portal.GetChild(step);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, false);
                    break;
                case 6:
                    break;
                case 12:
                    bossTransform.transform.GetComponent<Enemy>().isFollow = true;
                    break;
                case 13:
                case 14:
                case 15:
                    tran = portal.GetChild(step - 10);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, true);
                    break;
                case 16:
                    tran = portal.GetChild(step - 16);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, true);
                    break;
                default:
                    tran = portal.GetChild(0);
                    RandomCreate.createMonterPortal(tran, 4, 1, scale, plant, ((step % 2 != 0) ? false : true));
                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// The first four waves are empty, so spawning starts at step 4, about 45 seconds in (5 + 4 ×
    /// 10). Then every Portal child fires, looped on even indices.
    /// </summary>
    private void updateLevel5()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        int pRan = 2;
        float scale = 4;
        if (difficult == 1)
        {
            pRan = 3;
            scale = 4;
        }
        if (difficult == 2)
        {
            pRan = 4;
            scale = 3;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            if (step >= 4)
            {
                for (int i = 0; i < portal.childCount; i++)
                {
                    RandomCreate.createMonterPortal(portal.GetChild(i), 4, 1, scale, pRan, i % 2 != 0 ? false : true);
                }
            }
            timeCount = 10f;
            step++;
        }
    }
    /// <summary>
    /// Every 10 seconds, each active Portal child fires numMon monsters: 3, 4 or 5 by difficulty.
    /// step is raised before the loop, so the first wave has an odd step and gets 0.7 as its last
    /// argument, the next gets 1, and so on alternately.
    /// </summary>
    private void updateLevel4()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)timeCount;
        time.text = a + string.Empty;


        float scale = 2;
        int numMon = 3;
        if (difficult == 1)
        {
            scale = 2;
            numMon = 4;
        }
        if (difficult == 2)
        {
            scale = 2;
            numMon = 5;
        }
        
        if (timeCount < 0)
        {
            timeCount = 15;
            Transform portal = planet.Find("Portal");
            timeCount = 10;
            step++;
            for (int i = 0; i < portal.childCount; i++)
            {
                if(portal.GetChild(i).gameObject.activeSelf)
                {
                    RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, numMon, false, ((((step) % 2 != 0) ? 0.7f : 1)));
                }
            }
        }
    }
    /// <summary>
    /// Steps 0 to 4 open one portal each. From step 5 all portals fire with scale + 1 and pRan / 3,
    /// which is 2 on every difficulty, since 6, 7 and 8 divided by 3 in integers all give 2.
    /// </summary>
    private void updateLevel3()
    {
        timeCount -= Time.deltaTime;
        int a = (int)timeCount;
        time.text = a + string.Empty;

        totalTime += Time.deltaTime;
        int pRan = 6;
        float scale = 3;
        
        if (difficult == 1)
        {
            scale = 3;
            pRan = 7;
        }
        if (difficult == 2)
        {
            scale = 3;
            pRan = 8;
        }
        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            switch (step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                    Transform tran = portal.GetChild(step);
                    RandomCreate.createMonterPortal(tran, 4, 9, scale, pRan, false);
                    break;
                default:
                    if (step >= 5)
                    {
                        for (int i = 0; i < portal.childCount; i++)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 4, 9, scale + 1, pRan / 3, false);
                        }
                    }
                    break;
            }
            timeCount = 10;
            step++;
        }
    }
    /// <summary>
    /// All Portal children fire every 10 seconds, looped on indices divisible by 3. step is held at
    /// the last child index once it passes it.
    /// </summary>
    private void updateLevel2()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)timeCount;
        time.text = a + string.Empty;
        float scale = 4;
        int pRan = 2;
        if (difficult == 1)
        {
            scale = 3;
            pRan = 4;
        }
        if (difficult == 2)
        {
            scale = 2;
            pRan = 5;
        }

        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            if (step > portal.childCount - 1)
            {
                step = portal.childCount - 1;
            }
            Transform tran = portal.GetChild(step);
            for (int i = 0; i < portal.childCount; i++)
            {
                tran = portal.GetChild(i);
                RandomCreate.createMonterPortal(tran, 4, 1, scale, pRan, ((i % 3 == 0) ? true : false));
            }
            timeCount = 10;
            step++;
        }
    }
    public float getTotalTime()
    {
        return totalTime;
    }
    /// <summary>
    /// Level 0: one more Portal child is switched on in each of the first four waves, and only
    /// active children fire. Steps 6 to 13 add a surround of numCircle around the player. Every
    /// plantTime seconds (10, 9 or 8), Portal child 0 spawns a single small monster.
    /// </summary>
    private void updateLevel0()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        float scale = 2;
        int pRan = 5;
        int numCircle = 3;
        int plantTime = 10;
        if (difficult == 1)
        {
            scale = 2;
            pRan = 6;
            numCircle = 4;
            plantTime = 9;
        }
        if (difficult == 2)
        {
            scale = 2;
            pRan = 7;
            numCircle = 5;
            plantTime = 8;
        }

        if (timeCount < 0)
        {
            switch (step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCount = 10;
                    Transform portal = planet.Find("Portal");
                    portal.GetChild(step).gameObject.SetActive(true);
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, true);
                        }
                    }
                    break;
                case 4:
                case 5:
                    portal = planet.Find("Portal");
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, true);
                        }
                    }
                    break;
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                    portal = planet.Find("Portal");
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale + 1, pRan - 2, true);
                        }
                    }
                    RandomCreate.createSurround(p.getTransform(), 20, 2f, numCircle, 10, true, 15);
                    timeCount = 10;
                    break;
                case 11:
                case 12:
                case 13:
                    portal = planet.Find("Portal");
                    timeCount = 10;
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, 2, 5, true);
                        }
                    }
                    RandomCreate.createSurround(p.getTransform(), 20, 2f, numCircle, 10, true, 15);
                    break;
                default:
                        portal = planet.Find("Portal");
                        timeCount = 10;
                        for (int i = 0; i < portal.childCount; i++)
                        {
                            if (portal.GetChild(i).gameObject.activeSelf)
                            {
                                RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, true);
                            }
                        }
                        timeCount = 10;

                    
                    break;
            }
            step++;
        }

        timeCreate1 += Time.deltaTime;
        if(timeCreate1 > plantTime)
        {
            Transform po = planet.Find("Portal");
            RandomCreate.createMonterPortalScale(po.GetChild(0), 2, 0, 0.5f, 1, false, 2.5f);
            timeCreate1 = 0f;
        }
        
    }
    /// <summary>
    /// Like level 0, with four portals opened one per wave. After step 4, random thunder strikes
    /// every numCircle seconds; steps 6 to 14 add circle monsters every plantTime seconds, and
    /// after step 15 surrounds around the player replace them.
    /// </summary>
    private void updateLevel1()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        float scale = 2;
        int pRan = 3;
        int numCircle = 5;
        int plantTime = 8;
        int activeGrass = 5;
        if (difficult == 1)
        {
            pRan = 4;
            numCircle = 4;
            plantTime = 7;
            activeGrass = 6;
        }
        if (difficult == 2)
        {
            pRan = 5;
            scale = 1.5f;
            numCircle = 3;
            plantTime = 6;
            activeGrass = 7;
        }
        

        if (timeCount < 0)
        {
            switch (step)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    timeCount = 10;
                    Transform portal = planet.Find("Portal");
                    portal.GetChild(step).gameObject.SetActive(true);
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan - 1, false);
                        }
                    }
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    portal = planet.Find("Portal");
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, false);
                        }
                    }
                    timeCount = 10;
                    break;
                case 9:
                    timeCount = 10;
                    portal = planet.Find("Portal");
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, false);
                        }
                    }
                    break;
                case 10:
                    portal = planet.Find("Portal");
                    timeCount = 10;
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        if (portal.GetChild(i).gameObject.activeSelf)
                        {
                            RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, false);
                        }
                    }
                    break;
                default:
                    portal = planet.Find("Portal");
                    if (step > 11)
                    {
                        for (int i = 0; i < portal.childCount; i++)
                        {
                            if (portal.GetChild(i).gameObject.activeSelf)
                            {
                                RandomCreate.createMonterPortal(portal.GetChild(i), 0, 0, scale, pRan, false);
                            }
                        }
                    }
                    if (step <= 15)
                    {
                        timeCount = 10;
                    }
                    else
                    {
                        timeCount = 10;
                    }
                    break;
            }
            step++;
        }
        // On difficulty 2, numCircle is 3, so thunder falls every 3 seconds.
        if (step > 4)
        {
            timeCreate1 += Time.deltaTime;
            if (timeCreate1 > numCircle)
            {
                timeCreate1 = 0f;
                RandomCreate.createRandom(RandomCreate.THUNDER_RANDOM, 0);
            }
        }
        
        if (step > 5 && step < 15)
        {
            timeCreate2 += Time.deltaTime;
            if (timeCreate2 > plantTime)
            {
                RandomCreate.createCircleMonster(0, activeGrass);
                timeCreate2 = 0f;
            }
        }
        if (step > 15)
        {
            timeCreate2 += Time.deltaTime;
            if (timeCreate2 > plantTime)
            {
                RandomCreate.createSurround(p.getTransform(), 15, 1f, 5, 10, true,20f);
                timeCreate2 = 0;
            }
        }
    }
    /// <summary>
    /// Lightning level: waves every 12 seconds from all Portal children, with varying sizes. After
    /// step 4 random thunder falls every plantTime seconds; circle monsters come at steps 9 to 12,
    /// and surrounds around the player every numCircle seconds from step 12.
    /// </summary>
    private void updateLevel9()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;

        float scale = 2;
        int pRan = 3;
        int plantTime = 5;
        int numCircle = 12;
        int activeGrass = 4;

        if (difficult == 1)
        {
            pRan = 4;
            plantTime = 4;
            numCircle = 10;
            activeGrass = 5;
        }
        if (difficult == 2)
        {
            pRan = 5;
            scale = 1f;
            plantTime = 3;
            numCircle = 8;
            activeGrass = 6;
        }


        if (timeCount < 0)
        {
            Transform portal = planet.Find("Portal");
            switch (step)
            {
                case 0:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        portal.GetChild(i).gameObject.SetActive(true);
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan, false, 1f);
                    }
                    break;
                case 1:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan, false, 0.7f);
                    }
                    break;
                case 2:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale + 1, pRan - 2, false, 1.5f);
                    }
                    break;
                case 3:
                case 4:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2,0 , 1f, pRan, false, 0.7f);
                    }
                    break;
                case 5:
                case 6:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan, false, 1.5f);
                    }
                    break;
                case 7:
                case 8:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan, false, 1f);
                    }
                    break;
                case 9:
                case 10:
                case 11:
                case 12:
                    RandomCreate.createCircleMonster(0, activeGrass);
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan - 2, false, 0.7f);
                    }
                    break;
                case 13:
                case 14:
                case 15:
                case 16:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, 1f, pRan * 2, false, 0.7f);
                    }
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                    for (int i = 0; i < portal.childCount; i++)
                    {
                        RandomCreate.createMonterPortalScale(portal.GetChild(i), 2, 0, scale, pRan * 2, false, 1.5f);
                    }
                    break;
            }
            timeCount = 12f;
            step++;
        }

        if (step > 4)
        {
            timeCreate1 += Time.deltaTime;
            if (timeCreate1 > plantTime)
            {
                timeCreate1 = 0f;
                RandomCreate.createRandom(RandomCreate.THUNDER_RANDOM, 0);
            }
        }

        if (step >= 12)
        {
            timeCreate2 += Time.deltaTime;
            if (timeCreate2 > numCircle)
            {
                RandomCreate.createSurround(p.getTransform(), 15, 1f, activeGrass, 10, true, 20f);
                timeCreate2 = 0;
            }
        }
    }
    /// <summary>
    /// Three independent timers instead of timed waves: thunder every scaleC seconds, a surround
    /// every numCircle seconds and portal spawns every 10 seconds. Since timeCreate3 starts at 3,
    /// the first portal spawn comes 7 seconds in.
    /// </summary>
    private void updateLevel24()
    {
        totalTime += Time.deltaTime;
        timeCount -= Time.deltaTime;
        int a = (int)totalTime;
        time.text = a + string.Empty;
        timeCreate1 += Time.deltaTime;

        float scaleC = 5;
        int numCircle = 12;
        int activeGrass = 4;
        int numHolder = 10;
        int numMon = 10;

        float scale = 2;
        int pRan = 4;

        // On difficulty 1, numCircle is assigned twice and ends at 9.
        if (difficult == 1)
        {
            scaleC = 4;
            numCircle = 10;
            activeGrass = 5;
            numHolder = 9;
            numCircle = 9;
            scale = 1.5f;
            pRan = 5;
        }
        if (difficult == 2)
        {
            scaleC = 3;
            numCircle = 9;
            activeGrass = 7;
            numHolder = 8;
            pRan = 6;
            scale = 0.75f;
        }

        if (timeCreate1 > scaleC)
        {
            timeCreate1 = 0;
            RandomCreate.createRandom(RandomCreate.THUNDER_RANDOM, 0);
        }

        timeCreate2 += Time.deltaTime;
        if (timeCreate2 > numCircle)
        {
            RandomCreate.createSurround(p.getTransform(), 15, 1f, activeGrass, numHolder, true, 10f);
            timeCreate2 = 0f;
        }

        timeCreate3 += Time.deltaTime;
        if (timeCreate3 > numMon)
        {
            timeCreate3 = 0f;
            step++;
            Transform portal = planet.Find("Portal");
            for (int i = 0; i < portal.childCount; i++)
            {
                RandomCreate.createMonterPortalScale(portal.GetChild(i), 2,0 , scale, pRan, false, 0.7f);
            }
        }
    }
    /// <summary>
    /// When called every step, fires a fast pooled bomb straight up from the player every 0.5
    /// seconds of game time.
    /// </summary>
    public void test()
    {
        tTest += Time.deltaTime;
        if (tTest > 0.5f)
        {
            GameObject g = p.getPool().getBulletPool(Bullet.BOMB_THROW);
            g.GetComponent<Bullet>().setType(Bullet.BOMB_THROW);
            g.GetComponent<Bullet>().setEnemySingleHit();
            g.GetComponent<Bullet>().setSpeed(40f);
            g.GetComponent<Bullet>().setPool(true);
            g.transform.position = p.getTransform().position;
            g.transform.rotation = p.getTransform().rotation;
            g.transform.rotation = Quaternion.FromToRotation(g.transform.forward, p.getTransform().up) * g.transform.rotation;
            tTest = 0;
        }
    }
    /// <summary>
    /// Eases the camera to its play pose behind the player. The first argument limits movement in
    /// units per second, and the second limits rotation in degrees per second.
    /// </summary>
    private void updateCamera(float rotateSpeed, float moveSpeed)
    {
        Vector3 desiredPosition = p.transform.TransformPoint(0f, getCamDis(), -1f);
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * rotateSpeed);
        Quaternion desiredRotation = Quaternion.LookRotation(p.transform.position - transform.position, p.transform.up);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, desiredRotation, Time.deltaTime * moveSpeed);
    }
    /// <summary>
    /// True when the player exists and g is closer than 40 units to it.
    /// </summary>
    public static bool inPlayerRange(GameObject g)
    {
        if (p == null) return false;
        if (Vector3.Distance(p.transform.position, g.transform.position) < 40f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shows the end screen once, guarded by its active state. The buttons are enabled at full
    /// opacity, the win state and money are set, mission results are filled in, the reward is paid
    /// and gun unlocks are saved. In the tutorial the results are fixed, and at stepTut 10 the home
    /// and restart buttons are dimmed and disabled until backToMain re-enables home.
    /// </summary>
    private void endGame()
    {
        if (end.activeSelf == false)
        {
            end.SetActive(true);
            end.transform.Find("Home").GetComponent<Button>().enabled = true;
            Image bt = end.transform.Find("Home").GetComponent<Image>();
            bt.color = new Color(bt.color.r, bt.color.g, bt.color.b, 1f);
            end.transform.Find("Restart").GetComponent<Button>().enabled = true;
            Image bt1 = end.transform.Find("Restart").GetComponent<Image>();
            bt1.color = new Color(bt1.color.r, bt1.color.g, bt1.color.b, 1f);

            end.GetComponent<EndGame>().setWin(true);
            end.GetComponent<EndGame>().setMoney((int)moneyOnMap);
            int[] status;
            string[] info;

            if (isTutorial)
            {
                status = new int[4] { 1, 0, 1, 0 };
                info = new string[4] { AllText.SONGSOT, AllText.KHONGSUDUNG, AllText.TIMHIEUHANHTINH, AllText.KHONGBOSOTSAO };

                if (this.stepTut == 10)
                {
                    this.stepTut++;
                    setHint(AllText.tut1[10]);

                    this.arrow.SetParent(end.transform.Find("Complete/Star/ArrowPos"));
                    this.arrow.transform.localPosition = Vector3.zero;
                    this.arrow.transform.localScale = Vector3.one;

                    RectTransform r = dialog.transform.parent.GetComponent<RectTransform>();
                    r.anchoredPosition = new Vector2(r.anchoredPosition.x, 105);

                    end.transform.Find("Home").GetComponent<Button>().enabled = false;
                    bt.color = new Color(bt.color.r, bt.color.g, bt.color.b, 0.5f);

                    end.transform.Find("Restart").GetComponent<Button>().enabled = false;
                    bt1.color = new Color(bt1.color.r, bt1.color.g, bt1.color.b, 0.5f);
                }
                
                StartCoroutine(backToMain());
            }
            else
            {
                status = Mission.missionStatusArray();
                info = Mission.missionNameArray();
            }
            setMissionInfo(status, info);
            int moneyCount = 0;
            // The reward multiplier is the number of completed missions, doubled with the x2
            // purchase: 150 money with three missions done and x2 pays 150 × 6 = 900. With no
            // mission done, nothing is paid.
            for (int i = 0; i < status.Length; i++)
            {
                if (status[i] == 1) moneyCount++;
            }
            if (InApp.alreadyX2Money) moneyCount *= 2;
            if (moneyCount > 0) Upgrade.addMoney((int)moneyOnMap * moneyCount);

            //Unlock 1
            if (level == MainUI.levelPlanet[0][2])
            {
                // Gun unlocks only ever raise the saved gunUnlock value. Finishing the level in
                // MainUI.levelPlanet[0][2] gives 2, level 4 with mission 2 done gives 3, level 6
                // with mission 2 gives 4, level 10 with mission 3 gives 5, and level 14 with
                // mission 3 gives 6. The checks read status[3], so status needs at least four
                // entries.
                int gun = Rms.loadRMSInt("gunUnlock");
                if (gun < 2)
                {
                    gun = 2;
                    end.GetComponent<EndGame>().unlockGun(1);
                    Rms.saveRMSInt("gunUnlock", 2);
                }
                
            }
            //Unlock 2
            if (level == 4 && status[2] == 1)
            {
                int gun = Rms.loadRMSInt("gunUnlock");
                if (gun < 3)
                {
                    gun = 3;
                    end.GetComponent<EndGame>().unlockGun(2);
                    Rms.saveRMSInt("gunUnlock", 3);
                }
            }
            //Unlock 3
            if (level == 6 && status[2] == 1)
            {
                int gun = Rms.loadRMSInt("gunUnlock");
                if (gun < 4)
                {
                    gun = 4;
                    end.GetComponent<EndGame>().unlockGun(3);
                    Rms.saveRMSInt("gunUnlock", 4);
                }
            }
            //Unlock 4
            if (level == 10 && status[3] == 1)
            {
                int gun = Rms.loadRMSInt("gunUnlock");
                if (gun < 5)
                {
                    gun = 5;
                    end.GetComponent<EndGame>().unlockGun(4);
                    Rms.saveRMSInt("gunUnlock", 5);
                }
            }
            //Unlock 5
            if (level == 14 && status[3] == 1)
            {
                int gun = Rms.loadRMSInt("gunUnlock");
                if (gun < 6)
                {
                    gun = 6;
                    end.GetComponent<EndGame>().unlockGun(5);
                    Rms.saveRMSInt("gunUnlock", 6);
                }
            }

        }
        sound.PlaySound(68);
    }

    public void setMissionInfo(int[] status, string[] info)
    {
        // Hands the mission results and their names to the end screen.
        end.GetComponent<EndGame>().setArrayWin(status, info);
    }

    /// <summary>
    /// Tutorial epilogue. After 6 seconds of game time, the dialog moves up 350 units, the home
    /// button works again, and the last hint shows with the arrow on Home. Tutorial mode ends here,
    /// and MainUI.isTutorial is set to true.
    /// </summary>
    public IEnumerator backToMain()
    {
        yield return new WaitForSeconds(6);
        RectTransform rect = dialog.transform.parent.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + 350);
        end.transform.Find("Home").GetComponent<Button>().enabled = true;
        Image img = end.transform.Find("Home").GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 1f);

        setHint(AllText.tut1[11]);

        this.arrow.SetParent(end.transform.Find("Home/ArrowPos"));
        this.arrow.transform.localPosition = Vector3.zero;
        this.arrow.transform.localScale = Vector3.one;

        isTutorial = false;
        MainUI.isTutorial = true;
    }
    /// <summary>
    /// Rolls the displayed money toward the real amount by 5 × deltaTime of the gap per step and
    /// snaps once within one unit. Example: from 0 to 100 with a step of 0.0185 s, the first step
    /// shows 9 (9.25 truncated).
    /// </summary>
    public void updateFillMoney()
    {
        if (lastMoney != moneyOnMap)
        {
            lastMoney = Mathf.Lerp(lastMoney, moneyOnMap, 5f * Time.deltaTime);
            if (Mathf.Abs(lastMoney - moneyOnMap) <= 1)
            {
                lastMoney = moneyOnMap;
            }
            moneyText.text = ((int)lastMoney) + string.Empty;
        }
    }
    /// <summary>
    /// Normal speed with a physics step of 0.0185 s. Slow motion uses 0.00185 s, one tenth, so at a
    /// time scale near 0.1 physics still runs about as often in real time.
    /// </summary>
    private void stopSlowMotion()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.0185f;
        timeSlow = 0f;
        useTime = false;
    }
    /// <summary>
    /// Loads item 3's value as the slow motion duration unless the time scale is already exactly
    /// 0.1. FixedUpdate does the easing and the ending.
    /// </summary>
    public void setSlowMotion()
    {

        if (Time.timeScale != 0.1f)
        {
            timeSlow = Item.getItem(3).getValue();
        }
        
    }

    /// <summary>
    /// Compensation factor for motion code. Normally it is the time scale itself, so speeds
    /// multiplied by it slow down twice over. While useTime is set it is 1 / timeScale, so at 0.1 a
    /// speed of 15 × scale() becomes 150 per game second, which is 15 per real second.
    /// </summary>
    public static float scale()
    {
        float s = Time.timeScale;
        if (useTime)
        {
            s = 1 / Time.timeScale;
        }
        return s;
    }
    /// <summary>
    /// Starts the fade back up to the volume saved by stopMusic.
    /// </summary>
    public void startMusic()
    {
        isStopMusic = false;
        isStarMusic = true;
    }
    /// <summary>
    /// Main loop, run every physics step. Order: pause check, music fades, item slow motion, global
    /// updates and debug keys, background spin, the ship state machine (which returns early except
    /// in phase 3), the ship return check, then money, level scripts, input, movement, shooting,
    /// camera and stick-release slow motion.
    /// </summary>
    void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }
        if (!Setting.isMusicOff)
        {
            if (isStopMusic)
            {
                // In FixedUpdate, Time.deltaTime is the physics step in game time; dividing by
                // timeScale gives real seconds, so the fade moves 2 volume units per real second
                // at any time scale.
                music.volume -= Time.deltaTime / Time.timeScale * 2f;
                if (music.volume < 0)
                {
                    music.volume = 0;
                    isStopMusic = false;
                }
            }
            if (isStarMusic)
            {
                music.volume += Time.deltaTime / Time.timeScale * 2f;
                if (music.volume > lastVolumn)
                {
                    music.volume = lastVolumn;
                    isStarMusic = false;
                }
            }
        }
        
        if (timeSlow > 0)
        {
            timeSlow -= Time.deltaTime * scale();
            // Slow motion ends at once if the player is dead.
            if (p.getHp() <= 0)
            {
                timeSlow = 0;
            }
            if (timeSlow <= 0)
            {
                stopSlowMotion();
                return;
            }
            
            // Each step eases the time scale 5 × deltaTime of the way toward 0.1, with a physics
            // step ten times shorter than normal.
            Time.fixedDeltaTime = 0.00185f;
            Time.timeScale = Mathf.Lerp(Time.timeScale, 0.1f, 5 * Time.deltaTime);

        }
        // These run on every unpaused step, including during the ship intro.
        Gun.UpdateAll();
        Rms.update();
        Upgrade.updateHpTimeUpgrade();
        Upgrade.updateTimeReward();
        // Debug toggle between normal and tenth speed.
        if (Input.GetKeyUp(KeyCode.V))
        {
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0.1f;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        // Debug gun keys; from F3 on, the index given to setWeapon is one less than myGun.
        if (Input.GetKeyUp(KeyCode.F1))
        {
            myGun = 0;
            p.setWeapon(0);
        }
        if (Input.GetKeyUp(KeyCode.F2))
        {
            myGun = 1;
            p.setWeapon(1);
        }
        if (Input.GetKeyUp(KeyCode.F3))
        {
            myGun = 3;
            p.setWeapon(2);
        }
        if (Input.GetKeyUp(KeyCode.F4))
        {
            myGun = 4;
            p.setWeapon(3);
        }
        if (Input.GetKeyUp(KeyCode.F5))
        {
            myGun = 5;
            p.setWeapon(4);
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            if (p.getHp() < p.getMaxHp())
            {
                healing();
            }
        }
        // Returning here ends the whole physics step when a shield is already up.
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            if (p.haveShield())
            {
                return;
            }
            else
            {
                shield();
            }
        }
        // Debug energy explosion; unlike useItem, it spends no item and counts no mission.
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {

            GameObject bullet = p.getPool().getBulletPool(Bullet.ENERGY_EXPLODE);
            bullet.GetComponent<Bullet>().setType(Bullet.ENERGY_EXPLODE);
            bullet.GetComponent<Bullet>().setLife(6f);
            bullet.GetComponent<Bullet>().setPool(true);
            bullet.transform.position = p.getTransform().position;
            bullet.transform.rotation = p.getTransform().rotation;
            Time.timeScale = 1;
            useTime = true;
        }
        if (Input.GetKeyUp(KeyCode.V))
        {
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0.1f;
            }
            else
            {
                Time.timeScale = 1;
            }
        }
        if (Input.GetKeyUp(KeyCode.V))
        {
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0.1f;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        // The background turns 6 degrees per second around its y axis.
        if (bg != null)
        {
            bg.Rotate(new Vector3(0, 6 * Time.deltaTime, 0));
        }
        // startShip is true while the ship sequence owns the loop; a running demo freezes the
        // sequence.
        if (startShip)
        {
            if (isStartDemo) return;
            // Phase -1: the ship falls toward the origin at speedShip1, which drops by 5 per
            // second, and switches to phase 0 at disPlanet. In the default case it starts 150
            // units out at speed 30 and covers the 65 units to 85 in about 2.8 seconds.
            if (shipAction == -1)
            {
                ship.transform.rotation = Quaternion.FromToRotation(ship.transform.up, ship.transform.position - Vector3.zero) * ship.transform.rotation;
                ship.transform.position -= ship.transform.up * Time.deltaTime * speedShip1;
                speedShip1 -= Time.deltaTime * 5;
                if (Vector3.Distance(ship.transform.position, Vector3.zero) <= disPlanet)
                {
                    shipAction = 0;
                    if(isTutorial)
                    {
                        setHint(AllText.b0[1]);
                    }
                }
                // Inside one and a half times disPlanet (127 for 85, because the halving is an
                // integer division), the model child tilts back toward x 0 at 20 degrees per
                // second.
                if (Vector3.Distance(ship.transform.position, Vector3.zero) <= disPlanet + disPlanet / 2)
                {
                    Vector3 temp = ship.transform.GetChild(0).localEulerAngles;
                    temp.x = temp.x - Time.deltaTime * 20f;
                    if (temp.x < 0)
                    {
                        temp.x = 0;
                    }
                    ship.transform.GetChild(0).localEulerAngles = temp;
                }
            }

            // Phase 0, the sideways pass. Speed rises by 20 per second, up to speedShip2, until
            // timeFly − 2 seconds, then falls by 13 per second. After timeFly + 1 seconds the
            // phase ends, with the speed divided by 1.5. With the default timeFly of 8, that is 6
            // seconds of speeding up and a switch at 9 seconds.
            if (shipAction == 0)
            {
                if(timeShip <= timeFly - 2)
                {
                    speedShip1 += Time.deltaTime * 20f;
                }
                if (speedShip1 > speedShip2)
                {
                    speedShip1 = speedShip2;
                }
                timeShip += Time.deltaTime;
                Vector3 orForward = ship.transform.forward;
                // Re-aligns up with the radial direction, then restores the old forward, so the
                // ship follows the curved surface while sinking by speedDown per second.
                ship.transform.rotation = Quaternion.FromToRotation(ship.transform.up, ship.transform.position - Vector3.zero) * ship.transform.rotation;
                ship.transform.rotation = Quaternion.FromToRotation(ship.transform.forward, orForward) * ship.transform.rotation;
                ship.transform.position -= ship.transform.up * Time.deltaTime * speedDown;
                ship.transform.position += (turnPos != 0 ? -ship.transform.right : ship.transform.right) * Time.deltaTime * speedShip1;

                Vector3 temp = Vector3.zero;
                if (turnPos == 0)
                {
                    temp.y = 90;
                    temp.x = 30;
                }
                else
                {
                    temp.y = -90;
                    temp.x = 30;
                }
                // The model child banks toward 30 degrees of pitch and ±90 of yaw, by turnPos, at
                // 20 degrees per second.
                ship.transform.GetChild(0).localEulerAngles = Vector3.MoveTowards(ship.transform.GetChild(0).localEulerAngles, temp, 20 * Time.deltaTime) ;
                if (timeShip > timeFly - 2)
                {
                    speedShip1 -= Time.deltaTime * 13f;
                }
                if (timeShip > timeFly + 1)
                {
                    timeShip = 0;
                    shipAction = 1;
                    speedShip1 /= 1.5f;
                    if (isTutorial)
                    {
                        setHint(AllText.b0[2]);
                    }
                }
            }
            // Phase 1: speed falls by 15 per second to a floor of 10 while the ship heads for a
            // point 3 units above the landing spot and turns upright at lastSpeed degrees per
            // second.
            if (shipAction == 1)
            {
                speedShip1 -= Time.deltaTime * 15f;
                if (speedShip1 < 10f)
                {
                    speedShip1 = 10;
                }
                ship.transform.position = Vector3.MoveTowards(ship.transform.position, playerStartPos + playerStartUp * 3f, speedShip1 * Time.deltaTime);
                Quaternion from = Quaternion.FromToRotation(ship.transform.up, playerStartUp) * ship.transform.rotation;
                ship.transform.rotation = Quaternion.RotateTowards(ship.transform.rotation, from, Time.deltaTime * lastSpeed);


                Vector3 temp = ship.transform.GetChild(0).localEulerAngles;
                temp.x = temp.x - Time.deltaTime * 5f;
                if (temp.x < 0)
                {
                    temp.x = 0;
                }
                if (turnPos == 0)
                {
                    temp.y -= Time.deltaTime * 20f;
                }
                else
                {
                    temp.y -= Time.deltaTime * 20f;
                }
                ship.transform.GetChild(0).localEulerAngles = temp;

                // Within 0.5 units, the player takes over in phase 2 and the Skip object is
                // removed.
                if (Vector3.Distance(ship.transform.position, playerStartPos + playerStartUp * 3f) <= 0.5f)
                {
                    //start player
                    shipAction = 2;
                    Destroy(GameObject.Find("Skip"));
                    return;
                }
            }

            // Phase 2: the player is pinned to the landing spot while the camera eases in. After 2
            // seconds play starts, with HUD, player and shadow shown and sound 65 played.
            // shipAction stays 2 until hideShip.
            if (shipAction == 2)
            {
                p.transform.position = playerStartPos;
                p.transform.up = playerStartUp;
                p.child.transform.position = playerStartPos;
                p.getTransform().position = playerStartPos;

                float camDis = 30;
                if (level == 11)
                {
                    camDis = 40;
                }
                if (p.child == null) return;
                updateCamera(10f, 40f);

                timeShip += Time.deltaTime;
                if (timeShip >= 2f)
                {
                    startShip = false;
                    canvas.SetActive(true);
                    p.transform.Find("shadow").gameObject.SetActive(true);
                    p.getTransform().gameObject.SetActive(true);
                    sound.PlaySound(65);
                    return;
                }
            }
            else if (shipAction == 3 || shipAction == 5)
            {

            }
            else
            {
                // Phases -1, 0, 1 and 4 keep the camera on the ship. It snaps to its offset pose,
                // except in phase 4, where it moves at 6 units and turns at 15 degrees per second.
                Vector3 shipCamPos = ship.transform.TransformPoint(randomX, 10f, -3f);
                if (shipAction != 4)
                {
                    transform.position = shipCamPos;
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, shipCamPos, Time.deltaTime * 6);
                }
                Quaternion shipCamRot = Quaternion.LookRotation(ship.transform.position - transform.position, ship.transform.GetChild(0).up);
                if (shipAction != 4)
                {
                    transform.rotation = shipCamRot;
                }
                else
                {
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, shipCamRot, Time.deltaTime * 15);
                }

            }
            // Phase 4: the ship carries the player toward a point 300 units above the landing spot
            // and 150 behind the player's forward, at 10 units per second. After 5 seconds endGame
            // runs on each step while it travels, and after 15 seconds phase 5 stops the ship.
            if (shipAction == 4)
            {
                Vector3 endPos = playerStartPos + playerStartUp * 300f - p.transform.forward * 150f;
                if (Vector3.Distance(ship.transform.position, endPos) > 1)
                {
                    ship.transform.position = Vector3.MoveTowards(ship.transform.position, endPos, 10f * Time.deltaTime);
                    timeShip += Time.deltaTime;
                    if (timeShip > 5f)
                    {
                        endGame();
                    }
                    if(timeShip > 15)
                    {
                        shipAction = 5;
                    }
                }
                
            }
            // Only the pickup phase 3 continues into normal play below.
            if (shipAction != 3) return;

            // Phase 3: the ship descends upright to 3 units above the landing spot at 10 units per
            // second. When the player comes within 5 units, phase 4 starts, and the player and
            // every child of Game except the one named Cam are switched off.
            ship.transform.position = Vector3.MoveTowards(ship.transform.position, playerStartPos + playerStartUp * 3f, 10f * Time.deltaTime);
            Quaternion from1 = Quaternion.FromToRotation(ship.transform.up, playerStartUp) * ship.transform.rotation;
            ship.transform.rotation = from1;
            Vector3 temp1 = ship.transform.GetChild(0).localEulerAngles;
            temp1.x = temp1.x - Time.deltaTime * 30f;
            if (temp1.x < 0)
            {
                temp1.x = 0;
            }
            ship.transform.GetChild(0).localEulerAngles = temp1;

            if (p != null && Vector3.Distance(p.transform.position, ship.transform.position) <= 5f)
            {
                shipAction = 4;
                p.gameObject.SetActive(false);
                p.getTransform().gameObject.SetActive(false);
                GameObject parent = GameObject.Find("Game");
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    if (parent.transform.GetChild(i).name.Equals("Cam"))
                    {

                    }
                    else
                    {
                        parent.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // After landing, the ship flies to the exit point at 10 units per second and is parked
            // by hideShip on arrival, spinning its model at 30 degrees per second.
            if (p != null)
            {
                // The exit point depends on the player's current forward, so it shifts as the
                // player turns.
                Vector3 endPos = playerStartPos + playerStartUp * 300f - p.transform.forward * 150f;
                if (Vector3.Distance(ship.transform.position, endPos) > 1)
                {
                    ship.transform.position = Vector3.MoveTowards(ship.transform.position, endPos, 10f * Time.deltaTime);
                }
                else
                {
                    hideShip();
                }

                Vector3 temp1 = ship.transform.GetChild(0).localEulerAngles;
                temp1.y -= Time.deltaTime * 30f;
                ship.transform.GetChild(0).localEulerAngles = temp1;
            }
        }
        if (shipAction < 4)
        {
            // Pickup call: once totalTime reaches timeShipBack and Mission.bossHasDie is true, the
            // ship restarts from lastShipPos in phase 3, and the seeker flare at the landing
            // marker lights up. Phases 4 and 5 end the step here, so play stops once the player
            // has boarded.
            if (totalTime >= timeShipBack && shipAction < 3)
            {
                if (Mission.bossHasDie())
                {
                    if (!startShip)
                    {
                        Mission.shipComing();
                        startShip = true;
                        shipAction = 3;
                        ship.transform.position = lastShipPos;
                        planet.Find("Pos").Find("seeker").gameObject.SetActive(true);
                    }
                }  
            }
        }
        else return;
        updateFillMoney();
        // Nothing below runs without the player prefab.
        if (target == null) return;
        updateLevel();
        
        // Keys set the move stick's direction components to ±1.
        if (Input.GetKey(KeyCode.W))
        {
            joyStickMove.direction.y = 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            joyStickMove.direction.y = -1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            joyStickMove.direction.x = -1;
        }
        if (Input.GetKey(KeyCode.D))
        {
            joyStickMove.direction.x = 1;
        }
        bool isItem = false;
        Vector2 direction = (Vector2)joyStickMove.getDirection();

        Vector2 direction1 = (Vector2)joyStickShoot.getDirection();
        // When the shoot stick is disabled, aiming comes from joyStickItem once enoughDis passes,
        // and isItem keeps any gun from firing while that stick is used.
        if (!joyStickShoot.enabled)
        {
            isItem = true;
            if (joyStickItem.enoughDis())
            {
                direction1 = (Vector2)joyStickItem.getDirection();
            }
        }


        Transform child = target.GetComponent<Player>().child;
        if (child == null) return;
        // Aiming near a mounted gun skips movement entirely for this step.
        GameObject machSho = nearGun();
        if (machSho != null && direction1 != Vector2.zero)
        {
            
        }
        else
        {
            // Movement needs stick input, no stopMove on the player and no knockback running. The
            // direction is the stick turned into target's frame and normalized.
            if (direction != Vector2.zero && !p.stopMove && timeBack <= 0)
            {
                movementDirection = target.transform.rotation * new Vector3(direction.x, 0, direction.y);
                movementDirection.Normalize();
                // Speed is 15 normally and 2 near a web, both multiplied by scale().
                if (nearWeb())
                {
                    p.setSpeed(2f*scale());
                }
                else
                {
                    p.setSpeed(15f*scale());
                }
                p.updateMoveToDirection(movementDirection);
                Mission.move();
                // With no aiming and no wall hit, the body rotates toward target's up at 10 ×
                // deltaTime × scale() per step; while aiming, this happens only on levels that
                // allow only mounted guns.
                if (direction1 == Vector2.zero && !p.isWallHit)
                {
                    Quaternion rot = Quaternion.FromToRotation(p.getTransform().up, target.transform.up) * p.getTransform().rotation;
                    p.getTransform().rotation = Quaternion.LerpUnclamped(p.getTransform().rotation, rot, 10f * Time.deltaTime * scale());
                }
                else if(levelCannotUseWp())
                {
                    Quaternion tar = Quaternion.FromToRotation(p.getTransform().up, target.transform.up) * p.getTransform().rotation;
                    p.getTransform().rotation = Quaternion.LerpUnclamped(p.getTransform().rotation, tar, 10f * Time.deltaTime * scale());
                }
                // Footstep sound every 0.4 seconds of movement.
                timeSound += Time.deltaTime;
                if (timeSound > 0.4f)
                {
                    timeSound = 0;
                    sound.PlaySound(18);
                }
                // Vector2.SignedAngle uses only the x and y of both vectors. The angle picks the
                // animation: within 45 degrees either side gives 3, −135 to −45 gives 5, 45 to 135
                // gives 6, and beyond 135 either side gives 4.
                float angle = Vector2.SignedAngle(movementDirection, p.child.transform.forward);

                if (angle < 45 && angle >= -45)
                {
                    p.crossFadeTo(3);
                }
                else if (angle < -45 && angle >= -135)
                {
                    p.crossFadeTo(5);
                }
                else if (angle > 45 && angle <= 135)
                {
                    p.crossFadeTo(6);
                }
                else if (angle > 135 || angle <= -135)

                {
                    p.crossFadeTo(4);
                }
            }
            else
            {
                // Standing still: animation 0 without aiming and 2 when aiming, and updateChild
                // runs unless a mounted gun is near.
                if (machSho == null)
                {
                    if (direction1 == Vector2.zero)
                    {
                        p.crossFadeTo(0);
                    }
                    else if (direction == Vector2.zero)
                    {
                        p.crossFadeTo(2);
                    }
                    p.updateChild();
                }

            }
        }
        // Knockback: for timeBack seconds the player is pushed against backDirection at 1.5 times
        // its unit length per step and re-grounded each step.
        if (timeBack > 0)
        {
            timeBack -= Time.deltaTime;
            Vector3 b = backDirection;
            b.Normalize();
            p.updateMoveToDirection(-b*1.5f);
            setGroundTransform(p.getTransform().gameObject);
        }
        
        // Keeps the player's body transform on the child after all movement.
        p.getTransform().position = child.position;
        if (direction1 != Vector2.zero)
        {
            if (canShoot())
            {
                // Mounted gun: the hand gun is hidden, the mounted gun is aligned to its marker's
                // up and turned toward the aim, and the player is pulled behind it and faces its
                // way. It fires as weapon 6 from its Fire child unless the item stick is aiming.
                if (machSho != null)
                {
                    if (p.gunTransform != null)
                    {
                        Transform gg = p.gunTransform.parent.parent.transform;
                        if (gg.gameObject.activeSelf)
                        {
                            gg.gameObject.SetActive(false);
                        }
                    }
                    if (timeBack <= 0)
                    {
                        Transform tr = nearGunPos();
                        // The aim is taken in target's frame, so pushing the stick up aims along
                        // the player's forward on the planet.
                        shootDirection = target.transform.rotation * new Vector3(direction1.x, 0, direction1.y);
                        shootDirection.Normalize();
                        Quaternion look = Quaternion.FromToRotation(machSho.transform.up, tr.up) * machSho.transform.rotation;
                        machSho.transform.rotation = look;
                        Quaternion lookD = Quaternion.FromToRotation(machSho.transform.forward, shootDirection) * machSho.transform.rotation;
                        machSho.transform.rotation = Quaternion.LerpUnclamped(machSho.transform.rotation, lookD, 30f * Time.deltaTime * scale());


                        // Pulls the player to stand one unit behind the gun at 30 units per
                        // second, times scale().
                        Vector3 targetPos = machSho.transform.position - machSho.transform.forward * 1;
                        p.transform.position = Vector3.MoveTowards(p.transform.position, targetPos,30f * Time.deltaTime * scale());
                        p.child.transform.position = p.transform.position;
                        p.getTransform().position = p.transform.position;
                        p.getTransform().rotation = machSho.transform.rotation;
                        if (!isItem)
                        {
                            p.shoot(6, machSho.transform.Find("Fire"));
                            p.crossFadeTo(0);
                        }
                    }
                }
                else
                {
                    // Hand gun: it is shown again, the aim is taken in the child's frame and
                    // turned toward at rate 10, or 5 for gun 3, and it fires with myGun unless the
                    // item stick is aiming.
                    if (p.gunTransform != null)
                    {
                        Transform gg = p.gunTransform.parent.parent.transform;
                        if (!gg.gameObject.activeSelf)
                        {
                            gg.gameObject.SetActive(true);
                        }
                    }
                    shootDirection = p.child.transform.rotation * new Vector3(direction1.x, 0, direction1.y);
                    shootDirection.Normalize();
                    Quaternion look = Quaternion.FromToRotation(p.getTransform().up, p.child.up) * p.getTransform().rotation;
                    look = Quaternion.FromToRotation(p.getTransform().forward, shootDirection) * look;
                    float a = 10;
                    if (myGun == 3) a = 5;
                    p.getTransform().rotation = Quaternion.LerpUnclamped(p.getTransform().rotation, look, a * Time.deltaTime * scale());
                    if (!isItem)
                    {
                        p.shoot(myGun, p.gunTransform);
                    }
                }

            }
            else
            {
                // When shooting is not allowed, the player still turns toward the aim (rate 3 for
                // gun 3), but nothing fires.
                shootDirection = target.transform.rotation * new Vector3(direction1.x, 0, direction1.y);
                shootDirection.Normalize();
                Quaternion look = Quaternion.FromToRotation(p.getTransform().up, target.transform.up) * p.getTransform().rotation;
                look = Quaternion.FromToRotation(p.getTransform().forward, shootDirection) * look;
                look = Quaternion.FromToRotation(p.getTransform().up, target.transform.up) * p.getTransform().rotation;
                look = Quaternion.FromToRotation(p.getTransform().forward, shootDirection) * look;
                float a = 10;
                if (myGun == 3) a = 3;
                p.getTransform().rotation = Quaternion.LerpUnclamped(p.getTransform().rotation, look, a * Time.deltaTime * scale());
            }

        }
        else
        {
            // With no aim, the looping gun sound stops, and for gun 5 the plasma charge effect is
            // hidden and sound 56 stopped.
            p.setLoopSound(false);
            if (myGun == 5 && BulletMn.Instance().plasmaCharge != null)
            {
                BulletMn.Instance().plasmaCharge.SetActive(false);
                sound.StopSound(56);
            }
        }
        if (p.child == null) return;
        // The camera follows the child at up to 200 units and 100 degrees per second, times
        // scale(), then applies any shake.
        Transform targetCam = p.child;
        Vector3 desiredPosition = targetCam.TransformPoint(0f, getCamDis(), -1f);
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * 200f * scale());
        Quaternion desiredRotation = Quaternion.LookRotation(targetCam.position - transform.position, targetCam.up);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, desiredRotation, Time.deltaTime * 100f * scale());
        checkShaking();

        //time Release

        if (canUseTimeRelease())
        {
            // Stick-release slow motion: with both sticks centred, time runs at 0.05 with a
            // ten-times-shorter physics step, and any input restores normal speed.
            if(direction == Vector2.zero && direction1 == Vector2.zero)
            {
                Time.timeScale = 0.05f;
                Time.fixedDeltaTime = 0.00185f;
            }
            else
            {
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.0185f;
            }
        }
    }
    /// <summary>
    /// Allows stick-release slow motion only when the game is not paused, no energy explosion or
    /// item slow motion is running, the player is alive and totalTime is at least 5. In the
    /// tutorial it also needs the heal stage done and totalTime below 60.
    /// </summary>
    private bool canUseTimeRelease()
    {
        if (!isPause && !useTime && p.getHp() > 0 && timeSlow == 0)
        {
            if (!isTutorial || (isTutorial && alreadyItem2 && totalTime < 60f))
            {
                if (totalTime >= 5)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Levels 15, 17 and 29 allow shooting only from mounted guns. Mounted guns are created only by
    /// initLevel15 and initLevel29, so on level 17 canShoot is always false.
    /// </summary>
    public static bool levelCannotUseWp()
    {
        if (level == 15)
        {
            return true;
        }
        if (level == 17)
        {
            return true;
        }
        if (level == 29)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Camera height above the player per level: 30 by default, 40 for levels 11 to 14, 28 and 29,
    /// 35 for levels 15, 16, 18, 19 and 20, and 50 for level 25.
    /// </summary>
    private float getCamDis()
    {
        float s = 30;
        if (level == 11 || level == 12 || level == 13 || level == 14 || level == 28 || level == 29)
        {
            s = 40;
        }
        if (level == 15 || level == 20)
        {
            s = 35;
        }
        if (level == 16 || level == 18 || level == 19)
        {
            s = 35;
        }
        if (level == 25)
        {
            s = 50;
        }
        return s;
    }
    /// <summary>
    /// On mounted-gun levels, shooting needs a mounted gun within 5 units. In the tutorial it is
    /// blocked at stepTut 10, while the end screen is explained.
    /// </summary>
    private bool canShoot()
    {
        if (levelCannotUseWp())
        {
            if (nearGun() != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        if (this.stepTut == 10 && isTutorial)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// First mounted gun within 5 units of the player in list order, or null.
    /// </summary>
    private GameObject nearGun()
    {
        for (int i = 0; i < guns.Count; i++)
        {
            Transform tr = guns[i].transform;
            if (Vector3.Distance(p.transform.position, tr.position) <= 5f)
            {
                return tr.gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// First gun marker within 5 units, matching nearGun because both lists are filled in the same
    /// order.
    /// </summary>
    private Transform nearGunPos()
    {
        for (int i = 0; i < pos.Count; i++)
        {
            Transform tr = pos[i];
            if (Vector3.Distance(p.transform.position, tr.position) <= 5f)
            {
                return tr;
            }
        }
        return null;
    }

    /// <summary>
    /// Ends the wave phase now. If time is still below maxTimeUpdate, both maxTimeUpdate and
    /// timeShipBack become the current time: at 95 seconds with a 180-second phase both become 95,
    /// and the ship can come as soon as the boss is dead. Otherwise both are set to 180.
    /// </summary>
    public void setCurrMaxTime()
    {
        if (maxTimeUpdate > totalTime)
        {
            maxTimeUpdate = totalTime;
        }
        else
        {
            maxTimeUpdate = 180;
        }
        timeShipBack = maxTimeUpdate;
    }
    
    /// <summary>
    /// Starts a knockback against b that lasts speed seconds. It is ignored while one is already
    /// running, and a zero b uses this transform's forward instead.
    /// </summary>
    public void moveBack(Vector3 b,float speed)
    {
        if (timeBack > 0) return;
        if (b == Vector3.zero)
        {
            b = transform.forward;
        }
        backDirection = b;
        timeBack = speed;

    }
}
