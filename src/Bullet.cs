/*
 * Drives many projectile kinds through one component: an integer kind, set by setType, picks the
 * damage, the start state and the per-tick routine each instance runs. FixedUpdate first grows
 * child's first child toward lastScale and then sends the bullet to the update method for its
 * kind, which moves the root, keeps child in step, raycasts for hits and applies damage. Those
 * methods end a bullet through explode, which places explodeEff and applies any area damage in
 * IExplode, or through destroy, which deactivates it for reuse or destroys it. secondLive is zero
 * until setLife runs, so a kind with a lifetime check ends on its first tick unless setLife is
 * called. STORM's own setLife call inside setType is replaced by any later setLife call.
 */
using UnityEngine;

/// <summary>
/// child, damage, playerHit, enemySingleHit, passWall and the movement helpers come from the base
/// classes. NormalWalker is named directly for layerPlanet and getNearLayerOne.
/// </summary>
public class Bullet : NormalWalker
{
    /// <summary>
    /// Every setType call resets this to false, and only the cases that set it make it true. Its
    /// only read is in FixedUpdate, where it switches the grow rate's multiplier from 1 to
    /// Main.scale().
    /// </summary>
    private bool isMine = false;

    /// <summary>
    /// Kind codes passed to setType and compared against type in FixedUpdate and IExplode. The
    /// values 5 and 24 are not used. BOMB_THROW also serves as the pool effect id in runExplodeEff.
    /// </summary>
    public const int
    BASIC_ME = 0,
    FLAME_ME = 1,
    MISSILE_ME = 2,
    MULTI_MISSLE_ME = 3,
    LASER_ME = 4,
    SHOTGUN_ME = 6,
    AROUND_ME = 7,
    ELECTRIC_ME = 8,
    BULLET_TREE = 9,
    BULLET_BOSSELECTRIC = 10,
    BULLET_PLASMA = 11,
    LASER_MONSTER = 12,
    BOMB_THROW = 13,
    LASERBOSS_BULLET1 = 14,
    LASERBOSS_BULLET2 = 15,
    ROCK_ROLL = 16,
    ROCK_BOSS = 17,
    MACHINE_GUN= 18,
    WEB = 19,
    CACTUS_BULLET = 20,
    STORM = 21,
    DARK_SMOKE = 22,
    CHAINSAW = 23,
    BULLET_PLASMA_ME = 25,
    BOMB_THROW_ME = 26,
    ENERGY_EXPLODE = 27;

    /// <summary>
    /// MISSILE_ME only: true once findTarget returned a transform that was handed to followTarget.
    /// It is cleared when that object goes inactive, so a new target is looked up on a later tick.
    /// </summary>
    private bool haveTarget = false;

    /// <summary>
    /// Starts at 0, which is BASIC_ME, until setType runs.
    /// </summary>
    private int type = 0;

    /// <summary>
    /// Target scale for child's first child in the grow step. A zero vector turns that step off.
    /// BULLET_TREE sets it to the root's scale, which setType has just forced to one.
    /// </summary>
    public Vector3 lastScale;

    /// <summary>
    /// STORM's particle ramp stops once the first particle system's maxParticles equals this value.
    /// </summary>
    public int maxParticle = 100;

    /// <summary>
    /// A separate instance loaded by setExplodeEff. IExplode reparents it under a shared parent, so
    /// it can outlive the bullet.
    /// </summary>
    private GameObject explodeEff;
    /// <summary>
    /// Index into LoadResources.explodeParent, which IExplode uses to find the parent and count its
    /// children.
    /// </summary>
    private int explodeID;
    /// <summary>
    /// Every ParticleSystem under this object, collected once in Awake; STORM caps them and then
    /// ramps them up.
    /// </summary>
    private ParticleSystem[] particle;

    /// <summary>
    /// The speed ROCK_ROLL's deltaRoll jumps back to after each bounce.
    /// </summary>
    private float rockRollSpeed = 25f;

    /// <summary>
    /// Degrees per second the rock pitches forward during its slowing phase.
    /// </summary>
    private float rockRotateSpeed = 250f;

    /// <summary>
    /// Destination point set by setTo. WEB moves to it and ROCK_BOSS flies at it.
    /// </summary>
    private Vector3 vBulletTo;

    /// <summary>
    /// A timer that each kind uses its own way. ENERGY_EXPLODE fires at 3.5 s, STORM counts 0.1 s
    /// particle ticks, and ROCK_ROLL explodes 3 s after its last bounce.
    /// </summary>
    private float timeAction = 0;

    /// <summary>
    /// STORM only: seconds the downward ray has hit since the last damage tick. Frames without a
    /// hit do not reset it.
    /// </summary>
    private float timeHit = 0;

    /// <summary>
    /// Shared out-parameter for every raycast; IExplode-related code reads hit.normal right after a
    /// cast.
    /// </summary>
    private RaycastHit hit;

    /// <summary>
    /// Age of the bullet, compared against secondLive. setType resets it, and so does a pooled
    /// destroy.
    /// </summary>
    private float tLive = 0;
    private float secondLive = 0;

    /// <summary>
    /// Grow rate for child's first child in units per second, before the Main.scale() factor that
    /// applies when isMine is true.
    /// </summary>
    private float timeScale = 0;
    /// <summary>
    /// Time spent growing. After 0.5 s the scale snaps to lastScale, so a slow rate can never leave
    /// the model part-grown.
    /// </summary>
    private float timeRunScale = 0;

    /// <summary>
    /// Limits the LASER_MONSTER raycasts to one round every 0.1 s.
    /// </summary>
    private float timeLazerHit = 0;

    /// <summary>
    /// Marks the end of a kind's first phase, and its meaning depends on the kind. ROCK_ROLL stops
    /// slowing and pitching, the curved bombs start their 1.5 s removal countdown, and missiles
    /// start steering.
    /// </summary>
    private bool isHomming = false;

    /// <summary>
    /// Seconds counted toward the switch that sets isHomming.
    /// </summary>
    private float timeHomming = 0;

    /// <summary>
    /// Once true, updateMissile and updateLazerBossBullet2 only call updateMoveToDirection instead
    /// of flying and raycasting.
    /// </summary>
    private bool isFollow = false;

    /// <summary>
    /// ROCK_ROLL's current forward speed. It loses 1 unit/s while isHomming is false and gains 1
    /// unit/s after. For example, 20 drops to about 18.8 at the 1.2 s switch.
    /// </summary>
    private float deltaRoll = 20f;

    /// <summary>
    /// Seconds ROCK_ROLL spends in its slowing, pitching phase after a launch or a bounce.
    /// </summary>
    private float maxTimeComing = 1.2f;

    /// <summary>
    /// Chooses how destroy ends the bullet: deactivating it for reuse or calling Destroy.
    /// </summary>
    private bool havePool = false;

    /// <summary>
    /// When set, FixedUpdate still runs the grow step but skips all movement, hit checks and
    /// lifetime checks.
    /// </summary>
    public bool notUpdate = false;

    /// <summary>
    /// Runs before any setType call. It gathers the particle systems, calls the base init and turns
    /// explode-on-hit on; the STORM case in setType turns that off again.
    /// </summary>
    private void Awake()
    {
        particle = GetComponentsInChildren<ParticleSystem>();
        init();
        setExplodeHit(true);

        // The prefab's scale of child's first child becomes the grow target. Without children
        // lastScale stays zero, so FixedUpdate never indexes a missing child.
        if (child.childCount > 0)
        {
            lastScale = child.GetChild(0).transform.localScale;
        }

        else
        {
            lastScale = Vector3.zero;
        }
    }

    public int getType()
    {
        return type;
    }

    private void Start()
    {

    }



    /// <summary>
    /// Does something only for BULLET_PLASMA_ME: it takes an effect from the pool of Main.p with id
    /// BOMB_THROW, moves it to pos and plays sound 62. Every other kind is ignored.
    /// </summary>
    public void runExplodeEff(Vector3 pos)
    {
        if (type == BULLET_PLASMA_ME)
        {
            GameObject eff = Main.p.getPool().getEffectPool(BOMB_THROW);
            eff.transform.position = pos;
            Main.sound.PlaySound(62);
        }
    }

    public GameObject getExplodeEff()
    {
        return explodeEff;
    }

    /// <summary>
    /// Loads this bullet's own effect instance and keeps it inactive until IExplode turns it on.
    /// ROCK_BOSS and the bomb hit paths use explodeEff without a null check, so those kinds need a
    /// valid id here.
    /// </summary>
    public void setExplodeEff(int id)
    {
        // -1 leaves explodeEff unchanged, which is null on a fresh instance; IExplode then skips
        // placement, sounds and bomb area damage.
        if (id == -1)
        {
            return;
        }
        explodeEff = Lib.loadGameObj(LoadResources.explode[id]);
        explodeEff.SetActive(false);
        explodeID = id;
    }


    /// <summary>
    /// Resets the timers shared by all kinds and sets damage to 1, then the case for t sets up that
    /// kind. Fields no case touches keep the values from the bullet's previous use, so each case
    /// resets the homing and follow flags it relies on.
    /// </summary>
    public void setType(int t)
    {
        type = t;
        tLive = 0;
        timeAction = 0;
        damage = 1;
        timeRunScale = 0;

        isMine = false;

        switch (t)
        {
            case LASER_MONSTER:
                damage = 10;
                timeLazerHit = 0;
                // updateLazerMonster shrinks this width by 2 per second during the last second of
                // life, so starting from 2 it reaches 0 exactly when secondLive runs out.
                GetComponent<LineRenderer>().widthMultiplier = 2f;
                break;

            case BOMB_THROW_ME:
            case BOMB_THROW:
                // type already equals t here, so this tells the two bomb kinds apart inside the
                // shared case.
                if (type == BOMB_THROW_ME)
                {
                    isMine = true;
                }
                isHomming = false;
                timeHomming = 0;
                damage = 20;
                // Puts child on the root and resets its scale, because updateCurved and
                // updateCurved2 copy the root's pose onto child from the first tick.
                child.transform.position = transform.position;
                child.transform.rotation = transform.rotation;
                child.transform.localScale = Vector3.one;
                break;

            case LASERBOSS_BULLET1:
                damage = 1;
                break;

            case LASERBOSS_BULLET2:
                damage = 2;
                break;

            case ROCK_ROLL:
                damage = 100;
                timeHomming = 0;
                isHomming = false;
                timeAction = 0;
                deltaRoll = 20;
                break;

            case BASIC_ME:
                isMine = true;
                // Hides the model so the FixedUpdate grow step brings it to lastScale. For
                // example, a target of (1,1,1) is about 1.73 units away, so at 30 units/s with a
                // 0.02 s step and Main.scale() of 1 it is reached in 3 steps.
                child.GetChild(0).transform.localScale = Vector3.zero;
                timeScale = 30f;
                moveChildSpeed = 500f;
                break;

            case FLAME_ME:
                isMine = true;
                setMultiTarget(Gun.getGun(3).getRate());
                break;

            case MISSILE_ME:
                isMine = true;
                timeHomming = 0;
                isFollow = false;
                haveTarget = false;
                isHomming = false;

                // Starts child on the root; updateMissile then eases it toward the root at 100
                // units/s, times Main.scale().
                child.transform.position = transform.position;
                break;

            case ENERGY_EXPLODE:
                timeAction = 0;

                // The item value is truncated to an int, so 12.9 becomes 12 damage.
                damage = (int)Item.getItem(3).getValue();
                break;

            case BULLET_PLASMA_ME:
                isMine = true;
                damage = 500;
                rotateChildSpeed = 10f;
                moveChildSpeed = 500f;
                break;

            case BULLET_TREE:
                transform.localScale = Vector3.one;
                // BULLET_TREE grows toward scale one at 100 units/s, which is quicker than the
                // player kinds' 30 or 50.
                lastScale = transform.localScale;
                timeScale = 100;
                break;

            case STORM:
                setSpeed(10f);
                setLife(1000f);
                // STORM does not explode on hit and passes walls; it lasts 1000 s unless setLife
                // is called again later.
                setExplodeHit(false);

                foreach (ParticleSystem par in particle)
                {
                    // Every system starts at one particle; updateStorm then adds one per 0.1 s.
                    par.maxParticles = 1;
                }

                // The storm cannot collide until updateStorm sees a system reach 50 particles,
                // which takes about 4.9 s of 0.1 s ticks.
                child.GetComponentInChildren<BoxCollider>().enabled = false;

                GetComponent<AudioSource>().Play();

                damage = 10;

                passWall = true;

                moveChildSpeed = 10;

                rotateChildSpeed = 0.5f;
                break;

            case CACTUS_BULLET:
                damage = 1;
                setIn2Layer();
                break;

            case WEB:
                damage = 0;
                break;

            case SHOTGUN_ME:
                isMine = true;
                // Same grow setup as BASIC_ME, but at 50 units/s, so the model reaches full size
                // sooner.
                child.GetChild(0).transform.localScale = Vector3.zero;

                rotateChildSpeed = 25f;
                moveChildSpeed = 500f;
                timeScale = 50f;
                break;

            case MACHINE_GUN:
                // isMine stays false, so this kind grows at the plain 30 units/s with no
                // Main.scale() factor.
                damage = 400;
                child.GetChild(0).transform.localScale = Vector3.zero;
                moveChildSpeed = 500f;
                timeScale = 30f;
                break;
        }
    }

    /// <summary>
    /// Store only; WEB and ROCK_BOSS read the point on every tick.
    /// </summary>
    public void setTo(Vector3 vT)
    {
        vBulletTo = vT;
    }

    /// <summary>
    /// Keeps the effect pinned to Main.p.child and removes it when tLive passes secondLive. After
    /// 3.5 s it also triggers a one-time splash, slow motion and shake.
    /// </summary>
    private void updateEnergyExplode()
    {
        tLive += Time.deltaTime;
        if (tLive > secondLive)
        {
            tLive = 0;
            destroy();
        }

        timeAction += Time.deltaTime;
        // Setting timeAction to -1000 afterward keeps the trigger from firing again unless the
        // bullet lives about 1000 s longer.
        if (timeAction > 3.5f)
        {
            Main.getInstance().getCanvas().transform.Find("Splash").GetComponent<SplashColor>().splash();
            Main.getInstance().setSlowMotion();
            timeAction = -1000;
            Main.shaking = 1f;
        }

        // With Main.p gone or at zero HP, the effect stops following and stays where it last was.
        if (Main.p == null || Main.p.getHp() <= 0)
        {
            return;
        }

        transform.position = Main.p.child.position;
        transform.rotation = Main.p.child.rotation;

        // child sits 2 units along the up axis of Main.p.child.
        child.position = transform.position + transform.up * 2;
        child.rotation = transform.rotation;
    }

    /// <summary>
    /// Rises along the root's up axis at 1 unit per second with child glued to it, and is removed
    /// once tLive passes secondLive.
    /// </summary>
    private void updateDarkSmoke()
    {
        tLive += Time.deltaTime;
        if (tLive > secondLive)
        {
            destroy();
        }

        transform.position += transform.up * Time.deltaTime;
        child.position = transform.position;
    }

    /// <summary>
    /// Moves forward through the base helper, ramps up its particles and collider, and damages
    /// Main.p while a vertical ray above Main.p hits mask 32.
    /// </summary>
    private void updateStorm()
    {
        updateMoveToDirection(transform.forward);

        if (Main.p == null || Main.p.getHp() <= 0)
        {
            return;
        }

        // The storm turns only when getSpeed() returns exactly 15. setType gives it 10, so with
        // that speed it moves straight.
        if (getSpeed() == 15)
        {
            transform.Rotate(0, 15 * Time.deltaTime, 0);
            child.Rotate(0, 15 * Time.deltaTime, 0);
        }

        // The ramp ends once the first system's maxParticles equals maxParticle. With the default
        // of 100, starting from 1, that takes 99 ticks, about 9.9 s.
        if (particle != null && particle[0].maxParticles != maxParticle)
        {
            timeAction += Time.deltaTime;
            if (timeAction > 0.1f)
            {
                timeAction = 0;

                for (int a = 0; a < particle.Length; a++)
                {
                    particle[a].maxParticles += 1;
                    // The collider turns on as soon as any system reaches 50 and stays on.
                    if (particle[a].maxParticles >= 50)
                    {
                        child.GetComponentInChildren<BoxCollider>().enabled = true;
                    }
                }
            }
        }

        // The ray starts 20 units above Main.p along its up axis and points at Main.p; with a
        // length of 25 it reaches 5 units past it.
        Vector3 from = Main.p.transform.position + Main.p.transform.up * 20;
        Vector3 to = Main.p.transform.position;

        Ray ray = new Ray(from, to - from);

        if (Physics.Raycast(ray, 25, 32))
        {
            timeHit += Time.deltaTime;
            Main.shaking = 0.2f;
            if (timeHit > 0.25f)
            {
                // Damage is 40 plus 10 per difficulty step, given each time 0.25 s of hits build
                // up. For example, a difficulty of 2 gives 60.
                Main.p.hitHp(40 + Main.difficult * 10, Main.p.transform.position, Main.p.transform.rotation);
                timeHit = 0;
            }
        }
    }

    /// <summary>
    /// Slides to vBulletTo at 50 units/s and snaps onto it within 0.1, then stays there. This
    /// routine never ends the bullet itself.
    /// </summary>
    private void updateWeb()
    {
        if (Vector3.Distance(transform.position, vBulletTo) > 0.1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, vBulletTo, 50f * Time.deltaTime);
        }

        else
        {
            transform.position = vBulletTo;
        }
    }

    /// <summary>
    /// Flies straight at vBulletTo at 40 units/s while child spins about its x axis at getSpeed()
    /// degrees per second. It explodes either on the planet layer just ahead or, on arriving, on
    /// the planet surface toward the world origin.
    /// </summary>
    private void updateRockBoss()
    {
        Vector3 vDirect = (vBulletTo - transform.position).normalized;

        child.Rotate(getSpeed() * Time.deltaTime, 0, 0);

        transform.position += vDirect * 40f * Time.deltaTime;

        Vector3 from = transform.position;
        Vector3 to = vBulletTo;

        Ray ray = new Ray(from, to - from);

        // A 0.5-unit cast toward the target catches the surface first. This branch hurts enemies
        // within 8 for damage, and Main.p too if it is within 8, pushing it away from the rock.
        if (Physics.Raycast(ray, out hit, 0.5f, (int)NormalWalker.layerPlanet))
        {
            Main.shaking = 0.5f;
            explodeEff.transform.up = hit.normal;
            explode();

            if (Vector3.Distance(this.transform.position, Main.p.transform.position) <= 8)
            {
                Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.8f);
                Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
            }
            Enemy.hitAllEnemyInDistance(transform.position, 8, damage, true);
        }

        else if (Vector3.Distance(this.transform.position, vBulletTo) <= 0.5f)
        {
            // Reaching vBulletTo without a hit casts up to 10 units toward the world origin. A
            // surface found there gives the larger blast: enemies within 17 take triple damage, so
            // 100 becomes 300.
            from = transform.position;
            to = new Vector3(0, 0, 0);
            ray = new Ray(from, to - from);

            if (Physics.Raycast(ray, out hit, 10f, (int)NormalWalker.layerPlanet))
            {
                Main.shaking = 0.5f;
                explodeEff.transform.up = hit.normal;
                explode();

                if (Vector3.Distance(this.transform.position, Main.p.transform.position) <= 8)
                {
                    Main.getInstance().moveBack(transform.position - Main.p.transform.position, 0.8f);
                    Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
                }
                // explode has already run, but the position used here is still this tick's impact
                // point.
                Enemy.hitAllEnemyInDistance(transform.position, 17, damage * 3, true);
            }
        }
    }

    /// <summary>
    /// Rolls forward at deltaRoll, bounces off surfaces, damages Main.p on contact and explodes 3 s
    /// after its last bounce or when tLive passes secondLive.
    /// </summary>
    private void updateRockRoll()
    {
        transform.position += transform.forward * Time.deltaTime * deltaRoll;

        // First phase after a launch or bounce: the rock slows and pitches forward for
        // maxTimeComing seconds, then only speeds up.
        if (!isHomming)
        {
            deltaRoll -= Time.deltaTime;

            transform.Rotate(new Vector3(rockRotateSpeed * Time.deltaTime, 0, 0));

            timeHomming += Time.deltaTime;
            if (timeHomming > maxTimeComing)
            {
                isHomming = true;
            }
        }

        else
        {
            deltaRoll += Time.deltaTime;
        }

        timeAction += Time.deltaTime;
        // timeAction is reset only here and on a bounce, so a rock that keeps bouncing within
        // every 3 s lives until secondLive.
        if (timeAction > 3)
        {
            timeAction = 0;
            explode();
        }

        else
        {
            child.transform.position = transform.position;
            child.transform.rotation = transform.rotation;

            // Looks 1 unit ahead on the player, planet and wall layers.
            LayerMask layerCheck = layerPlayer | layerPlanet | layerWall;

            Vector3 from = transform.position;
            Vector3 to = transform.forward;
            Ray ray = new Ray(from, to);
            if (Physics.Raycast(ray, out hit, 1f, layerCheck))
            {
                // Layer 9 takes damage at a point 3 units above Main.p and knocks Main.p back
                // along its own forward; the rock then explodes.
                if (hit.transform.gameObject.layer == 9)
                {
                    Main.p.hitHp(damage, Main.p.transform.position + Main.p.transform.up * 3, Main.p.transform.rotation);
                    Main.getInstance().moveBack(Main.p.transform.forward, 0.5f);
                    Main.sound.PlaySound(4);
                    explode();
                    return;
                }
                else if (hit.transform.gameObject.layer == 12 || hit.transform.gameObject.layer == 16 || hit.transform.gameObject.layer == 20)
                {
                    explode();
                    return;
                }

                else
                {
                    // Any other layer is a bounce. The 3 s timer, the slowing phase and the speed
                    // (back to rockRollSpeed) all restart, and the bounce sound plays only near
                    // the player range check.
                    timeAction = 0;
                    // The first turn gives up the old forward direction and the second points
                    // forward along the surface normal, so the rock leaves the surface.
                    transform.rotation = Quaternion.FromToRotation(transform.up, transform.forward) * transform.rotation;
                    transform.rotation = Quaternion.FromToRotation(transform.forward, hit.normal) * transform.rotation;
                    isHomming = false;
                    timeHomming = 0;
                    deltaRoll = rockRollSpeed;

                    if (Main.inPlayerRange(this.gameObject))
                    {
                        Main.sound.PlaySound(35);
                    }
                }
            }

            // This lifetime check runs only on ticks without a hit above.
            tLive += Time.deltaTime;

            if (tLive > secondLive)
            {
                explode();
            }
        }    
    }


    /// <summary>
    /// Returns null when Main.p is null. Otherwise it takes whatever Main.pool reports as nearest,
    /// which may itself be null; updateMissile then retries on the next tick.
    /// </summary>
    public Transform findTarget()
    {
        if(Main.p == null)
        {
            return null;
        }


        return Main.pool.getNearestEnemy();
    }

    /// <summary>
    /// Runs on the physics step, so every timer here advances by the fixed step rather than by the
    /// frame time.
    /// </summary>
    private void FixedUpdate()
    {
        // The grow step runs even when notUpdate is set. It stops once the scale equals lastScale
        // or when lastScale is zero.
        if (lastScale != Vector3.zero && child.GetChild(0).localScale != lastScale)
        {
            child.GetChild(0).localScale = Vector3.MoveTowards(child.GetChild(0).localScale, lastScale, Time.deltaTime * timeScale * (!isMine ? 1 : Main.scale()));

            timeRunScale += Time.deltaTime;
            // After 0.5 s the scale is forced to lastScale, whatever the rate.
            if (timeRunScale > 0.5f)
            {
                timeRunScale = 0;
                child.GetChild(0).localScale = lastScale;
            }
        }

        // notUpdate freezes the bullet completely: no movement, hits or lifetime handling.
        if (notUpdate)
        {
            return;
        }


        // MULTI_MISSLE_ME, LASER_ME, BULLET_BOSSELECTRIC and CHAINSAW have no case here, so
        // FixedUpdate gives them no movement and no lifetime.
        switch (type)
        {
            case ENERGY_EXPLODE:
                updateEnergyExplode();
                break;

            case DARK_SMOKE:
                updateDarkSmoke();
                break;

            case STORM:
                updateStorm();
                break;

            case WEB:
                updateWeb();
                break;

            case ROCK_BOSS:
                updateRockBoss();
                break;

            // Running out of life calls destroy, so the effect is skipped; only a raycast hit in
            // updateLazerBossBullet1 explodes.
            case LASERBOSS_BULLET1:
                updateLazerBossBullet1();

                tLive += Time.deltaTime;

                if (tLive > secondLive)
                {
                    destroy();
                }

                break;

            case BOMB_THROW:
                updateCurved2();
                break;

            case BOMB_THROW_ME:
                updateCurved();
                break;

            case BASIC_ME:
            case FLAME_ME:
            case AROUND_ME:
            case ELECTRIC_ME:
            case BULLET_TREE:
            case BULLET_PLASMA:
            case MACHINE_GUN:
            case CACTUS_BULLET:
            case BULLET_PLASMA_ME:
                // These kinds fly forward through the base helper and explode, with effect, once
                // tLive passes secondLive.
                updateMoveToDirection(transform.forward);

                tLive += Time.deltaTime;

                if (tLive > secondLive)
                {
                    explode();
                }
                break;

            case SHOTGUN_ME:
                updateMoveToDirection(transform.forward);

                tLive += Time.deltaTime;

                if (tLive > secondLive)
                {
                    explode();
                }
                break;

            case MISSILE_ME:
                updateMissile();

                tLive += Time.deltaTime;

                if (tLive > secondLive)
                {
                    explode();
                }
                break;

            case LASERBOSS_BULLET2:
                updateLazerBossBullet2();
                break;

            case LASER_MONSTER:
                updateLazerMonster();
                break;

            case ROCK_ROLL:
                updateRockRoll();
                break;
        }
    }

    /// <summary>
    /// Flies at 25 units/s and turns toward Main.p after 0.3 s. Any hit within 1 unit explodes it,
    /// and Main.p takes a fixed 50 if it is within 2 units, whatever the damage field holds.
    /// </summary>
    public void updateLazerBossBullet2()
    {
        if(Main.p == null)
        {
            return;
        }

        if(Main.p.transform == null)
        {
            explode();
            return;
        }

        if (isFollow == false)
        {
            transform.position += transform.forward * Time.deltaTime * 25f;
            timeHomming += Time.deltaTime;
            if (timeHomming > 0.3f)
            {
                isHomming = true;
            }

            // Lerp uses a factor of 6 times the step, so at a 0.02 s step each tick covers 12% of
            // the remaining turn toward Main.p.
            if (isHomming)
            {
                Quaternion qFinal = Quaternion.FromToRotation(transform.forward, Main.p.transform.position - transform.position) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, qFinal, 6 * Time.deltaTime);
            }

            LayerMask layerCheck = getNearLayerByForward(transform.position) | layerWall;

            Vector3 from = transform.position;
            Vector3 to = transform.forward;
            Ray ray = new Ray(from, to);
            if (Physics.Raycast(ray, out hit, 1f, layerCheck))
            {
                // The 50 damage goes to the Player component found from the parents of Main.p's
                // transform.
                if (Vector3.Distance(this.gameObject.transform.position, Main.p.transform.position) <= 2)
                {
                    Main.p.transform.GetComponentInParent<Player>().hitHp(50, hit.point, transform.rotation);
                }
                Main.shaking = 0.1f;
                explode();
            }
        }

        else
        {
            updateMoveToDirection(transform.forward);
        }

        setChild();
    }

    /// <summary>
    /// Flies straight at 30 units/s and explodes on its first hit, damaging the Player component
    /// above a layer 9 hit by damage.
    /// </summary>
    public void updateLazerBossBullet1()
    {
        transform.position += transform.forward * 30f * Time.deltaTime;
        child.transform.position = transform.position;

        LayerMask layerCheck = getNearLayerByForward(transform.position) | layerPlayer | layerWall;

        Vector3 from = transform.position;
        Vector3 to = transform.forward;
        Ray ray = new Ray(from, to);

        if (Physics.Raycast(ray, out hit, 1f, layerCheck))
        {
            // The root is moved onto the surface with its up axis along the normal. IExplode then
            // sets the effect's rotation to match and places it one unit out from the surface
            // along that normal.
            transform.position = hit.point;
            transform.up = hit.normal;

            if (hit.transform.gameObject.layer == 9)
            {
                if (hit.transform.GetComponentInParent<Player>() != null)
                {
                    hit.transform.GetComponentInParent<Player>().hitHp(damage, hit.point, transform.rotation);
                }

                explode();
            }

            else
            {
                explode();
            }
        }
    }

    /// <summary>
    /// Holds a beam at a fixed local offset on its parent. Every 0.1 s it casts two side-by-side
    /// rays and damages what they hit, then fades the LineRenderer width in the last second and
    /// explodes at secondLive.
    /// </summary>
    private void updateLazerMonster()
    {
        float distance = 30;

        // Local position is rewritten on every tick. Levels 8 and 10 change the offset, and level
        // 8 also raises the reach from 30 to 100.
        transform.localPosition = new Vector3(0, 2.57f, 1.5f);

        if (Main.level == 8)
        {
            transform.localPosition = new Vector3(0, 2.57f, 1.5f);
            distance = 100;
        }

        if (Main.level == 10)
        {
            transform.localPosition = new Vector3(0, 0.5f, 0f);
        }

        // The two rays run parallel, 0.5 units to each side of the center. The left one is cast
        // only when the right one misses, so one round can hit at most once.
        Vector3 from = transform.position + transform.right * 0.5f;
        Vector3 to = transform.position + transform.right * 0.5f + transform.forward * distance;

        Ray ray = new Ray(from, to - from);

        LayerMask layerCheck = layerWall | layerPlayer;


        // Level 8 swaps walls for enemies, so the beam is not stopped by walls; level 26 checks
        // all three masks.
        if(Main.level == 8)
        {
            layerCheck = layerPlayer | layerEnemy;
        }

        if (Main.level == 26)
        {
            layerCheck = layerPlayer | layerEnemy | layerWall;
        }
        

        timeLazerHit += Time.deltaTime;
        // Damage is applied at most once every 0.1 s, so a Player in the beam loses about 10 HP
        // per second.
        if (timeLazerHit > 0.1f)
        {
            timeLazerHit = 0;

            if (Physics.Raycast(ray, out hit, distance, layerCheck))
            {
                if (hit.transform.gameObject.layer == 9)
                {
                    hit.transform.GetComponent<Player>().hitHp(1, hit.point, hit.transform.rotation);
                }

                if(hit.transform.gameObject.layer == 10)
                {
                    // Only an Enemy whose getType() returns 10 is hurt, for 10 plus 3 per
                    // difficulty step, tripled on level 10. For example, a difficulty of 2 gives
                    // 16, or 48 on level 10.
                    int hp = 10 + Main.difficult * 3;
                    if(Main.level == 10)
                    {
                        hp *= 3;
                    }

                    Enemy enemy = hit.transform.GetComponentInParent<Enemy>();
                    Debug.Log("type= " + enemy?.getType());
                    if (enemy != null && enemy.getType() == 10)
                    {
                        enemy.hitHp(hp, hit.point, hit.transform.rotation);
                    }
                }
            }

            else
            {
                // The left ray repeats the right ray's layer checks and damage rules.
                from = transform.position - transform.right * 0.5f;
                to = transform.position - transform.right * 0.5f + transform.forward * distance;

                ray = new Ray(from, to - from);

                if (Physics.Raycast(ray, out hit, distance, layerCheck))
                {
                    if (hit.transform.gameObject.layer == 9)
                    {
                        hit.transform.GetComponent<Player>().hitHp(1, hit.point, hit.transform.rotation);
                    }
                    if (hit.transform.gameObject.layer == 10)
                    {
                        int hp = 10 + Main.difficult * 3;
                        if (Main.level == 10)
                        {
                            hp *= 3;
                        }

                        Enemy enemy = hit.transform.GetComponentInParent<Enemy>();
                        if (enemy != null && enemy.getType() == 10)
                        {
                            enemy.hitHp(hp, hit.point, hit.transform.rotation);
                        }
                    }
                }
            }
        }


        tLive += Time.deltaTime;

        // The width falls 2 per second once tLive is within 1 s of secondLive and is clamped at 0.
        if (tLive > secondLive - 1)
        {
            GetComponent<LineRenderer>().widthMultiplier -= 2 * Time.deltaTime;
            if (GetComponent<LineRenderer>().widthMultiplier < 0)
            {
                GetComponent<LineRenderer>().widthMultiplier = 0;
            }

        }

        if (tLive > secondLive)
        {
            explode();
        }
    }

    /// <summary>
    /// Flies forward and, after a short delay, steers toward the nearest enemy or, with none,
    /// toward a point ahead of Main.p. It damages and explodes near its target, explodes on a layer
    /// 12 or 10 hit, and otherwise switches to surface following on contact.
    /// </summary>
    private void updateMissile()
    {
        if(Main.p == null || Main.p.getTransform() == null)
        {
            explode();
            return;
        }

        // Target lookup starts only once homing begins, and a target that has gone inactive is
        // dropped, so a new one is found on a later tick.
        if (isHomming)
        {
            if (!haveTarget)
            {
                Transform next = findTarget();
                if (next != null)
                {
                    followTarget(next);
                    haveTarget = true;
                }
            }

            else
            {
                if (getFollow().gameObject.activeSelf == false)
                {
                    haveTarget = false;
                }
            }

        }

        Quaternion qFinal;
        if (isFollow == false)
        {
            // Speed and homing delay both scale with Main.scale(). At 1 it flies at 20 units/s and
            // starts homing after 0.5 s; at 2 it flies at 40 and starts after 0.25 s.
            transform.position += transform.forward * Time.deltaTime * 20f * Main.scale();
            timeHomming += Time.deltaTime;
            if (timeHomming > 0.5f / Main.scale())
            {
                isHomming = true;
            }


            // Without a target, the aim point is 5 units ahead of Main.p along the forward of
            // getTransform(), so missiles circle ahead of it.
            Vector3 vTargetQ = Main.p.transform.position + Main.p.getTransform().forward * 5 - transform.position;
            if (haveTarget)
            {
                vTargetQ = getFollow().position - transform.position;
            }

            float speedRotate = 6f;
            // Within 5 units of the target the turn rate rises from 6 to 20, so close misses curve
            // back in.
            if (haveTarget && Vector3.Distance(transform.position, getFollow().position) <= 5)
            {
                speedRotate = 20f;
            }

            if (isHomming)
            {
                qFinal = Quaternion.FromToRotation(transform.forward, vTargetQ) * transform.rotation;
                transform.rotation = Quaternion.Lerp(transform.rotation, qFinal, speedRotate * Time.deltaTime * Main.scale());
                
                // Within 2 units, the missile counts as a hit without a collider contact, but only
                // when an Enemy is found above the target.
                if(haveTarget && Vector3.Distance(transform.position, getFollow().position) <= 2)
                {
                    Enemy enemy = getFollow().transform.GetComponentInParent<Enemy>();

                    if(enemy != null)
                    {
                        enemy.hitHp(damage, transform.position, transform.rotation);
                        explode();
                        return;
                    }
                }
            }

            LayerMask layerCheck = getNearLayerByForward(transform.position) | layerWall;

            Vector3 from = transform.position;
            Vector3 to = transform.forward;
            Ray ray = new Ray(from, to);
            // Layer 12 explodes, layer 10 is damaged and explodes. Other collider layers lay the
            // missile onto the surface and switch it to ground following.
            if (Physics.Raycast(ray, out hit, 2f, layerCheck))
            {
                if (hit.transform.gameObject.layer == 12)
                {
                    explode();
                }

                else if (hit.transform.gameObject.layer == 10)
                {
                    hit.transform.GetComponentInParent<Enemy>().hitHp(damage, hit.point, hit.normal);
                    explode();
                }

                else if (isColliderLayer(hit.transform.gameObject))
                {
                    transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
                    setSpeed(20f * Main.scale());
                    isFollow = true;
                }
            }

            // child lags behind the root at 100 units/s and eases its rotation, which smooths the
            // launch from the spot set in setType.
            child.transform.position = Vector3.MoveTowards(child.transform.position, transform.position, 100f * Time.deltaTime * Main.scale());
            child.transform.rotation = Quaternion.Slerp(child.rotation, transform.rotation, Time.deltaTime * 10f * Main.scale());
        }

        else
        {
            updateMoveToDirection(transform.forward);
            // In surface-follow mode the missile turns about its y axis at 175 degrees/s whenever
            // it is more than 10 units from Main.p.
            if(Vector3.Distance(Main.p.transform.position, transform.position) > 10)
            {
                transform.Rotate(new Vector3(0, 175 * Time.deltaTime * Main.scale(), 0));
            }
            
        }
    }

    /// <summary>
    /// BOMB_THROW_ME's arc: it flies at getSpeed() while pitching 175 degrees/s, explodes on the
    /// first hit within 1 unit, and is removed without an effect 1.5 s after the pitching ends.
    /// </summary>
    public void updateCurved()
    {
        LayerMask layerCheck = NormalWalker.getNearLayerOne(transform.position) | layerEnemy | layerWall;

        // When playerHit is set, the cast checks the player layer instead of the enemy layer.
        if (playerHit)
        {
            layerCheck = NormalWalker.getNearLayerOne(transform.position) | layerPlayer | layerWall;
        }

        Vector3 from = transform.position;
        Vector3 to = transform.forward;
        Ray ray = new Ray(from, to);
        if (Physics.Raycast(ray, out hit, 1f, layerCheck))
        {
            if (isColliderLayer(hit.transform.gameObject))
            {
                explodeEff.transform.GetChild(1).gameObject.SetActive(true);
            }
            // The effect takes the bullet's rotation in IExplode, so aligning up with the normal
            // stands the blast on the surface. Effect child 1 turns on only for collider layers.
            transform.up = hit.normal;
            explode();
        }

        transform.position += transform.forward * Time.deltaTime * getSpeed();
        if (!isHomming)
        {
            transform.Rotate(new Vector3(175 * Time.deltaTime, 0, 0));
            timeHomming += Time.deltaTime;
            // Pitching lasts 1.5 s, or 3 s when the speed is exactly 30. At a speed of 30, an
            // unblocked bomb is therefore removed after 4.5 s.
            if (timeHomming > (getSpeed() != 30 ? 1.5f : 3f))
            {
                isHomming = true;
            }
        }

        child.transform.position = transform.position;
        child.transform.rotation = transform.rotation;

        if (isHomming)
        {
            // tLive is reused as the countdown here, so secondLive plays no part in this kind's
            // life.
            tLive += Time.deltaTime;
            if (tLive > 1.5f)
            {
                tLive = 0;
                destroy();
            }
        }
    }

    /// <summary>
    /// BOMB_THROW's arc works like updateCurved but always checks the player layer. Its pitching
    /// phase is shorter: 1 s, or 2 s at a speed of exactly 30.
    /// </summary>
    public void updateCurved2()
    {
        LayerMask layerCheck = NormalWalker.getNearLayerOne(transform.position) | layerPlayer | layerWall;

        Vector3 from = transform.position;
        Vector3 to = transform.forward;
        Ray ray = new Ray(from, to);
        if (Physics.Raycast(ray, out hit, 1f, layerCheck))
        {
            if (isColliderLayer(hit.transform.gameObject))
            {
                explodeEff.transform.GetChild(1).gameObject.SetActive(true);
            }
            transform.up = hit.normal;

            // Effect child 0 is turned on for layer 8 hits and explicitly off otherwise, because
            // the same effect instance is reused each time the bullet explodes.
            if (hit.transform.gameObject.layer == 8)
            {
                explodeEff.transform.GetChild(0).gameObject.SetActive(true);
            }

            else
            {
                explodeEff.transform.GetChild(0).gameObject.SetActive(false);
            }

            explode();
        }
        
        transform.position += transform.forward * Time.deltaTime * getSpeed();
        if (!isHomming)
        {
            transform.Rotate(new Vector3(175 * Time.deltaTime, 0, 0));
            timeHomming += Time.deltaTime;
            // With no hit, the bomb is gone after 2.5 s of flight, or 3.5 s at a speed of 30.
            if (timeHomming > (getSpeed() != 30 ? 1 : 2))
            {
                isHomming = true;
            }
        }

        child.transform.position = transform.position;
        child.transform.rotation = transform.rotation;

        if (isHomming)
        {
            tLive += Time.deltaTime;
            if (tLive > 1.5f)
            {
                tLive = 0;
                destroy();
            }
        }
    }

    /// <summary>
    /// Sets the lifetime that most update routines compare tLive against. It does not reset tLive.
    /// </summary>
    public void setLife(float second)
    {
        secondLive = second;
    }

    /// <summary>
    /// Turns on and places explodeEff for the current kind, plays its sounds and, for the two bomb
    /// kinds, applies the area damage. All of that happens only when an effect was loaded and
    /// actually activated.
    /// </summary>
    public void IExplode()
    {
        if (explodeEff != null)
        {
            Transform parent = LoadResources.explodeParent[explodeID].transform;

            // With 100 or more effects already under the shared parent, this one stays inactive.
            // The switch below is then skipped, so bombs deal no area damage and ROCK_BOSS plays
            // no sound.
            if (parent.childCount < 100)
            {
                explodeEff.SetActive(true);
                Lib.reActiveParticle(explodeEff);
                explodeEff.transform.SetParent(parent);
            }
        }

        // An effect left active from an earlier use also passes this check, even when the cap
        // above was reached.
        if (explodeEff != null && explodeEff.activeSelf)
        {
            switch (type)
            {
                case ROCK_BOSS:
                    explodeEff.transform.position = transform.position;
                    Main.setGroundTransform(explodeEff);

                    Main.sound.PlaySound(26);
                    Main.sound.PlaySound(34);
                    break;

                case ROCK_ROLL:
                    explodeEff.transform.position = transform.position;
                    explodeEff.transform.rotation = transform.rotation;
                    // The blast points back along the rock's travel direction.
                    explodeEff.transform.up = -transform.forward;
                    break;

                case BULLET_PLASMA:
                    explodeEff.transform.position = transform.position;
                    explodeEff.transform.rotation = transform.rotation;
                    if (Main.inPlayerRange(explodeEff))
                    {
                        Main.sound.PlaySound(17);
                    }
                    
                    break;

                case BULLET_TREE:
                    explodeEff.transform.position = transform.position;
                    explodeEff.transform.rotation = transform.rotation;
                    if (Main.inPlayerRange(explodeEff))
                    {
                        Main.sound.PlaySound(20);
                    }
                    break;

                case MISSILE_ME:
                    explodeEff.transform.position = transform.position;
                    explodeEff.transform.rotation = transform.rotation;
                    if (Main.inPlayerRange(explodeEff))
                    {
                        Main.sound.PlaySound(20);
                    }
                    break;

                case BASIC_ME:
                case FLAME_ME:
                case AROUND_ME:
                case ELECTRIC_ME:
                case LASERBOSS_BULLET1:
                case LASERBOSS_BULLET2:
                case MACHINE_GUN:
                case CACTUS_BULLET:
                case BULLET_PLASMA_ME:
                    if (type == BASIC_ME)
                    {
                        // Particle size grows 0.1 per level of gun 0, so level 10 gives 6.
                        explodeEff.GetComponent<ParticleSystem>().startSize = 5 + Gun.getGun(0).getLevel() * 0.1f;
                    }
                    explodeEff.transform.rotation = transform.rotation;
                    // The rotation is copied first, so the effect sits one unit along the bullet's
                    // up axis, off the surface for kinds that set up to a hit normal.
                    explodeEff.transform.position = transform.position + explodeEff.transform.up;
                    if(type == LASERBOSS_BULLET2)
                    {
                        Main.sound.PlaySound(20);
                    }
                    break;

                case SHOTGUN_ME:
                    explodeEff.transform.position = transform.position;
                    // The blast faces along the bullet's up axis.
                    explodeEff.transform.forward = transform.up;
                    break;

                case BOMB_THROW:
                case BOMB_THROW_ME:
                    if (type == BOMB_THROW_ME)
                    {
                        // Sizes are reset before scaling, so repeated uses do not compound. Item 0
                        // at level 3 gives a factor of 1.3.
                        explodeEff.GetComponent<ParticleSizeReset>().resetParticle();
                        Lib.ScaleParticle(explodeEff, 1 + 0.1f * Item.getItem(0).getLevel());
                    }

                    explodeEff.transform.position = transform.position;
                    explodeEff.transform.rotation = transform.rotation;
                    if(Main.inPlayerRange(this.gameObject))
                    {
                        Main.shaking = 0.5f;
                        Main.sound.PlaySound(14);
                    }

                    // The blast radius is 8 plus 0.8 per level, counting from level+1. At item
                    // level 2 that is 3, giving 10.4 units, with the item's value truncated to int
                    // as damage.
                    int itemLevel = Item.getItem(0).getLevel() + 1;
                    if (type == BOMB_THROW_ME)
                    {
                        if (enemySingleHit)
                        {
                            Enemy.hitAllEnemyInDistance(explodeEff.transform.position, 8f + itemLevel * 0.8f, (int)Item.getItem(0).getValue(), true);
                        }
                    }

                    else
                    {
                        // BOMB_THROW hurts only active children of enemy parent 9 within 7 units,
                        // each taking the bomb's damage.
                        Transform enemyParent = Main.pool.getEnemyParent(9);
                        if (enemyParent != null)
                        {
                            for (int i = 0; i < enemyParent.childCount; i++)
                            {
                                GameObject enemy = enemyParent.GetChild(i).gameObject;

                                if (enemy.activeSelf && Vector3.Distance(transform.position, enemy.transform.position) <= 7)
                                {
                                    enemy.GetComponent<Enemy>().hitHp(damage, enemy.transform.position, enemy.transform.rotation);
                                }
                            }
                        }
                    }

                    if (playerHit && Main.p != null)
                    {
                        float distance = Vector3.Distance(Main.p.transform.position, explodeEff.transform.position);
                        // Main.p takes full damage within 5 units and half, with integer division,
                        // between 5 and 8. For example, damage 20 gives 10 in the outer ring, and
                        // 21 also gives 10.
                        if (distance >= 0 && distance <= 5)
                        {
                            Main.p.hitHp(damage, Main.p.transform.position, Main.p.transform.rotation);
                        }

                        else if (distance > 5 && distance <= 8)
                        {
                            Main.p.hitHp(damage / 2, Main.p.transform.position, Main.p.transform.rotation);
                        }
                    }
                    break;

                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Places the effect, then removes the bullet. FLAME_ME never plays an effect.
    /// </summary>
    public void explode()
    {
        if(type != FLAME_ME)
        {
            IExplode();
        }
        destroy();
    }

    /// <summary>
    /// Every ending path comes here. Pooled bullets are kept for reuse; the others are destroyed
    /// along with any effect IExplode did not activate.
    /// </summary>
    public void destroy()
    {
        if (havePool)
        {
            // tLive is cleared so a reused bullet's lifetime starts fresh even before setType
            // runs.
            tLive = 0;
            gameObject.SetActive(false);
            // child is turned off separately from the root.
            child.gameObject.SetActive(false);
            // The deactivated bullet moves to the end of its parent's child list.
            gameObject.transform.SetAsLastSibling();
        }

        else
        {
            Destroy(this.gameObject);

            // An effect that IExplode set playing outlives the bullet.
            if (explodeEff != null && !explodeEff.activeSelf)
            {
                Destroy(explodeEff);
            }
        }
    }

    /// <summary>
    /// Store only; destroy reads it when the bullet ends, so it has to be set before then.
    /// </summary>
    public void setPool(bool p)
    {
        havePool = p;
    }

    /// <summary>
    /// Snaps child to the root's pose. updateLazerBossBullet2 calls it each tick so child never
    /// lags.
    /// </summary>
    public void setChild()
    {
        child.position = transform.position;
        child.rotation = transform.rotation;
    }
}
