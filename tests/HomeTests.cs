/*
 * Checks the home scene. A local TCP time server is started on a free port once for the whole
 * class, answers the daily reward loader, and is stopped on dispose. Each test builds a saved
 * profile through Home, starts the host with it and a time URL, presses the menu's start button
 * and lands in the home scene while listening for DailyRewardLoader's answer. Helpers then move
 * the player onto an item and press E, read UI Text values by object name, and click buttons by
 * name and index. The tests cover walking and the robot, the shop, bank, stands, daily reward,
 * level scheme and money panel, and the rules for payment, rents, daily days and real-money items.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TimeServerFixture : IDisposable
{
    /// <summary>
    /// Port 0 lets the listener take any free port, and Url reads back the one it got.
    /// </summary>
    public readonly TcpListener Listener = TimeServer.Start(0);
    public string Url { get { return "http://127.0.0.1:" + TimeServer.Port(Listener) + "/GetTime.php"; } }
    public void Dispose() { TimeServer.Stop(Listener); }
}

/// <summary>
/// xUnit builds one TimeServerFixture for the class and passes it to each test, so all tests share
/// the running server.
/// </summary>
public class HomeTests : IClassFixture<TimeServerFixture>
{
    readonly string url;
    public HomeTests(TimeServerFixture server) { url = server.Url; }

    // ---- helpers ----

    DailyRewardResultArgs? daily;

    /// <summary>A saved profile past the tutorial with the given keys, then the menu's start button takes it home.
    /// Unless firstDay, the daily reward was already taken today, so it grants nothing here.</summary>
    string Home(Action save = null, string prefs = null, string timeUrl = null, bool firstDay = false)
    {
        // With no prefs given, a new profile is recorded; passing prefs returned by an earlier
        // call starts from that profile again.
        prefs = prefs ?? TestHost.Saved(() =>
        {
            PlayerPrefs.SetInt("GDPR_AGREE", 1);
            PlayerPrefs.SetInt("TUTOR_COMPLETE", 1);
            // Storing today's date under DAILY_DATE marks the reward as taken. firstDay leaves it
            // out, so the loader may grant day one.
            if (!firstDay) PlayerPrefs.SetString("DAILY_DATE", DateTime.Now.Date.ToString());
            save?.Invoke();
        });
        // Without a timeUrl, the fixture's server answers.
        TestHost.Start(prefs, timeUrl ?? url);
        // daily is cleared before the start button is pressed, so DailyResult waits for this
        // start's answer and not an earlier one.
        daily = null;
        DailyRewardLoader.OnTimeReceived += e => daily = e;
        TestHost.Click("StartBtn");
        Engine.Frames(2);
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        return prefs;
    }

    /// <summary>Waits for the loader's answer (the time server answers in real time; heard before the popup hears it) and returns whether it rewards.</summary>
    bool DailyResult()
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        // Real seconds, not frames, bound the wait, since the server answers outside the engine's
        // time. Each pass steps one frame and sleeps 1 ms.
        while (daily == null && DateTime.Now < end) { Engine.Frame(); System.Threading.Thread.Sleep(1); }
        Assert.True(daily != null, "no answer from the daily reward loader");
        // One more frame lets the popup hear the answer, which must be shown exactly when the
        // answer is a success.
        Engine.Frames(1);
        Assert.Equal(daily.Value.success, TestHost.Shown<DailyRewardPopup>());
        return daily.Value.success;
    }

    static Transform Me { get { return Control.instance.transform; } }

    /// <summary>Walks the player into the item's zone and presses the activate key.</summary>
    static void Activate<T>() where T : ActivatedItemPaused
    {
        T item = UnityEngine.Object.FindObjectOfType<T>();
        // Placing the player on the item puts him in its zone, and two frames let the zone
        // register him before E is pressed.
        Me.position = item.transform.position;
        Engine.Frames(2);
        Engine.PressKey(KeyCode.E);
        Engine.Frames(2);
    }

    static string[] Texts(string name)
    {
        // Returns all active Text objects of that name, in the order FindObjectsOfType gives; Text
        // below insists on exactly one.
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.name == name).Select(t => t.text).ToArray();
    }

    static string Text(string name) { return Texts(name).Single(); }

    static void Click(string button, int index = 0)
    {
        // index picks among same-named buttons, such as shop tiles, in FindObjectsOfType order.
        // onClick runs directly and one frame follows.
        Button b = UnityEngine.Object.FindObjectsOfType<Button>().Where(x => x.name == button).ElementAt(index);
        b.onClick.Invoke();
        Engine.Frames(1);
    }

    static void OwnAllBullets()
    {
        foreach (string b in new[] { "FIRE", "POISON", "ELECTRIC", "WATER", "FRACTION", "EXPLOSIVE", "GRENADE" }) PlayerPrefs.SetInt("SHOP_BULLET_" + b, 1);
    }

    static string RentedFor(TimeSpan ago, TimePeriodTime period)
    {
        // The start time is now minus ago, written by DateTime.ToString; 3630 s ago on a 12-hour
        // rent leaves 10:59:30.
        return JsonUtility.ToJson(new RentData { startRentTime = (DateTime.Now - ago).ToString(), rentPeriod = period });
    }

    // ---- one test a job ----

    [Fact]
    public void H1_WalkingTheHomeRoomWithCameraLimitsAndTheRobotWalkingAndSpeaking()
    {
        Home();
        Vector3 start = Me.position;
        Engine.SetAxis("Horizontal", 1);
        // 100 frames of right input carry the player more than 5 units.
        Engine.Frames(100);
        Engine.SetAxis("Horizontal", 0);
        Assert.True(Me.position.x > start.x + 5, "walked " + Me.position);
        Engine.Frames(100);
        // The camera settles at x = 4 instead of staying with him, and the checks below expect the
        // same after its target is set again.
        Assert.Equal(4f, CameraFollow.instance.transform.position.x, 2);
        // Setting the target again keeps the home limits; a second camera follow leaves the first one in charge.
        CameraFollow follow = CameraFollow.instance;
        follow.SetTarget(follow.target);
        new GameObject("SecondCamera").AddComponent<CameraFollow>();
        Engine.Frames(100);
        Assert.Same(follow, CameraFollow.instance);
        Assert.Equal(4f, follow.transform.position.x, 2);
        // The room's walls stop him.
        Engine.SetAxis("Vertical", 1);
        Engine.Frames(100);
        Engine.SetAxis("Vertical", 0);
        // Holding forward for 100 frames leaves him between z 4 and 6, where the wall holds him.
        Assert.InRange(Me.position.z, 4f, 6f);

        RoboTrader robot = UnityEngine.Object.FindObjectOfType<RoboTrader>();
        Vector3 robotStart = robot.transform.position;
        // Within 1000 frames the robot must move more than 1 unit from where it stood, with its
        // walk animation on.
        Assert.True(TestHost.FramesUntil(() => Vector3.Distance(robot.transform.position, robotStart) > 1f, 1000));
        Assert.True(robot.GetComponentInChildren<Animator>().GetBool("walk"));

        // 2.5 units from the robot is close enough for it to greet him, which also stores
        // HOME_TRADER_HELLO.
        Me.position = robot.transform.position + new Vector3(2.5f, 0, 0);
        Engine.Frames(2);
        Assert.True(RoboTraderSpeaker.instance.isSpeaking);
        Assert.Equal("Hello, stranger! Want to buy something?", Text("BubbleText"));
        Assert.Equal(1, PlayerPrefs.GetInt("HOME_TRADER_HELLO"));
        // After 260 frames the speech bubble is hidden again.
        Engine.Frames(260);
        Assert.False(RoboTraderSpeaker.instance.bubleCloud.activeSelf);
    }

    [Fact]
    public void H2_TraderShopSellsForKmfAndNkRentsABulletAndRefusesShortMoney()
    {
        Home(() => { PlayerPrefs.SetInt("KMF", 2000); PlayerPrefs.SetInt("NK", 40); });
        Activate<Trader>();
        Assert.True(TestHost.Shown<ShopPopUp>());
        Assert.True(PauseManager.IsPaused);

        TestHost.Click("BulletsBtn");
        // The prices of every bullet tile as shown, in tile order.
        Assert.Equal(new[] { "300", "50", "400", "60", "30", "80", "500", "70", "40", "800", "120", "60" }, Texts("Price"));
        Click("ShopTileBtn", 0);
        Assert.Equal("Fire bullet", Text("ProductTitle"));
        TestHost.Click("ShopBuyBtn");
        // Fire costs 300 KMF, taking 2000 to 1700, and the new total is saved at once.
        Assert.Equal(1700, MoneyManager.KMF);
        Assert.Equal(1700, PlayerPrefs.GetInt("KMF"));
        Assert.Equal(1, PlayerPrefs.GetInt("SHOP_BULLET_FIRE"));
        Assert.Equal(BulletType.Fire, BulletProperties.instance.GetEquippedType());
        Assert.Equal("Fire", PlayerPrefs.GetString(global::Player.BulletPrefsKey));

        Click("ShopTileBtn", 1);
        Assert.Equal("Poison bullet", Text("ProductTitle"));
        Assert.Contains("rent 12 hours", Texts("RentInfo"));
        TestHost.Click("ShopBuyBtn");
        // The rent costs 60 KMF here (1700 to 1640) and starts now, within 5 s.
        Assert.Equal(1640, MoneyManager.KMF);
        Assert.True(BulletRentManager.instance.IsRented(BulletType.Poision));
        Assert.InRange((DateTime.Now - BulletRentManager.instance.rentedBullets.Single(r => r.bulletType == BulletType.Poision).GetRentStartTime()).TotalSeconds, 0, 5);
        Assert.Equal(BulletType.Poision, BulletProperties.instance.GetEquippedType());

        Click("ShopTileBtn", 2);
        Assert.Equal("Electric bullet", Text("ProductTitle"));
        TestHost.Click("ShopBuyBtn");
        // Electric is paid in NK, taking 40 to 10 and leaving KMF alone.
        Assert.Equal(10, MoneyManager.NK);
        Assert.Equal(1640, MoneyManager.KMF);
        Assert.Equal(1, PlayerPrefs.GetInt("SHOP_BULLET_ELECTRIC"));

        TestHost.Click("ShopBackBtn");
        TestHost.Click("WeaponsBtn");
        Click("ShopTileBtn", 0);
        Assert.Equal("Crone", Text("ProductTitle"));
        TestHost.Click("ShopBuyBtn");
        // Crone costs 1500 KMF, leaving 140, and sets autoAimMultiple to 1.5.
        Assert.Equal(140, PlayerPrefs.GetInt("KMF"));
        Assert.Equal("Crone", PlayerPrefs.GetString("WEAPON_SKIN"));
        Assert.Equal(1.5f, WeaponBoosters.autoAimMultiple);

        TestHost.Click("ShopBackBtn");
        TestHost.Click("BulletsBtn");
        // The explosive tile is found by its 800 price. 140 KMF can't pay it, so nothing is bought
        // and Electric stays equipped.
        Click("ShopTileBtn", Texts("Price").ToList().IndexOf("800"));
        Assert.Equal("Explosive bullet", Text("ProductTitle"));
        TestHost.Click("ShopBuyBtn");
        Assert.Equal(140, MoneyManager.KMF);
        Assert.Equal(0, PlayerPrefs.GetInt("SHOP_BULLET_EXPLOSIVE"));
        Assert.Equal(BulletType.Electric, BulletProperties.instance.GetEquippedType());

        TestHost.Click("ShopCloseBtn");
        // 15 frames let the popup close before the checks.
        Engine.Frames(15);
        Assert.False(PauseManager.IsPaused);
        Assert.False(TestHost.Shown<ShopPopUp>());
        Assert.True(TestHost.Shown<GameScreen>());
    }

    [Fact]
    public void H3_BankSellsPacksAndARealMoneyPackEndsUnpaid()
    {
        Home(() => PlayerPrefs.SetInt("NK", 10));
        PurchaseFailureReason? failed = null;
        PurchaseManager.PurchaseFailed += (p, reason) => failed = reason;
        Activate<BankMachine>();
        Assert.True(TestHost.Shown<BankPopup>());
        // Four packs, in tile order.
        Assert.Equal(new[] { "1000", "5000", "10", "100" }, Texts("Count"));

        Click("BankTileBtn", 0);
        Assert.Equal("1000 KMF", Text("ProductTitle"));
        Assert.Equal("Get 1000 KMF", Text("ProductDescription"));
        // 1000 KMF for all 10 NK.
        TestHost.Click("BankBuyBtn");
        Assert.Equal(1000, PlayerPrefs.GetInt("KMF"));
        Assert.Equal(0, PlayerPrefs.GetInt("NK"));

        Click("BankTileBtn", 1);
        TestHost.Click("BankBuyBtn");
        // The real-money pack fails with PaymentDeclined and gives nothing.
        Assert.Equal(PurchaseFailureReason.PaymentDeclined, failed);
        Assert.Equal(1000, MoneyManager.KMF);

        Click("BankTileBtn", 2);
        TestHost.Click("BankBuyBtn");
        // The NK pack trades the 1000 KMF back for 10 NK.
        Assert.Equal(0, MoneyManager.KMF);
        Assert.Equal(10, PlayerPrefs.GetInt("NK"));
        TestHost.Click("BankCloseBtn");
        Assert.False(PauseManager.IsPaused);
    }

    [Fact]
    public void H4_StandsOfferOwnedAndRentedItemsAndChoosingEquipsAndSaves()
    {
        Home(() =>
        {
            PlayerPrefs.SetInt("SHOP_BULLET_FIRE", 1);
            PlayerPrefs.SetInt("SHOP_SKIN_BEATRIX", 1);
            // Water was rented 3630 s ago on 12 hours, leaving about 10:59; Fire and Beatrix are
            // owned outright.
            PlayerPrefs.SetString("RENT_BULLET_Water", RentedFor(TimeSpan.FromSeconds(3630), TimePeriodTime._12Hours));
        });
        Activate<BulletsStand>();
        Assert.True(TestHost.Shown<ChooseProductPopUp>());
        Assert.Equal("Basic bullet", Text("ProductTitle"));
        TestHost.Click("ChooseNextBtn");
        Assert.Equal("Fire bullet", Text("ProductTitle"));
        // Owned items show no rent timer.
        Assert.Empty(Texts("RentTimer"));
        TestHost.Click("ChooseNextBtn");
        Assert.Equal("Water bullet", Text("ProductTitle"));
        Assert.Equal("10:59", Text("RentTimer"));
        // Taking a frame as 0.02 s, 1600 frames are 32 s, which takes 10:59:30 left down to
        // 10:58:58.
        Engine.Frames(50 * 32);
        Assert.Equal("10:58", Text("RentTimer"));
        TestHost.Click("ChooseBtn");
        Assert.Equal(BulletType.Water, BulletProperties.instance.GetEquippedType());
        Assert.Equal("Water", PlayerPrefs.GetString(global::Player.BulletPrefsKey));
        Assert.False(PauseManager.IsPaused);

        Activate<ClothesStand>();
        Assert.Equal("Default outfit", Text("ProductTitle"));
        TestHost.Click("ChooseNextBtn");
        Assert.Equal("Beatrix", Text("ProductTitle"));
        // The stand tells the booster that the skin gives.
        Assert.Equal("More speed.", Text("ProductDescription"));
        TestHost.Click("ChooseBtn");
        Assert.Equal("Beatrix", PlayerPrefs.GetString("CHARACTER_SKIN"));
        // Choosing the skin saves it and also turns on its speed booster.
        Assert.True(BoosterManager.clothes_speedBooster);

        Activate<PetsStand>();
        Assert.Equal("Dog", Text("ProductTitle"));
        TestHost.Click("ChooseCloseBtn");
        Assert.False(PauseManager.IsPaused);
    }

    [Fact]
    public void H5_DailyRewardGrantsDayOneOnceADayAndNothingWhenTheServerFails()
    {
        string prefs = Home(firstDay: true);
        // On a first day with the server answering, day one rents one bullet type and equips it,
        // pays no KMF, and stores day 1 with today's date.
        Assert.True(DailyResult());
        BulletType rented = ((BulletType[])Enum.GetValues(typeof(BulletType))).Single(t => BulletRentManager.instance.IsRented(t));
        Assert.Equal(rented, BulletProperties.instance.GetEquippedType());
        Assert.Equal(1, PlayerPrefs.GetInt("DAILY_DAY_NUMB"));
        Assert.Equal(DateTime.Now.Date.ToString(), PlayerPrefs.GetString("DAILY_DATE"));
        Assert.Equal(0, MoneyManager.KMF);
        TestHost.Click("DailyOkBtn");
        Engine.Frames(40);
        Assert.False(TestHost.Shown<DailyRewardPopup>());

        Home(prefs: prefs);
        // A second start with that profile gets nothing: the day is still 1 and there is still one
        // rent.
        Assert.False(DailyResult());
        Assert.Equal(1, PlayerPrefs.GetInt("DAILY_DAY_NUMB"));
        Assert.Equal(1, ((BulletType[])Enum.GetValues(typeof(BulletType))).Count(t => BulletRentManager.instance.IsRented(t)));

        Home(OwnAllBullets, timeUrl: TestHost.NoTimeServer, firstDay: true);
        Assert.False(DailyResult());
        // With no time server the loader fails with this error, stores no date and pays nothing,
        // whatever the profile owns.
        Assert.StartsWith("The responce from the server is too long", daily.Value.error);
        Assert.False(PlayerPrefs.HasKey("DAILY_DATE"));
        Assert.Equal(0, MoneyManager.KMF + MoneyManager.NK);

        // The next home that hears the server pays day 1 once: the failed home's popup went with its scene.
        Host.TimeUrl = url;
        // Cleared so DailyResult waits for the reloaded scene's answer.
        daily = null;
        SceneManager.LoadScene("04 HOME");
        Engine.Frames(2);
        Assert.True(DailyResult());
        // Every bullet is owned, so day one pays 100 KMF instead of a rent.
        Assert.Equal(100, MoneyManager.KMF);
    }

    [Fact]
    public void H6_ExitOpensTheLevelSchemeAndContinueLoadsTheGame()
    {
        Home(() => { PlayerPrefs.SetInt("level", 2); PlayerPrefs.SetInt("levelFloor", 3); });
        Activate<ExitPlayTrigger>();
        Assert.True(TestHost.Shown<LevelSchemePopup>());
        Assert.True(PauseManager.IsPaused);
        Assert.Equal("Level 2", Text("LevelText"));
        Assert.Equal(new[] { "Floor 1", "Floor 2", "Floor 3" }, Texts("FloorTitle"));
        // With levelFloor 3, floors 1 and 2 show as done and Floor 2 holds the checkpoint.
        Assert.Equal(2, Texts("Done").Length);
        Assert.Equal("FloorTile(Clone)", UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == "CheckPoint").transform.parent.name);
        Assert.Equal("Floor 2", UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == "CheckPoint").transform.parent.Find("FloorTitle").GetComponent<Text>().text);
        Assert.Equal("Boss", Text("Boss"));

        TestHost.Click("ContinueBtn");
        Engine.Frames(2);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.False(PauseManager.IsPaused);

        // On the boss floor every floor is done and the last one holds the checkpoint.
        Home(() => PlayerPrefs.SetInt("levelFloor", -1));
        // open is called directly here, without the exit trigger.
        LevelSchemePopup.instance.open();
        Assert.Equal(3, Texts("Done").Length);
        Assert.Equal("Floor 3", UnityEngine.Object.FindObjectsOfType<Text>().Single(t => t.name == "CheckPoint").transform.parent.Find("FloorTitle").GetComponent<Text>().text);
    }

    [Fact]
    public void H7_MoneyPanelShowsTotalsAndTheTvVideoPays()
    {
        Home(() => { PlayerPrefs.SetInt("KMF", 250); PlayerPrefs.SetInt("NK", 7); });
        Assert.Equal("250", Text("KMFText"));
        Assert.Equal("7", Text("NKText"));
        Activate<TV>();
        // The TV video adds 100 KMF, which is saved and shown.
        Assert.Equal(350, PlayerPrefs.GetInt("KMF"));
        Assert.Equal("350", Text("KMFText"));
        // The home HUD offers settings, not pause.
        Assert.False(Host.Click("PauseBtn"));
        TestHost.Click("SettingsBtn");
        Assert.True(TestHost.Shown<SettingsScreen>());
        TestHost.Click("MoneyBtn");
        Assert.True(TestHost.Shown<BankPopup>());
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void PaymentTypeDecidesWhichMoneyPaysAndWhatCountsAsOwned()
    {
        Home(() => { PlayerPrefs.SetInt("KMF", 5000); PlayerPrefs.SetInt("NK", 20); });
        ScrOb_ShopItem cat = ShopBase.instance.GetItemsOfCategory(ShopCategoryType.pets)[1];
        ScrOb_ShopItem dog = ShopBase.instance.GetItemsOfCategory(ShopCategoryType.pets)[0];
        // The first pet is owned from the start. The second can't be bought with 20 NK, and
        // nothing is charged.
        Assert.True(dog.isPurchased);
        Assert.False(cat.Purchase());
        Assert.False(cat.isPurchased);
        Assert.Equal(5000, MoneyManager.KMF);
        Assert.Equal(20, MoneyManager.NK);

        ScrOb_ShopItem nkPack = ShopBase.instance.GetItemsOfCategory(ShopCategoryType.NK)[0];
        // Each NK pack costs 1000 KMF for 10 NK and can be bought again and again, so it never
        // counts as owned.
        Assert.True(nkPack.Purchase());
        Assert.True(nkPack.Purchase());
        Assert.False(nkPack.isPurchased);
        Assert.Equal(3000, MoneyManager.KMF);
        Assert.Equal(40, MoneyManager.NK);
        // The second pet then costs 25 NK (40 to 15), stays owned and is saved.
        Assert.True(cat.Purchase());
        Assert.True(cat.isPurchased);
        Assert.Equal(15, PlayerPrefs.GetInt("NK"));
    }

    [Fact]
    public void ExpiredRentsFallBackAndLiveOnesKeepTheirTimeLeft()
    {
        Home(() =>
        {
            PlayerPrefs.SetString(global::Player.BulletPrefsKey, "Water");
            PlayerPrefs.SetString("RENT_BULLET_Water", RentedFor(TimeSpan.FromHours(13), TimePeriodTime._12Hours));
            PlayerPrefs.SetString("CHARACTER_SKIN", "Beatrix");
            PlayerPrefs.SetString("RENT_SKIN_Beatrix", RentedFor(TimeSpan.FromDays(2), TimePeriodTime._3Days));
        });
        // Water's 12-hour rent ended an hour ago, so the equipped bullet falls back to Base and
        // the rent key is removed.
        Assert.Equal(BulletType.Base, BulletProperties.instance.GetEquippedType());
        Assert.False(PlayerPrefs.HasKey("RENT_BULLET_Water"));
        Assert.True(SkinRentManager.instance.IsRented(CharacterSkinType.Beatrix));
        Assert.Equal("Beatrix", PlayerPrefs.GetString("CHARACTER_SKIN"));
        // Beatrix has one day of a 3-day rent left, 86400 s, less the few seconds start-up takes.
        Assert.InRange(SkinRentManager.instance.GetRentTimeLeft(CharacterSkinType.Beatrix), 86395, 86400);
    }

    [Fact]
    public void DailyDaysCountOnFromYesterdayAndStartOverAfterAGapOrTheSeventh()
    {
        // Every bullet owned, so each day pays money.
        foreach (var (daysAgo, lastDay, day, kmf) in new[] { (1, 3, 4, 300), (2, 5, 1, 100), (1, 7, 1, 100) })
        {
            // Each row is a last reward daysAgo days ago on day lastDay. Yesterday after day 3
            // moves to day 4 for 300 KMF; a two-day gap restarts at day 1; after day 7, day 1
            // comes again.
            Home(() =>
            {
                OwnAllBullets();
                PlayerPrefs.SetString("DAILY_DATE", DateTime.Now.Date.AddDays(-daysAgo).ToString());
                PlayerPrefs.SetInt("DAILY_DAY_NUMB", lastDay);
            });
            Assert.True(DailyResult());
            Assert.Equal(day, PlayerPrefs.GetInt("DAILY_DAY_NUMB"));
            Assert.Equal(kmf, MoneyManager.KMF);
        }
    }

    [Fact]
    public void RealMoneyItemIsOwnedOnlyOnceTheStorePaid()
    {
        Home();
        Activate<Trader>();
        TestHost.Click("WeaponsBtn");
        Click("ShopTileBtn", 1);
        // Golden Rush is the second tile on the weapons page.
        Assert.Equal("Golden Rush", Text("ProductTitle"));
        TestHost.Click("ShopBuyBtn");
        ScrOb_ShopItem gold = ShopBase.instance.GetItemsOfCategory(ShopCategoryType.weapons)[2];
        // Without the store's payment, the buy leaves it unowned and the skin unchanged.
        Assert.False(gold.isPurchased);
        Assert.Equal("DefaultDoubleBarrel", PlayerPrefs.GetString("WEAPON_SKIN"));

        // After PayNextPurchaseForTest, the same buy succeeds.
        BillingStandIn.PayNextPurchaseForTest();
        TestHost.Click("ShopBuyBtn");
        Assert.True(gold.isPurchased);
        Assert.Equal("GoldenRush", PlayerPrefs.GetString("WEAPON_SKIN"));
        Assert.Equal(1.5f, WeaponBoosters.magnetRangeMultiple);
        // Only one price, 1500, stays on the weapons page after the buy.
        Assert.Equal(new[] { "1500" }, Texts("Price"));
    }
}
