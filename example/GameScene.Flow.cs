// The host's part: the "game" scene's run flow (popups, SaveMeSystem, kill rewards, boosters, debug tools).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// Fills the HUD, then appends the settings screen and the popups after the HUD that the caller
    /// put first, so the HUD keeps index 0 and the add order sets every later index. SaveMe runs
    /// before LastChance because the last chance popup's shot button is wired to the SaveMeSystem
    /// it returns. The debug panel is built last and never joins the list.
    /// </summary>
    static void Flow(List<UiScreen> screens, GameScreen hud)
    {
        Prefabs.Hud(hud, hud.transform);

        SettingsScreen settings = Prefabs.Settings();
        // UnscaledTime lets the settings animator keep playing when Time.timeScale is zero. An
        // animator on scaled time would freeze there.
        settings.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        screens.Add(settings);

        SaveMeSystem saveMe = SaveMe();
        screens.Add(Defeat());
        screens.Add(GameOver());
        screens.Add(LastChance(saveMe));
        screens.Add(Pause());
        screens.Add(SaveProgress());
        screens.Add(Checkpoint());
        screens.Add(Win());
        screens.Add(Pickup());
        screens.Add(BankIn());
        screens.Add(TakeRisk());
        screens.Add(BankedIn());

        DebugTools();
    }

    // ---- popups: each under its screen root a Panel (the screen shows and hides its children) ----

    static UiScreen Defeat()
    {
        // Popup returns the screen component and, through p, the panel that its buttons and images
        // go under.
        DefeatPopUp s = global::Build.Popup<DefeatPopUp>("DefeatPopUp", "You died", out Transform p);
        s.lastChanceBtn = global::Build.Button(p, "LastChanceBtn", s, "lastChanceBtnClick");
        // The ads icon is a child of the last chance button, so it moves and hides with that
        // button.
        s.adsIcon = global::Build.Add<Image>("AdsIcon", s.lastChanceBtn.transform);
        // The Defeat prefix keeps these button names apart from the game over popup's, which uses
        // no prefix: DefeatHomeBtn against HomeBtn. A DefeatPopUp is passed here where a
        // GameOverPopUp is taken.
        EndButtons(p, s, "Defeat");
        return s;
    }

    static UiScreen GameOver()
    {
        GameOverPopUp s = global::Build.Popup<GameOverPopUp>("GameOverPopUp", "Game over", out Transform p);
        EndButtons(p, s, "");
        return s;
    }

    // Home, menu and restart: what the defeat and game over popups (GameOverPopUp) offer.
    static void EndButtons(Transform p, GameOverPopUp s, string prefix)
    {
        // Each handler is named by a string, so renaming homeBtnClick, mainMenuBtnClick or
        // restartBtnClick on the screen class is not caught by the compiler. Each button name is
        // the prefix plus a fixed suffix.
        global::Build.Button(p, prefix + "HomeBtn", s, "homeBtnClick");
        global::Build.Button(p, prefix + "MenuBtn", s, "mainMenuBtnClick");
        global::Build.Button(p, prefix + "RestartBtn", s, "restartBtnClick");
    }

    static UiScreen LastChance(SaveMeSystem saveMe)
    {
        LastChanceScreen s = global::Build.Popup<LastChanceScreen>("LastChanceScreen", "Last chance: hit an enemy", out Transform p);
        // The base object is the whole panel, not the screen root.
        s.baseObject = p.gameObject;
        s.timerCircle = global::Build.Add<Image>("TimerCircle", p);
        s.duration = 5f;
        // This button's target is the SaveMeSystem passed in from SaveMe, not the popup. A
        // different SaveMeSystem passed in would get the clicks instead.
        global::Build.Button(p, "ShotBtn", saveMe, "Shot");
        return s;
    }

    static UiScreen Pause()
    {
        PausePopUp s = global::Build.Popup<PausePopUp>("PausePopUp", "Pause", out Transform p);
        global::Build.Button(p, "ResumeBtn", s, "closePopUpBtnClick");
        global::Build.Button(p, "PauseSettingsBtn", s, "settingsBtnClick");
        // The sound button's icon sits under it. The two sprites assigned next carry only names,
        // SoundsOn and SoundsOff, one for each state.
        Button sounds = global::Build.Button(p, "SoundsBtn", s, "soundsBtnClick");
        s.soundsBtnIcon = global::Build.Add<Image>("Icon", sounds.transform);
        s.soundsActiveSprite = new Sprite { name = "SoundsOn" };
        s.soundsInactiveSprite = new Sprite { name = "SoundsOff" };
        // Pause uses the handler names OnRestartBtnClick and OnGoHomeBtnClick, which differ from
        // the end popups' restartBtnClick and homeBtnClick.
        global::Build.Button(p, "PauseRestartBtn", s, "OnRestartBtnClick");
        global::Build.Button(p, "PauseHomeBtn", s, "OnGoHomeBtnClick");
        return s;
    }

    static UiScreen SaveProgress()
    {
        SaveProgressPopUp s = global::Build.Popup<SaveProgressPopUp>("SaveProgressPopUp", "Save a checkpoint?", out Transform p);
        s.saveProgress_Price = 100;
        // The label is joined once from the field, so 100 gives the text "100 KMF". Changing
        // saveProgress_Price later does not update this text.
        global::Build.Text(p, "Price", s.saveProgress_Price + " KMF");
        global::Build.Button(p, "SaveForKmfBtn", s, "saveProgressForCouponsBtnClick");
        global::Build.Button(p, "SaveForAdBtn", s, "saveProgressForAdBtnClick");
        global::Build.Button(p, "NoSaveBtn", s, "closePopUpBtnClick");
        return s;
    }

    static UiScreen Checkpoint()
    {
        SuccessfulCheckpointPopUP s = global::Build.Popup<SuccessfulCheckpointPopUP>("SuccessfulCheckpointPopUP", "Checkpoint saved", out Transform p);
        global::Build.Button(p, "CheckpointOkBtn", s, "closePopUpBtnClick");
        return s;
    }

    static UiScreen Win()
    {
        WinPopUp s = global::Build.Popup<WinPopUp>("WinPopUp", "Level complete", out Transform p);
        // Two win images are built, told apart by their En and Ru names, and both are handed to
        // the popup.
        s.engWinImg = global::Build.Obj("WinImgEn", p);
        s.rusWinImg = global::Build.Obj("WinImgRu", p);
        s.kmfValue = global::Build.Text(p, "KMF");
        s.nkValue = global::Build.Text(p, "NK");
        s.levelValue = global::Build.Text(p, "Level");
        // The booster and home fields hold GameObjects, hence .gameObject on each Button. Each
        // booster button gets its own Icon image as a child.
        s.leftBtn = global::Build.Button(p, "LeftBoosterBtn", s, "LeftBoosterBtnClick").gameObject;
        s.leftIcon = global::Build.Add<Image>("Icon", s.leftBtn.transform);
        s.rightBtn = global::Build.Button(p, "RightBoosterBtn", s, "RightBoosterBtnClick").gameObject;
        s.rightIcon = global::Build.Add<Image>("Icon", s.rightBtn.transform);
        s.homeBtn = global::Build.Button(p, "WinHomeBtn", s, "OnHomeBtnClick").gameObject;
        return s;
    }

    static UiScreen Pickup()
    {
        PickupPopUp s = global::Build.Popup<PickupPopUp>("PickupPopUp", "New bullet", out Transform p);
        // The icon and the product name text are created empty here.
        s.productIcon = global::Build.Add<Image>("Icon", p);
        s.productName = global::Build.Text(p, "ProductName");
        global::Build.Button(p, "PickupOkBtn", s, "OnOkBtnClick");
        global::Build.Button(p, "PickupCancelBtn", s, "OnCancelBtnClick");
        return s;
    }

    static UiScreen BankIn()
    {
        BankInMethodPopUp s = global::Build.Popup<BankInMethodPopUp>("BankInMethodPopUp", "Bank the money you found?", out Transform p);
        global::Build.Button(p, "BankInAdBtn", s, "watchAdBtnClick");
        global::Build.Button(p, "TakeRiskBtn", s, "takeRiskBtnClick");
        return s;
    }

    static UiScreen TakeRisk()
    {
        TakeRiskPopUp s = global::Build.Popup<TakeRiskPopUp>("TakeRiskPopUp", "Die and lose it all, or beat the boss and double it?", out Transform p);
        global::Build.Button(p, "RiskYesBtn", s, "yesBtnClick");
        global::Build.Button(p, "RiskNoBtn", s, "noBtnClick");
        return s;
    }

    static UiScreen BankedIn()
    {
        SuccessfulBankInPopUp s = global::Build.Popup<SuccessfulBankInPopUp>("SuccessfulBankInPopUp", "Money banked", out Transform p);
        global::Build.Button(p, "BankedOkBtn", s, "closePopUpBtnClick");
        return s;
    }

    // ---- the last chance: SaveMeSystem on the player, the grey screen on the camera ----

    // SaveMeSystem on the player: its arrow turns on the ground plane (the muzzle's right sweeps X-Z).
    static SaveMeSystem SaveMe()
    {
        // FindObjectOfType returns null when no active Control exists, and the next line would
        // then throw. The player must therefore be in the scene before this runs.
        Control player = Object.FindObjectOfType<Control>();
        // The SaveMeSystem is a child of the player, so it follows the player's position and
        // rotation.
        SaveMeSystem s = global::Build.Add<SaveMeSystem>("SaveMeSystem", player.transform);
        s.gun = player.gun;
        // A 90 degree turn about X maps the child's local up (0,1,0) to (0,0,1) and its local
        // forward to (0,-1,0). Its local X-Y plane then lies on the world X-Z plane while the
        // player stands level.
        s.transform.localRotation = Quaternion.Euler(90, 0, 0);
        s.muzzle = global::Build.Obj("Muzzle", s.transform).transform;
        // The arrow hangs under the muzzle, so any turn of the muzzle carries the arrow with it.
        s.muzzleArrow = global::Build.Obj("Arrow", s.muzzle);
        s.rotateSpeed = 180f;

        // GameObject.Find matches by name and finds only active objects. If no active object is
        // named Main Camera, it returns null and AddComponent throws.
        GameObject cam = GameObject.Find("Main Camera");
        cam.AddComponent<UnitySampleAssets.ImageEffects.ColorCorrectionCurves>();
        cam.AddComponent<CameraSaturationControl>();
        return s;
    }

    // ---- kill rewards and boosters ----

    // What a kill drops: a mob one reward by its share of 100, the boss each reward by its own chance; made once a scene build, before the enemies.
    static void KillRewards()
    {
        // RewardLooks must come first, because Reward copies the three look arrays into each
        // pickup. A pickup made before it would keep null or the previous build's arrays.
        RewardLooks();
        KillRewardPickUp kmf = Reward("RewardKMF", KillRewardType.KMF);
        // The mob KMF drop is given the range 5 to 15; the boss KMF drop below gets 50 to 100.
        kmf.minKMF = 5;
        kmf.maxKMF = 15;
        KillRewardPickUp nk = Reward("RewardNK", KillRewardType.NK);
        nk.NK = 1;
        KillRewardPickUp life = Reward("RewardLife", KillRewardType.Life);
        life.lifeCount = 1;
        KillRewardPickUp armor = Reward("RewardArmor", KillRewardType.Armor);
        armor.armorCount = 1;
        // One booster drop object is made and put in both lists, so mobs and the boss share the
        // same prefab.
        GameObject booster = BoosterDrop();
        // The mob chances add up to 35 + 5 + 8 + 8 + 4 + 4 + 2 + 2 = 68. The bullet, clothes and
        // weapon entries are built inline.
        mobRewards = new[]
        {
            Chance(kmf.gameObject, 35), Chance(nk.gameObject, 5), Chance(life.gameObject, 8), Chance(armor.gameObject, 8),
            Chance(Reward("RewardBullet", KillRewardType.Bullet).gameObject, 4), Chance(booster, 4),
            Chance(Reward("RewardClothes", KillRewardType.ClothesSkin).gameObject, 2),
            Chance(Reward("RewardWeapon", KillRewardType.WeaponSkin).gameObject, 2),
        };

        KillRewardPickUp bossKmf = Reward("RewardBossKMF", KillRewardType.KMF);
        bossKmf.minKMF = 50;
        bossKmf.maxKMF = 100;
        KillRewardPickUp bossNk = Reward("RewardBossNK", KillRewardType.NK);
        bossNk.NK = 5;
        KillRewardPickUp bossBullet = Reward("RewardBossBullet", KillRewardType.Bullet);
        // Only the boss bullet drop sets fromBoss; the mob bullet drop leaves it at its default.
        bossBullet.fromBoss = true;
        // Every boss entry has chance 100, the full share, all four including the shared booster.
        bossRewards = new[] { Chance(bossKmf.gameObject, 100), Chance(bossNk.gameObject, 100), Chance(bossBullet.gameObject, 100), Chance(booster, 100) };
    }

    /// <summary>
    /// Pairs a prefab with its chance in a new KillRewartProperties. The chance is stored as given,
    /// with no range check.
    /// </summary>
    static KillRewartProperties Chance(GameObject pref, float chance)
    {
        return new KillRewartProperties { pref = pref, chance = chance };
    }

    // A drop thrown out of the kill (KillRewardController) that slides to rest on the floor.
    static GameObject Drop(GameObject go)
    {
        // The Ignore Raycast layer keeps the drop out of physics raycasts that use the default
        // layer mask.
        go.layer = LayerMask.NameToLayer("Ignore Raycast");
        Rigidbody rb = go.AddComponent<Rigidbody>();
        // With no gravity and Y frozen, the drop stays at the height it spawned at and moves only
        // in X and Z. Drag 4 slows the push until it stops, and frozen rotation keeps it from
        // tumbling.
        rb.useGravity = false;
        rb.drag = 4f;
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        KillRewardController c = go.AddComponent<KillRewardController>();
        // The controller is given a push strength range of 4 to 8.
        c.minPower = 4f;
        c.maxPower = 8f;
        return go;
    }

    /// <summary>
    /// RewardLooks fills these arrays and Reward copies them by reference into each pickup.
    /// Assigning new arrays here later does not change pickups already built.
    /// </summary>
    static RewardBullet[] rewardBullets;
    static RewardClothes[] rewardClothes;
    static RewardWeapon[] rewardWeapons;

    // The looks a bullet, clothes or weapon drop shows for the type it rolls.
    static void RewardLooks()
    {
        // ConvertAll makes one prefab per listed type, in list order, and names it by appending
        // the type: Fire gives RewardBulletFire. The lambda sets that type on its own prefab.
        rewardBullets = System.Array.ConvertAll(new[] { BulletType.Poision, BulletType.Carbon, BulletType.Fraction, BulletType.Electric, BulletType.Fire, BulletType.Explosive, BulletType.Grenade },
            t => global::Build.Prefab<RewardBullet>("RewardBullet" + t, r => r.type = t));
        // Seven clothes looks and four weapon looks follow the same pattern, named RewardClothes
        // plus the type and RewardWeapon plus the type.
        rewardClothes = System.Array.ConvertAll(new[] { CharacterSkinType.Beatrix, CharacterSkinType.CARL, CharacterSkinType.DarkSauce, CharacterSkinType.IamRacoon, CharacterSkinType.Isaac, CharacterSkinType.PreetyBoy, CharacterSkinType.SherlockClowns },
            t => global::Build.Prefab<RewardClothes>("RewardClothes" + t, r => r.clothesType = t));
        rewardWeapons = System.Array.ConvertAll(new[] { WeaponSkinType.Crone, WeaponSkinType.GoldenRush, WeaponSkinType.LadiesMan, WeaponSkinType.Bazooka },
            t => global::Build.Prefab<RewardWeapon>("RewardWeapon" + t, r => r.weaponType = t));
    }

    static KillRewardPickUp Reward(string name, KillRewardType type)
    {
        // Each call makes a new prefab, so two calls with the same type give separate objects with
        // their own amounts. The mob and boss KMF drops are built this way.
        KillRewardPickUp p = global::Build.Prefab<KillRewardPickUp>(name);
        // Drop adds the rigidbody and the controller before the trigger sphere is added.
        Drop(p.gameObject);
        // The pickup's trigger sphere has radius 0.4, the same as the booster drop's.
        SphereCollider c = p.gameObject.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 0.4f;
        p.type = type;
        p.speed = 8f;
        // Every pickup gets the same three arrays, whatever its type.
        p.rewardBulletPrefs = rewardBullets;
        p.rewardClothesPrefs = rewardClothes;
        p.rewardWeaponsPrefs = rewardWeapons;
        return p;
    }

    // A booster pickup (TalteLix.Booster) under the drop that it destroys when collected.
    static GameObject BoosterDrop()
    {
        // The drop root gets the physics body and the controller, and the booster sits on a child.
        GameObject drop = Drop(Engine.NewPrefab("BoosterDrop"));
        TalteLix.Booster b = global::Build.Add<TalteLix.Booster>("Booster", drop.transform);
        // A newly added child starts on the default layer, so the drop's Ignore Raycast layer is
        // copied to it by hand.
        b.gameObject.layer = drop.layer;
        SphereCollider c = b.gameObject.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 0.4f;
        b.sRenderer = b.gameObject.AddComponent<SpriteRenderer>();
        // One BoosterBase is made per listed type, four in all, and each has only its busterType
        // set.
        b.busterBase = System.Array.ConvertAll(new[] { BoosterType.Health, BoosterType.MagnetRange, BoosterType.Speed, BoosterType.Armor },
            t => new TalteLix.Booster.BoosterBase { busterType = t });
        return drop;
    }

    // ---- the debug tools kept in the code ----

    // The developers' debug panel: bullet cycling, level loading, daily reward test, gamepad test, spline walker and decorator.
    static void DebugTools()
    {
        // No parent is given, so the panel is a root object outside the screens that Canvas turns
        // into prefabs.
        Transform t = global::Build.Obj("DebugPanel").transform;
        // The ChangeBulletTest component is created on the panel and used at once as the button's
        // target.
        global::Build.Button(t, "ChangeBulletBtn", global::Build.Add<ChangeBulletTest>("ChangeBulletTest", t), "click");

        LoadLevelButton load = global::Build.Add<LoadLevelButton>("LoadLevel", t);
        load.levelNumberField = global::Build.Add<InputField>("LevelField", load.transform);
        // The level field starts with 2 as its text.
        load.levelNumberField.text = "2";
        global::Build.Button(t, "LoadLevelBtn", load, "click");

        DailyRewardTester daily = global::Build.Add<DailyRewardTester>("DailyRewardTester", t);
        global::Build.Button(t, "DailyRewardTestBtn", daily, "GetRewardTest");
        global::Build.Button(t, "DailyRewardResetBtn", daily, "Reset");

        GamePadTester pad = global::Build.Add<GamePadTester>("GamePadTester", t);
        pad.textField = global::Build.Text(pad.transform, "GamePadText");
        // The tester starts inactive. Its button is given the tester's GameObject, SetActive and
        // true, so it can turn the tester on but nothing here turns it off again.
        pad.gameObject.SetActive(false);
        global::Build.Button(t, "GamePadTestBtn", pad.gameObject, "SetActive", true);

        BezierSpline spline = global::Build.Add<BezierSpline>("DebugSpline", t);
        // The spline sits 50 units below the origin; the minimap rig is further down, at -100.
        spline.transform.position = new Vector3(0, -50, 0);
        spline.AddCurve();
        // The walker and the decorator are root objects, not children of the panel, and both read
        // the same spline.
        SplineWalker walker = global::Build.Add<SplineWalker>("SplineWalker");
        walker.spline = spline;
        walker.duration = 2f;
        walker.lookForward = true;
        walker.mode = SplineWalkerMode.PingPong;
        SplineDecorator deco = global::Build.Add<SplineDecorator>("SplineDecorator");
        deco.spline = spline;
        deco.frequency = 3;
        deco.items = new[] { Engine.NewPrefab("Marker").transform };
    }
}
