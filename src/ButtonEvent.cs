/*
 * Handles UI button presses: pausing, resuming, restarting or leaving a level through a screen
 * fader, skipping demo and tutorial, shop and upgrade actions, using items and picking weapons.
 * Handlers work through static members of Main, MainUI, Upgrade, Gun and Item rather than through
 * this instance. pauseGame names its panel "pause" so that resumeGame, resetGame and home can find
 * it and destroy it or disable its buttons. Gun handlers set wayGun, and Update then slides their
 * parent panel between two x positions and, for shotgun and plasma, refills the reload overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ButtonEvent : MonoBehaviour {

    /// <summary>
    /// Press counter for showConsole: the console prefab opens on the eleventh press and the count
    /// starts again from 0.
    /// </summary>
    int dem = 0;
    /// <summary>
    /// The gun panel's two resting x positions. A gun pressed while the panel sits at xFrom sends
    /// it toward xTo, and one pressed at xTo sends it back.
    /// </summary>
    const float xFrom = 246;
    const float xTo = -411;

    /// <summary>
    /// Set by the gun handlers so that Update runs the reload fill only on the shotgun or plasma
    /// button.
    /// </summary>
    bool isShotGun = false;
    bool isPlasma = false;
    /// <summary>
    /// Length in seconds of the current reload fill, copied from Main.timeShot.
    /// </summary>
    float fill = 0;

    /// <summary>
    /// Slide direction for the parent panel: -1 idle, 1 toward xTo, 0 toward xFrom. Update sets it
    /// back to -1 once the panel arrives.
    /// </summary>
    int wayGun = -1;

    public static int deadCount = 0;

    public void showConsole() {
        dem++;
        if (dem > 10) {
            dem = 0;
            Lib.loadGameObj(Lib.loadResource("prefabs/console"));
        }
    }

    public void pauseGame() {
        Main.getInstance().isPause = true;

        MainUI.clickEff(transform);

        // Time is slowed rather than stopped. Handlers that leave the pause set it back to 1
        // before they fade.
        Time.timeScale = 0.01f;

        // The name lets resumeGame, resetGame and home find this panel with GameObject.Find.
        GameObject pausePanel = Lib.loadGameObj(LoadResources.pauseUI);
        pausePanel.name = "pause";

        Main.sound.PlaySound(15);


        MainUI.jumToNextLevel = false;
        MainUI.jumToNextPage = false;

    }

    public void resumeGame() {
        Main.getInstance().isPause = false;
        MainUI.clickEff(transform);
        Time.timeScale = 1;
        Main.sound.PlaySound(15);

        Destroy(GameObject.Find("pause"));
    }

    /// <summary>
    /// Runs between the fader's fade-in and fade-out after a one-frame wait. It hides the whole
    /// hierarchy under this button's root, reactivates the main screen and re-enables the button
    /// that backToMain disabled.
    /// </summary>
    IEnumerator IBack() {
        yield return null;
        if (MainUI.isTutorial == true) {
            transform.root.GetComponent<Upgrade>().setHint("");
            Upgrade.isFinishTutorial = true;
        }
        transform.root.gameObject.SetActive(false);
        MainUI.main.GetComponent<MainUI>().activeMain();

        GetComponent<Button>().enabled = true;

        Upgrade.isShow = false;
    }

    public void restorePurchase() {
        InApp app = new InApp();
        app.restorePurchase();
    }

    public void backToMain() {
        MainUI.sound.PlaySound(15);
        // Disabled so that repeat presses can't queue another fade; IBack turns it back on.
        GetComponent<Button>().enabled = false;

        Fader.Instance.FadeIn(0.3f).StartCoroutine(this, this.IBack()).FadeOut(0.3f);
        MainUI.clickEff(transform);
    }

    IEnumerator IReset() {
        yield return null;
        Application.LoadLevel("level" + Main.level);

        Main.getInstance().getCanvas().SetActive(true);
    }

    public void resetGame() {
        Time.timeScale = 1;
        MainUI.clickEff(transform);
        Main.sound.PlaySound(15);

        // The ship is hidden and its init flag cleared before the level is reloaded.
        Main.getInstance().hideShip();

        Main.isInitShip = false;

        // Buttons on the pause and end panels are disabled so that none of them can start a second
        // transition while the fade runs.
        if (GameObject.Find("pause") != null) {
            Button[] buttons = GameObject.Find("pause").GetComponentsInChildren<Button>();
            foreach (Button bt in buttons) {
                bt.enabled = false;
            }
        }

        if (GameObject.Find("end") != null) {
            Button[] buttons = GameObject.Find("end").GetComponentsInChildren<Button>();
            foreach (Button bt in buttons) {
                bt.enabled = false;
            }
        }

        Main.getInstance().stopMusic();

        // timeScale was set to 1 above, so each fade lasts 0.5. Without that reset, a paused scale
        // of 0.01 would give fades of 0.005.
        Fader.Instance.FadeIn(Time.timeScale/2).LoadLevel("level" + Main.level).FadeOut(Time.timeScale/2);

        GetComponent<Button>().enabled = false;
    }

    public void addMoney() {
        Upgrade.addMoney(100000);
    }

    public void home() {
        Time.timeScale = 1;
        Main.sound.PlaySound(15);
        MainUI.clickEff(transform);
        if (GameObject.Find("pause") != null) {
            Button[] buttons = GameObject.Find("pause").GetComponentsInChildren<Button>();
            foreach (Button bt in buttons) {
                bt.enabled = false;
            }
        }

        if (GameObject.Find("end") != null) {
            Button[] buttons = GameObject.Find("end").GetComponentsInChildren<Button>();
            foreach (Button bt in buttons) {
                bt.enabled = false;
            }
        }

        GetComponent<Button>().enabled = false;

        if (Main.isTutorial) {
            Main.resetDialogPos();
        }

        Main.getInstance().stopMusic();

        // Same timing as resetGame: 0.5 each way, because timeScale is already 1.
        Fader.Instance.FadeIn(Time.timeScale/2).LoadLevel("main").FadeOut(Time.timeScale/2);
    }

    public void buy() {
        // When offline, the Shop shows its internet hint and no purchase is attempted.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            GameObject Shop = GameObject.Find("Shop");
            Shop.GetComponent<Shop>().setHint(AllText.internet, 5);
            return;
        }

        MainUI.sound.PlaySound(15);

        MainUI.clickEff(transform);
        InApp app = new InApp();
        // The product index is the position of this button's parent among its siblings.
        app.purchase(transform.parent.GetSiblingIndex());

    }

    /// <summary>
    /// Ends the demo: clears the demo flag, stores demo as 1 through Rms, starts the tutorial on
    /// Main, then destroys this button's root.
    /// </summary>
    IEnumerator close() {
        yield return new WaitForSeconds(0);
        Main.isStartDemo = false;
        Rms.saveRMSInt("demo", 1);
        Main.getInstance().setTutorial();
        if (this.gameObject != null) {
            Destroy(transform.root.gameObject);
        }
    }

    public void skipDemo() {
        this.gameObject.SetActive(false);
        // The coroutine is hosted by Main's instance because this object has just been
        // deactivated, and Unity can't start coroutines on an inactive object.
        Fader.Instance.FadeIn(1).StartCoroutine(Main.getInstance(), close()).FadeOut(1);


    }

    public void skip() {
        // In the tutorial this loads the main scene, sets MainUI's tutorial flag, resets guns 0 to
        // 2 and item 2 to level 0, and re-inits the first five items, skipping empty slots.
        // Otherwise Main's own skip coroutine runs during the fade.
        if (Main.isTutorial) {
            Fader.Instance.FadeIn(0.5f).LoadLevel("main").FadeOut(0.5f);
            MainUI.isTutorial = true;
            Main.isTutorial = false;

            Gun.getGun(0).setGun(0);
            Gun.getGun(1).setGun(0);
            Gun.getGun(2).setGun(0);
            Item.getItem(2).setItem(0);

            for (int i = 0; i < 5; i++) {
                Item item = Item.items[i];
                if (item != null) {
                    item.init();
                }
            }
        } else {
            Fader.Instance.FadeIn(0.5f).StartCoroutine(Main.getInstance(), Main.getInstance().skip()).FadeOut(0.5f);
        }

        // The root hierarchy is destroyed in both branches.
        Destroy(this.gameObject.transform.root.gameObject);
    }

    public void skipTutorial() {
        Fader.Instance.FadeIn(0.5f).LoadLevel("main").FadeOut(0.5f);
        MainUI.main.GetComponent<MainUI>().stopTutorial();

        Destroy(this.gameObject);
    }

    IEnumerator ISkipTutorial() {
        yield return new WaitForSeconds(0);
    }

    public void throwBomb() {
        Main.getInstance().useItem(0);
    }

    public void gun1() {
        Debug.Log("1");
        isShotGun = false;
        isPlasma = false;
        Main.myGun = (int)GUN.Pistol;
        // Direction depends on the panel's exact position. If the panel is mid-slide, neither test
        // matches and wayGun keeps its previous value. On the way back, this button becomes the
        // first sibling, so the chosen gun sits first.
        Vector2 pos = transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (pos.x == xFrom) {
            wayGun = 1;
        }

        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo) {
            wayGun = 0;
        }

        if (wayGun == 0) {
            transform.SetSiblingIndex(0);
        }

        Main.p.setWeapon(0);

        Main.sound.PlaySound(15);
    }

    public void gun2() {
        Debug.Log("2");

        Main.sound.PlaySound(15);

        // A locked gun only plays the sound and changes nothing.
        if (transform.Find("lock").gameObject.activeSelf) {
            return;
        }

        isShotGun = true;
        isPlasma = false;
        Main.myGun = (int)GUN.ShotGun;
        Vector2 pos = transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (pos.x == xFrom) {
            wayGun = 1;
        }

        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo) {
            wayGun = 0;
        }

        if (wayGun == 0) {
            transform.SetSiblingIndex(0);
        }

        Main.p.setWeapon(1);
    }


    public void gun3() {
        Debug.Log("3");
        Main.sound.PlaySound(15);

        if (transform.Find("lock").gameObject.activeSelf) {
            return;
        }
        isShotGun = false;
        isPlasma = false;
        Main.myGun = (int)GUN.Missile;
        Vector2 pos = transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (pos.x == xFrom) {
            wayGun = 1;
        }

        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo) {
            wayGun = 0;
        }

        if (wayGun == 0) {
            transform.SetSiblingIndex(0);
        }

        Main.p.setWeapon(2);
    }

    public void gun4() {

        Main.sound.PlaySound(15);

        if (transform.Find("lock").gameObject.activeSelf) {
            return;
        }
        isShotGun = false;
        isPlasma = true;
        Main.myGun = (int)GUN.Plasma;
        Vector2 pos = transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (pos.x == xFrom) {
            wayGun = 1;
        }

        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo) {
            wayGun = 0;
        }

        if (wayGun == 0) {
            transform.SetSiblingIndex(0);
        }

        Main.p.setWeapon(3);
    }


    public void gun5() {
        Main.sound.PlaySound(15);

        if (transform.Find("lock").gameObject.activeSelf) {
            return;
        }
        isShotGun = false;
        isPlasma = false;
        Main.myGun = (int)GUN.Laze;
        Vector2 pos = transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (pos.x == xFrom) {
            wayGun = 1;
        }

        if (transform.parent.GetComponent<RectTransform>().anchoredPosition.x == xTo) {
            wayGun = 0;
        }

        if (wayGun == 0) {
            transform.SetSiblingIndex(0);
        }

        Main.p.setWeapon(4);
    }

    public void Update() {

        // Reload fill runs only for shotgun and plasma, on the button of the gun in use. A positive
        // Main.timeShot starts a refill lasting that many seconds; it is consumed (zeroed) so it
        // restarts only on the next shot. Example: timeShot 2 gives 0.5 fill per second, full after 2 s.
        if (isShotGun && Main.myGun == (int)GUN.ShotGun || isPlasma && Main.myGun == (int)GUN.Plasma) {
            if (Main.timeShot > 0) {
                GetComponent<Image>().fillAmount = 0;
                fill = Main.timeShot;
                Main.timeShot = 0;
            }

            // Image clamps fillAmount at 1, so the fill stops once it is full.
            if(GetComponent<Image>().fillAmount != 1)
                GetComponent<Image>().fillAmount += (1 / fill) * Time.deltaTime;
        }

        // -1 means no slide is in progress.
        if (wayGun == -1) {
            return;
        }

        RectTransform thisRect = transform.parent.GetComponent<RectTransform>();

        if (wayGun == 1) {

            Vector3 target = new Vector3(xTo, thisRect.anchoredPosition.y, 0);
            if (Vector3.Distance(target, thisRect.anchoredPosition) > 1) {
                // Moves the panel a fraction of the remaining distance each frame and snaps it
                // into place once it is within 1 unit. Dividing by timeScale cancels the scaling
                // in deltaTime, so the slide keeps its speed while paused at 0.01. At 60 fps each
                // frame covers about a sixth of the gap.
                thisRect.anchoredPosition = Vector3.Lerp(thisRect.anchoredPosition, target, (10 / Time.timeScale) * Time.deltaTime);
            } else {
                wayGun = -1;
                thisRect.anchoredPosition = new Vector3(xTo, thisRect.anchoredPosition.y, 0);
                // In the tutorial, before a weapon has been chosen, the guide arrow moves to
                // IconGun2's ArrowPos with its local transform reset. This button's third child is
                // then hidden, and the third children of the parent's second and third buttons are
                // shown.
                if (Main.isTutorial && !Main.getInstance().getAlreadyWp()) {
                    Main.getInstance().getArrow().SetParent(Main.getInstance().getCanvas().transform.Find("IconGun2/ArrowPos"));
                    Main.getInstance().getArrow().localPosition = Vector3.zero;
                    Main.getInstance().getArrow().localEulerAngles = new Vector3(0, 0, 0);
                    Main.getInstance().getArrow().localScale = Vector3.one;

                    transform.GetChild(2).gameObject.SetActive(false);
                    transform.parent.GetChild(1).GetChild(2).gameObject.SetActive(true);
                    transform.parent.GetChild(2).GetChild(2).gameObject.SetActive(true);
                }
            }
        } else if (wayGun == 0) {
            Vector3 target = new Vector3(xFrom, thisRect.anchoredPosition.y, 0);
            if (Vector3.Distance(target, thisRect.anchoredPosition) > 1) {
                thisRect.anchoredPosition = Vector3.Lerp(thisRect.anchoredPosition, target, (10 / Time.timeScale) * Time.deltaTime);
            } else {
                // On the way back, the arrow moves to IconGun's ArrowPos, and this button's third
                // child is shown only if the button is now first.
                if (Main.isTutorial && !Main.getInstance().getAlreadyWp()) {
                    Main.getInstance().getArrow().SetParent(Main.getInstance().getCanvas().transform.Find("IconGun/ArrowPos"));
                    Main.getInstance().getArrow().localPosition = Vector3.zero;
                    Main.getInstance().getArrow().localEulerAngles = new Vector3(0, 0, 0);
                    Main.getInstance().getArrow().localScale = Vector3.one;

                    if (transform.GetSiblingIndex() == 0) {
                        transform.GetChild(2).gameObject.SetActive(true);
                    } else {
                        transform.GetChild(2).gameObject.SetActive(false);
                    }
                }
                wayGun = -1;
                thisRect.anchoredPosition = new Vector3(xFrom, thisRect.anchoredPosition.y, 0);
            }
        }
    }

    public void setTabGun() {
        transform.root.GetComponent<Upgrade>().setTabGun();
        MainUI.sound.PlaySound(15);
    }

    public void setTabItem() {
        transform.root.GetComponent<Upgrade>().setTabItem();
        MainUI.sound.PlaySound(15);
    }

    public void useHP() {
        MainUI.clickEff(transform);
        // Three checks run in order, each rejecting the press with sound 50: HP already full, none
        // in stock, cooldown still running. The HP check applies only to this item.
        if (Main.p.getHp() == Main.p.getMaxHp()) {
            Main.sound.PlaySound(50);
            return;
        }

        Item item = Item.getItem((int)ITEM.HP);
        if (item.getNum() <= 0) {
            Main.sound.PlaySound(50);
            return;
        }

        if (GetComponent<Cooldown>().isWaiting()) {
            Main.sound.PlaySound(50);
            return;
        }

        Main.getInstance().useItem((int)ITEM.HP);

        // The cooldown length comes from the item, and the Cooldown component refills its overlay
        // over that many seconds.
        GetComponent<Cooldown>().setCoolDown(Item.getItem((int)ITEM.HP).getCoolDown());
    }

    public void useShield() {
        MainUI.clickEff(transform);

        Item item = Item.getItem((int)ITEM.SHIELD);
        if (item.getNum() <= 0) {
            Main.sound.PlaySound(50);
            return;
        }

        if (GetComponent<Cooldown>().isWaiting()) {
            Main.sound.PlaySound(50);
            return;
        }

        Main.getInstance().useItem((int)ITEM.SHIELD);
        GetComponent<Cooldown>().setCoolDown(Item.getItem((int)ITEM.SHIELD).getCoolDown());
    }

    public void useEnergy() {
        MainUI.clickEff(transform);

        Item item = Item.getItem((int)ITEM.ENERGY);
        if (item.getNum() <= 0) {
            Main.sound.PlaySound(50);
            return;
        }

        if (GetComponent<Cooldown>().isWaiting()) {
            Main.sound.PlaySound(50);
            return;
        }

        Main.getInstance().useItem((int)ITEM.ENERGY);

        GetComponent<Cooldown>().setCoolDown(Item.getItem((int)ITEM.ENERGY).getCoolDown());
    }

    public void updateGun() {

        Gun.getGun(Main.myGun).nextLevel();
    }

    public void resetGun() {
        Gun.getGun(Main.myGun).setGun(0);
    }

    public void selectGunUpdate() {
        // With the third child active, only a gun can be selected, and only on type 0. Otherwise
        // the type picks gun or item. Either way the index passed is this button's sibling
        // position.
        if (gameObject.transform.GetChild(2).gameObject.activeSelf == true) {
            MainUI.sound.PlaySound(50);
            Upgrade up = transform.root.GetComponent<Upgrade>();
            if (up.getType() == 0) {
                up.selectGun(transform.GetSiblingIndex(), true);
            }
        } else {
            Upgrade up = transform.root.GetComponent<Upgrade>();
            if (up.getType() == 0) {
                up.selectGun(transform.GetSiblingIndex(), true);
            } else {
                up.selectItem(transform.GetSiblingIndex());
            }

            MainUI.sound.PlaySound(55);
        }
    }

    public void buyItem() {
        Upgrade up = transform.root.GetComponent<Upgrade>();
        up.buyItem();
    }

    public void showReward() {
        Upgrade up = transform.root.GetComponent<Upgrade>();
        up.showVideoReward();
    }

    public void nextHpLevel() {
        Upgrade up = transform.root.GetComponent<Upgrade>();
        // A player level of 20 or more blocks further HP upgrades.
        if (Player.getLevel() >= 20) {
            MainUI.sound.PlaySound(50);
            return;
        }

        up.setWaitToNextHpLevel();
    }

    public void nextGunLevel() {
        Upgrade up = transform.root.GetComponent<Upgrade>();

        // Type 0 upgrades the selected gun and any other type the selected item; each stops at its
        // max level.
        if (up.getType() == 0) {
            if (up.gun.getLevel() == up.gun.getMaxLevel()) {
                MainUI.sound.PlaySound(50);
                return;
            }

            int id = up.gun.getID();

            MainUI.clickEff(transform);

            Gun.getGun(id).setWaitToNextLevel();
        } else {
            if (up.item.getLevel() == up.item.getMaxLevel()) {
                MainUI.sound.PlaySound(50);
                return;
            }

            int id = up.item.getID();

            MainUI.clickEff(transform);

            Item.getItem(id).setWaitToNextLevel();
        }
    }
}
