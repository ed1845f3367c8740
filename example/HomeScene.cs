// The host's part: the "04 HOME" scene as the scene file would hold it, made in code.
using UnityEngine;
using UnityEngine.UI;

public static class HomeScene
{
    /// <summary>
    /// Managers.Build has to run first: it builds the shared managers and returns the player, which
    /// global::Build.Controls then takes with the Vector3 (0, 12, -8) and the number 55. The room,
    /// its items, the trader and the canvas follow.
    /// </summary>
    public static void Build()
    {
        GameObject player = Managers.Build();
        // The global:: prefix is required throughout this class. Inside HomeScene, the bare name
        // Build means this class's own Build method, not the top-level Build class.
        global::Build.Controls(player, new Vector3(0, 12, -8), 55);

        Home home = global::Build.Add<Home>("Home");
        // At sets a world position, so the corners land at (-4, -3) and (4, 3) whatever the Home
        // object's own position is at that moment.
        home.leftBottomCorner = At("LeftBottomCorner", home.transform, -4, -3);
        home.rightTopCorner = At("RightTopCorner", home.transform, 4, 3);
        // The four numbers -11, -6, 11, 6 enclose every position placed below: items run from x -7
        // to 9 and z -4 to 4, and the trader's route lies at z 4.
        global::Build.Walls(-11, -6, 11, 6);

        Robot();
        Item<BankMachine>("BankMachine", 7, 4);
        BulletsStand bullets = Item<BulletsStand>("BulletsStand", -7, -4);
        bullets.icon = global::Build.Add<SpriteRenderer>("Icon", bullets.transform);
        Item<ClothesStand>("ClothesStand", -3, -4);
        Item<PetsStand>("PetsStand", 1, -4);
        // "game" has to match a name that Host.Start registers with Engine.RegisterScene, or the
        // exit has no scene to load.
        Item<TV>("TV", 7, -4).rewardKMF = 100;
        Item<ExitPlayTrigger>("ExitPlayTrigger", 9, 0).sceneName = "game";

        GameplayCanvas canvas = global::Build.Add<GameplayCanvas>("GameplayCanvas");
        // The array order is the order GameplayCanvas holds its screens. screenToOpenByDefault is
        // then set to 0, and GameScreen is the first entry.
        canvas.screensInsts = new UiScreen[] { GameScreen(), Shop(), Bank(), ChooseProduct(), DailyReward(), LevelScheme(), Prefabs.Settings() };
        // Each screen built above is turned into a prefab here, after its whole content is in
        // place.
        foreach (UiScreen s in canvas.screensInsts) Prefabs.ToPrefab(s.gameObject);
        canvas.screenToOpenByDefault = 0;
    }

    /// <summary>
    /// Creates a named child of parent and puts it at world (x, 0, z). The height is always 0, so
    /// only the two floor coordinates vary.
    /// </summary>
    static Transform At(string name, Transform parent, float x, float z)
    {
        Transform t = global::Build.Obj(name, parent).transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    // An interactable with its activating zone: a trigger child that the player walks into.
    static T Item<T>(string name, float x, float z, float radius = 1.2f) where T : ActivatedItemPaused
    {
        T item = global::Build.Add<T>(name);
        // Every interactable stands at height 0.5. Only x and z come from the caller.
        item.transform.position = new Vector3(x, 0.5f, z);
        // The trigger child is always named "Zone". Robot later looks the trader's zone up by that
        // exact name.
        global::Build.Trigger<ActivatedItemTrigger>("Zone", item.transform, radius);
        return item;
    }

    // The trader robot: its route, walk, the trader's zone that opens the shop and its speech bubble.
    static void Robot()
    {
        // Three route points sit at z 4, at x -6, -3 and 0. The robot itself starts at (-3, 4), on
        // the middle point.
        Transform route = global::Build.Obj("TraderRoute").transform;
        At("Point1", route, -6, 4);
        At("Point2", route, -3, 4);
        At("Point3", route, 0, 4);

        // Built through Item, so the trader gets the same "Zone" trigger as the other stands, with
        // radius 1.5 instead of the default 1.2.
        Trader trader = Item<Trader>("TraderRobot", -3, 4, 1.5f);
        GameObject robot = trader.gameObject;
        Rigidbody rb = robot.AddComponent<Rigidbody>();
        // A kinematic body without gravity is not moved by physics forces, so the robot's motion
        // along the route comes from code only.
        rb.isKinematic = true;
        rb.useGravity = false;
        // The Animator sits on a "Body" child rather than the robot root. RoboTrader reaches it
        // through animController.
        RoboTraderAnimController anim = global::Build.Add<RoboTraderAnimController>("Body", robot.transform);
        anim.anim = anim.gameObject.AddComponent<Animator>();
        anim.anim.runtimeAnimatorController = RobotController();
        RoboTrader rt = robot.AddComponent<RoboTrader>();
        rt.minRestDuration = 1f;
        rt.maxRestDuration = 3f;
        rt.speed = 1.5f;
        rt.routeParent = route;
        rt.animController = anim;
        rt.notes = global::Build.Add<RoboTraderNotes>("Notes", robot.transform);
        // This relies on Item having created a child named "Zone". If that name changes there,
        // Find returns null and this line throws.
        rt.highlightedTrigger = robot.transform.Find("Zone").gameObject.AddComponent<HighlightedItem>();

        global::Build.Speaker(robot.transform);

        // The hello trigger has radius 3 around the same center as the 1.5 shop zone, so a player
        // walking up enters it before reaching the shop zone.
        InteractableObject_Tutorial hello = global::Build.Trigger<InteractableObject_Tutorial>("HelloZone", robot.transform, 3f);
        hello.prefKey = "HOME_TRADER_HELLO";
        hello.roboSpeechCode = "ID_TRADER_HELLO";
    }

    static AnimatorController RobotController()
    {
        // Two looping states, "idle" and "walk". Both transitions hang on the single bool "walk":
        // one call pairs true with one order of the two states, the other pairs false with the
        // reverse order.
        var c = new AnimatorController();
        c.AddState("idle", 1f, true);
        c.AddState("walk", 1f, true);
        c.AddBool("walk", true, "walk", "idle");
        c.AddBool("walk", false, "idle", "walk");
        return c;
    }

    // ---- screens (prefabs that GameplayCanvas instantiates), popups with their content under one Panel ----

    static GameScreen GameScreen()
    {
        // The out value w is the Panel that holds the popup's content. Every child below is
        // created under it, not under the popup root.
        GameScreen s = global::Build.Popup<GameScreen>("GameScreen", null, out Transform w);
        s.healthText = global::Build.Text(w, "HealthText");
        s.armorText = global::Build.Text(w, "ArmorText");
        s.miniMapBtn = global::Build.Add<Button>("MiniMapBtn", w);
        s.minimapMap = global::Build.Obj("MinimapMap", w);
        Prefabs.Hud(s, w);
        return s;
    }

    static ShopPopUp Shop()
    {
        ShopPopUp s = global::Build.Popup<ShopPopUp>("ShopPopUp", null, out Transform w);
        s.categoriesHolder = global::Build.Obj("Categories", w).transform;
        // Only these four categories get buttons. The KMF and NK categories that
        // Managers.ShopItems also defines get none here.
        foreach (ShopCategoryType type in new[] { ShopCategoryType.bullets, ShopCategoryType.clothes, ShopCategoryType.weapons, ShopCategoryType.pets })
        {
            // The button name is the enum name with its first letter upper-cased plus "Btn", so
            // bullets gives "BulletsBtn" and pets gives "PetsBtn".
            ShopCategory category = global::Build.Add<ShopCategory>(char.ToUpper(type.ToString()[0]) + type.ToString().Substring(1) + "Btn", s.categoriesHolder);
            category.categoryType = type;
            // The listener names its method by the string "chooseBtnClick". That string must stay
            // in step with the method name on ShopCategory.
            category.gameObject.AddComponent<Button>().onClick.AddPersistentListener(category, "chooseBtnClick");
        }
        s.productsHolder = global::Build.Obj("Products", w).transform;
        s.productsParent = global::Build.Obj("Tiles", s.productsHolder).transform;
        // The tile is a prefab, not a scene object. The shop clones it into productsParent, the
        // "Tiles" child of productsHolder.
        s.shopProductPref = Tile<ShopProduct>("ShopTile");
        // The selection controls go under productsHolder together with the tiles, while the close
        // button below sits directly on the panel.
        Selection(s.productsHolder, s, "Shop", out s.productTitle, out s.productDescription, out s.buyBtn);
        global::Build.Button(s.productsHolder, "ShopBackBtn", s, "goToCategories");
        global::Build.Button(w, "ShopCloseBtn", s, "closePopUpBtnClick");
        return s;
    }

    // A product tile prefab: icon, background, price, payment icons, rent info; its button selects it.
    static T Tile<T>(string name) where T : ShopProduct
    {
        // Every tile is a prefab whose own GameObject also carries the background Image.
        T t = global::Build.Prefab<T>(name);
        t.iconImage = global::Build.Add<Image>("Icon", t.transform);
        t.baseBackground = t.gameObject.AddComponent<Image>();
        t.prodPriceText = global::Build.Text(t.transform, "Price");
        // The payment icons and the rent block are stored as GameObjects, not as Text. The "rent
        // 12 hours" wording is only their initial text.
        t.iconKMF = global::Build.Text(t.transform, "IconKMF", "KMF").gameObject;
        t.iconNK = global::Build.Text(t.transform, "IconNK", "NK").gameObject;
        t.rentInfoBlock = global::Build.Text(t.transform, "RentInfo", "rent 12 hours").gameObject;
        // Gives "ShopTileBtn" or "BankTileBtn", depending on the name passed in.
        global::Build.Button(t.transform, name + "Btn", t, "chooseBtnClick");
        return t;
    }

    // The shop's and the bank's selected product: title, description, buy, next and previous.
    static void Selection(Transform parent, UiScreen s, string prefix, out Text title, out Text description, out GameObject buy)
    {
        // The prefix keeps button names distinct between the two popups, such as "ShopBuyBtn" and
        // "BankBuyBtn". Host.Click takes the first interactable button with a matching name.
        title = global::Build.Text(parent, "ProductTitle");
        description = global::Build.Text(parent, "ProductDescription");
        // Only the buy button's GameObject is handed back. Next and previous are wired to the
        // screen and not kept.
        buy = global::Build.Button(parent, prefix + "BuyBtn", s, "OnBuyBtnClick").gameObject;
        global::Build.Button(parent, prefix + "NextBtn", s, "SelectNext");
        global::Build.Button(parent, prefix + "PrevBtn", s, "SelectPrevious");
    }

    static BankPopup Bank()
    {
        BankPopup s = global::Build.Popup<BankPopup>("BankPopup", null, out Transform w);
        s.productsParent = global::Build.Obj("Tiles", w).transform;
        BankProduct tile = Tile<BankProduct>("BankTile");
        // The bank tile is the shop tile plus a "Count" text.
        tile.countText = global::Build.Text(tile.transform, "Count");
        s.shopProductPref = tile;
        // Unlike the shop, the bank puts its selection controls straight on the panel.
        Selection(w, s, "Bank", out s.productTitle, out s.productDescription, out s.buyBtn);
        global::Build.Button(w, "BankCloseBtn", s, "closePopUpBtnClick");
        return s;
    }

    static ChooseProductPopUp ChooseProduct()
    {
        ChooseProductPopUp s = global::Build.Popup<ChooseProductPopUp>("ChooseProductPopUp", null, out Transform w);
        // The rent timer lives on the popup root, while its text sits inside RentPanel.
        RentTimerUI timer = s.gameObject.AddComponent<RentTimerUI>();
        s.prodIcon = global::Build.Add<Image>("ProductIcon", w);
        s.prodTitle = global::Build.Text(w, "ProductTitle");
        s.prodDescription = global::Build.Text(w, "ProductDescription");
        s.rentPanel = global::Build.Obj("RentPanel", w);
        timer.timerText = global::Build.Text(s.rentPanel.transform, "RentTimer");
        global::Build.Button(w, "ChooseNextBtn", s, "nextProductBtnClick");
        global::Build.Button(w, "ChoosePrevBtn", s, "prevProductBtnClick");
        global::Build.Button(w, "ChooseBtn", s, "chooseBtnClick");
        global::Build.Button(w, "ChooseCloseBtn", s, "closePopUpBtnClick");
        return s;
    }

    // The seven days: day 1 and 7 rent a bullet, 3 clothes, 5 a gun, each with money when all is owned.
    static ScrOb_DailyReward[] DailyRewards()
    {
        // Index i is day i + 1. The two money tables below are read by that same index, so day 7
        // (i = 6) gets 500 KMF and 5 NK.
        var days = new ScrOb_DailyReward[7];
        int[] kmf = { 100, 200, 0, 300, 0, 0, 500 };
        int[] nk = { 0, 0, 5, 0, 10, 15, 5 };
        for (int i = 0; i < 7; i++)
        {
            days[i] = ScriptableObject.CreateInstance<ScrOb_DailyReward>();
            days[i].name = "DailyReward" + (i + 1);
            days[i].kmfReward = kmf[i];
            days[i].nkReward = nk[i];
            // Only day 1 (i = 0) rents its bullet for 12 hours. Every other day's bullet, weapon
            // and skin period is 3 days.
            days[i].bulletReward = new DailyRewardNamespace.DailyRewardBullet { timePeriod = i == 0 ? TimePeriodTime._12Hours : TimePeriodTime._3Days };
            days[i].weaponReward = new DailyRewardNamespace.DailyRewardWeapon { timePeriod = TimePeriodTime._3Days };
            days[i].skinReward = new DailyRewardNamespace.DailyRewardClothes { timePeriod = TimePeriodTime._3Days };
        }
        // Every day carries all three reward objects, but only the include flags decide which are
        // given: days 1 and 7 the bullet, day 3 the skin, day 5 the gun.
        days[0].includeBullet = days[6].includeBullet = true;
        days[2].includeCharacterSkin = true;
        days[4].includeGunSkin = true;
        return days;
    }

    static DailyRewardPopup DailyReward()
    {
        DailyRewardPopup s = global::Build.Popup<DailyRewardPopup>("DailyRewardPopup", null, out Transform w);
        s.dayRewards = DailyRewards();
        // One item per day, the same length as dayRewards, so index i on both sides refers to the
        // same day.
        s.dayItems = new DayRewardItem[7];
        for (int i = 0; i < 7; i++)
        {
            DayRewardItem day = global::Build.Add<DayRewardItem>("Day" + (i + 1), w);
            day.animator = day.gameObject.AddComponent<Animator>();
            day.dayNumb = i + 1;
            day.dayTitle = global::Build.Text(day.transform, "DayTitle");
            // A rent text is built only where some include flag is set, that is for days 1, 3, 5
            // and 7.
            bool rent = s.dayRewards[i].includeBullet || s.dayRewards[i].includeGunSkin || s.dayRewards[i].includeCharacterSkin;
            if (rent)
            {
                day.rentValue = global::Build.Text(day.transform, "RentValue");
                // These values mirror the periods set in DailyRewards, 12 hours for day 1 and 3
                // days otherwise. Changing one side alone makes the shown text and the reward
                // disagree.
                day.idForRent = i == 0 ? "ID_HOURS" : "ID_DAYS";
                day.rentDurationNumb = i == 0 ? 12 : 3;
            }
            s.dayItems[i] = day;
        }
        global::Build.Button(w, "DailyOkBtn", s, "closePopUpBtnClick");
        return s;
    }

    static LevelSchemePopup LevelScheme()
    {
        LevelSchemePopup s = global::Build.Popup<LevelSchemePopup>("LevelSchemePopup", null, out Transform w);
        s.levelField = global::Build.Text(w, "LevelText");
        GameObject scroll = global::Build.Obj("Scroll", w);
        // Scroll and Container get the same 1600 by 300 size. The slider on Scroll is handed the
        // container's RectTransform, fetched just after it is added.
        scroll.AddComponent<RectTransform>().sizeDelta = new Vector2(1600, 300);
        GameObject container = global::Build.Obj("Container", scroll.transform);
        container.AddComponent<RectTransform>().sizeDelta = new Vector2(1600, 300);
        s.container = container.AddComponent<LevelSchemeContainer>();
        s.schemeSlider = scroll.AddComponent<LevelSchemeSlider>();
        s.schemeSlider.container = container.GetComponent<RectTransform>();

        // The home button, floor tile and boss tile are prefabs that the popup clones into its
        // container.
        LevelSchemeHomeBtn home = global::Build.Prefab<LevelSchemeHomeBtn>("SchemeHome");
        home.gameObject.AddComponent<RectTransform>();
        global::Build.Button(home.transform, "SchemeHomeBtn", home, "OnHomeBtnClick");
        home.checkPoint = global::Build.Text(home.transform, "CheckPoint", "Checkpoint").gameObject;
        s.homeBtnPref = home;

        FloorTile floor = global::Build.Prefab<FloorTile>("FloorTile");
        floor.gameObject.AddComponent<RectTransform>();
        floor.title = global::Build.Text(floor.transform, "FloorTitle");
        floor.baseTileImg = global::Build.Add<Image>("Tile", floor.transform);
        floor.checkPointFlag = global::Build.Text(floor.transform, "CheckPoint", "Checkpoint").gameObject;
        floor.checkBoxImg = global::Build.Text(floor.transform, "Done", "Done").gameObject;
        s.floorTilePref = floor;

        // The boss tile is a plain prefab GameObject with no script, only a RectTransform and a
        // "Boss" text.
        GameObject boss = Engine.NewPrefab("BossTile");
        boss.AddComponent<RectTransform>();
        global::Build.Text(boss.transform, "Boss", "Boss");
        s.bossTilePref = boss;

        global::Build.Button(w, "ContinueBtn", s, "OnContinueBtnClick");
        global::Build.Button(w, "SchemeCloseBtn", s, "closePopUpBtnClick");
        return s;
    }
}
