// The host's part: the "game" scene's enemies, the MegaBro boss, totems, enemy bullets and mines,
// with their animator controllers and the animation events their code names.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// Enemy shots use this layer number directly. Shot assigns it with no name lookup, and
    /// EnemyLayers gives it the name "EnemyBullet" and clears its collisions.
    /// </summary>
    public const int EnemyBulletLayer = 12;

    // The project's layers for enemy bodies (the hit boxes alone are on "Enemy", so a blast counts each enemy once)
    // and enemy shots, which meet only the player and the walls.
    static void EnemyLayers()
    {
        // Enemy bodies get their own layer here because Body looks the layer up by this name.
        // Enemies calls this method first, so the name exists before any prefab is built.
        LayerMask.Internal_Define(13, "EnemyBody");
        LayerMask.Internal_Define(EnemyBulletLayer, "EnemyBullet");
        // The loop covers all 32 layers, including layer 12 itself. Enemy shots therefore also
        // pass through one another, through "EnemyBody" and through the "Enemy" hit boxes. Only
        // the Player and RicochetElement layers keep their collisions with shots.
        for (int i = 0; i < 32; i++)
            if (i != LayerMask.NameToLayer("Player") && i != LayerMask.NameToLayer("RicochetElement"))
                Physics.IgnoreLayerCollision(EnemyBulletLayer, i);
    }

    // What a kill drops (KillRewardPickUp prefabs with their chances), set by KillRewards (GameScene.Flow.cs).
    static KillRewartProperties[] mobRewards, bossRewards;

    /// <summary>
    /// The mask is rebuilt from the layer name on every read. It is a bit mask with only the player
    /// layer's bit set, for example 1 &lt;&lt; 8 if "Player" is layer 8. It is not the layer
    /// number.
    /// </summary>
    static int PlayerLayerMask { get { return LayerMask.GetMask("Player"); } }

    // The enemy tile's prefabs: one of each kind (the floor's level config says which of them spawn).
    static List<RoomObj> Enemies()
    {
        // The order matters. Body needs the "EnemyBody" layer name, and Mob copies the current
        // value of mobRewards into every KillReward it builds. Building prefabs before KillRewards
        // ran would store whatever mobRewards held at that moment.
        EnemyLayers();
        KillRewards();
        // Slowboat, AngryBrain, Sweety and Unicorn are called with inRoom true. SadSlug,
        // Slytherin, Tank and Turret always pass true to Mob. So each of the eight prefabs gets a
        // RoomObj, and the conversion below finds one on every one of them.
        var kinds = new Enemy[] { Slowboat(true), AngryBrain(true), SadSlug(), Slytherin(), Sweety(true), Tank(), Turret(), Unicorn(true) };
        return new List<RoomObj>(System.Array.ConvertAll(kinds, e => e.GetComponent<RoomObj>()));
    }

    // The boss floor's room: MegaBro in the middle and two crates for cover.
    static Room BossRoom(PropTile crate)
    {
        // The boss tile spawns the RoomObj that BossPrefab returns. WallFace.none is passed for
        // it.
        SpawnerTile boss = Tile<SpawnerTile>("BossTile", WallFace.none, BossPrefab());
        // Each tile is followed by two numbers inside the 20 by 20 room: the boss at 10,12 and a
        // crate at each of 5,5 and 14,5.
        return RoomPrefab("BossRoom", 20, 20, Paint(boss, 10, 12, crate, 5, 5, crate, 14, 5));
    }

    // ---- the parts every enemy has ----

    // An enemy prefab root: its body, sounds, life bar, kill reward, and in a room its RoomObj and EnemyLevelConfig.
    static T Mob<T>(string name, EnemyType type, int lifes, float speed, bool inRoom) where T : Enemy
    {
        // Every mob shares the same body size: height 1, solid radius 0.45 and hit-box radius 0.6.
        // Only the life count and speed differ between kinds.
        T e = Body<T>(name, lifes, speed, 1f, 0.45f, 0.6f);
        GameObject go = e.gameObject;
        Sfx(go.transform);
        e.lifeBar = LifeBar(go.transform);
        KillReward reward = go.AddComponent<KillRewardMob>();
        reward.wallMask = Player.WallMask;
        // The reference held in mobRewards at this moment is stored. Reassigning the static field
        // later does not reach prefabs that are already built.
        reward.killProps = mobRewards;
        // Enemies built with inRoom false, such as the boss's summons and the totem, get no
        // RoomObj and no EnemyLevelConfig. The room and level setup therefore never see them.
        if (inRoom)
        {
            RoomObj ro = go.AddComponent<RoomObj>();
            ro.type = RoomObjType.enemy;
            // Both colliders are listed so that the room object can switch the solid body and the
            // hit box together.
            ro.cols = new Collider[] { e.hitBoxCollider, e.solidCollider };
            go.AddComponent<EnemyLevelConfig>().type = type;
        }
        return e;
    }

    // An enemy's body (mobs and the boss) on its own layer, which the doors' clearing leaves alone: a Rigidbody on the floor, a solid collider and a hit box (tag Enemy) a little larger.
    static T Body<T>(string name, int lifes, float speed, float height, float radius, float hitRadius) where T : Enemy
    {
        // Build.Prefab makes the root with Engine.NewPrefab and adds T to it. Every enemy and the
        // boss therefore starts as a prefab, not as a scene object.
        T e = global::Build.Prefab<T>(name);
        GameObject go = e.gameObject;
        go.layer = LayerMask.NameToLayer("EnemyBody");
        e.lifes = lifes;
        e.speed = speed;
        // Contact damage is fixed at 1 for every body built here. The lifes and speed values come
        // from the caller.
        e.bodyDamage = 1;
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Freezing Y keeps the body on the floor plane, which is also why gravity is off. Freezing
        // rotation stops collisions from spinning it.
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        CapsuleCollider solid = go.AddComponent<CapsuleCollider>();
        // The centre is raised by half the height, so the capsule's bottom sits at the root. For a
        // mob of height 1, the centre is 0.5 and the capsule spans 0 to 1.
        solid.center = new Vector3(0, height / 2, 0);
        solid.radius = radius;
        solid.height = height;
        // The hit box is a child object so that it can carry its own tag and layer, "Enemy",
        // separate from the root's "EnemyBody".
        GameObject hit = global::Build.Obj("HitBox", go.transform);
        hit.tag = "Enemy";
        hit.layer = LayerMask.NameToLayer("Enemy");
        CapsuleCollider box = hit.AddComponent<CapsuleCollider>();
        box.isTrigger = true;
        box.center = solid.center;
        box.radius = hitRadius;
        // The extra 0.2 makes the hit box reach 0.1 beyond the solid capsule at each end. With hit
        // radius 0.6 against radius 0.45, a mob's hit box also reaches 0.15 further sideways.
        box.height = height + 0.2f;
        HitBoxEnemy hbe = hit.AddComponent<HitBoxEnemy>();
        hbe.baseEnemy = e;
        // Touching the hit box hurts the player by default. Totem turns this flag off again
        // afterwards.
        hbe.damageToPlayer = true;
        e.hitBoxCollider = box;
        e.solidCollider = solid;
        return e;
    }

    static EnemySFX Sfx(Transform parent)
    {
        // The SFX child is found again later by type. Turret and Unicorn look it up with
        // GetComponentInChildren, and BossPrefab adds MegaBroSounds to it.
        return global::Build.Add<EnemySFX>("SFX", parent);
    }

    static MobLifeBar LifeBar(Transform parent)
    {
        MobLifeBar bar = global::Build.Add<MobLifeBar>("LifeBar", parent);
        // The bar sits 1.6 above the root, above a mob's 1-unit-high body.
        bar.transform.localPosition = new Vector3(0, 1.6f, 0);
        bar.lifeBarSlider = global::Build.Add<Slider>("Slider", bar.transform);
        // The bar starts inactive, so its own code has to switch it on.
        bar.gameObject.SetActive(false);
        return bar;
    }

    static PlayerRadar Radar(Enemy e, float radius)
    {
        // The sphere's centre is 0.5 above the enemy's root, about mid-height for a mob. It is
        // placed on the "Ignore Raycast" layer by Build.Trigger.
        PlayerRadar radar = global::Build.Trigger<PlayerRadar>("PlayerRadar", e.transform, radius, new Vector3(0, 0.5f, 0));
        radar.baseEnemy = e;
        // The same radius is given to both the collider and the component, so the two agree only
        // as long as both are set from this one argument.
        radar.radius = radius;
        radar.playerMask = PlayerLayerMask;
        return radar;
    }

    static Transform Muzzle(Transform parent, float x = 0.6f)
    {
        Transform m = global::Build.Obj("Muzzle", parent).transform;
        // The muzzle sits x units along the parent's local X axis and 0.5 up. With the default x
        // of 0.6, it lies just outside a mob's 0.45 solid radius.
        m.localPosition = new Vector3(x, 0.5f, 0);
        return m;
    }

    // An animator on its own child, with the controller the host describes.
    static Animator Anim(string name, Transform parent, AnimatorController c)
    {
        // The animator lives on its own child, so that child is where its animation events land.
        // Each kind's trigger component is therefore added to this returned object.
        Animator a = global::Build.Add<Animator>(name, parent);
        a.runtimeAnimatorController = c;
        return a;
    }

    // idle and walk (bool walk), a hit flash from both; the states a mob's main body plays.
    static AnimatorController Walker(string name)
    {
        // States are added with a length, a loop flag and, for clips that are not looping, the
        // state they fall into. A zero-length looping state such as idle simply holds.
        var c = new AnimatorController { name = name };
        c.AddState("idle", 0f, true);
        c.AddState("walk", 0f, true);
        c.AddState("hit", 0.2f, false, "idle");
        c.AddBool("walk", true, "walk", "idle");
        c.AddBool("walk", false, "idle", "walk");
        // Hit is entered only from idle and walk. States that a kind adds later, such as attack or
        // cast, get no hit transition from this method.
        c.AddTrigger("hit", "hit", "idle");
        c.AddTrigger("hit", "hit", "walk");
        return c;
    }

    // The death body: it dies once, or shows the dead pose at once when already_dead.
    static AnimatorController DeathBody(string name, float length)
    {
        var c = new AnimatorController { name = name };
        // The dying clip's length is the caller's value, for example 0.8 for Slowboat and 0.6 for
        // the others. Dying then falls into dead, which loops.
        c.AddState("dying", length, false, "dead");
        c.AddState("dead", 0f, true);
        c.AddBool("already_dead", true, "dead", "dying");
        return c;
    }

    static T Shot<T>(string name, float speed, float distance, int damage) where T : EnemyBullet
    {
        T b = global::Build.Prefab<T>(name);
        // Layer 12 gives the shot the collision rules set in EnemyLayers, so it can only meet the
        // player and the ricochet walls.
        b.gameObject.layer = EnemyBulletLayer;
        b.speed = speed;
        b.distance = distance;
        b.damage = damage;
        // The body is a kinematic, gravity-free trigger sphere of radius 0.2. The bullet's own
        // code must move it, and it reports contacts as trigger events.
        global::Build.Projectile(b.gameObject, 0.2f);
        return b;
    }

    // ---- the kinds ----

    static Slowboat Slowboat(bool inRoom)
    {
        Slowboat e = Mob<Slowboat>("Slowboat", EnemyType.slowboat, 3, 1.5f, inRoom);
        e.playerRadar = Radar(e, 9f);
        // The shot distance of 12 is longer than the radar's 9, so the Slowboat can keep firing at
        // a player who has stepped out of its radar. The bullet itself flies 14.
        e.maxShotDistance = 12f;
        e.minMoveDistance = 4f;
        e.shootingPeriod = 2f;
        e.randomWalkTime = 1.5f;
        e.bulletPref = Shot<SlowboatBullet>("SlowboatBullet", 7f, 14f, 1);
        e.wallMask = Player.WallMask;
        SlowboatAnimControl anim = global::Build.Add<SlowboatAnimControl>("Model", e.transform);
        // The muzzle hangs under Model, not under the root, so it moves with the model object.
        e.muzzle = Muzzle(anim.transform);
        anim.baseEnemy = e;
        AnimatorController main = Walker("Slowboat");
        main.AddState("attack", 0.6f, false, "idle");
        // The shot fires halfway through the 0.6 attack clip. ResetAttacking comes at its very
        // end, just before the fall back to idle.
        main.AddEvent("attack", 0.3f, "Shot");
        main.AddEvent("attack", 0.6f, "ResetAttacking");
        main.AddTrigger("attack", "attack");
        anim.mainAnim = Anim("Main", anim.transform, main);
        // SlowboatAnimTrigger sits on Main, the same object as the Animator that plays these
        // events. Unity delivers the "Shot" and "ResetAttacking" events to components there.
        anim.mainAnim.gameObject.AddComponent<SlowboatAnimTrigger>().slowboat = e;
        AnimatorController death = DeathBody("SlowboatDeath", 0.8f);
        anim.deathAnim = Anim("Death", anim.transform, death);
        // The clip handed over is the 0.8-long "dying" state of the death controller built just
        // above.
        anim.deathClip = death.GetState("dying").clip;
        e.anim = anim;
        return e;
    }

    static AngryBrain AngryBrain(bool inRoom)
    {
        AngryBrain e = Mob<AngryBrain>("AngryBrain", EnemyType.angrybrain, 3, 1.5f, inRoom);
        e.playerRadar = Radar(e, 9f);
        e.maxShotDistance = 12f;
        e.minMoveDistance = 4f;
        e.shootingPeriod = 2f;
        e.randomWalkTime = 1.5f;
        e.wallMask = Player.WallMask;
        AngryBrainBullet bullet = Shot<AngryBrainBullet>("AngryBrainBullet", 7f, 14f, 1);
        bullet.spriteRenderer = global::Build.Add<SpriteRenderer>("Sprite", bullet.transform);
        // A single blank sprite fills the list, so the bullet's sprite array is not empty.
        bullet.sprites = new[] { new Sprite() };
        bullet.rotationSpeed = 10f;
        e.bulletPref = bullet;
        AngryBrainAnimControl anim = global::Build.Add<AngryBrainAnimControl>("Model", e.transform);
        e.muzzle = Muzzle(anim.transform);
        anim.baseEnemy = e;
        AnimatorController main = Walker("AngryBrain");
        main.AddState("attack", 0.5f, false, "idle");
        // Unlike Slowboat, this attack has only the shot event, at 0.25 of the 0.5 clip. Nothing
        // marks the attack's end.
        main.AddEvent("attack", 0.25f, "ShotEvent");
        // The main body has its own death clip. After 0.5 it sends DeathEvent and rests in "gone",
        // a looping state with no way out.
        main.AddState("death", 0.5f, false, "gone");
        main.AddEvent("death", 0.5f, "DeathEvent");
        main.AddState("gone", 0f, true);
        main.AddTrigger("attack", "attack");
        main.AddTrigger("death", "death");
        anim.mainAnim = Anim("Main", anim.transform, main);
        // The trigger needs both the enemy and the anim control, because the events on Main are
        // meant for both of them.
        AngryBrainAnimTrigger trigger = anim.mainAnim.gameObject.AddComponent<AngryBrainAnimTrigger>();
        trigger.baseController = e;
        trigger.animControl = anim;
        anim.deathAnim = Anim("Death", anim.transform, DeathBody("AngryBrainDeath", 0.6f));
        e.anim = anim;
        return e;
    }

    static SadSlug SadSlug()
    {
        // SadSlug takes no inRoom argument, so it always gets its RoomObj and level config.
        SadSlug e = Mob<SadSlug>("SadSlug", EnemyType.sadslug, 3, 2f, true);
        e.playerRadar = Radar(e, 9f);
        e.minPlayerDistance = 4f;
        e.rebirthRadius = 3f;
        // The field name rebirtCooldown is the one the SadSlug type declares. A 3-second cooldown
        // is set here, beside a rebirth radius of 3.
        e.rebirtCooldown = 3f;
        e.stopCorpDistance = 1.5f;
        e.minWalkDistance = 2f;
        e.maxWalkDistance = 4f;
        e.wallMask = Player.WallMask;
        // This second trigger sphere, radius 10, is larger than the player radar's 9. Its raduis
        // field is given the same 10.
        EnemyRadarSadSlug radar = global::Build.Trigger<EnemyRadarSadSlug>("EnemyRadar", e.transform, 10f, new Vector3(0, 0.5f, 0));
        radar.baseSadSlug = e;
        radar.raduis = 10f;
        SadSlugAnimControl anim = global::Build.Add<SadSlugAnimControl>("Model", e.transform);
        anim.baseEnemy = e;
        AnimatorController main = Walker("SadSlug");
        main.AddState("cast", 1f, false, "idle");
        // The rebirth fires at 0.6 of the 1-second cast. CastIsOver fires at the end, just before
        // the fall back to idle.
        main.AddEvent("cast", 0.6f, "RebirthSkill");
        main.AddEvent("cast", 1f, "CastIsOver");
        main.AddTrigger("cast", "cast");
        anim.mainAnim = Anim("Main", anim.transform, main);
        anim.mainAnim.gameObject.AddComponent<SadSlugAnimTrigger>().baseEnemy = e;
        anim.deathAnim = Anim("Death", anim.transform, DeathBody("SadSlugDeath", 0.6f));
        e.anim = anim;
        return e;
    }

    static Slytherin Slytherin()
    {
        Slytherin e = Mob<Slytherin>("Slytherin", EnemyType.slytherin, 4, 2f, true);
        e.playerRadar = Radar(e, 9f);
        e.wallMask = Player.WallMask;
        e.bulletPref = Shot<SlytherinBullet>("SlytherinBullet", 8f, 14f, 1);

        // Slytherin is the only mob here whose single controller holds walking, shooting, going
        // underground, dying and rebirth together. It is built by hand instead of from Walker and
        // DeathBody.
        var c = new AnimatorController { name = "Slytherin" };
        c.AddState("idle", 0f, true);
        c.AddState("walk", 0f, true);
        c.AddState("attack", 0.5f, false, "idle");
        c.AddEvent("attack", 0.25f, "ShotTrigger");
        c.AddState("disappear", 0.5f, false, "underground");
        // The triggers go off at 0.3, before the clip ends at 0.5 and signals Disappeared. They
        // come back on at 0.2 of appear, before Appeared at 0.5.
        c.AddEvent("disappear", 0.3f, "DeactivateTriggers");
        c.AddEvent("disappear", 0.5f, "Disappeared");
        c.AddState("underground", 0f, true);
        c.AddState("appear", 0.5f, false, "idle");
        c.AddEvent("appear", 0.2f, "ActivateTriggers");
        c.AddEvent("appear", 0.5f, "Appeared");
        // The hit goes under the ground, as the hit's underground effect says; its end starts the underground walk.
        c.AddState("hit", 0.4f, false, "underground");
        c.AddEvent("hit", 0.2f, "DeactivateTriggers");
        c.AddEvent("hit", 0.4f, "Disappeared");
        c.AddState("death", 0.8f, false, "dead");
        c.AddState("dead", 0f, true);
        c.AddBool("walk", true, "walk", "idle");
        c.AddBool("walk", false, "idle", "walk");
        c.AddTrigger("death", "death");
        // Rebirth is listed both from dead and from mid-death. A rebirth that arrives while the
        // 0.8 death clip is still playing also goes back to idle.
        c.AddTrigger("rebirth", "idle", "dead");
        c.AddTrigger("rebirth", "idle", "death");
        c.AddTrigger("hit", "hit");
        c.AddTrigger("attack", "attack");
        c.AddTrigger("disappear", "disappear");
        // Appear is entered only from underground. Both disappear and hit lead into underground,
        // so either one can be followed by appear.
        c.AddTrigger("appear", "appear", "underground");
        // Here already_dead leaves from idle, while DeathBody's version leaves from dying.
        c.AddBool("already_dead", true, "dead", "idle");

        SlytherinAnimController anim = global::Build.Add<SlytherinAnimController>("Model", e.transform);
        // The Animator sits on Model itself, not on a Main child. SlytherinAnimTrigger is added to
        // the same object so the events above reach it.
        anim.anim = anim.gameObject.AddComponent<Animator>();
        anim.anim.runtimeAnimatorController = c;
        anim.gameObject.AddComponent<SlytherinAnimTrigger>().baseEnemy = e;
        anim.baseEnemy = e;
        anim.undrgrndFX = global::Build.Obj("UndergroundFX", anim.transform);
        // The underground effect starts hidden.
        anim.undrgrndFX.SetActive(false);
        e.muzzle = Muzzle(anim.transform);

        // Each behaviour state is a separate component on its own child of "States". The enemy
        // holds one reference to each of the seven.
        Transform states = global::Build.Obj("States", e.transform).transform;
        e.idleState = global::Build.Add<SlytherinState_Idle>("Idle", states);
        SlytherinState_Walking walking = global::Build.Add<SlytherinState_Walking>("Walking", states);
        walking.walkTime = 2f;
        e.walkingState = walking;
        e.shootingState = global::Build.Add<SlytherinState_Shooting>("Shooting", states);
        e.hideState = global::Build.Add<SlytherinState_Hiding>("Hiding", states);
        SlytherinState_WalkingUnderground under = global::Build.Add<SlytherinState_WalkingUnderground>("WalkingUnderground", states);
        // Underground it moves at 7, much faster than its walking speed of 2. Each underground
        // trip covers between 3 and 5.
        under.undgrnSpeed = 7f;
        under.minUndgrndDistance = 3f;
        under.maxUndgrndDistance = 5f;
        e.walkingUndergroundState = under;
        e.showingState = global::Build.Add<SlytherinState_Showing>("Showing", states);
        e.restingState = global::Build.Add<SlytherinState_Resting>("Resting", states);
        return e;
    }

    static Sweety Sweety(bool inRoom)
    {
        Sweety e = Mob<Sweety>("Sweety", EnemyType.sweety, 3, 1.5f, inRoom);
        e.playerRadar = Radar(e, 9f);
        // The explosion hits only the player's layer. Its radius of 3 is smaller than the radar's
        // 9.
        e.explosionVictim = PlayerLayerMask;
        e.explosionRadius = 3f;
        e.explosionDamage = 1;
        e.wallMask = Player.WallMask;
        e.maxShotDistance = 10f;
        e.minPlayerDistance = 4f;
        e.minEnemyDistance = 2f;
        e.shotDuration = 1.5f;
        e.rWalkDuration = 1.5f;
        e.bulletPref = Shot<SweetyBullet>("SweetyBullet", 7f, 12f, 1);
        // The enemy radar's radius of 4 is twice minEnemyDistance, 2.
        EnemyRadarSweety radar = global::Build.Trigger<EnemyRadarSweety>("EnemyRadar", e.transform, 4f, new Vector3(0, 0.5f, 0));
        radar.baseSweety = e;
        radar.raduis = 4f;

        SweetyAnimControl anim = global::Build.Add<SweetyAnimControl>("Model", e.transform);
        anim.baseEnemy = e;
        AnimatorController main = Walker("Sweety");
        // The attack clip has no events, and the SweetyAnimTrigger added below is given no
        // reference.
        main.AddState("attack", 0.3f, false, "idle");
        main.AddTrigger("attack", "attack");
        anim.mainAnim = Anim("Main", anim.transform, main);
        anim.mainAnim.gameObject.AddComponent<SweetyAnimTrigger>();
        anim.deathAnim = Anim("Death", anim.transform, DeathBody("SweetyDeath", 0.6f));
        anim.deathParticles = global::Build.Obj("DeathParticles", anim.transform);
        e.anim = anim;

        SweetyWeapon weapon = global::Build.Add<SweetyWeapon>("Weapon", e.transform);
        weapon.gunRotatePivot = global::Build.Obj("GunPivot", weapon.transform).transform;
        weapon.gunSprite = global::Build.Add<SpriteRenderer>("Gun", weapon.gunRotatePivot);
        weapon.separateMuzzle = global::Build.Obj("MuzzlePivot", weapon.transform).transform;
        // Sweety's muzzle hangs under the weapon's MuzzlePivot, not under Model. It sits 0.6 out
        // and 0.5 up from that pivot.
        e.muzzle = Muzzle(weapon.separateMuzzle);
        e.weapon = weapon;
        return e;
    }

    static Tank Tank()
    {
        Tank e = Mob<Tank>("Tank", EnemyType.tank, 5, 1.5f, true);
        e.playerRadar = Radar(e, 9f);
        e.wallMask = Player.WallMask;
        e.maxShotDistance = 12f;
        e.minMoveDistance = 3f;
        e.shootingPeriod = 2.5f;
        e.corridorWidth = 3f;
        e.maxMineDistance = 4f;
        e.minWalkDistance = 2f;
        e.maxWalkDistance = 6f;
        e.bulletPref = Shot<TankBullet>("TankBullet", 6f, 12f, 1);
        e.minePref = Mine();

        TankAnimController anim = global::Build.Add<TankAnimController>("Model", e.transform);
        anim.baseEnemy = e;
        AnimatorController main = Walker("Tank");
        // The state that AddState returns is kept, so TankAnimController holds the attack state
        // itself. The shot fires at 0.4, halfway through the 0.8 clip.
        anim.attack = main.AddState("attack", 0.8f, false, "idle");
        main.AddEvent("attack", 0.4f, "ShotNow");
        main.AddTrigger("attack", "attack");
        anim.mainAnim = Anim("Main", anim.transform, main);
        anim.mainAnim.gameObject.AddComponent<TankAnimTrigger>().tank = e;
        anim.deathFX = global::Build.Obj("DeathFX", anim.transform);
        anim.deathFX.SetActive(false);
        // With x 0, the muzzle sits on the tank's own axis, 0.5 up, not out in front.
        e.muzzle = Muzzle(anim.transform, 0f);
        e.anim = anim;
        return e;
    }

    // The tank's mine: thrown, lands as it slows, arms when the player steps on it and explodes.
    static TankMine Mine()
    {
        TankMine m = global::Build.Prefab<TankMine>("TankMine");
        Rigidbody rb = m.gameObject.AddComponent<Rigidbody>();
        rb.useGravity = false;
        // Drag 2 slows a thrown mine to a stop. It gets no gravity and its Y is frozen, so it
        // slides along the floor plane.
        rb.drag = 2f;
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        SphereCollider c = m.gameObject.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 0.5f;
        m.damage = 2;
        // The throw's power is taken from the range 4 to 6.
        m.minPower = 4f;
        m.maxPower = 6f;
        m.activateDuration = 0.5f;
        m.explosionRadius = 2f;
        // The mask holds both the Player layer and the Enemy layer. The Enemy layer holds the
        // mobs' hit boxes, so the blast can reach enemies as well as the player.
        m.playerMask = LayerMask.GetMask("Player", "Enemy");
        m.wallMask = Player.WallMask;
        var ac = new AnimatorController { name = "TankMine" };
        // A single looping 0.5 state is all the mine's controller has.
        ac.AddState("blink", 0.5f, true);
        m.anim = m.gameObject.AddComponent<Animator>();
        m.anim.runtimeAnimatorController = ac;
        m.explosionFX = global::Build.Prefab<ParticleSystem>("MineExplosionFX");
        return m;
    }

    static Turret Turret()
    {
        // The turret's speed is 0, and freezing its Rigidbody below keeps it from being pushed.
        Turret e = Mob<Turret>("Turret", EnemyType.Turret, 4, 0f, true);
        e.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // The radar is not kept. Radar already sets the enemy and mask on it.
        Radar(e, 10f);
        e.properties = new TurretProperties { restDutation = 1.5f, timeBetweenShots = 0.5f };
        // These fields are set by name through Prefabs.Set instead of by assignment. The cast
        // gives the mask value the LayerMask type.
        Prefabs.Set(e, "wallMask", (LayerMask)Player.WallMask);

        var c = new AnimatorController { name = "Turret" };
        c.AddState("sleep", 0f, true);
        c.AddState("wake", 0.6f, false, "idle");
        // Handle_WokeUpTriggered comes at the end of the 0.6 wake clip, just before it falls into
        // idle.
        c.AddEvent("wake", 0.6f, "Handle_WokeUpTriggered");
        c.AddState("idle", 0f, true);
        c.AddState("shot", 0.3f, false, "idle");
        c.AddEvent("shot", 0.15f, "Handle_ShootTriggered");
        c.AddState("death", 0.6f, false, "dead");
        c.AddState("dead", 0f, true);
        // The bool idle moves the turret from sleep to wake when true, and from idle back to sleep
        // when false.
        c.AddBool("idle", true, "wake", "sleep");
        c.AddBool("idle", false, "sleep", "idle");
        // A shot is entered only from idle, so the turret cannot fire while asleep or waking. The
        // shot's handler fires at 0.15 of the 0.3 clip.
        c.AddTrigger("shot", "shot", "idle");
        c.AddTrigger("death", "death");
        // For the turret, already_dead is a trigger, not the bool that DeathBody uses.
        c.AddTrigger("already_dead", "dead");
        Animator a = Anim("Model", e.transform, c);
        TurretAnimator ta = a.gameObject.AddComponent<TurretAnimator>();
        ta.fxDeathPref = global::Build.Prefab<ParticleSystem>("TurretDeathFX");

        Transform separate = global::Build.Obj("SeparateMuzzle", a.transform).transform;
        // The two muzzle points differ only in height: 0.8 for the separate one and 0.6 for the
        // body one.
        separate.localPosition = new Vector3(0, 0.8f, 0);
        Transform body = global::Build.Obj("BodyMuzzle", a.transform).transform;
        body.localPosition = new Vector3(0, 0.6f, 0);
        Prefabs.Set(e, "separateMuzzleTransform", separate);
        Prefabs.Set(e, "bodyMuzzleTransform", body);
        Prefabs.Set(e, "laser", global::Build.Obj("Laser", separate));
        // The actual shot starts 0.5 out from the separate muzzle. Its bullet is a plain
        // EnemyBullet, flying 15 at speed 8.
        e.shotBehavior = new TurretShotBegavior { muzzle = Muzzle(separate, 0.5f), bulletPref = Shot<EnemyBullet>("TurretBullet", 8f, 15f, 1) };
        var sfx = new TurretSFX();
        // The sound wrapper is a plain object, not a component. It reaches the SFX child that Mob
        // made, and passing true finds it even when inactive.
        Prefabs.Set(sfx, "enemySFX", e.GetComponentInChildren<EnemySFX>(true));
        Prefabs.Set(e, "turretSFX", sfx);
        return e;
    }

    static Unicorn Unicorn(bool inRoom)
    {
        Unicorn e = Mob<Unicorn>("Unicorn", EnemyType.Unicorn, 4, 1f, inRoom);
        Radar(e, 9f);
        e.wallMask = Player.WallMask;
        e.idleStateDuration = 1.5f;
        e.aggressiveStateDuration = 1f;
        e.brakingDuration = 0.5f;
        e.brakingSpeed = 2f;
        e.walkingDuration = 1f;
        e.walkSpeed = 2f;
        e.distanceToStop = 0.5f;
        e.runSpeed = 8f;
        e.GetComponentInChildren<EnemySFX>(true).gameObject.AddComponent<UnicornSFX>();

        var c = new AnimatorController { name = "Unicorn" };
        // Each of the five states loops, and each has a trigger of the same name with no source
        // state listed.
        foreach (string s in new[] { "idle", "aggressive", "run", "braking", "walk" }) { c.AddState(s, 0f, true); c.AddTrigger(s, s); }
        c.AddState("hit", 0.2f, false, "idle");
        c.AddState("death", 0.6f, false, "dead");
        c.AddState("dead", 0f, true);
        c.AddTrigger("hit", "hit");
        c.AddTrigger("death", "death");
        c.AddTrigger("already_dead", "dead");
        // Reset returns the unicorn to idle. No state of its own is added for it.
        c.AddTrigger("reset", "idle");
        Animator a = Anim("Model", e.transform, c);
        UnicornAnimator ua = a.gameObject.AddComponent<UnicornAnimator>();
        ua.deathFX = global::Build.Add<ParticleSystem>("DeathFX", a.transform);
        return e;
    }

    // ---- the boss ----

    // MegaBro with its five phase controllers, skins, animator events, totems and summons.
    static RoomObj BossPrefab()
    {
        // The boss body is twice a mob's height, with radius 0.8 and hit radius 1, so its hit box
        // is 2.2 tall. It has 30 lives.
        MegaBro boss = Body<MegaBro>("MegaBro", 30, 2f, 2f, 0.8f, 1f);
        GameObject go = boss.gameObject;
        // A mass of 10 is ten times a default Rigidbody's mass, so collisions move the boss less
        // than they move the mobs.
        go.GetComponent<Rigidbody>().mass = 10f;
        Radar(boss, 12f);
        MegaBroSounds sounds = Sfx(go.transform).gameObject.AddComponent<MegaBroSounds>();
        sounds.laughSounds = new[] { new AudioClip() };
        // The boss takes the base KillReward, not KillRewardMob. It copies bossRewards as it
        // stands when this runs.
        KillReward reward = go.AddComponent<KillReward>();
        reward.wallMask = Player.WallMask;
        reward.killProps = bossRewards;

        MegaBroSkinController skin = global::Build.Add<MegaBroSkinController>("Skin", go.transform);
        Transform model = global::Build.Obj("Model", skin.transform).transform;
        // The animator sits two levels down, on Skin, then Model, then Body. Every component that
        // receives its events is added to this same Body object.
        Animator a = Anim("Body", model, BossController());
        MegaBroAnimator animator = a.gameObject.AddComponent<MegaBroAnimator>();
        animator.model = model;
        animator.deathVanishDuration = 1f;
        MegaBroChangeMaterial material = a.gameObject.AddComponent<MegaBroChangeMaterial>();
        material.defMaterial = new Material((Shader)null) { name = "MegaBro" };
        material.maskMaterial = new Material((Shader)null) { name = "MegaBroMask" };
        // The renderer starts with the default material. The mask material is the one that
        // SwitchMaterialToMask names in the disappearance clip.
        a.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material.defMaterial;
        MegaBroAnimTrigger trigger = a.gameObject.AddComponent<MegaBroAnimTrigger>();
        trigger.MB_changeMaterial = material;
        trigger.broHat = global::Build.Add<MegaBroHat>("Hat", a.transform);
        var reactors = new List<GameObject>();
        // Each call creates one child under Body and records it in reactors. It returns a reactor
        // whose activation list holds only that child.
        MegaBroSkinController.MegaBroSkinReactor Reactor(string name)
        {
            GameObject s = global::Build.Obj(name, a.transform);
            // Only BaseSkin starts active, so the boss begins in its base look.
            s.SetActive(name == "BaseSkin");
            reactors.Add(s);
            return new MegaBroSkinController.MegaBroSkinReactor { activateObjects = new[] { s } };
        }
        skin.baseSkinReactor = Reactor("BaseSkin");
        skin.invisibleSkinReactor = Reactor("InvisibleSkin");
        skin.healSkinReactor = Reactor("HealSkin");
        skin.shamanSkinReactor = Reactor("ShamanSkin");
        skin.explosiveSkinReactor = Reactor("ExplosiveSkin");
        // After the five calls, the array holds every skin child, in the order Base, Invisible,
        // Heal, Shaman, Explosive.
        skin.deactivateSkinObjects = reactors.ToArray();
        skin.switchStateFX = Engine.NewPrefab("SwitchStateFX");
        Transform muzzle = global::Build.Obj("Muzzle", skin.transform).transform;
        // The boss's muzzle is higher and further out than a mob's, at 0.9 out and 1 up, matching
        // its body of height 2 and radius 0.8.
        muzzle.localPosition = new Vector3(0.9f, 1f, 0);
        // All five phases fire this one bullet prefab, which flies 16 at speed 7.
        MegaBroBullet bullet = Shot<MegaBroBullet>("MegaBroBullet", 7f, 16f, 1);

        Transform states = global::Build.Obj("States", go.transform).transform;
        MegaBroBaseStateController bas = State<MegaBroBaseStateController>("Base", states, MegaBroStateType.Base, MegaBroSkin.Base);
        bas.props = new MegaBroBaseStateProperties { speed = 2f, maxDistance = 3f };
        // The base phase fires in volleys: three shots 0.4 apart, then a 3-second pause before the
        // next volley.
        bas.shotBaseBehaviour = new MegaBroShotBase { muzzle = muzzle, bulletPref = bullet, queueCount = 3, durationBetweenShots = 0.4f, durationBetweenQueue = 3f };

        MegaBroInvisStateController invis = State<MegaBroInvisStateController>("Invisible", states, MegaBroStateType.Invisible, MegaBroSkin.Invisible);
        invis.props = new MegaBroInvisStateProperties { undgrndSpeed = 6f, restDuration = 0.5f, minDistance = 2f, maxDistance = 4f };
        invis.shotBehavior = new MegaBroShotInvis { muzzle = muzzle, bulletPref = bullet };

        MegaBroHealStateController heal = State<MegaBroHealStateController>("Heal", states, MegaBroStateType.Heal, MegaBroSkin.Heal);
        // The heal phase places three totems and heals 1 life every second, with maxHealLifes set
        // to 10.
        heal.props = new MegaBroHealStateProperties { restDuration = 0.5f, totemPref = Totem(), countOfTotems = 3, healPeriod = 1f, maxHealLifes = 10, healLifes = 1, minDistance = 2.5f, maxDistance = 4f };
        heal.totemAppearanceFX = Engine.NewPrefab("TotemAppearanceFX");
        heal.healingFX = global::Build.Obj("HealingFX", heal.transform);
        heal.healingFX.SetActive(false);

        MegaBroShamanStateController shaman = State<MegaBroShamanStateController>("Shaman", states, MegaBroStateType.Shaman, MegaBroSkin.Shaman);
        shaman.props = new MegaBroShamanStateProperties
        {
            restDuration = 0.5f, minEnemyDistance = 2f, maxEnemyDistance = 4f, maxWalkDistance = 3f, speed = 2f,
            enemyPrefs = new List<Enemy> { Slowboat(false), AngryBrain(false), Sweety(false), Unicorn(false) },
            minEnemyCount = 2, maxEnemyCount = 3,
        };
        shaman.shotBehavior = new MegaBroShotSimple { muzzle = muzzle, bulletPref = bullet, shotPeriod = 2f };
        shaman.enemiesCastFX = Engine.NewPrefab("EnemiesCastFX");

        MegaBroExplosiveStateController explosive = State<MegaBroExplosiveStateController>("Explosive", states, MegaBroStateType.Explosive, MegaBroSkin.Explosive);
        explosive.props = new MegaBroExplosiveStateProperties { restDuration = 0.5f, speed = 3f, maxDistance = 3f };
        // The explosive phase shoots every second, twice as often as the shaman phase's 2.
        explosive.shotBehavior = new MegaBroShotSimple { muzzle = muzzle, bulletPref = bullet, shotPeriod = 1f };

        Prefabs.Set(boss, "wallMask", (LayerMask)Player.WallMask);
        Prefabs.Set(boss, "animator", animator);
        Prefabs.Set(boss, "skinController", skin);
        // The array's order matches the order in which the states were built: Base, Invisible,
        // Heal, Shaman, Explosive.
        Prefabs.Set(boss, "controllers", new MegaBroController[] { bas, invis, heal, shaman, explosive });

        // Added last, so its Awake (colliders off until the room activates) follows the boss's.
        RoomObj ro = go.AddComponent<RoomObj>();
        ro.type = RoomObjType.boss;
        ro.cols = new Collider[] { boss.hitBoxCollider, boss.solidCollider };
        return ro;
    }

    static T State<T>(string name, Transform parent, MegaBroStateType type, MegaBroSkin skin) where T : MegaBroController
    {
        // Each phase is a component on its own child of "States", tagged with its phase and the
        // skin it wears.
        T s = global::Build.Add<T>(name, parent);
        s.stateType = type;
        s.skinType = skin;
        return s;
    }

    // The boss's animator: speed 0/1 idle and move, and the clips whose events drive its phases.
    static AnimatorController BossController()
    {
        var c = new AnimatorController { name = "MegaBro" };
        c.AddState("idle", 0f, true);
        c.AddState("move", 0f, true);
        c.AddState("hit", 0.2f, false, "idle");
        c.AddState("shoot", 0.4f, false, "idle");
        c.AddEvent("shoot", 0.2f, "OnShootTriggered");
        c.AddState("disappearance", 0.6f, false, "underground");
        // The material switches to the mask at 0.1, the colliders go off at 0.3, and the
        // disappearance is reported at 0.6, when the clip falls into underground.
        c.AddEvent("disappearance", 0.1f, "SwitchMaterialToMask");
        c.AddEvent("disappearance", 0.3f, "OnNeedToTurnOffColliders");
        c.AddEvent("disappearance", 0.6f, "OnDisappearanceTriggered");
        c.AddState("underground", 0f, true);
        c.AddState("appearance", 0.6f, false, "idle");
        // Appearing reverses that order: colliders on at 0.2, the default material at 0.5, and the
        // report at 0.6 before idle.
        c.AddEvent("appearance", 0.2f, "OnNeedToTurnOnColliders");
        c.AddEvent("appearance", 0.5f, "SwitchMaterialToDefault");
        c.AddEvent("appearance", 0.6f, "OnAppearanceTriggered");
        c.AddState("hit_ultimate", 1f, false, "idle");
        c.AddEvent("hit_ultimate", 0.5f, "OnMakeSwitchStateFXTriggered");
        c.AddEvent("hit_ultimate", 1f, "OnHitUltimateTriggered");
        c.AddState("cast", 0.8f, false, "idle");
        c.AddEvent("cast", 0.5f, "OnCastTriggered");
        c.AddState("death", 1f, false, "dead");
        c.AddEvent("death", 0.3f, "HatFall");
        c.AddEvent("death", 0.5f, "OnDeathTriggered");
        // The death clip drops the hat at 0.3 and reports the death at 0.5. It starts the vanish
        // at its end, after 1 second, and then rests in dead.
        c.AddEvent("death", 1f, "OnDeathTriggeredVanish");
        c.AddState("dead", 0f, true);
        c.AddTrigger("death", "death");
        c.AddTrigger("hit_ultimate", "hit_ultimate");
        c.AddTrigger("appearance", "appearance", "underground");
        // Appearance can also cut into a running disappearance, not only start from underground.
        c.AddTrigger("appearance", "appearance", "disappearance");
        // Disappearance, cast, shoot and hit each start only from idle or move. None of them
        // interrupts another clip, while death and hit_ultimate list no source state.
        c.AddTrigger("disappearance", "disappearance", "idle");
        c.AddTrigger("disappearance", "disappearance", "move");
        c.AddTrigger("cast", "cast", "idle");
        c.AddTrigger("cast", "cast", "move");
        c.AddTrigger("shoot", "shoot", "idle");
        c.AddTrigger("shoot", "shoot", "move");
        c.AddTrigger("hit", "hit", "idle");
        c.AddTrigger("hit", "hit", "move");
        // The int speed works like Walker's bool: 1 takes idle to move, and 0 takes move back to
        // idle.
        c.AddInt("speed", 1, "move", "idle");
        c.AddInt("speed", 0, "idle", "move");
        return c;
    }

    // The heal phase's totem: a still enemy the player must break to stop the healing.
    static MegaBroTotem Totem()
    {
        // The totem is built with inRoom false, so it has no RoomObj. It has 3 lives and speed 0.
        MegaBroTotem t = Mob<MegaBroTotem>("MegaBroTotem", EnemyType.Boss_MegaBroTotem, 3, 0f, false);
        t.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        // Turning damageToPlayer off means touching the totem does not hurt the player.
        t.GetComponentInChildren<HitBoxEnemy>().damageToPlayer = false;
        // An empty array, instead of the mob rewards that Mob set, so a broken totem drops
        // nothing.
        t.GetComponent<KillReward>().killProps = new KillRewartProperties[0];
        // Only the reference is cleared. The inactive LifeBar child that Mob created is still
        // there.
        t.lifeBar = null;
        t.testModel = global::Build.Obj("Model", t.transform);
        return t;
    }

    // The boss's life bar on the HUD: hidden until MegaBro finds the player.
    static BossLifesBar BossBar(Transform parent)
    {
        BossLifesBar b = global::Build.Add<BossLifesBar>("BossLifesBar", parent);
        // The bar is a child object that holds the fill image.
        b.bar = global::Build.Obj("Bar", b.transform);
        b.fill = global::Build.Add<Image>("Fill", b.bar.transform);
        return b;
    }
}
