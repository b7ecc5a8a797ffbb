using UnityEngine;

/// <summary>
/// Represents a generic collectible item that can move along a curved path and be collected by the player.
/// Handles item movement, attraction to the player, magnet effect, and item-specific behaviors (star, bomb, heal, etc.).
/// </summary>
public class ItemDrop : NormalWalker {

    private float timeLive = 25; // Time before the item disappears
    private GameObject glowEff; // Visual effect for glowing items
    private Vector3 lastScale;

    private int type; // The type of item (STAR, BOMB, HEAL, etc.)

    private Vector3[] to; // The destination points for curved movement

    public const int STAR = 0, BOMB = 1, HEAL = 2, SHIELD = 3, ENERGY = 4;

    private bool isUpdate = true; // True while item is moving to its destination

    private bool isHomming; // True if item is in homing phase
    private float timeHomming; // Timer for homing phase

    private bool starDie = false; // True if star is despawning
    private bool flyIn = false; // True if item is moving toward the player (magnet effect)
    private float timeFall = 0f; // Timer for falling phase

    private RaycastHit hit; // Used for grounding the item

    private bool starOnGround; // True if star has reached the ground

    private float delay; // Delay before item becomes collectible

    private bool way = true; // For bomb animation
    private float tWay; // Timer for bomb animation

    private int money; // Money value if item is a star
    private float detalV = 10f; // Speed for magnet effect

    internal bool notUpdate = false; // If true, skips curved movement update

    /// <summary>
    /// Sets the type of the item (STAR, BOMB, etc.).
    /// </summary>
    public void setType(int t) {
        type = t;
    }

    /// <summary>
    /// Sets the destination points for curved movement.
    /// </summary>
    public void setTo(Vector3[] vTo) {
        to = vTo;
    }

    private void Awake() {
        glowEff = Lib.loadGameObj(LoadResources.glow);
        glowEff.SetActive(false);
    }

    private void Start() {
        initStar();
    }

    /// <summary>
    /// Updates the item's position along a curved path toward its destination.
    /// </summary>
    public void updateCurved() {
        if (!isUpdate) return;

        timeFall += Time.deltaTime;

        // Rotates by the shortest arc from the current up to to[1], so to[1] is the target surface
        // normal and to[0] the landing point; setTo must supply both before the first FixedUpdate.
        transform.rotation = Quaternion.FromToRotation(transform.up, to[1]) * transform.rotation;

        if (!isHomming) {
            // For the first 0.2 s the item rises along its own up axis, then sinks along it, which
            // with the pull toward to[0] gives the arc.
            transform.position += transform.up * 10 * Time.deltaTime;
            timeHomming += Time.deltaTime;
            if (timeHomming > 0.2f) {
                isHomming = true;
            }
        } else {
            transform.position -= transform.up * 10 * Time.deltaTime;
        }

        // Capped at 20 units per second, so the item always reaches to[0] even while the rise and
        // fall push it around.
        transform.position = Vector3.MoveTowards(transform.position, to[0], Time.deltaTime * 20);

        // Within 0.2 units it snaps exactly onto the landing point and normal and stops curved
        // movement; the glow is parked there for the pickup effect.
        if (Vector3.Distance(transform.position, to[0]) <= 0.2f) {
            transform.position = to[0];
            transform.up = to[1];
            isUpdate = false;
            glowEff.transform.position = transform.position;
            glowEff.transform.rotation = transform.rotation;
            starOnGround = true;
        }
    }

    /// <summary>
    /// Sets the delay before the item becomes collectible.
    /// </summary>
    public void setDelay(float t) {
        delay = t;
        // Hides the first child (the visible model) until the delay runs out.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    private void FixedUpdate() {
        // While a delay is pending nothing else runs, not even the lifetime countdown; a delay of
        // exactly 0 still takes this branch for one step.
        if (delay >= 0) {
            delay -= Time.deltaTime;
            if (delay <= 0f) {
                transform.GetChild(0).gameObject.SetActive(true);
            }
            return;
        }

        // Collection deactivates the object, so this stops work on an item already taken.
        if (!gameObject.activeSelf) return;

        timeLive -= Time.deltaTime;

        // With notUpdate set the item skips the arc and counts as landed at once, so it is
        // attracted from its first active step.
        if (!notUpdate)
            updateCurved();
        else
            isUpdate = false;

        // Attraction and expiry start only after landing.
        if (isUpdate) return;

        if (!starDie) {
            // On expiry timeLive is clamped to 0 and the item switches to shrinking out; it can
            // still be collected only until this happens.
            if (timeLive < 0f) {
                timeLive = 0;
                starDie = true;
            }

            if (Main.p != null) {
                if (!flyIn) {
                    // Attraction radius grows with the level of item 4, e.g. level 3 gives 5 + 3 =
                    // 8 units.
                    if (Vector3.Distance(Main.p.transform.position, transform.position) <= 5 + Item.getItem(4).getLevel()) {
                        // Inside 1 unit the pickup is taken: the glow plays at this spot, the
                        // object is hidden, and its scale is reset to 2 so a pooled reuse starts
                        // full size.
                        if (Vector3.Distance(Main.p.transform.position, transform.position) <= 1f && !flyIn) {
                            glowEff.transform.position = transform.position;
                            glowEff.transform.rotation = transform.rotation;
                            flyIn = true;
                            Lib.reActiveParticle(glowEff);
                            glowEff.SetActive(true);
                            gameObject.SetActive(false);
                            gameObject.transform.localScale = Vector3.one * 2;
                            if (type == STAR) {
                                Main.addMoneyOnMap(money);
                                Main.sound.PlaySound(6);
                            } 
                            // Item types map to receiveItem slots by order: BOMB to 0, HEAL to 1,
                            // SHIELD to 2, ENERGY to 3.
                            if (type == BOMB) {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(0);
                            }
                            if (type == HEAL) {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(1);
                            }
                            if (type == SHIELD) {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(2);
                            }
                            if (type == ENERGY) {
                                Main.sound.PlaySound(61);
                                Main.getInstance().receiveItem(3);
                            }
                        }

                        // Pull speed rises by 0.5 each physics step up to 100, so an item that
                        // stays in range speeds up, e.g. 20 steps take it from 10 to 20.
                        detalV += 0.5f;
                        if (detalV > 100) {
                            detalV = 100;
                        }
                        transform.position = Vector3.MoveTowards(transform.position, Main.p.transform.position, detalV * Time.deltaTime * Main.scale());
                        // Keeps the item on the ground surface while it is pulled toward the
                        // player.
                        Main.setGroundTransform(gameObject);
                    }
                    else {// If not within magnet range:
                          // - STAR: Bob up and down to indicate it's collectible
                          // - Other types (BOMB, HEAL, etc.): Do not move
                        if (type == STAR) {
                            tWay += Time.deltaTime;
                            if (tWay > 1) {
                                tWay = 0;
                                way = !way;
                            }
                            // Turns the model child 50 degrees per second, reversing direction
                            // every second.
                            transform.GetChild(0).RotateAround(transform.GetChild(0).position, Vector3.up, !way ? -50 * Time.deltaTime : 50 * Time.deltaTime);
                        }
                    }
                } else {
                    // flyIn is set in the same step the object is hidden, so this branch runs only
                    // if the item is active again with flyIn still true; 12 is the depth used to
                    // turn the UI point into world space.
                    Vector3 mUI = Main.moneyUI.transform.position + new Vector3(0, 0, 12);
                    Vector3 vMoneyUI = Camera.main.ScreenToWorldPoint(mUI);
                    transform.position = Vector3.MoveTowards(transform.position, vMoneyUI, 50 * Time.deltaTime);
                    if (Vector3.Distance(transform.position, vMoneyUI) <= 0.2f) {
                        gameObject.SetActive(false);
                        gameObject.transform.localScale = Vector3.one * 2;
                    }
                }
            }
        } else {
            // Shrinks by a fifth of the remaining scale per second of frames; below 0.1 it is
            // hidden and reset to scale 2.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime * 5);
            if (transform.localScale.x <= 0.1f) {
                gameObject.SetActive(false);
                gameObject.transform.localScale = Vector3.one * 2;

                // A star that landed and expired without pickup counts as a missed gem.
                if (type == STAR && starOnGround)
                    Mission.missGem();
            }
        }
    }

    /// <summary>
    /// Sets the money value if the item is a star.
    /// </summary>
    public void setMoney(int m) {
        money = m;
    }

    /// <summary>
    /// Sets the time before the item disappears.
    /// </summary>
    public void setTimeLive(float t) {
        timeLive = t;
    }

    /// <summary>
    /// Initializes the item's state and timers.
    /// </summary>
    public void initStar() {
        // Resets everything for reuse of a pooled item; the delay is cleared, so setDelay must
        // come after this call.
        starOnGround = false;
        timeFall = 0;
        isHomming = false;
        delay = 0;
        timeHomming = 0;
        isUpdate = true;
        flyIn = false;
        starDie = false;
        if (!notUpdate) {
            setTimeLive(25);
            // Random tilt of 0 to 59 degrees around x varies the launch arc between items.
            transform.Rotate(new Vector3(Random.Range(0, 60), 0, 0));
        }
        detalV = 10;
    }
}
