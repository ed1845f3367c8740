/*
 * Plays runs through the game scene, with TestHost and Engine stepping frames, to cover kill
 * rewards and their pickup, booster caps, damage order and death, the ad-paid last chance and game
 * over, the pause popup, floor exits with checkpoints, the boss floor's win, session money, saved
 * progress across restarts and the debug tools. The helpers imitate play. ClearFloor enters every
 * room and kills its enemies until LevelFloor reports clear, UseExit enters the exit's room and
 * presses E in its trigger zone, and Die drops god mode just long enough for a lethal hit. Most
 * asserts read static counters on Control, MoneyManager and BoosterManager, Time.timeScale, the
 * shown popups and saved PlayerPrefs keys.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunFlowTests
{
    // ---- helpers ----

    /// <summary>Each room entered as the tunnel does it, its enemies killed, until the floor counts as clear.</summary>
    static void ClearFloor()
    {
        // For each room, lightUp comes before enterRoom, the order the tunnel uses; a hit of 1000
        // with the base bullet is expected to kill any enemy.
        foreach (Room room in TestHost.Rooms())
        {
            room.lightUp();
            room.enterRoom();
            foreach (Enemy e in room.GetComponentsInChildren<Enemy>()) e.Hit(1000, BulletType.Base);
        }
        // Clearing can take several frames to register, so the floor is polled for up to 200
        // frames rather than checked once.
        Assert.True(TestHost.FramesUntil(() => LevelFloor.inst.IsClear, 200));
    }

    /// <summary>Enters the exit's room as the tunnel does, stands in the exit's zone and presses the activate key.</summary>
    static void UseExit(Control pl, Transform exit)
    {
        // Climbs parents until one has a Room, so the exit is expected to sit somewhere under a
        // Room.
        Transform t = exit;
        while (t.GetComponent<Room>() == null) t = t.parent;
        t.GetComponent<Room>().lightUp();
        t.GetComponent<Room>().enterRoom();
        // The player is placed on the ActivatedItemTrigger and given two frames in the zone before
        // E is pressed; one more frame lets the press be handled.
        pl.transform.position = exit.GetComponentInChildren<ActivatedItemTrigger>().transform.position;
        Engine.Frames(2);
        Engine.PressKey(KeyCode.E);
        Engine.Frames(1);
    }

    static void Die(Control pl)
    {
        // With god mode off, a hit of 100 is meant to clear armor and all lives; 55 frames then
        // let the death popup come up, and god mode returns so later stray hits do nothing.
        pl.godMode = false;
        pl.Hit(100);
        Engine.Frames(55);
        pl.godMode = true;
    }

    // ---- G7 kill rewards ----

    [Fact]
    public void KillsDropRewardsThatAreTakenByWalkingOverThem()
    {
        // god: false so the Life and Armor pickups can be checked against real damage.
        Control pl = TestHost.Game(god: false);
        Vector3 center = MainRoom.inst.transform.position + Vector3.up * 0.5f;
        KillRewartProperties[] drops = GameScene.RoomEnemies[0].GetComponent<KillReward>().killProps;
        foreach (KillRewartProperties drop in drops)
        {
            KillRewardType type = drop.pref.GetComponent<KillRewardPickUp>()?.type ?? KillRewardType.None;
            pl.transform.position = center;
            // Life and Armor rewards need room to rise: Hit(armor + 1) empties armor and takes one
            // life, and Hit(1) takes one armor point.
            if (type == KillRewardType.Life) pl.Hit(Control.armor + 1);
            if (type == KillRewardType.Armor) pl.Hit(1);
            int lifes = Control.lifes, armor = Control.armor, kmf = MoneyManager.KMFsession, nk = MoneyManager.NKsession;
            // Snapshots taken before the kill; the switch below compares against them, and a drop
            // whose type is None must raise the summed booster values.
            float boosters = BoosterManager.availableLifes + BoosterManager.availableArmor + BoosterManager.speedMultiple + BoosterManager.magnetRangeMultiple;

            Enemy e = TestHost.Place<Enemy>(EnemyType.slowboat, center + new Vector3(4, 0, 4));
            // A fresh slowboat 4 units off on two axes carries only this drop, at chance 100, so
            // exactly one reward appears; Single below fails otherwise.
            e.GetComponent<KillReward>().killProps = new[] { new KillRewartProperties { pref = drop.pref, chance = 100 } };
            e.Hit(1000, BulletType.Base);
            Engine.Frames(40);
            KillRewardController reward = Object.FindObjectsOfType<KillRewardController>().Single();
            BulletType rolled = reward.GetComponentInChildren<RewardBullet>()?.type ?? BulletType.Base;
            // The reward must land more than 2 units from the player, so it is not taken before
            // the walk.
            Assert.True(Vector3.Distance(reward.transform.position, pl.transform.position) > 2f);
            TestHost.Walk(reward.transform.position);
            Engine.Frames(2);

            if (type == KillRewardType.Bullet)
            {
                Assert.True(TestHost.Shown<PickupPopUp>());
                // A bullet pickup pauses the game at timeScale 0 until PickupOkBtn closes the
                // popup; the equipped bullet then becomes the rolled type.
                Assert.Equal(0, Time.timeScale);
                // Level 1 rolls a poison or a carbon bullet; each has its own asset.
                Assert.Equal(BulletType.Carbon, BulletProperties.instance.FindPropertiesOfType(BulletType.Carbon).type);
                Assert.Equal(rolled == BulletType.Carbon ? "Carbon bullet" : "Poison bullet", PickupPopUp.inst.productName.text);
                TestHost.Click("PickupOkBtn");
                Engine.Frames(12);
                Assert.False(TestHost.Shown<PickupPopUp>());
                Assert.Equal(rolled, BulletProperties.instance.bulletProps.type);
            }
            // A destroyed Unity object compares equal to null, which is how a taken reward is
            // detected.
            Assert.True(reward == null, drop.pref.name + " was not taken");
            switch (type)
            {
                // KMF pickups add between 5 and 15; the other kinds add exactly one.
                case KillRewardType.KMF: Assert.InRange(MoneyManager.KMFsession - kmf, 5, 15); break;
                case KillRewardType.NK: Assert.Equal(nk + 1, MoneyManager.NKsession); break;
                case KillRewardType.Life: Assert.Equal(lifes + 1, Control.lifes); break;
                case KillRewardType.Armor: Assert.Equal(armor + 1, Control.armor); break;
                case KillRewardType.ClothesSkin: Assert.True(SkinRentManager.instance.IsRented(CharacterSkinType.Beatrix) || SkinRentManager.instance.IsRented(CharacterSkinType.CARL)); break;
                case KillRewardType.WeaponSkin: Assert.True(WeaponRentManager.instance.IsRented(WeaponSkinType.Crone) || WeaponRentManager.instance.IsRented(WeaponSkinType.GoldenRush)); break;
                case KillRewardType.None:
                    Assert.True(BoosterManager.availableLifes + BoosterManager.availableArmor + BoosterManager.speedMultiple + BoosterManager.magnetRangeMultiple > boosters);
                    break;
            }
            // The placed enemy is removed so enemies do not pile up across rounds.
            Object.Destroy(e.gameObject);
        }
    }

    [Fact]
    public void ADropIsTakenOnceThoughSeveralPhysicsStepsRunInOneFrame()
    {
        Control pl = TestHost.Game();
        GameObject nk = GameScene.RoomEnemies[0].GetComponent<KillReward>().killProps.First(p => p.pref.GetComponent<KillRewardPickUp>()?.type == KillRewardType.NK).pref;
        // The NK drop is spawned on the player, so physics picks it up in the next frame.
        GameObject drop = Object.Instantiate(nk, pl.transform.position, Quaternion.identity);
        Engine.Frames(1);
        // A slow frame catches up with a second physics step before it ends.
        Physics.Simulate(Time.fixedDeltaTime);
        Engine.Frames(1);
        // The drop is gone and counted once: the second contact in the same frame must not raise
        // NKsession to 2.
        Assert.True(drop == null);
        Assert.Equal(1, MoneyManager.NKsession);
    }

    [Fact]
    public void ARewardWithChance0NeverDropsAndOneWith100AlwaysDoes()
    {
        TestHost.Game();
        KillRewartProperties[] mob = GameScene.RoomEnemies[0].GetComponent<KillReward>().killProps;
        // Runs once with KillReward and once with its subclass KillRewardMob; each object gets a
        // chance-0 entry and a chance-100 entry.
        foreach (bool ownChances in new[] { true, false })
        {
            for (int i = 0; i < 20; i++)
            {
                GameObject go = new GameObject("Killed");
                go.transform.position = MainRoom.inst.transform.position;
                KillReward k = ownChances ? go.AddComponent<KillReward>() : go.AddComponent<KillRewardMob>();
                k.killProps = new[] { new KillRewartProperties { pref = mob[1].pref, chance = 0 }, new KillRewartProperties { pref = mob[0].pref, chance = 100 } };
                // SpawnRewards runs twice per object, yet 20 objects must give exactly 20 drops,
                // all KMF from mob[0]: the chance-0 entry never spawns and the second call adds
                // nothing.
                k.SpawnRewards();
                k.SpawnRewards();
            }
            Engine.Frames(1);
            KillRewardPickUp[] drops = Object.FindObjectsOfType<KillRewardPickUp>();
            Assert.Equal(20, drops.Length);
            Assert.All(drops, d => Assert.Equal(KillRewardType.KMF, d.type));
            // The drops are destroyed and a frame passes, so the second pass counts only its own.
            foreach (KillRewardPickUp d in drops) Object.Destroy(d.gameObject);
            Engine.Frames(1);
        }
    }

    [Fact]
    public void BoostersStopAtTheirCapsAndNoneIsOfferedWhenAllAreCapped()
    {
        TestHost.Game(floor: -1);
        BoosterManager bm = BoosterManager.instance;
        // A life picked up holds through the next load of the floor, whose scene brings its own manager.
        bm.IncreaseLifes();
        SceneManager.LoadScene("game");
        TestHost.WaitForFloor();
        Assert.Equal(bm.defLifes + 1, BoosterManager.availableLifes);
        // Twelve rounds of all four boosters pass every cap: lives and armor stop at their
        // defaults plus the max differences, speed at 1.5 and magnet range at 2, and GetRandomType
        // then has nothing left and gives None.
        for (int i = 0; i < 12; i++)
            foreach (BoosterType t in new[] { BoosterType.Health, BoosterType.Armor, BoosterType.Speed, BoosterType.MagnetRange }) bm.ApplyBooster(t);
        Assert.Equal(bm.defLifes + bm.maxDifferenceLifeBuster, BoosterManager.availableLifes);
        Assert.Equal(bm.defArmor + bm.maxDifferenceArmorBuster, BoosterManager.availableArmor);
        Assert.Equal(1.5f, BoosterManager.speedMultiple);
        Assert.Equal(2f, BoosterManager.magnetRangeMultiple);
        Assert.Equal(BoosterType.None, bm.GetRandomType());

        // A booster pickup then gives nothing, and the win popup offers only the way home.
        GameObject drop = Object.Instantiate(GameScene.RoomEnemies[0].GetComponent<KillReward>().killProps.First(p => p.pref.GetComponentInChildren<TalteLix.Booster>() != null).pref);
        drop.transform.position = Control.instance.transform.position;
        Engine.Frames(3);
        Assert.True(drop == null);
        Assert.Equal(bm.defLifes + bm.maxDifferenceLifeBuster, BoosterManager.availableLifes);
        WinPopUp.inst.open();
        Engine.Frames(1);
        Assert.Contains("WinHomeBtn", Host.Look());
        Assert.DoesNotContain("BoosterBtn", Host.Look());
    }

    // ---- G8 damage, death, revive, last chance, game over ----

    [Fact]
    public void ArmorTakesHitsBeforeLivesAndDeathOffersARevivingLastShotThroughTheAd()
    {
        Control pl = TestHost.Game(god: false);
        // Armor and lives both start at 5: a hit of 3 leaves armor at 2, a hit of 2 empties it, a
        // hit of 4 then comes off lives and leaves 1, and a hit of 1 ends them.
        pl.Hit(3);
        Assert.Equal((2, 5), (Control.armor, Control.lifes));
        pl.Hit(2);
        Assert.Equal((0, 5), (Control.armor, Control.lifes));
        pl.Hit(4);
        Assert.Equal((0, 1), (Control.armor, Control.lifes));
        pl.Hit(1);
        Assert.Equal(0, Control.lifes);
        // An enemy shot that lands before the popup hits nothing: death hid the player's hit box.
        Engine.Frames(20);
        Object.Instantiate(GameScene.RoomEnemies[0].GetComponent<Slowboat>().bulletPref, pl.transform.position, Quaternion.identity);
        Engine.Frames(35);
        Assert.True(TestHost.Shown<DefeatPopUp>());
        // The defeat popup pauses the game, and its ad icon shows the last chance is paid through
        // an ad.
        Assert.Equal(0, Time.timeScale);
        Assert.True(DefeatPopUp.inst.adsIcon.gameObject.activeInHierarchy);

        // LastChanceBtn restarts time, turns SaveMeSystem on, shows the last-chance screen and
        // keeps the player's tBase active; 30 frames later the defeat popup is gone.
        TestHost.Click("LastChanceBtn");
        Assert.Equal(1, Time.timeScale);
        Assert.True(SaveMeSystem.isActive);
        Assert.True(TestHost.Shown<LastChanceScreen>());
        Assert.True(pl.tBase.gameObject.activeSelf);
        Engine.Frames(30);
        Assert.False(TestHost.Shown<DefeatPopUp>());
        Assert.True(TestHost.Shown<LastChanceScreen>());
        // A hit during the last chance leaves lives at 0.
        pl.Hit(5);
        Assert.Equal(0, Control.lifes);

        Transform muzzle = SaveMeSystem.instance.muzzle;
        // A slowboat with 100 lives stands 3 units along the muzzle's right axis; the shot must
        // end the last chance within 60 frames, mark it used and bring the player back to 2 lives.
        Enemy e = TestHost.Place<Enemy>(EnemyType.slowboat, pl.transform.position + muzzle.right * 3);
        e.lifes = 100;
        Engine.Frames(1);
        TestHost.Click("ShotBtn");
        for (int i = 0; i < 60 && SaveMeSystem.isActive; i++) Engine.Frames(1);
        Assert.False(SaveMeSystem.isActive);
        Assert.True(SaveMeSystem.alreadyUsed);
        Assert.Equal(2, Control.lifes);
        Engine.Frames(15);
        Assert.False(TestHost.Shown<LastChanceScreen>());
        Assert.False(TestHost.Shown<DefeatPopUp>());

        // The last chance is spent: the next death goes straight to game over, whose home button leaves.
        Object.Destroy(e.gameObject);
        // alreadyUsed is set, so this death shows GameOverPopUp instead of DefeatPopUp, and its
        // home button loads 04 HOME with time running again.
        Die(pl);
        Assert.True(TestHost.Shown<GameOverPopUp>());
        Assert.False(TestHost.Shown<DefeatPopUp>());
        TestHost.Click("HomeBtn");
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheLastChanceCountdownEndsInGameOverWhoseRestartGivesAFreshFloor()
    {
        Control pl = TestHost.Game();
        Die(pl);
        TestHost.Click("LastChanceBtn");
        // The countdown is waited out: after 200 frames the timer circle still shows between 0.05
        // and 0.3, and 60 more frames end it in game over.
        Engine.Frames(200);
        Assert.True(TestHost.Shown<LastChanceScreen>());
        Assert.InRange(LastChanceScreen.instance.timerCircle.fillAmount, 0.05f, 0.3f);
        Engine.Frames(60);
        Assert.False(SaveMeSystem.isActive);
        Assert.True(TestHost.Shown<GameOverPopUp>());
        // Host.Look returns the shown screens as text; this is the game-over popup's exact line
        // with its three buttons.
        Assert.Contains("[GameOverPopUp(Clone)] Title=\"Game over\" buttons: HomeBtn MenuBtn RestartBtn", Host.Look());

        TestHost.Click("RestartBtn");
        pl = TestHost.WaitForFloor();
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        // Restart gives a fresh floor: lives and armor come from BoosterManager again, and the
        // last chance is offered again, as the defeat popup's button shows.
        Assert.Equal((BoosterManager.availableLifes, BoosterManager.availableArmor), (Control.lifes, Control.armor));
        Assert.False(SaveMeSystem.alreadyUsed);
        Die(pl);
        Assert.True(DefeatPopUp.inst.lastChanceBtn.gameObject.activeInHierarchy);
        TestHost.Click("DefeatMenuBtn");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    // ---- G9 pause ----

    [Fact]
    public void PauseStopsTimeAndOffersResumeSettingsSoundRestartAndHome()
    {
        TestHost.Game();
        TestHost.Click("PauseBtn");
        Assert.True(TestHost.Shown<PausePopUp>());
        Assert.Equal(0, Time.timeScale);
        // The sound button's icon follows the sound flag: SoundsOn before the tap, SoundsOff after
        // it.
        Assert.Equal("SoundsOn", PausePopUp.inst.soundsBtnIcon.sprite.name);
        TestHost.Click("SoundsBtn");
        Assert.False(SoundManager.isActiveSounds);
        Assert.Equal("SoundsOff", PausePopUp.inst.soundsBtnIcon.sprite.name);
        TestHost.Click("PauseSettingsBtn");
        Assert.True(TestHost.Shown<SettingsScreen>());
        TestHost.Click("CloseBtn");
        // Twelve frames let each closed screen go before it is checked as hidden.
        Engine.Frames(12);
        Assert.False(TestHost.Shown<SettingsScreen>());
        TestHost.Click("ResumeBtn");
        Engine.Frames(12);
        Assert.False(TestHost.Shown<PausePopUp>());
        Assert.Equal(1, Time.timeScale);

        TestHost.Click("PauseBtn");
        TestHost.Click("PauseRestartBtn");
        TestHost.WaitForFloor();
        Assert.Equal(1, Time.timeScale);
        // The sound setting switched off before the restart is still off after it.
        Assert.False(SoundManager.isActiveSounds);
        TestHost.Click("PauseBtn");
        TestHost.Click("PauseHomeBtn");
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    // ---- G10 floor exits ----

    [Fact]
    public void AClearedFloorsExitOffersACheckpointForTheAdOrKmfThenTheNextFloor()
    {
        Control pl = TestHost.Game();
        ExitRoom exit = TestHost.Rooms().Select(r => r.GetComponent<ExitRoom>()).Single(x => x != null);
        // Before the floor is clear the exit does nothing: 40 frames pass with no save-progress
        // popup.
        UseExit(pl, exit.transform);
        Engine.Frames(40);
        Assert.False(TestHost.Shown<SaveProgressPopUp>());
        ClearFloor();
        UseExit(pl, exit.transform);
        Engine.Frames(30);
        Assert.True(TestHost.Shown<SaveProgressPopUp>());
        Assert.Equal(0, Time.timeScale);
        // Paying for the checkpoint with an ad leads, after the OK tap and the reload, to floor 2,
        // and that floor is saved in levelFloor.
        TestHost.Click("SaveForAdBtn");
        Assert.True(TestHost.Shown<SuccessfulCheckpointPopUP>());
        TestHost.Click("CheckpointOkBtn");
        Engine.Frames(12);
        pl = TestHost.WaitForFloor();
        Assert.Equal(2, LevelConfigMan.instance.getLevelFloor());
        Assert.Equal(2, PlayerPrefs.GetInt("levelFloor"));

        // Floor 2: the checkpoint paid with KMF, session money first.
        MoneyManager.instance.AddSessionKMF(150);
        ClearFloor();
        UseExit(pl, TestHost.Rooms().Select(r => r.GetComponent<ExitRoom>()).Single(x => x != null).transform);
        Engine.Frames(30);
        // Session KMF drops from 150 to 50, so the checkpoint costs 100 here, all of it taken from
        // session money.
        TestHost.Click("SaveForKmfBtn");
        Assert.Equal(50, MoneyManager.KMFsession);
        TestHost.Click("CheckpointOkBtn");
        Engine.Frames(12);
        pl = TestHost.WaitForFloor();
        Assert.Equal(3, PlayerPrefs.GetInt("levelFloor"));

        // The last floor before the boss: no offer, the boss floor follows.
        ClearFloor();
        UseExit(pl, TestHost.Rooms().Select(r => r.GetComponent<ExitRoom>()).Single(x => x != null).transform);
        Engine.Frames(30);
        Assert.False(TestHost.Shown<SaveProgressPopUp>());
        TestHost.WaitForFloor();
        Assert.True(LevelConfigMan.instance.isBossRoom);
        // levelFloor stays at 3 even though the boss floor has loaded.
        Assert.Equal(3, PlayerPrefs.GetInt("levelFloor"));
    }

    [Fact]
    public void TheBossFloorsExitDoublesRiskedMoneyGivesAChosenBoosterAndGoesHomeALevelUp()
    {
        // The risk is taken on the last floor before the boss; the boss floor offers no bank-in.
        Control pl = TestHost.Game(floor: 3, sessionKmf: 40);
        // Starting on floor 3 with 40 session KMF brings up the bank-in popup at once, and taking
        // the risk sets doubleMoneyByRisk.
        Assert.True(TestHost.Shown<BankInMethodPopUp>());
        TestHost.Click("TakeRiskBtn");
        TestHost.Click("RiskYesBtn");
        Engine.Frames(12);
        Assert.False(TestHost.Shown<BankInMethodPopUp>());
        Assert.True(GameData.doubleMoneyByRisk);
        ClearFloor();
        UseExit(pl, TestHost.Rooms().Select(r => r.GetComponent<ExitRoom>()).Single(x => x != null).transform);
        Engine.Frames(30);
        pl = TestHost.WaitForFloor();
        Assert.True(LevelConfigMan.instance.isBossRoom);
        Assert.False(TestHost.Shown<BankInMethodPopUp>());

        // The floor's one way out is its exit room.
        Assert.DoesNotContain(TestHost.Rooms(), r => r.GetComponentInChildren<WinGameExit>(true) != null);
        ClearFloor();
        int kmf = MoneyManager.KMFsession;
        // Clearing the boss floor leaves session KMF at the 40 carried in, so the win popup must
        // show 80.
        Assert.Equal(40, kmf);
        int health = BoosterManager.availableLifes, armor = BoosterManager.availableArmor;
        UseExit(pl, TestHost.Rooms().Select(r => r.GetComponent<ExitRoom>()).Single(x => x != null).transform);
        Engine.Frames(2);
        Assert.True(TestHost.Shown<WinPopUp>());
        string look = Host.Look();
        // The win popup shows the doubled KMF, level 1 and two booster choices but no home button;
        // choosing a booster is what leads home.
        Assert.Contains("KMF=\"" + 2 * kmf + "\"", look);
        Assert.Contains("Level=\"1\"", look);
        Assert.Contains("LeftBoosterBtn", look);
        Assert.Contains("RightBoosterBtn", look);
        Assert.DoesNotContain("WinHomeBtn", look);
        TestHost.Click("LeftBoosterBtn");
        // A second tap while the popup closes gives no second booster.
        TestHost.Click("RightBoosterBtn");
        Engine.Frames(30);
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
        // The doubled 80 is banked and saved, and progress moves to level 2, floor 1.
        Assert.Equal(2 * kmf, MoneyManager.KMF);
        Assert.Equal(2 * kmf, PlayerPrefs.GetInt("KMF"));
        Assert.Equal((2, 1), (PlayerPrefs.GetInt("level"), PlayerPrefs.GetInt("levelFloor")));
        // Counts the boosters gained: each life or armor point counts as 1 and each 0.25 step of
        // speed or magnet range counts as 1, so a total of 1 (to three decimals) means one
        // booster, though both buttons were tapped.
        Assert.Equal(1f, PlayerPrefs.GetInt("AVAILABLE_LIFES") - health + PlayerPrefs.GetInt("AVAILABLE_ARMOR") - armor
            + (PlayerPrefs.GetFloat("SPEED") - 1 + PlayerPrefs.GetFloat("MAGNET_RANGE") - 1) / 0.25f, 3);
    }

    // ---- G11 session money ----

    [Fact]
    public void SessionMoneyIsBankedThroughTheAdOrLostOnDeath()
    {
        Control pl = TestHost.Game(floor: 2, sessionKmf: 40);
        // Floor 2 with 40 session KMF offers the bank-in; the ad moves all 40 into the banked
        // total and saves it.
        TestHost.Click("BankInAdBtn");
        Assert.True(TestHost.Shown<SuccessfulBankInPopUp>());
        Assert.Equal((40, 0), (MoneyManager.KMF, MoneyManager.KMFsession));
        Assert.Equal(40, PlayerPrefs.GetInt("KMF"));
        TestHost.Click("BankedOkBtn");
        Engine.Frames(12);
        Assert.False(TestHost.Shown<SuccessfulBankInPopUp>());

        // Paying for a checkpoint takes session money first, then banked money.
        MoneyManager.instance.AddSessionKMF(30);
        // With 30 in the session and 40 banked, spending 45 takes all 30 from the session and 15
        // from the bank, leaving 25 and 0; a further 26 is more than the 25 left, so it fails.
        Assert.True(MoneyManager.instance.SpendKMFForSave(45));
        Assert.Equal((25, 0), (MoneyManager.KMF, MoneyManager.KMFsession));
        Assert.False(MoneyManager.instance.SpendKMFForSave(26));

        MoneyManager.instance.AddSessionKMF(30);
        MoneyManager.instance.AddSessionNK(3);
        // Unbanked money is lost with the run: after a defeat and restart both session counters
        // read 0, while the banked 25 and NK 0 stay.
        Die(pl);
        TestHost.Click("DefeatRestartBtn");
        TestHost.WaitForFloor();
        Assert.Equal((0, 0), (MoneyManager.KMFsession, MoneyManager.NKsession));
        Assert.Equal((25, 0), (MoneyManager.KMF, MoneyManager.NK));
    }

    // ---- E1 saved state, E2 stand-ins, E3 tools ----

    [Fact]
    public void MoneyPurchasesRentsSkinsBoostersAndLevelSurviveARestart()
    {
        // Settings surviving a restart: MenuTests.SettingsSaveVolumesSoundAndSwitchLanguage.
        string prefs = TestHost.Start();
        SceneManager.LoadScene("04 HOME");
        Engine.Frames(2);
        MoneyManager.instance.AddKMF(1500);
        ShopBase.instance.BuyClothesOfType(CharacterSkinType.Beatrix);
        WeaponRentManager.instance.Rent(WeaponSkinType.Crone, TimePeriodTime._12Hours);
        BulletRentManager.instance.Rent(BulletType.Fire, TimePeriodTime._12Hours);
        // One speed booster raises the multiplier from 1 to 1.25, the value read back after the
        // restart.
        BoosterManager.instance.ApplyBooster(BoosterType.Speed);
        LevelConfigMan.instance.saveLevel(3);
        LevelConfigMan.instance.saveLevelFloor(2);
        Engine.Frames(1);

        // Restarting from the same prefs string begins a new session, so everything asserted next
        // must come from what was saved.
        TestHost.Start(prefs);
        SceneManager.LoadScene("04 HOME");
        Engine.Frames(2);
        // 500 of the 1500 KMF are expected to remain after the skin purchase and the two rents.
        Assert.Equal(500, MoneyManager.KMF);
        Assert.True(ShopBase.instance.IsClothesPurchased(CharacterSkinType.Beatrix));
        Assert.True(WeaponRentManager.instance.IsRented(WeaponSkinType.Crone));
        Assert.True(BulletRentManager.instance.IsRented(BulletType.Fire));
        // The rented Fire bullet is also the equipped bullet after the restart.
        Assert.Equal(BulletType.Fire, BulletProperties.instance.bulletProps.type);
        Assert.Equal(1.25f, BoosterManager.speedMultiple);
        Assert.Equal((3, 2), (LevelConfigMan.instance.getLevel(), LevelConfigMan.instance.getLevelFloor()));
    }

    [Fact]
    public void TheDebugToolsChangeTheBulletLoadALevelTestTheGamepadAndWalkASpline()
    {
        TestHost.Game();
        // ChangeBulletBtn switches the equipped bullet to Fire, and DailyRewardTestBtn turns on
        // isDebug.
        TestHost.Click("ChangeBulletBtn");
        Assert.Equal(BulletType.Fire, BulletProperties.instance.bulletProps.type);
        Assert.False(DailyRewardLoader.instance.isDebug);
        TestHost.Click("DailyRewardTestBtn");
        Assert.True(DailyRewardLoader.instance.isDebug);

        TestHost.Click("GamePadTestBtn");
        // Button B is held for one frame, and the gamepad tester then names that button in its
        // text field.
        Engine.SetButton("B", true);
        Engine.Frames(1);
        Engine.SetButton("B", false);
        Assert.Equal("Button clicked B", Object.FindObjectOfType<GamePadTester>().textField.text);

        // The spline is a straight line from x 1 to 7: the walker goes a quarter of it in half a second (or turns back).
        Transform walker = Object.FindObjectOfType<SplineWalker>().transform;
        // The decorator has placed three children along the spline.
        Assert.Equal(3, Object.FindObjectOfType<SplineDecorator>().transform.childCount);
        float x = walker.position.x;
        Engine.Frames(25);
        // 25 frames are the half second: the upper bound is a quarter of the 6-unit line, 1.5,
        // with a small margin, the lower bound of 0.2 allows for a turn back, and the walker must
        // face along x.
        Assert.InRange(Mathf.Abs(walker.position.x - x), 0.2f, 1.501f);
        Assert.Equal(1f, Mathf.Abs(walker.forward.x), 3);

        // The level number is typed into the field before the click, and level 4 loads.
        Object.FindObjectOfType<LoadLevelButton>().levelNumberField.text = "4";
        TestHost.Click("LoadLevelBtn");
        TestHost.WaitForFloor();
        Assert.Equal(4, LevelConfigMan.instance.getLevel());

        // A mistyped level: the click's exception is logged, as the event system does, and nothing loads.
        Object.FindObjectOfType<LoadLevelButton>().levelNumberField.text = "abc";
        TestHost.Click("LoadLevelBtn");
        Engine.Frames(5);
        Assert.Equal(4, LevelConfigMan.instance.getLevel());
        Assert.Equal("game", SceneManager.GetActiveScene().name);
    }
}
