// The host's part: the player prefab as every scene with a player holds it (home, tutorial, game).
using UnityEngine;

public static class Player
{
    public const string BulletPrefsKey = "BULLET_TYPE";

    /// <summary>
    /// Masks are looked up by name on each read. A name with no layer adds no bit, so Enemy is only
    /// in the mask after Layers() has run.
    /// </summary>
    public static int WallMask { get { return LayerMask.GetMask("RicochetElement"); } }
    public static int EnemyMask { get { return LayerMask.GetMask("Enemy"); } }

    // The project's layers beyond the engine's table.
    static void Layers()
    {
        LayerMask.Internal_Define(10, "Enemy");
        LayerMask.Internal_Define(11, "Room");
    }

    // The player (tag and layer "Player") with its control, gun, bullets, zones and skins.
    public static GameObject Build()
    {
        // This runs on each player build and defines the same two layers again.
        Layers();
        GameObject go = global::Build.Obj("Player");
        go.tag = "Player";
        go.layer = LayerMask.NameToLayer("Player");
        go.transform.position = new Vector3(0, 0.5f, 0);
        Rigidbody rb = go.AddComponent<Rigidbody>();
        // The player stays at y 0.5 and does not tip over.
        rb.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        // The Player-tagged collider sits on a child of Control's object (PlayerContact looks up its parent).
        GameObject hitbox = global::Build.Obj("Hitbox", go.transform);
        hitbox.tag = "Player";
        hitbox.layer = go.layer;
        CapsuleCollider col = hitbox.AddComponent<CapsuleCollider>();
        col.radius = 0.4f;
        col.height = 1f;

        Transform tBase = global::Build.Obj("Base", go.transform).transform;
        PelvisRotationAnim pelvis = global::Build.Add<PelvisRotationAnim>("Pelvis", tBase);
        pelvis.anim = pelvis.gameObject.AddComponent<Animator>();
        BodyRotationAnim body = global::Build.Add<BodyRotationAnim>("Body", pelvis.transform);
        body.animator = body.gameObject.AddComponent<Animator>();
        // Pelvis and body point at each other.
        body.pelvis = pelvis.transform;
        pelvis.body = body.transform;
        Transform muzzle = global::Build.Obj("Muzzle", tBase).transform;

        AutoAimZone aim = global::Build.Trigger<AutoAimZone>("AutoAimZone", go.transform, 7f);
        aim.wallMask = WallMask;
        MagnetBulletZone magnet = global::Build.Trigger<MagnetBulletZone>("MagnetBulletZone", go.transform, 3f);
        // The magnet radius matches the 3 given to its trigger; change both together.
        magnet.radius = 3f;

        HandGun gun = global::Build.Add<HandGun>("Hand", tBase);
        gun.separateMuzzle = muzzle;
        gun.bodyRotation = body;
        gun.aim = aim;

        Control control = go.AddComponent<Control>();
        DeathManager death = go.GetComponent<DeathManager>();
        // On death, the visuals and the hitbox are switched off.
        death.objsToDeactivate = new[] { tBase.gameObject, hitbox };
        death.deathFX_Pref = Engine.NewPrefab("DeathFX");
        control.tBase = tBase;
        control.speed = 5f;
        control.acceleration = 1f;
        control.gun = gun;
        control.cameraTarget = global::Build.Obj("CameraTarget", go.transform).transform;
        control.wallMask = WallMask;
        control.pelvisRotation = pelvis;
        control.bodyAnimator = body;

        DoubleBarrel barrel = gun.gameObject.AddComponent<DoubleBarrel>();
        barrel.control = control;
        barrel.muzzle = muzzle;
        barrel.bodyAnim = body;
        barrel.wallMask = WallMask;

        BulletProperties bullets = go.AddComponent<BulletProperties>();
        bullets.bulletPrefsKey = BulletPrefsKey;
        bullets.properties = BulletAssets();

        Skins(go);
        return go;
    }

    static void Skins(GameObject go)
    {
        Transform skin = global::Build.Obj("Skin", go.transform).transform;
        SkinManager_Weapon weapon = global::Build.Add<SkinManager_Weapon>("WeaponSkin", skin);
        weapon.gunSpriteRender = weapon.gameObject.AddComponent<SpriteRenderer>();
        SkinManager_Character character = skin.gameObject.AddComponent<SkinManager_Character>();
        character.container = skin;
        var b = new BodyParts();
        foreach (var f in typeof(BodyParts).GetFields())
            f.SetValue(b, global::Build.Add<SpriteRenderer>(f.Name, skin));
        character.body = b;
        foreach (var f in typeof(SkinManager_Character).GetFields())
            if (f.FieldType == typeof(SkinParts)) f.SetValue(character, new SkinParts());
    }

    // ---- bullets: one asset a type, each with its prefab ----

    // The bullet assets, one a type; made once a scene build (prefabs live with the scene).
    static BulletPropertiesScrOb[] BulletAssets()
    {
        return new[]
        {
            Asset(BulletType.Base, Bullet<BulletBase>("BulletBase"), true, 1),
            Asset(BulletType.Fire, Fire(), true, 1),
            Asset(BulletType.Poision, Bullet<BulletPoison>("BulletPoison"), true, 1),
            Asset(BulletType.Electric, Electric(), true, 1),
            Asset(BulletType.Water, Bullet<BulletWater>("BulletWater"), true, 2),
            Asset(BulletType.Fraction, Fraction(), true, 1),
            Asset(BulletType.Explosive, Explosive(), true, 1),
            Asset(BulletType.Grenade, Grenade(), false, 2),
            Asset(BulletType.Carbon, Bullet<BulletBase>("BulletCarbon"), true, 1),
        };
    }

    static BulletPropertiesScrOb Asset(BulletType type, Bullet pref, bool ricochet, int damage)
    {
        var a = ScriptableObject.CreateInstance<BulletPropertiesScrOb>();
        a.name = "Bullet" + type;
        a.type = type;
        a.pref = pref.gameObject;
        a.isRicochet = ricochet;
        a.distance = 12f;
        // Poision is the enum's spelling. The show name uses POISON to match the shop title
        // "ID_BULLET_POISON"; Electric gives "ID_BULLET_ELECTRIC".
        a.showName = "ID_BULLET_" + (type == BulletType.Poision ? "POISON" : type.ToString().ToUpper());
        a.damage = damage;
        // The asset and the prefab point at each other.
        pref.properties = a;
        return a;
    }

    static T Bullet<T>(string name) where T : Bullet
    {
        T b = global::Build.Prefab<T>(name);
        GameObject go = b.gameObject;
        global::Build.Projectile(go, 0.3f).drag = 4f;
        MagnetBulletWorker magnet = go.AddComponent<MagnetBulletWorker>();
        magnet.speed = 8f;
        go.AddComponent<Animator>();
        b.wallMask = WallMask;
        b.speed = 15f;
        b.idleFX = global::Build.Obj("IdleFX", go.transform);
        b.idleFX.SetActive(false);
        PickUpBullet pick = go.AddComponent<PickUpBullet>();
        pick.baseGO = go;
        pick.bullet = b;
        return b;
    }

    static Bullet Fire()
    {
        BulletFire b = Bullet<BulletFire>("BulletFire");
        b.enemyMask = EnemyMask;
        return b;
    }

    static Bullet Electric()
    {
        BulletElectric b = Bullet<BulletElectric>("BulletElectric");
        b.enemyMask = EnemyMask;
        return b;
    }

    static Bullet Fraction()
    {
        BulletFraction b = Bullet<BulletFraction>("BulletFraction");
        // The fragments are children of the prefab, so they are copied with it.
        b.sBullet1 = Small(b.transform, "Small1");
        b.sBullet2 = Small(b.transform, "Small2");
        return b;
    }

    static Bullet Explosive()
    {
        BulletExplosive b = Bullet<BulletExplosive>("BulletExplosive");
        b.sBullet1 = Small(b.transform, "Small1");
        b.sBullet2 = Small(b.transform, "Small2");
        b.sBullet3 = Small(b.transform, "Small3");
        b.explosiveFX = Engine.NewPrefab("ExplosiveFX");
        return b;
    }

    static Bullet Grenade()
    {
        BulletGrenade b = Bullet<BulletGrenade>("BulletGrenade");
        b.enemyMask = EnemyMask;
        b.explosionFX = Engine.NewPrefab("GrenadeFX").AddComponent<ParticleSystem>();
        return b;
    }

    static SmallBullet Small(Transform parent, string name)
    {
        SmallBullet s = global::Build.Add<SmallBullet>(name, parent);
        global::Build.Projectile(s.gameObject, 0.2f);
        s.wallMask = WallMask;
        s.enemyMask = EnemyMask;
        s.speed = 12f;
        // Fragments fly half the main bullet's 12 and deal 1 damage.
        s.distance = 6f;
        s.damage = 1;
        return s;
    }
}
