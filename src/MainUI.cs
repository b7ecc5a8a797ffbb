/*
 * Drives the world-selection menu. Start runs init, which reads saved progress from Rms keys into
 * static jagged arrays shaped by levelPlanet, creates the pop-up screens once, and then either
 * plays the unlock sequence in ElockPage or jumps straight to the saved page. Navigation methods
 * change currPage, currLevel or difficult and then redraw through setNameMap, which chains
 * setDifficult, setStar and setMission. FixedUpdate runs the tutorial stages, shrinks the buttons
 * once play starts, fades the music and ticks the gun and upgrade timers. playerGame saves the
 * page and hands the chosen level id and difficulty to Main before loading that scene.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

using SA.Common.Pattern;
using UnityEngine.UI;
using DigitalRuby.SoundManagerNamespace;

public class MainUI : MonoBehaviour
{

    /// <summary>
    /// Static, so it survives scene reloads. When true, init shows the last child of this
    /// transform, forces page 0, zone 0 and difficulty 0, and FixedUpdate runs updateTutorial.
    /// stopTutorial and playerGame clear it.
    /// </summary>
    public static bool isTutorial = false;

    /// <summary>
    /// Read here only as the upper bound for index in FixedUpdate, which keeps index within 0 to 5.
    /// </summary>
    public static string[] mapName ={"Map0","Map1","Map2","Map3","Map4","Map5"};

    /// <summary>
    /// init sets this to true; IToShop and IToChar set it to false when another screen replaces the
    /// menu.
    /// </summary>
    public static bool isShow;

    /// <summary>
    /// Rows are pages and entries are zones. Each value is the scene number that playerGame loads
    /// as "level" + value, and the key used by setAllMissionByLevel. A value of -1 marks a zone
    /// that setNameMap and setMission fill with decription10 text. Row lengths size lockMap,
    /// difficult, star and mission. Example: page 2, zone 3 holds 17, so playing it loads
    /// "level17".
    /// </summary>
    public static int[][] levelPlanet = new int[][]{
        /*sao 1*/ new int[]{1, 9, 24},
        /*sao 2*/ new int[]{0, 4, 15},
        /*sao 3*/ new int[]{2, 5, 6, 17},
        /*sao 4*/ new int[]{3, 7, 26},
        /*sao 5*/ new int[]{27, 10, 8},
        /*sao 6*/ new int[]{28, 12, 13},
        /*sao 7*/ new int[]{11, 14, 29},
        /*sao 8*/ new int[]{20, 21, 22, 23, 25},
        /*sao 9*/ new int[]{16, 18, 19},
        /*sao 10*/ new int[]{-1, -1, -1},
        /*sao 11*/ new int[]{-1, -1, -1}  
    };

    /// <summary>
    /// setNameMap reads this at index p - 1 for the locked first zone of page p, as the star total
    /// that page needs. Example: page 3 with 50 stars earned gives 70 - 50 = 20 more stars in the
    /// message.
    /// </summary>
    public static int[] starRequire = new int[] {15, 40, 70, 100, 160, 190, 240, 290,-1,-1};

    /// <summary>
    /// Both index levelPlanet and every progress array, so they must stay within the rows of
    /// levelPlanet and the length of levelPlanet[currPage].
    /// </summary>
    public static int currLevel, currPage;
    /// <summary>
    /// True means locked. Loaded per page and zone from "lockMap p-z" keys and cleared by
    /// setLockMap.
    /// </summary>
    public static bool[][] lockMap;

    /// <summary>
    /// Selected difficulty per page and zone, clamped to 0..2 by setDifficult. It indexes
    /// spriteDifficult, the third level of star and mission, and the star group in the page UI.
    /// </summary>
    public static int[][] difficult;

    /// <summary>
    /// Best star count per page, zone and difficulty. setStar(int) only ever raises it, to at most
    /// 4, the number of mission rows.
    /// </summary>
    public static int[][][] star;

    /// <summary>
    /// Page, zone, difficulty and mission, each entry 0 or 1. initArray allocates four difficulty
    /// slots but fills only the first three, and difficulty is clamped to 0..2, so the fourth slot
    /// is not read here.
    /// </summary>
    public static int[][][][] mission;

    /// <summary>
    /// Zone last shown on each page, loaded from "zone p". It chooses which zone's stars, lock
    /// state and monster are drawn for pages the player is not looking at.
    /// </summary>
    public static int[] lastLevel;

    /// <summary>
    /// Taken from this object's SoundMn in init; its SoundAudioSources array is rebuilt from the
    /// children of the "Sound" object.
    /// </summary>
    public static SoundMn sound;

    /// <summary>
    /// Set to the same Scroll/Panel transform as listMap. Its children are the pages in levelPlanet
    /// order, and child 2 of each page holds one star group per difficulty.
    /// </summary>
    Transform planetTrans;

    /// <summary>
    /// Set to the world camera of this object's Canvas, only when the Upgrade screen is first
    /// created.
    /// </summary>
    public static Camera c;

    Transform listMap;
    /// <summary>
    /// Loaded once from the Dialog prefab. setHint(string) does nothing while it is still null.
    /// </summary>
    TextMove dialog;

    /// <summary>
    /// Contains the difficulty selector ("Difficult"), the four mission rows at child 1 and the
    /// "Info" text.
    /// </summary>
    private Transform Decription;
    private Text info;

    /// <summary>
    /// The "Button" child holding Play, Shop, Rank, Setting, Tool, the left and right arrows and
    /// the zone title text. It is scaled to zero during the unlock sequence and regrown by
    /// FixedUpdate.
    /// </summary>
    private Transform button;

    private Transform descrip;
    /// <summary>
    /// Counts the tutorial prompts already shown. Each stage in updateTutorial does its one-time
    /// setup only when stepTut matches, then increments it.
    /// </summary>
    private int stepTut = 0;
    /// <summary>
    /// Seconds accumulated inside the timed tutorial stages. Each of those stages finishes after
    /// more than 6 and resets it to 0.
    /// </summary>
    private float timeTut = 0;
    /// <summary>
    /// Tutorial stages in the order they run. updateTutorial's else-if chain runs only the first
    /// stage whose flag is still false.
    /// </summary>
    private bool alreadyPlanet, alreadyZone, alreadyDifficult, alreadyInfo, alreadyMission, alreadyUpdate;

    /// <summary>
    /// The pop-up screens are static and created only while null, so later calls to init reuse the
    /// same instances.
    /// </summary>
    public static GameObject shop;
    public static GameObject charactor;
    public static GameObject setting;
    public static GameObject top;

    /// <summary>
    /// The object named "Main", found only when the Upgrade screen is first created. The screen
    /// switches hide it and IClose shows it again.
    /// </summary>
    public static GameObject main;

    /// <summary>
    /// Changed by the A and D keys in FixedUpdate and clamped to mapName's index range.
    /// </summary>
    public float index = 0;
    /// <summary>
    /// Sprites for difficulty 0, 1 and 2, loaded once and kept across scenes because the field is
    /// static.
    /// </summary>
    public static Sprite[] spriteDifficult;

    private int count1 = 0;
    /// <summary>
    /// AudioSource on Camera.main. FixedUpdate fades it out after playerGame sets isStopMusic.
    /// </summary>
    private AudioSource music;

    private bool isStopMusic = false;

    /// <summary>
    /// Badge image (child 1 of the Setting button). FixedUpdate lights it and activeMain hides it.
    /// </summary>
    private Image imgNew;


    /// <summary>
    /// Runs before Start, so the fade and LoadResources.init happen before init builds the menu.
    /// </summary>
    public void Awake()
    {
        Fader.Instance.FadeOut(1f);
        LoadResources.init();
    }

    /// <summary>
    /// Redraws a single page: the loop acts only where i equals id, using the given zone's lock
    /// state. The star icons are shown outside the tutorial only. Unlike the parameterless
    /// overload, it leaves materials and monsters unchanged.
    /// </summary>
    public void checkLockMap(int id,int level)
    {
        for(int i =0;i < lockMap.Length;i++)
        {
            if(i == id)
            {
                if(lockMap[i][level])
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(false);
                       
                }else
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(false);
                    if (!isTutorial)
                    {
                        listMap.GetChild(i).Find("star").gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redraws the lock state of every page from that page's lastLevel. Locked pages get black
    /// materials and unlocked pages get white ones. Only pages other than currPage also have their
    /// monster group toggled, so the current page keeps whatever monster reloadZone set.
    /// </summary>
    public void checkLockMap()
    {
        for (int i = 0; i < lockMap.Length; i++)
        {
            if (i == currPage)
            {
                if (lockMap[i][lastLevel[i]])
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(false);

                    foreach (Material mat in listMap.GetChild(i).GetComponent<LinkMaterial>().material)
                    {
                        mat.color = Color.black;
                    }

                }
                else
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(false);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(true);

                    foreach (Material mat in listMap.GetChild(i).GetComponent<LinkMaterial>().material)
                    {
                        mat.color = Color.white;
                    }
                }
            }
            else
            {
                if (lockMap[i][lastLevel[i]])
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(false);
                    listMap.GetChild(i).Find("boneUI/ground/monster").gameObject.SetActive(false);

                    foreach (Material mat in listMap.GetChild(i).GetComponent<LinkMaterial>().material)
                    {
                        mat.color = Color.black;
                    }

                }
                else
                {
                    listMap.GetChild(i).Find("lock").gameObject.SetActive(false);
                    listMap.GetChild(i).Find("star").gameObject.SetActive(true);
                    listMap.GetChild(i).Find("boneUI/ground/monster").gameObject.SetActive(true);

                    foreach (Material mat in listMap.GetChild(i).GetComponent<LinkMaterial>().material)
                    {
                        mat.color = Color.white;
                    }
                }
            }
           
        }
    }


    private void Start()
    {
        init();
    }

    /** Khởi tạo màn chơi*/
    private void init()
    {
        // The dialog is an instance field, so a new menu object loads the prefab again, while an
        // already loaded one is reused.
        if(dialog == null)
        dialog = Lib.loadGameObj(Lib.loadResource("prefabs/Dialog")).GetComponentInChildren<TextMove>();

        Setting.init();
        Ads.initAdmob();
        InApp.init();

        Time.timeScale = 1;
        // Each purchase flag is true only when the stored value is exactly 1.
        InApp.alreadyX2Time = Rms.loadRMSInt("shoot_x2time") == 1;
        InApp.alreadyRemoveAds= Rms.loadRMSInt("shoot_ads") == 1;
        InApp.alreadyX2Money = Rms.loadRMSInt("shoot_x2money") == 1;
        InApp.alreadyMore1= Rms.loadRMSInt("more1") == 1;
        InApp.alreadyMore2 = Rms.loadRMSInt("more2") == 1;
        InApp.alreadyMore3 = Rms.loadRMSInt("more3") == 1;
        button = transform.Find("Button");

        if(spriteDifficult == null)
        {
            spriteDifficult = new Sprite[3];
            spriteDifficult[0] = Resources.Load("UI/Main/Normal", typeof(Sprite)) as Sprite;
            spriteDifficult[1] = Resources.Load("UI/Main/Hard", typeof(Sprite)) as Sprite;
            spriteDifficult[2] = Resources.Load("UI/Main/Expert", typeof(Sprite)) as Sprite;
        }

        // "planet" is written by playerGame, so the menu reopens on the last page played. Negative
        // stored values are treated as page 0, and the same applies to the zone.
        int p = Rms.loadRMSInt("planet");

        if (p < 0)
            p = 0;

        currLevel = Rms.loadRMSInt("zone"+p);

        if (currLevel < 0)
            currLevel = 0;

        //init money
        string money = Rms.loadRMSString("money");
        // A missing or empty money value counts as zero. Any other non-numeric text makes
        // int.Parse throw.
        if (money == null || money == string.Empty)
            money = "0";

        Upgrade.setMoney(int.Parse(money));

        Decription = transform.Find("Decription");
        info = Decription.Find("Info").GetComponentInChildren<Text>();

        planetTrans = transform.Find("Scroll/Panel");

        listMap = transform.Find("Scroll/Panel");

        Gun.initGun();
        Item.initItem();
        
        // A gun counts as unlocked for any stored value other than -1.
        for(int i = 0; i < Gun.guns.Count; i++)
        {
            Gun.guns[i].isUnlock = Rms.loadRMSInt("gunUnlockNew"+Gun.guns[i].getID())!=-1;
        }

        //init upgrade
        if (charactor == null)
        {
            // The pop-ups and the camera and main references are set up only on the first
            // creation. The static references keep them for later calls to init.
            charactor = Lib.loadGameObj(Lib.loadResource("prefabs/Upgrade"));
            main = GameObject.Find("Main");

            charactor.SetActive(false);
            charactor.name = "Upgrade";
            c = gameObject.GetComponent<Canvas>().worldCamera;
        }
        if (top == null)
        {
            top = Lib.loadGameObj(Lib.loadResource("prefabs/Top"));

            top.SetActive(false);
            top.name = "Top";
        }

        if (shop == null)
        {
            shop = Lib.loadGameObj(Lib.loadResource("prefabs/Shop"));
            shop.name = "Shop";
            shop.SetActive(false);
           
        }

        if (setting == null)
        {
            setting = Lib.loadGameObj(Lib.loadResource("prefabs/Setting"));
            setting.SetActive(false);

        }

        // The last child of this transform is the tutorial overlay. playerGame hides it again.
        if (isTutorial)
        {
            transform.GetChild(transform.childCount - 1).gameObject.SetActive(true);
        }
        else
            transform.GetChild(transform.childCount-1).gameObject.SetActive(false);

        // Must run before setDifficult, checkLockMap and the monster loop below, because all of
        // them read the arrays it builds.
        initArray();

        //set tutorial
        if (isTutorial)
        {
            // These overrides come after initArray, so the tutorial's difficulty 0 replaces the
            // loaded value in memory only. It is not saved here.
            p = 0;
            currLevel = 0;
            difficult[0][0] = 0;
        }

        // A way of 0 only redraws the difficulty selector without changing the value.
        setDifficult(p, currLevel,0);

        //init page
        checkLockMap();

        //init view
        for (int i = 0; i < listMap.childCount; i++)
        {
            // Shows only the monster child whose index matches the page's lastLevel. Pages without
            // a monster group are skipped.
            Transform t = listMap.GetChild(i).Find("boneUI/ground/monster");
            if(t!=null)
            {
                for(int j=0;j<t.childCount;j++)
                {
                    if(j==lastLevel[i])
                        t.GetChild(j).gameObject.SetActive(true);
                    else
                        t.GetChild(j).gameObject.SetActive(false);
                }
            }
        }
        isStart = false;
        
        Application.targetFrameRate = 60;

        sound = gameObject.GetComponent<SoundMn>();

        GameObject gSound = GameObject.Find("Sound");

        music = Camera.main.GetComponent<AudioSource>();

        // Rebuilds the sound array from the children of "Sound", one AudioSource per child in
        // child order.
        sound.SoundAudioSources = new AudioSource[gSound.transform.childCount];

        for (int i = 0; i < gSound.transform.childCount; i++)
            sound.SoundAudioSources[i] = gSound.transform.GetChild(i).GetComponent<AudioSource>();

        bool isWindows = (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) ? true : false;

        // On non-Windows platforms, the object named "Canvas" is deactivated.
        if (!isWindows && GameObject.Find("Canvas") != null)
            GameObject.Find("Canvas").SetActive(false);



        // Hides the left arrow on the first zone and the right arrow on the last zone of page p.
        if (currLevel == 0)
        {
            Transform child = transform.Find("Button/left");
            if (child != null) child.gameObject.SetActive(false);
        }

        if (currLevel == levelPlanet[p].Length - 1)
        {
            Transform child = transform.Find("Button/right");
            if (child != null) child.gameObject.SetActive(false);
        }

        if (isTutorial)
        {
            setTutorial();
        }
        isShow = true;
        Upgrade.isShow = false;

        //jum page
        jumToNextLevel = Rms.loadRMSInt("jumToNextLevel")==1;
        // Both flags are true only when stored as 1. They are cleared again at the end of
        // ElockPage.
        jumToNextPage = Rms.loadRMSInt("jumToNextPage")==1;

        // Reads four mission results, turning -1 into 0, and resets each "m" key to -1 so the same
        // results are not applied twice.
        if(Rms.loadRMSInt("missionComplete")==1)
        {
            missionComplete = new int[4];
            for(int i=0;i<4;i++)
            {
                missionComplete[i] = Rms.loadRMSInt("m"+i);

                if(missionComplete[i]==-1)
                    missionComplete[i]=0;

                Rms.saveRMSInt("m" + i, -1);
            }
            
        }
        
        // Next-level has priority over next-page. Scaling the buttons to zero hides them, and
        // FixedUpdate does not regrow them while either jump flag is set, so they stay hidden
        // until ElockPage clears the flags.
        if(jumToNextLevel)
        {
            button.transform.localScale = Vector3.zero;
            unlockPage(p, currLevel + 1);
        }
        else if (jumToNextPage)
        {
            button.transform.localScale = Vector3.zero;
            unlockPage(p+1, 0);
        }
        else
        {
            // Without a pending unlock, the view moves without animation and pending mission
            // results are applied at once. This has to happen after jumToPageNow, because
            // setMission(int, int, int, int) writes to currPage and currLevel.
            jumToPageNow(p, currLevel);

            if(missionComplete!=null)
            {
                setMission(missionComplete[0],missionComplete[1],missionComplete[2],missionComplete[3]);
                missionComplete = null;
                Rms.saveRMSInt("missionComplete", -1);
            }
        }

        imgNew = button.Find("Setting").GetChild(1).GetComponent<Image>();
        imgNew.enabled = false;

        // Clears the "m" keys in every branch, including the unlock branches that used
        // missionComplete.
        for(int i=0;i<4;i++)
            Rms.saveRMSInt("m" + (i), -1);

       
        if (top != null)
        {
            // Submits the star total summed over all pages, zones and difficulties.
            top.GetComponentInChildren<LeaderBoard>().submitScore(getTotalStar());
        }

        if(!InApp.alreadyRemoveAds)
        {
            // Counts menu entries in ButtonEvent.deadCount. On the fourth entry it resets the
            // count to 0 and spawns the Admob prefab.
            ButtonEvent.deadCount++;
            if (ButtonEvent.deadCount == 4)
            {
                ButtonEvent.deadCount = 0;
                GameObject admob = Lib.loadGameObj(Lib.loadResource("prefabs/Admob"));
                admob.name = "Admob";
                admob.GetComponent<Admob>().setTimeLive(15);
                admob.GetComponent<Admob>().showInternalAdmob();
            }
        }

    }

    public void activeMain()
    {
        // Brings the menu back, saves Data and clears the badge. FixedUpdate lights the badge
        // again on its next step if something is still new.
        this.gameObject.SetActive(true);
        Data.getInstance().saveData();
        imgNew.enabled = false;
    }

    /// <summary>
    /// Loads every progress array from keys built from page, zone, difficulty and mission indices.
    /// Example: page 1, zone 2, Hard stars are read from "star1-2-1".
    /// </summary>
    private void initArray()
    {
        lastLevel = new int[levelPlanet.Length];
        for (int i = 0; i < lastLevel.Length; i++)
        {
            int l = Rms.loadRMSInt("zone" + i);
            lastLevel[i] = l < 0 ? 0 : l;
        }

        lockMap = new bool[levelPlanet.Length][];
        for (int i = 0; i < lockMap.Length; i++)
        {
            lockMap[i] = new bool[levelPlanet[i].Length];
            for (int j = 0; j < lockMap[i].Length; j++)
            {
                // Any stored value above 0 unlocks the zone. Zero, negative or missing values
                // leave it locked.
                lockMap[i][j] = Rms.loadRMSInt("lockMap" + i + "-" + j) > 0 ? false : true;
            }
        }
        // The first zone of the first page is unlocked in memory regardless of what is saved.
        lockMap[0][0] = false;

        difficult = new int[levelPlanet.Length][];
        for (int i = 0; i < lockMap.Length; i++)
        {
            difficult[i] = new int[levelPlanet[i].Length];
            for (int j = 0; j < difficult[i].Length; j++)
            {
                int l = Rms.loadRMSInt("difficult" + i + "-" + j);
                // Values that are zero or negative become difficulty 0. The star and mission loads
                // below treat negatives the same way.
                difficult[i][j] = l > 0 ? l : 0;
            }
        }

        star = new int[levelPlanet.Length][][];
        for (int i = 0; i < star.Length; i++)
        {
            star[i] = new int[levelPlanet[i].Length][];

            for (int j = 0; j < star[i].Length; j++)
            {
                star[i][j] = new int[3];
                for (int k = 0; k < 3; k++)
                {
                    int l = Rms.loadRMSInt("star" + i + "-" + j + "-" + k);
                    star[i][j][k] = l > 0 ? l : 0;
                }
            }
        }

        mission = new int[levelPlanet.Length][][][];

        for (int i = 0; i < mission.Length; i++)
        {
            mission[i] = new int[levelPlanet[i].Length][][];

            for (int j = 0; j < mission[i].Length; j++)
            {
                // Four slots are allocated, but the loop below fills only the first three.
                mission[i][j] = new int[4][];

                for (int k = 0; k < 3; k++)
                {
                    mission[i][j][k] = new int[4];

                    for (int h = 0; h < 4; h++)
                    {
                        int l = Rms.loadRMSInt("mission" + i + "-" + j + "-" + k + "-" + h);
                        mission[i][j][k][h] = l < 0 ? 0 : l;
                    }
                }
            }
        }

    }

    void setTutorial()
    {
        // Moves the dialog 100 units left. Later tutorial stages move it up by 300 and left by
        // 150.
        RectTransform rect = dialog.transform.parent.GetComponent<RectTransform>();

        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - 100, rect.anchoredPosition.y);

        // Every button child from index 1 on is deactivated. All of them except index 2 are also
        // scaled to zero, so the tutorial stages grow them back with scaleToOne.
        for (int i = 1; i < button.childCount; i++)
        {
            if (i != 2/*chi bat rank*/)
                button.GetChild(i).localScale = Vector3.zero;
            button.GetChild(i).gameObject.SetActive(false);
        }

        descrip = transform.Find("Decription");

        // Collapses every description child. The info, difficulty and mission stages regrow
        // children 2, 0 and 1 in that order.
        for (int i = 0; i < descrip.childCount; i++)
            descrip.GetChild(i).localScale = Vector3.zero;

        // Collapses the star block of page 0.
        for (int i = 0; i < planetTrans.GetChild(0).GetChild(2).childCount; i++)
            planetTrans.GetChild(0).GetChild(2).localScale = Vector3.zero;
    }

    Transform getCurrStar()
    {
        // The star container (child 2) of the current page.
        return planetTrans.GetChild(currPage).GetChild(2);
    }

    /// <summary>
    /// Called once per step. It moves the scale toward one at 5 units per second of Time.deltaTime,
    /// so a scale of 0 reaches 1 after 0.2 seconds. The check looks only at x, and once x is 1 or
    /// more the scale is set exactly to one.
    /// </summary>
    void scaleToOne(Transform tr)
    {
        if (tr.localScale.x < 1)
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.one, 5 * Time.deltaTime);
        else
            tr.localScale = Vector3.one;
    }

    /// <summary>
    /// Shrinks at the same rate and snaps to zero once x is no longer above 0.1, so the last step
    /// does not crawl.
    /// </summary>
    void scaleToZero(Transform tr)
    {
        if (tr.localScale.x > 0.1f) { 
            tr.localScale = Vector3.MoveTowards(tr.localScale, Vector3.zero, 5 * Time.deltaTime);
        }else
            tr.localScale = Vector3.zero;
    }

    /// <summary>
    /// Set by playerGame and reset by init. While true, FixedUpdate shrinks the buttons on every
    /// step and does not regrow them.
    /// </summary>
    public static bool isStart = false;

    /// <summary>
    /// Four 0/1 mission results from the last game, or null when none are pending. They are
    /// consumed once by setMission(int, int, int, int).
    /// </summary>
    public static int[] missionComplete;

    /// <summary>
    /// While either flag is true, the button panel stays hidden until the unlock animation in
    /// ElockPage finishes.
    /// </summary>
    public static bool jumToNextLevel = false, jumToNextPage = false;

    public void setHint(string hint,float maxTime)
    {
        Debug.Log("set hit = "+hint);
        // Null or empty text hides the dialog, but it is still passed on to setText. maxTime is
        // forwarded with the text.
        if(hint == string.Empty || hint == null)
            dialog.hide();
        else
            dialog.show();
        dialog.setText(hint,maxTime);
    } 

    public void setHint(string hint)
    {

        // Returns quietly when called before init has loaded the dialog.
        if (dialog == null)
        {
            return;
        }

        if (hint == string.Empty || hint == null)
            dialog.hide();
        else
            dialog.show();
        dialog.setText(hint);
    }

    void updateTutorial()
    {
        // Each call runs at most one stage. stepTut gates each stage's one-time setup, and timeTut
        // ends the timed stages after 6 seconds. The zone stage ends only when levelUp sets
        // alreadyZone, and the update stage ends only when IToChar sets alreadyUpdate.
        if(!alreadyPlanet)
        {
             
            if(stepTut == 0)
            {
                setHint(AllText.tut2[0]);
                stepTut++;
                // Hides page 0's star block until the mission stage shows it again.
                planetTrans.GetChild(0).GetChild(2).gameObject.SetActive(false);
            }

            timeTut+= Time.deltaTime;

            if(timeTut>6)
            {
                timeTut = 0;
                alreadyPlanet = true;
            }

              
        }else
        if(!alreadyZone)
        {
            scaleToOne(button.GetChild(1));

            if (stepTut == 1)
            {
                // Disables the scroll arrows so the page cannot change until the update stage
                // enables them again.
                transform.Find("Scroll/Next").GetComponent<Button>().enabled = false;
                transform.Find("Scroll/Pre").GetComponent<Button>().enabled = false;
                jumToPage(0, 0);
                setHint(AllText.tut2[1]); 
                stepTut++;
                button.gameObject.SetActive(true);
                button.GetChild(1).gameObject.SetActive(true);
                button.GetChild(1).GetChild(0).gameObject.SetActive(true);

            }

           
        }else
        if(!alreadyInfo)
        {
            scaleToOne(descrip.GetChild(2));

            if (stepTut == 2)
            {
                setHint(AllText.tut2[2]); 
                stepTut++;
                // Turns off the zone button's highlight child, which the zone stage turned on.
                button.GetChild(1).GetChild(0).gameObject.SetActive(false);
            }

            //hide focus arrow
            timeTut += Time.deltaTime;

            if (timeTut > 6)
            {
                timeTut = 0;
                alreadyInfo = true;
            }
        }else
        if(!alreadyDifficult)
        {
            scaleToOne(descrip.GetChild(0));

            if (stepTut == 3)
            {
                // Shows the second-to-last tut2 entry.
                setHint(AllText.tut2[AllText.tut2.Length-2]);
                stepTut++;
            }

            timeTut+= Time.deltaTime;
            if(timeTut > 6)
            {
                // Sets stepTut back from 4 to 3 so the mission stage's stepTut == 3 setup runs.
                // The trace is: info 2→3, difficulty 3→4 then reset to 3, mission 3→4, update 4→5,
                // final 5→6.
                stepTut = 3;
                timeTut = 0;
                alreadyDifficult = true;
            }

              
        }else
        if(!alreadyMission)
        {
            scaleToOne(descrip.GetChild(1));

             
            if(stepTut == 3)
            {
                planetTrans.GetChild(0).GetChild(2).gameObject.SetActive(true);
                setHint(AllText.tut2[3]);
                stepTut ++;
                jumToPage(0,0);
            }

            timeTut+= Time.deltaTime;
            if (timeTut > 6)
            {
                timeTut = 0;
                alreadyMission = true;

                // Activates button children from index 3 on, and the update stage then grows them
                // from zero scale.
                for (int i = 3; i < button.childCount; i++)
                    button.GetChild(i).gameObject.SetActive(true);
            }
               
        }else
        if(!alreadyUpdate)
        {
            for (int i = 3; i < button.childCount; i++)
                scaleToOne(button.GetChild(i));

            if (stepTut == 4)
            {
                setHint(AllText.tut2[4]);
                stepTut++;
                // Highlights the Setting button so the player opens the upgrade screen, where
                // IToChar ends this stage.
                button.Find("Setting").GetChild(0).gameObject.SetActive(true); RectTransform rect = dialog.transform.parent.GetComponent<RectTransform>();

                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + 300);

                transform.Find("Scroll/Next").GetComponent<Button>().enabled = true;
                transform.Find("Scroll/Pre").GetComponent<Button>().enabled = true;
            }
        }else
            if(Upgrade.isFinishTutorial)
            {
                // Runs once after the upgrade tutorial finishes. It points at Play and dims Rank
                // and Shop to half alpha with their buttons disabled.
                if(stepTut == 5)
                {
                    stepTut++;

                    RectTransform rect = dialog.transform.parent.GetComponent<RectTransform>();
                    rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - 150, rect.anchoredPosition.y);

                    setHint(AllText.tut3[0]);

                    button.Find("Play/focus").gameObject.SetActive(true);

                    Image rank = button.Find("Rank").GetComponent<Image>();
                    rank.color = new Color(rank.color.r, rank.color.g, rank.color.b, 0.5f);

                    Image shop = button.Find("Shop").GetComponent<Image>();
                    shop.color = new Color(shop.color.r, shop.color.g, shop.color.b, 0.5f);

                    rank.GetComponent<Button>().enabled = false;
                    shop.GetComponent<Button>().enabled = false;
                }
            }
    }

   public void stopTutorial()
    {
        Debug.Log("stop tutorial");
        // Clears both tutorial flags, blanks Main's hint and saves "tutorial" as 1.
        isTutorial = false;
        Main.isTutorial = false;
        Main.setHint(string.Empty);
        Rms.saveRMSInt("tutorial", 1);
        
    }

    private void FixedUpdate()
    {
        if (isStart)
            hideAllButtion();


        if(isStopMusic)
        {
            // Once playerGame sets isStopMusic, the volume drops on every step and is clamped at
            // 0. Example: with timeScale 1 and a 0.02 s step, full volume 1 reaches 0 after 50
            // steps.
            music.volume -= Time.deltaTime/Time.timeScale;

            if (music.volume < 0)
                music.volume = 0;
        }

        // Checked only while the badge is off, so once it is lit it stays on until activeMain. The
        // loop stops at the first gun that is refreshed or unlocked.
        if (!imgNew.enabled)
        {
            if (Upgrade.getCharHpRefresh())
                imgNew.enabled = true;

            if (Gun.guns != null)
            {
                for(int i=0;i<Gun.guns.Count;i++)
                {
                    if(Gun.guns[i].isRefresh||Gun.guns[i].isUnlock)
                    {
                        imgNew.enabled = true;
                        break;
                    }
                }
            }

        }
        Rms.update();
        // Regrows the button panel only before play starts and when no unlock animation is
        // pending.
        if (!isStart 
            && !jumToNextLevel
            && !jumToNextPage
            )
        {
            if(button.transform.localScale!= Vector3.one)
                scaleToOne(button);

            // If the scale is still about zero, it is set straight to full size.
            if (Mathf.Abs(button.transform.localScale.x) < 0.01f)
                button.transform.localScale = Vector3.one;
        }

        if (Input.GetKeyUp(KeyCode.A))
        {
            // A and D move index by one within 0..mapName.Length - 1. Example: at 5, pressing D
            // leaves it at 5.
            index--;
            if (index < 0) index = 0;
        }

        if (Input.GetKeyUp(KeyCode.D))
        {
            index++;
            if (index > mapName.Length - 1) index = mapName.Length - 1;
        }

        if(Input.GetKeyUp(KeyCode.V))
        {
            count1++;
            count2 = 0;
            if (count1 > lockMap[count1].Length - 1) count1 = 0;
            // The V key plays the unlock sequence for page 1 at zone count2 and applies the
            // mission result 1, 0, 1, 1.
            unlockPage(1,count2);
            setMission(1,0,1,1);
        }

        if(isTutorial)
        {
            updateTutorial();
        }

        // Guns and upgrade timers advance on every physics step while the menu is active.
        Gun.UpdateAll();
        Upgrade.updateHpTimeUpgrade();
        Upgrade.updateTimeReward();
    }

    IEnumerator IToShop()
    {
     
        // Run by Fader between fade-in and fade-out. It waits one frame, then swaps to the shop
        // and re-enables the Shop button that goToShop disabled.
        yield return null;
        charactor.SetActive(false);
        shop.SetActive(true);
        main.SetActive(false);
        button.Find("Shop").GetComponent<Button>().enabled = true;
        isShow = false;
    }

    public void goToShop()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Shop").transform);
        // The button stays disabled through the 0.5 s fade so repeated taps cannot start a second
        // transition.
        button.Find("Shop").GetComponent<Button>().enabled = false;
        Fader.Instance.FadeIn(0.5f).StartCoroutine(this, IToShop())
            .FadeOut(0.5f);
    }

    public void gotoTop()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Rank").transform);
        // Without a connected game service, the method shows a 5-second login hint chosen by
        // platform and asks to connect unless Setting.isServiceOff is set. The leaderboard opens
        // only on a later tap.
        if (!Singleton<UM_GameServiceManager>.HasInstance || !Singleton<UM_GameServiceManager>.Instance.IsConnected)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                setHint(AllText.loginPlayGame,5);
            }
            else
            {
                setHint(AllText.loginGameCenter,5);
            }

            if(!Setting.isServiceOff)
            Singleton<UM_GameServiceManager>.Instance.Connect();

            return;
        }
        
            top.SetActive(true);
            top.GetComponentInChildren<LeaderBoard>().init();
        
    }

    IEnumerator IToChar()
    {
        // In the tutorial, opening the upgrade screen finishes the update stage and clears its
        // highlight and hint.
        yield return null;
        charactor.SetActive(true);
        main.SetActive(false);
        charactor.GetComponent<Upgrade>().init();
        isShow = false;
        if (isTutorial)
        {
            alreadyUpdate = true;
            button.Find("Setting").GetChild(0).gameObject.SetActive(false);
            setHint(string.Empty);
        }
        transform.Find("Button/Setting").GetComponent<Button>().enabled = true;
    }

    public static void clickEff(Transform tr)
    {
        // Creates the glow under tr at its origin and then detaches it. SetParent keeps the world
        // position by default, so the glow stays where the button was.
        GameObject g = Lib.loadGameObj(Lib.loadResource("prefabs/glow"));
        g.transform.parent = tr;
        g.transform.localPosition = Vector3.zero;
        g.transform.SetParent(null);
    }

    public void gotToSetting()
    {
        // Unlike the shop and upgrade screens, settings open at once, with no fade.
        sound.PlaySound(15);
        clickEff(button.Find("Tool").transform);
        setting.SetActive(true);
    }

    public void goToChar()
    {
        sound.PlaySound(15);
        clickEff(button.Find("Setting").transform);

        // Disabled until IToChar re-enables it after the fade, so a second tap cannot start
        // another transition.
        transform.Find("Button/Setting").GetComponent<Button>().enabled = false;

        Fader.Instance.FadeIn(0.3f).StartCoroutine(this, IToChar())
    .FadeOut(0.3f);
    }

    IEnumerator IClose()
    {
        // Waits one frame, then hides this menu and shows "Main".
        yield return null;
        this.gameObject.SetActive(false);
        main.SetActive(true);
        sound.PlaySound(15);
        
    }

    public void close()
    {
        Fader.Instance.FadeIn(0.5f).StartCoroutine(this, IClose())
            .FadeOut(0.5f);

       
    }

    void showAllButton()
    {
        // Restores the panel and the arrows found directly under this transform.
        transform.Find("Button").gameObject.SetActive(true);
        Transform child = transform.Find("left");
        if (child != null) child.gameObject.SetActive(true);

        child = transform.Find("right");
        if (child != null) child.gameObject.SetActive(true);

    }

    public static int getTotalStar()
    {
        // Sums the best stars over every page, zone and difficulty. Example: a zone with 3, 4 and
        // 0 adds 7.
        int n = 0;
        for (int i = 0; i < star.Length; i++)
            for (int j = 0; j < star[i].Length; j++)
                for (int h = 0; h < star[i][j].Length; h++)
                    if (star[i][j][h] > 0)
                        n += star[i][j][h];

        return n;
    }

    public void setRetMapName()
    {
        // Redraws the title and details for currPage and currLevel.
        setNameMap(currPage, currLevel);
    }

    public void setNameMap(int p,int lv)
    {
        // Has three cases: a -1 placeholder zone, an unlocked zone with its description, and a
        // locked zone with unlock instructions. It then redraws difficulty, stars and missions.
        // setStar and setMission read currPage and currLevel, not p and lv.
        string info2 = string.Empty;
        if (levelPlanet[p][lv] != -1)
        {
            if (!lockMap[p][lv])//if not lock
            {
                info2 = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                info.text = AllText.description[p][lv];

            }
            else//if lock
            {
                //check level prev
                if (lv != 0)//if not start zone
                {
                    info2 = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                    info.text = AllText.hoanthanh + AllText.planetName[p] + " " + AllText.planetLeve[lv - 1] + AllText.deunlock;//"Complete previous zone to unlock";
                }
                else
                {//if start zone
                    info2 = AllText.planetName[p] + " " + AllText.planetLeve[lv];
                    // A locked first zone shows the stars still missing, or asks for the previous
                    // page's last zone once enough stars are earned. Example: page 2 with 30 stars
                    // shows 40 - 30 = 10. Page 0 zone 0 is unlocked by initArray, so p - 1 here is
                    // normally at least 0.
                    string k = AllText.getMore + (starRequire[p - 1] - getTotalStar()) + AllText.starPoinUnlock;//"Get more "+(requirestar[p-1]-getTotalStar())+" stars to unlock new zone";
                    string h = AllText.hoanthanh + AllText.planetName[p - 1] + " " + AllText.planetLeve[levelPlanet[p - 1].Length - 1] + AllText.deunlock;//"Complete previous stage boss to unlock new zone";
                    if (starRequire[p - 1] - getTotalStar() > 0)
                        info.text = k;
                    else
                        info.text = h;
                }
            }
        }else//map total
        {
            info.text = AllText.decription10[0];
            info2 = AllText.decription10[0];
        }
        // The zone title goes into the first Text found under the Button panel.
        transform.Find("Button").GetComponentInChildren<Text>().text = info2;

        setDifficult(p, lv,0);
        setStar();
        setMission();
    }
   

    private void unlockPage(int p,int lv)
    {
        Debug.Log("unlock page "+p+" lv="+lv);
        // Runs the unlock sequence as a coroutine, which takes about four seconds.
        StartCoroutine(ElockPage(p,lv));
    }

    private void setLockMap(int p,int lv)
    {
        // Saves 1, which initArray reads back as unlocked because it is above 0.
        lockMap[p][lv] = false;
        Rms.saveRMSInt("lockMap" + p + "-" + lv, 1);
    }

    IEnumerator ElockPage(int p,int lv)
    {
        // Arrows stay hidden during the animation, and lockArrow restores them at the end.
        Transform child = transform.Find("Button/left");
        if (child != null) child.gameObject.SetActive(false);

        child = transform.Find("Button/right");
        if (child != null) child.gameObject.SetActive(false);

        if(missionComplete!=null)
        {
            setMission(missionComplete[0], missionComplete[1], missionComplete[2], missionComplete[3]);
            missionComplete = null;
            Rms.saveRMSInt("missionComplete", -1);
        }

        // The first redraw still shows the zone as locked. It becomes unlocked only after the
        // 2-second pause and setLockMap.
        setNameMap(p, lv);
        yield return new WaitForSeconds(2);
        lastLevel[p] = lv;
        
        
        // Scrolls to the zone and saves it as the page's resume zone, then unlocks and saves it
        // and redraws the title.
        jumToPage(p,lv);
        setLockMap(p, lv);
        setNameMap(p, lv);
        yield return new WaitForSeconds(2);

        // After the second pause, the page's materials are cleared, the unlock sound plays and the
        // lock icon is removed.
        listMap.GetChild(p).GetComponent<LinkMaterial>().clear();

        sound.PlaySound(52);

        checkLockMap(p, lv);

        lockArrow(p,lv);

        // Clearing the flags and their keys lets FixedUpdate regrow the buttons and stops the next
        // init from repeating the unlock.
        jumToNextPage = false;
        jumToNextLevel = false;
        Rms.saveRMSInt("jumToNextPage",-1);
        Rms.saveRMSInt("jumToNextLevel", -1);

    }

    public void lockArrow(int p,int lv)
    {
        // Shows each arrow unless lv is at that end of the page. Example: page 2 has 4 zones, so
        // lv 3 hides the right arrow.
        Transform child = transform.Find("Button/left");
        if (child != null)
        {
            if (lv == 0)
                child.gameObject.SetActive(false);
            else
                child.gameObject.SetActive(true);
        }

        child = transform.Find("Button/right");
        if (child != null)
        {
            if (lv == levelPlanet[p].Length - 1)
                child.gameObject.SetActive(false);
            else
                child.gameObject.SetActive(true);
        }
    }

    void jumToPageNow(int p,int lv)
    {
        // Moves without animation and does not save the zone.
        GetComponentInChildren<ScrollSnapRect>().ToPageNow(p,lv);
        setNameMap(p, lv);
        checkLockMap(p, lv);

        lockArrow(p, lv);

      
    }

    void jumToPage(int p, int lv)
    {


        // Animated move. Unlike jumToPageNow, it saves "zone" + p, so the next init reopens this
        // zone.
        GetComponentInChildren<ScrollSnapRect>().ToPage(p,lv);
        setNameMap(p, lv);
        checkLockMap(p, lv);

        lockArrow(p,lv);


        Rms.saveRMSInt("zone" + p, lv);

    }


    public void levelUp()
    {
     

        // In the tutorial, moving to the next zone ends the zone stage.
        if (isTutorial)
        {
            alreadyZone = true;
        }

        //level up
        currLevel++;
        // Clamped to the last zone. Example: page 0 has 3 zones, so at 2 it stays 2.
        if (currLevel > levelPlanet[currPage].Length - 1)
            currLevel = levelPlanet[currPage].Length - 1;

        lastLevel[currPage] = currLevel;

        // A locked zone is shown but not saved as the resume zone, so the next init opens the last
        // unlocked one.
        if (!lockMap[currPage][currLevel])
            Rms.saveRMSInt("zone" + currPage, currLevel);

        setNameMap(currPage, currLevel);

        reloadZone(currPage);

        sound.PlaySound(15);

        checkLockMap(currPage,currLevel);

        Transform child = transform.Find("Button/left");
        // After moving up, the left arrow is shown, and the right arrow is hidden on the last
        // zone.
        if (child != null) child.gameObject.SetActive(true);

        if (currLevel == levelPlanet[currPage].Length - 1)
        {
            child = transform.Find("Button/right");
            if (child != null) child.gameObject.SetActive(false);
        }

        setDifficult(currPage, currLevel,0);

    }

    /// <summary>
    /// The "focus" object, found once and then moved between star groups.
    /// </summary>
    Transform starFocus;
    /// <summary>
    /// Used only by the V key in FixedUpdate.
    /// </summary>
    private int count2 = -1;
    private void setStarFocus()
    {
        if(starFocus == null)
        {
            starFocus = transform.Find("focus");

        }

        // Reparents the focus onto the star group for the current difficulty and resets it to that
        // group's origin at full size.
        starFocus.SetParent(planetTrans.GetChild(currPage).GetChild(2).GetChild(difficult[currPage][currLevel]).transform);
        starFocus.transform.localPosition = Vector3.zero;

        starFocus.transform.localScale = Vector3.one;
    }

    private void setStar()
    {
        
        // For every page, uses that page's lastLevel zone and shows the first n of the four icons
        // in each difficulty group. Example: n = 2 shows icons 0 and 1 and hides 2 and 3.
        for (int planetIndex = 0; planetIndex < levelPlanet.Length; ++planetIndex)
        {
            Transform t = planetTrans.GetChild(planetIndex).GetChild(2);
            for (int i = 0; i < 3; i++)
            {

                int n = star[planetIndex][lastLevel[planetIndex]][i];

                for (int j = 0; j < 4; j++)
                {
                    if (j < n)
                    {
                        t.GetChild(i).GetChild(j).gameObject.SetActive(true);
                    }
                    else
                    {
                        t.GetChild(i).GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        setStarFocus();

    }

    public static void setAllMissionByLevel(int lv)
    {
        // Maps a levelPlanet id to four arguments for Mission.setAllMisson. Unlisted ids use the
        // default case, and -1 leaves the missions as they are.
        switch (lv)
        {
            case 1:
                Mission.setAllMisson(0, 6, 2, 1);
                break;

            case 9:
                Mission.setAllMisson(0, 7, 2, 1);
                break;

            case 24:
                Mission.setAllMisson(0, 7, 2, 1);
                break;

            case 0:
                Mission.setAllMisson(2, 7, 1, 4);
                break;

            case 4:
                Mission.setAllMisson(9, 2, 5, 1);
                break;

            case 15:
                Mission.setAllMisson(0, 7, 10, 2);
                break;

            case 2:
                Mission.setAllMisson(0, 7, 1, 8);
                break;

            case 5:
                Mission.setAllMisson(4, 7, 8, 1);
                break;

            case 6:
                Mission.setAllMisson(10, 2, 5, 1);
                break;

            case 17:
                Mission.setAllMisson(7, 2, 6, 11);
                break;

            case 3:
                Mission.setAllMisson(0, 4, 2, 1);
                break;

            case 7:
                Mission.setAllMisson(10, 6, 2, 1);
                break;

            case 26:
                Mission.setAllMisson(0, 10, 2, 1);
                break;

            case 8:
                Mission.setAllMisson(0, 7, 8, 1);
                break;

            case 10:
                Mission.setAllMisson(10, 2, 7, 5);
                break;

            case 27:
                Mission.setAllMisson(6, 8, 7, 1);
                break;

            case 12:
                Mission.setAllMisson(6, 2, 7, 1);
                break;

            case 13:
                Mission.setAllMisson(7, 2, 4, 1);
                break;

            case 28:
                Mission.setAllMisson(6, 8, 4, 1);
                break;

            case 11:
                Mission.setAllMisson(7, 2, 10, 1);
                break;

            case 14:
                Mission.setAllMisson(7, 2, 10, 5);
                break;

            case 29:
                Mission.setAllMisson(7, 2, 10, 1);
                break;

            case 20:
                Mission.setAllMisson(7, 10, 2, 1);
                break;

            case 21:
                Mission.setAllMisson(7, 10, 2, 1);
                break;

            case 22:
                Mission.setAllMisson(7, 10, 2, 1);
                break;

            case 23:
                Mission.setAllMisson(7, 10, 2, 1);
                break;

            case 25:
                Mission.setAllMisson(2, 10, 5, 1);
                break;

            case 16:
                Mission.setAllMisson(8, 6, 4, 1);
                break;
            case 18:
                Mission.setAllMisson(8, 6, 4, 1);
                break;

            case 19:
                Mission.setAllMisson(8, 6, 4, 5);
                break;

            case -1:
                break;

            default:
                Mission.setAllMisson(0, 2, 1, 4);
                break;
        }
    }


    private void setMission()
    {
        // Configures Mission for the current zone's level id before reading names and images from
        // it.
        setAllMissionByLevel(levelPlanet[currPage][currLevel]);



        Transform t = Decription.GetChild(1);

        for (int i = 0; i < 4; i++)
        {
            // A row is white only if mission i is recorded as done for the current difficulty, and
            // grey otherwise.
            int m = mission[currPage][currLevel][difficult[currPage][currLevel]][i];

            if (m == 1)
            {
                t.GetChild(i).GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                t.GetChild(i).GetComponentInChildren<Text>().color = Color.grey;
            }

            // Placeholder zones show decription10 text and the first mission sprite in place of
            // real missions.
            if (levelPlanet[currPage][currLevel] != -1)
            {
                t.GetChild(i).GetComponentInChildren<Text>().text = Mission.getMissionByIndex(i).getName();

                t.GetChild(i).GetComponentInChildren<Image>().sprite = Mission.getMissionByIndex(i).getImg();
            }
            else
            {
                t.GetChild(i).GetComponentInChildren<Text>().text = AllText.decription10[0];
                t.GetChild(i).GetComponentInChildren<Image>().sprite =LoadResources.spriteMission[0];
            }

        }
    }

    private void setMission(int m1,int m2, int m3, int m4)
    {

        // Merges a game result into the saved flags for the current zone and difficulty. A flag
        // only changes from 0 to 1, and a row is white if it was done before or is done now. n
        // counts the white rows, from 0 to 4. Example: saved 1,0,0,0 plus result 0,1,0,1 gives
        // rows 1, 2 and 4 white, so n = 3.
        int n = 0;

        Transform t = Decription.GetChild(1);
        Text txt1 = t.GetChild(0).GetComponentInChildren<Text>();
        Text txt2 = t.GetChild(1).GetComponentInChildren<Text>();
        Text txt3 = t.GetChild(2).GetComponentInChildren<Text>();
        Text txt4 = t.GetChild(3).GetComponentInChildren<Text>();

        // Failed results grey the row first. A row already completed earlier is turned white again
        // below.
        if (m1 == 0)
        {
            txt1.color = Color.grey;
        }

        if (m2 == 0)
        {
            txt2.color = Color.grey;
        }

        if (m3 == 0)
        {
            txt3.color = Color.grey;
        }

        if (m4 == 0)
        {
            txt4.color = Color.grey;
        }



        int m = mission[currPage][currLevel][difficult[currPage][currLevel]][0];
        if (m == 0 && m1 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][0] = m1;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 0, m1);

            txt1.color = Color.white;
        }
        else
        {
            if (m == 1)
            {
                txt1.color = Color.white;
            }
        }


        m = mission[currPage][currLevel][difficult[currPage][currLevel]][1];
        if (m == 0 && m2 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][1] = m2;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 1, m2);

            txt2.color = Color.white;
        }
        else
        {
            if (m == 1)
            {
                txt2.color = Color.white;
            }
        }

        m = mission[currPage][currLevel][difficult[currPage][currLevel]][2];
        if (m == 0 && m3 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][2] = m3;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 2, m3);

            txt3.color = Color.white;
        }
        else
        {
            if (m == 1)
            {
                txt3.color = Color.white;
            }
        }

        m = mission[currPage][currLevel][difficult[currPage][currLevel]][3];
        if (m == 0 && m4 == 1)
        {
            mission[currPage][currLevel][difficult[currPage][currLevel]][3] = m4;
            Rms.saveRMSInt("mission" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel] + "-" + 3, m4);
            txt4.color = Color.white;
        }
        else
        {
            if (m == 1)
            {
                txt4.color = Color.white;
            }
        }

        // The star count comes from the row colours, so it covers both newly and previously
        // completed missions.
        if (txt1.color == Color.white) n++;

        if (txt2.color == Color.white) n++;

        if (txt3.color == Color.white) n++;

        if (txt4.color == Color.white) n++;



        setStar(n);
    }

    private void setStar(int n)
    {
        Transform t = planetTrans.GetChild(currPage).GetChild(2);

        // Raises the best count only. Example: saved 2 with n = 3 saves 3 and shows icons 0 to 2,
        // while n = 1 changes nothing.
        if (star[currPage][currLevel][difficult[currPage][currLevel]] < n)
        {
            star[currPage][currLevel][difficult[currPage][currLevel]] = n;
            Rms.saveRMSInt("star" + currPage + "-" + currLevel + "-" + difficult[currPage][currLevel], n);

            for (int i = 0; i < n; i++)
            {
                planetTrans.GetChild(currPage).GetChild(2).GetChild(difficult[currPage][currLevel]).GetChild(i).gameObject.SetActive(true);
            }

        }

    }

    private void setDifficult(int p,int lv,int way)
    {
        // way 1 raises the difficulty, -1 lowers it, and 0 only redraws. Both changes are clamped
        // to 0..2 and saved only for unlocked zones.
        if(way == 1)
        {
            difficult[p][lv]++;
            if (difficult[p][lv] > 2)
                difficult[p][lv] = 2;

            if(!lockMap[p][lv])
                Rms.saveRMSInt("difficult" + p + "-" + lv,difficult[p][lv]);
        }else
        if(way == -1)
        {
            difficult[p][lv]--;
            if (difficult[p][lv] < 0)
                difficult[p][lv] = 0;

            if (!lockMap[p][lv])
                Rms.saveRMSInt("difficult" + p + "-" + lv, difficult[p][lv]);
        }

        Transform t = Decription.Find("Difficult");
        t.Find("Image").GetComponent<Image>().sprite = spriteDifficult[difficult[p][lv]];

        // Hides the arrow at each end. Example: at difficulty 2, way 1 leaves it at 2 and the
        // right arrow stays hidden.
        if(difficult[p][lv] == 0)
            t.Find("left").gameObject.SetActive(false);
        else
            t.Find("left").gameObject.SetActive(true);

        if(difficult[p][lv]==2)
            t.Find("right").gameObject.SetActive(false);
        else
            t.Find("right").gameObject.SetActive(true);
    }

    public void difficultUp()
    {
        // Moves the focus and recolours the missions for the new difficulty. The star icons are
        // not redrawn here.
        setDifficult(currPage,currLevel,1);
        setStarFocus();
        setMission();
        sound.PlaySound(15);
    }

    public void difficultDown()
    {
        setDifficult(currPage, currLevel, -1);
        setStarFocus();
        setMission();
        sound.PlaySound(15);
    }

    private void reloadZone(int page)
    {
        //show monster
        Transform tr = planetTrans.Find(page + "/boneUI/ground/monster");

        // Requires the page children to be named by their index. Only the monster for currLevel is
        // shown.
        for (int i = 0; i < tr.childCount; i++)
        {
            if (i == currLevel)
                tr.GetChild(i).gameObject.SetActive(true);
            else
                tr.GetChild(i).gameObject.SetActive(false);
        }

        // tr.parent.parent.parent is the page itself, and its rotation is reset to zero.
        tr.parent.parent.parent.localEulerAngles = Vector3.zero;

    }

    public void levelDown()
    {
        // Clamped at zone 0. As in levelUp, only an unlocked zone is saved as the resume zone.
        currLevel--;
        if (currLevel < 0)
            currLevel = 0;

        lastLevel[currPage] = currLevel;

        if (!lockMap[currPage][currLevel])
            Rms.saveRMSInt("zone" + currPage, currLevel);

        setNameMap(currPage, currLevel);

        reloadZone(currPage);


        sound.PlaySound(15);

        checkLockMap(currPage, currLevel);

        Transform child = transform.Find("Button/right");
        // After moving down, the right arrow is shown, and the left arrow is hidden on the first
        // zone.
        if (child != null) child.gameObject.SetActive(true);

        if (currLevel == 0)
        {
            child = transform.Find("Button/left");
            if (child != null) child.gameObject.SetActive(false);
        }

        setDifficult(currPage, currLevel,0);
    }

    private void hideAllButtion()
    {
        // Looked up again on every call. Each call shrinks the panel, the description and any
        // arrows found directly under this transform by one step.
        Transform button = transform.Find("Button");
        Transform descrip = transform.Find("Decription");

        Transform left = transform.Find("left");
        Transform right = transform.Find("right");

        scaleToZero(button);
        scaleToZero(descrip);
        if (left != null) scaleToZero(left);
        if (right != null) scaleToZero(right);


    }

    public void playerGame()
    {
        // Pressing play on a locked zone only plays a refusal sound.
        if (lockMap[currPage][currLevel])
        {
            sound.PlaySound(50);
            return;
        }

        // Starts the music fade in FixedUpdate.
        isStopMusic = true;

        

        clickEff(button.Find("Play").transform);

        // Fades in over 3 seconds, loads the scene "level" + the zone's id, then fades out.
        Fader.Instance
          .FadeIn(3)
          .LoadLevel("level" + levelPlanet[currPage][currLevel])
          .FadeOut(1);

        // Main receives the level id here and the difficulty below, before the new scene runs.
        Main.level = levelPlanet[currPage][currLevel];



        transform.GetChild(transform.childCount - 1).gameObject.SetActive(false);

        // isStart makes FixedUpdate shrink the buttons, and disabling the raycaster blocks further
        // taps on this menu.
        isStart = true;
        Main.isInitShip = true;
        sound.PlaySound(54);
        setHint(string.Empty);
        if (isTutorial)
        {
            isTutorial = false;
            stopTutorial();
        }
        gameObject.GetComponent<GraphicRaycaster>().enabled = false;
        // Saving the page lets init reopen the menu on it after the game.
        Rms.saveRMSInt("planet", currPage);
        Main.difficult = difficult[currPage][currLevel];
        Time.timeScale = 1;
    }
}
