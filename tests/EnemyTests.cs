/*
 * Checks enemy behaviour end to end by stepping the game frame by frame through TestHost and
 * Engine. Each scene test sets up a game, places an enemy of a given kind near the player, waits a
 * bounded number of frames for a condition, and then asserts on positions, bullet counts, life
 * bars, active animation children and health. The helpers read global singletons such as
 * Control.instance, DoubleBarrel.instance, Room.activeRoom and BossLifesBar.instance, so every
 * test except the phase-table one first calls TestHost.Game, either directly or through
 * BossSeesPlayer. The boss tests drive MegaBro from phase to phase by calling Hit directly and
 * changing state properties. The last three tests check the rules the others rely on: the phase
 * table, the free directions and the explosion radii.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests
{
    // ---- helpers ----

    static Vector3 PlayerAt { get { Vector3 p = Control.instance.transform.position; p.y = 0; return p; } }

    /// <summary>
    /// Sums lifes and armor so that a loss in either shows up as damage; tests read it before and
    /// after an event.
    /// </summary>
    static int Health { get { return Control.lifes + Control.armor; } }

    /// <summary>The room enemy tile's prefab of this kind, put next to the player in the room he stands in.</summary>
    static T Place<T>(EnemyType type, Vector3 offset) where T : Enemy { return TestHost.Place<T>(type, PlayerAt + offset); }

    /// <summary>The player's gun fires at the enemy, then the bullet flies and comes back.</summary>
    static void Shoot(Enemy e, int frames = 25)
    {
        // PlayerAt has its y zeroed, but the enemy's position keeps its own y, so the aim includes
        // any height the enemy has above 0.
        DoubleBarrel.instance.Shot((e.transform.position - PlayerAt).normalized);
        // ShotOnce relies on this wait so that the bullet has landed before it reads the lives.
        Engine.Frames(frames);
    }

    /// <summary>
    /// GetComponentInParent searches upward from t, so this is true for the player's transform and
    /// any child of it; null gives false.
    /// </summary>
    static bool IsPlayer(Transform t) { return t != null && t.GetComponentInParent<Control>() == Control.instance; }

    /// <summary>The last hit; the reward roll is seeded so the kill drops KMF (no popup stops time).</summary>
    static void Kill(Enemy e)
    {
        // Seeding just before the fatal hit fixes the reward roll, so the slowboat test can expect
        // exactly one KMF pickup.
        UnityEngine.Random.InitState(1);
        // A hit equal to the lives left is meant to kill in one call; the assert fails if it does
        // not.
        e.Hit(e.GetCurrentLifes(), BulletType.Base);
        Assert.True(e.isDead);
    }

    /// <summary>
    /// Counts found objects by type; the tests use it to see bullets, mines, totems and summons
    /// appear or vanish.
    /// </summary>
    static int Count<T>() where T : Object { return Object.FindObjectsOfType<T>().Length; }

    /// <summary>Hit by the player's bullet: the life bar shows the lives left.</summary>
    static void ShotOnce(Enemy e)
    {
        int lifes = e.GetCurrentLifes();
        // Fires at most four shots and stops as soon as the lives change, so a shot that misses a
        // moving enemy is retried; each shot waits 25 frames.
        for (int i = 0; i < 4 && e.GetCurrentLifes() == lifes; i++) Shoot(e);
        Assert.True(e.GetCurrentLifes() < lifes, "missed");
        // After a kill, or for an enemy with no bar, there is no bar to check.
        if (e.isDead || e.lifeBar == null) return;
        Assert.True(e.lifeBar.gameObject.activeSelf);
        // The slider shows the fraction of lives left to three decimals: 3 of 5 lives gives 0.6.
        Assert.Equal(e.GetCurrentLifes() / (float)e.GetFullLifes(), e.lifeBar.lifeBarSlider.value, 3);
    }

    /// <summary>Frames until done, the player standing still; false if the enemy came nearer to him on the way.</summary>
    static bool KeptAway(Enemy e, Func<bool> done, int frames)
    {
        // farthest starts at 0 and only grows, so any frame whose distance falls more than 0.01
        // below the largest distance seen so far counts as coming nearer; the margin absorbs float
        // jitter.
        float farthest = 0;
        bool nearer = false;
        TestHost.FramesUntil(() =>
        {
            Vector3 at = e.transform.position;
            at.y = 0;
            float d = Vector3.Distance(at, PlayerAt);
            nearer |= d < farthest - 0.01f;
            farthest = Mathf.Max(farthest, d);
            return done();
        }, frames);
        // done may never turn true within the frame budget; the result reports only whether the
        // enemy came nearer, which lets a caller watch a fixed span by passing a done that is
        // always false.
        return !nearer;
    }

    static string ActiveChild(Transform t)
    {
        // Returns the first active child in hierarchy order, or null if none is active; enemies
        // that toggle their States children show their current state this way.
        foreach (Transform c in t) if (c.gameObject.activeSelf) return c.name;
        return null;
    }

    // ---- G5: each kind finds the player, moves, shoots through its animation events, takes hits and dies ----

    [Fact]
    public void SlowboatWalksUpShootsOnItsAttackEventAndDiesByTheGun()
    {
        TestHost.Game(god: false);
        Slowboat e = Place<Slowboat>(EnemyType.slowboat, new Vector3(3.5f, 0, 3));
        Vector3 start = e.transform.position;
        int health = Health;

        float moved = 0;
        // moved keeps the largest distance from start seen so far, so the wait ends only when the
        // slowboat has moved at all and a SlowboatBullet exists; the check on 0.5 below then asks
        // for a real walk.
        Assert.True(TestHost.FramesUntil(() => (moved = Mathf.Max(moved, Vector3.Distance(start, e.transform.position))) > 0 && Count<SlowboatBullet>() > 0, 300), "no shot");
        Assert.True(IsPlayer(e.target));
        Assert.True(moved > 0.5f, "did not move");
        // The shot is already out, and Health falling within 100 frames shows that it reached the
        // player.
        Assert.True(TestHost.FramesUntil(() => Health < health, 100), "the shot missed");

        ShotOnce(e);
        Kill(e);
        // Single fails unless exactly one pickup exists, which the seeded roll in Kill is relied
        // on to give.
        Assert.Equal(KillRewardType.KMF, Object.FindObjectsOfType<KillRewardPickUp>().Single().type);
        var anim = (SlowboatAnimControl)e.anim;
        // On death the main animation is swapped for the death animation at once, and the hit box
        // is turned off.
        Assert.True(anim.deathAnim.gameObject.activeSelf);
        Assert.False(anim.mainAnim.gameObject.activeSelf);
        Assert.False(e.hitBoxCollider.enabled);
    }

    [Fact]
    public void AngryBrainShootsOnItsShotEventAndItsDeathEventShowsTheCorpse()
    {
        TestHost.Game(god: false);
        AngryBrain e = Place<AngryBrain>(EnemyType.angrybrain, new Vector3(3.5f, 0, 2));
        Assert.True(TestHost.FramesUntil(() => Count<AngryBrainBullet>() > 0, 300), "no shot");
        Assert.True(IsPlayer(e.target));

        ShotOnce(e);
        Kill(e);
        var anim = (AngryBrainAnimControl)e.anim;
        // Unlike the slowboat, the brain shows its corpse only on its DeathEvent, so the corpse is
        // off right after the kill and is expected within 60 frames.
        Assert.False(anim.deathAnim.gameObject.activeSelf);
        Assert.True(TestHost.FramesUntil(() => anim.deathAnim.gameObject.activeSelf, 60), "no DeathEvent");
        Assert.False(anim.mainAnim.gameObject.activeSelf);
    }

    [Fact]
    public void AngryBrainAndSlowboatBackAwayFromANearPlayerThroughTheirShots()
    {
        TestHost.Game();
        // Long walks away from a player who stays too near, during which their shot timers run out.
        AngryBrain brain = Place<AngryBrain>(EnemyType.angrybrain, new Vector3(-2, 0, 1));
        brain.randomWalkTime = 10;
        brain.shootingPeriod = 1;
        Slowboat boat = Place<Slowboat>(EnemyType.slowboat, new Vector3(2, 0, 1));
        boat.randomWalkTime = 10;
        boat.minMoveDistance = 10;
        boat.shootingPeriod = 1;
        Assert.True(KeptAway(brain, () => Count<AngryBrainBullet>() > 0, 150), "the brain came nearer before its shot");
        Assert.True(TestHost.FramesUntil(() => Count<SlowboatBullet>() > 0, 150), "no slowboat shot");
        // The done condition is always false, so all 40 frames run and only the distance is
        // judged.
        Assert.True(KeptAway(boat, () => false, 40), "the slowboat came nearer after its shot");
    }

    [Fact]
    public void SadSlugWalksToACorpseAndRevivesIt()
    {
        TestHost.Game(god: false);
        SadSlug slug = Place<SadSlug>(EnemyType.sadslug, new Vector3(3, 0, 3));
        Slowboat corpse = Place<Slowboat>(EnemyType.slowboat, new Vector3(3, 0, -3));
        // Another squad member, listed after the corpse, stays alive.
        Place<Slowboat>(EnemyType.slowboat, new Vector3(-3, 0, 3));
        Engine.Frames(30);
        Kill(corpse);

        // The slug starts 6 units from the corpse, from z 3 to z -3, and has up to 600 frames to
        // walk there and finish the revival.
        Assert.True(TestHost.FramesUntil(() => corpse.isAlive, 600), "not revived");
        // The slug must stand within rebirthRadius of the corpse, which shows the revival came
        // from near by.
        Assert.True(Vector3.Distance(slug.transform.position, corpse.transform.position) <= slug.rebirthRadius);
        // A revived enemy comes back at full lives with its hit box on again.
        Assert.Equal(corpse.GetFullLifes(), corpse.GetCurrentLifes());
        Assert.True(corpse.hitBoxCollider.enabled);

        ShotOnce(slug);
        Kill(slug);
    }

    [Fact]
    public void SlytherinWalksShootsBurrowsSurfacesShootsAndRests()
    {
        TestHost.Game(god: false);
        Slytherin e = Place<Slytherin>(EnemyType.slytherin, new Vector3(3.5f, 0, 2));
        Transform states = e.transform.Find("States");
        var seen = new List<string>();
        bool hiddenUnderground = false;
        TestHost.FramesUntil(() =>
        {
            string s = ActiveChild(states);
            // Marks a frame where it walks underground with its hit box off, so the player's shots
            // cannot reach it then.
            if (s == "WalkingUnderground" && !e.hitBoxCollider.enabled) hiddenUnderground = true;
            // A name is added only when it differs from the last one, so 9 entries mean the
            // starting state plus 8 changes.
            if (s != null && (seen.Count == 0 || seen[seen.Count - 1] != s)) seen.Add(s);
            return seen.Count >= 9;
        }, 1000);
        Assert.Equal(new[] { "Idle", "Walking", "Shooting", "Hiding", "WalkingUnderground", "Showing", "Shooting", "Resting", "Walking" }, seen);
        Assert.True(hiddenUnderground);
        // Either a SlytherinBullet is still in flight or Health has fallen below 10, so at least
        // one shot was fired.
        Assert.True(Count<SlytherinBullet>() > 0 || Health < 10);

        // A hit sends it under the ground through the hit clip's events.
        e.Hit(1, BulletType.Base);
        // No States child is active while the hit clip plays.
        Assert.Null(ActiveChild(states));
        Assert.True(TestHost.FramesUntil(() => ActiveChild(states) == "WalkingUnderground", 60));
        Assert.True(e.lifeBar.gameObject.activeSelf);
        Kill(e);
        // A dead Slytherin leaves every state child off.
        Assert.Null(ActiveChild(states));
    }

    [Fact]
    public void SweetyKeepsAwayShootsAndExplodesOnDeath()
    {
        TestHost.Game(god: false);
        Sweety e = Place<Sweety>(EnemyType.sweety, new Vector3(2.5f, 0, 0));
        Assert.True(TestHost.FramesUntil(() => Count<SweetyBullet>() > 0, 200), "no shot");
        // It started 2.5 units away, so a distance above 3 means it moved away from the player.
        Assert.True(Vector3.Distance(e.transform.position, PlayerAt) > 3f, "did not keep away");
        ShotOnce(e);

        // The player is put 2 units from it, 0.5 up, where the coming death explosion is expected
        // to reach him.
        Control.instance.transform.position = e.transform.position + new Vector3(-2, 0.5f, 0);
        // Waiting for its bullets to clear keeps a stray shot from changing Health between the
        // reading and the kill.
        TestHost.FramesUntil(() => Count<SweetyBullet>() == 0, 100);
        int health = Health;
        Kill(e);
        // Health falls by exactly explosionDamage, no more.
        Assert.Equal(health - e.explosionDamage, Health);
    }

    [Fact]
    public void TankWalksItsCorridorShootsEightWaysAndItsMinesExplode()
    {
        TestHost.Game(god: false);
        Tank e = Place<Tank>(EnemyType.tank, new Vector3(0, 0, 3));
        Vector3 start = e.transform.position;
        Assert.True(TestHost.FramesUntil(() => e.transform.position != start, 150), "did not walk");
        // Its z stays the same to three decimals, so this walk runs along x only.
        Assert.Equal(start.z, e.transform.position.z, 3);
        // Exactly eight TankBullet objects at once mark one eight-way volley.
        Assert.True(TestHost.FramesUntil(() => Count<TankBullet>() == 8, 200), "no eight-way shot");

        Kill(e);
        TankMine[] mines = Object.FindObjectsOfType<TankMine>();
        // A dead tank leaves one to three mines, parented to the active room and not to the tank.
        Assert.InRange(mines.Length, 1, 3);
        Assert.Same(Room.activeRoom.transform, mines[0].transform.parent);
        // These waits let the mines land and the volley clear, so no bullet can hit the player
        // during the mine check.
        Engine.Frames(150);
        TestHost.FramesUntil(() => Count<TankBullet>() == 0, 100);

        int health = Health;
        Control.instance.transform.position = PlayerAt + new Vector3(-2, 0.5f, -2);
        Engine.Frames(2);
        Control.instance.transform.position = mines[0].transform.position + new Vector3(0, 0.5f, 0);
        // !mines[0] turns true once the mine is destroyed, through Unity's null check on destroyed
        // objects; its damage field can still be read afterwards.
        Assert.True(TestHost.FramesUntil(() => !mines[0], 60), "the mine did not go off");
        Assert.Equal(health - mines[0].damage, Health);
    }

    [Fact]
    public void TurretWakesAndFiresRoundsOfThree()
    {
        TestHost.Game(god: false);
        Turret e = Place<Turret>(EnemyType.Turret, new Vector3(3.5f, 0, 3));
        var shots = new List<float>();
        var known = new HashSet<EnemyBullet>();
        TestHost.FramesUntil(() =>
        {
            foreach (EnemyBullet b in Object.FindObjectsOfType<EnemyBullet>())
                if (known.Add(b)) shots.Add(Time.time);
            return shots.Count >= 4;
        }, 400);
        Assert.Equal(4, shots.Count);
        // Two gaps of timeBetweenShots and then one of restDutation make a round of three, then
        // the first shot of the next round; each gap must match within 0.05 s.
        float between = e.properties.timeBetweenShots, rest = e.properties.restDutation;
        Assert.InRange(shots[1] - shots[0], between - 0.05f, between + 0.05f);
        Assert.InRange(shots[2] - shots[1], between - 0.05f, between + 0.05f);
        Assert.InRange(shots[3] - shots[2], rest - 0.05f, rest + 0.05f);
        Assert.True(e.transform.Find("Model/SeparateMuzzle/Laser").gameObject.activeSelf);

        ShotOnce(e);
        Kill(e);
        // One frame after the death, the laser must be off.
        Engine.Frames(1);
        Assert.False(e.transform.Find("Model/SeparateMuzzle/Laser").gameObject.activeSelf);
    }

    [Fact]
    public void UnicornChargesToWhereThePlayerStood()
    {
        TestHost.Game(god: false);
        Unicorn e = Place<Unicorn>(EnemyType.Unicorn, new Vector3(3.5f, 0, -3));
        // The target is where the player stood at placement; he never moves, so ending within 1.2
        // units of that spot counts as a charge.
        Vector3 target = PlayerAt;
        float fastest = 0;
        Vector3 last = e.transform.position;
        TestHost.FramesUntil(() =>
        {
            // Each frame's speed is the step length divided by deltaTime; a peak above 90% of
            // runSpeed tells a run from a walk.
            fastest = Mathf.Max(fastest, Vector3.Distance(last, e.transform.position) / Time.deltaTime);
            last = e.transform.position;
            return Vector3.Distance(e.transform.position, target) < 1.2f;
        }, 200);
        Assert.True(Vector3.Distance(e.transform.position, target) < 1.2f, "no charge");
        Assert.True(fastest > e.runSpeed * 0.9f, "it walked");

        e.Hit(1, BulletType.Base);
        Assert.True(e.lifeBar.gameObject.activeSelf);
        Kill(e);
        // Death disables the Unicorn component itself.
        Assert.False(e.enabled);
    }

    // ---- G6: the boss floor ----

    static string Phase(MegaBro boss) { return ActiveChild(boss.transform.Find("States")); }

    /// <summary>The boss floor of level 5: the player comes out of the tunnel into the boss room, and the boss sees him.</summary>
    static MegaBro BossSeesPlayer()
    {
        TestHost.Game(5, -1);
        // Picks the tunnel with a door in the room that holds a MegaBro, searching inactive
        // children too.
        Tunnel tunnel = Object.FindObjectsOfType<Tunnel>().First(t => t.door1.OwnerRoom.GetComponentInChildren<MegaBro>(true) || t.door2.OwnerRoom.GetComponentInChildren<MegaBro>(true));
        Door door = tunnel.door1.OwnerRoom.GetComponentInChildren<MegaBro>(true) ? tunnel.door1 : tunnel.door2;
        MegaBro boss = door.OwnerRoom.GetComponentInChildren<MegaBro>(true);
        // The player is sent in through the other door, so he comes out in the boss room.
        Control.instance.MakeMeTunnel(tunnel, tunnel.getOtherDoor(door));
        Assert.True(TestHost.FramesUntil(() => boss.target != null, 300), "the boss did not see the player");
        // Arriving made the boss room the active room.
        Assert.Same(door.OwnerRoom, Room.activeRoom);
        return boss;
    }

    [Fact]
    public void MegaBroGoesThroughItsPhasesOnItsLifeThresholdsAndDies()
    {
        MegaBro boss = BossSeesPlayer();
        Room bossRoom = Room.activeRoom;
        Assert.True(BossLifesBar.instance.bar.activeSelf);
        Assert.Equal("Base", Phase(boss));

        // The player walks up to it and fires.
        Vector3 toCentre = bossRoom.transform.position - boss.transform.position;
        toCentre.y = 0;
        // Puts the player 2.5 units from the boss, toward the room centre, or along +x when the
        // boss stands within 0.1 of the centre, and 0.5 up.
        Control.instance.transform.position = boss.transform.position + (toCentre.magnitude > 0.1f ? toCentre.normalized : Vector3.right) * 2.5f + Vector3.up * 0.5f;
        ShotOnce(boss);
        // The bar fill is lives over 30: 27 lives give 0.9.
        Assert.Equal(boss.GetCurrentLifes() / 30f, BossLifesBar.instance.fill.fillAmount, 3);

        // This leaves 20 lives, the threshold where Next(1, 20, B) gives Invisible in the table
        // test.
        boss.Hit(boss.GetCurrentLifes() - 20, BulletType.Base);
        Assert.True(TestHost.FramesUntil(() => Phase(boss) == "Invisible", 100));
        Assert.True(TestHost.FramesUntil(() => !boss.hitBoxCollider.enabled, 100), "did not go under");
        // The walk under the ground takes many frames, not one jump.
        int moving = 0;
        Vector3 last = boss.transform.position;
        // moving counts the frames in which the position changed; more than 5 shows a gradual walk
        // under the ground before the eight-way surfacing volley.
        Assert.True(TestHost.FramesUntil(() =>
        {
            if (boss.transform.position != last) moving++;
            last = boss.transform.position;
            return Count<MegaBroBullet>() >= 8;
        }, 200), "no eight-way shot on surfacing");
        Assert.True(moving > 5, "walked under the ground in " + moving + " frames");

        TestHost.FramesUntil(() => boss.hitBoxCollider.enabled, 100);
        // Ten more damage takes it from 20 to 10, where Next(3, 10, I) gives Heal.
        boss.Hit(10, BulletType.Base);
        Assert.True(TestHost.FramesUntil(() => Phase(boss) == "Heal" && Count<MegaBroTotem>() == 3, 200), "no totems");
        // During Heal its hit box is off, so only the totems can be hit.
        Assert.False(boss.hitBoxCollider.enabled);
        int healFrom = boss.GetCurrentLifes();
        Assert.True(TestHost.FramesUntil(() => boss.GetCurrentLifes() > healFrom, 100), "no healing");
        // More summons asked than there are minion kinds: each kind comes once.
        MegaBroShamanStateProperties shaman = boss.GetComponentInChildren<MegaBroShamanStateController>(true).props;
        // Setting both min and max to one more than the number of kinds, for example 4 with 3
        // kinds, forces a request above the cap.
        shaman.minEnemyCount = shaman.maxEnemyCount = shaman.enemyPrefs.Count + 1;
        // Breaking the totems lets the boss leave Heal.
        foreach (MegaBroTotem totem in Object.FindObjectsOfType<MegaBroTotem>()) totem.Hit(10, BulletType.Base);

        Assert.True(TestHost.FramesUntil(() => Phase(boss) == "Shaman", 200));
        Assert.True(TestHost.FramesUntil(() => Count<Enemy>() >= 3, 100), "no summons");
        Vector3 cast = boss.transform.position;
        // The boss moving more than 1 unit from where it cast marks the end of the cast.
        Assert.True(TestHost.FramesUntil(() => Vector3.Distance(cast, boss.transform.position) > 1f, 150), "the cast did not end");
        Assert.True(boss.hitBoxCollider.enabled);
        // This leaves 8 lives, where Next(4, 8, S, true) gives Explosive.
        boss.Hit(boss.GetCurrentLifes() - 8, BulletType.Base);
        Assert.True(TestHost.FramesUntil(() => Phase(boss) == "Explosive", 100));

        // On death, one KillRewardController is added per entry of the boss's killProps, on top of
        // those already present.
        int drops = Count<KillRewardController>();
        boss.Hit(boss.GetCurrentLifes(), BulletType.Base);
        Assert.True(boss.isDead);
        Assert.Null(Phase(boss));
        Assert.Equal(drops + boss.GetComponent<KillReward>().killProps.Length, Count<KillRewardController>());
        Engine.Frames(1);
        Assert.False(BossLifesBar.instance.bar.activeSelf, "the boss bar outlived the boss");
        // Picking up its bullet drop opens the pickup popup, which stops time until it is answered.
        TestHost.FramesUntil(() => bossRoom.IsClear || Time.timeScale == 0, 100);
        // Clicking the cancel button answers the popup, so time runs again and the room can clear.
        if (Time.timeScale == 0) TestHost.Click("PickupCancelBtn");
        Assert.True(TestHost.FramesUntil(() => bossRoom.IsClear, 100), "the boss room did not clear");
    }

    [Fact]
    public void MegaBroExplosiveRestsBeforeItWalksAndShootsWhenWalledIn()
    {
        MegaBro boss = BossSeesPlayer();
        MegaBroExplosiveStateProperties props = boss.GetComponentInChildren<MegaBroExplosiveStateController>(true).props;
        // A rest longer than one walk leg (maxDistance 3 at speed 3).
        props.restDuration = 2f;
        boss.SetState(MegaBroStateType.Explosive);
        Vector3 at = boss.transform.position;
        Engine.Frames(90);
        // Less than 0.1 units of drift over 90 frames counts as resting.
        Assert.True(Vector3.Distance(at, boss.transform.position) < 0.1f, "walked during its rest");
        Assert.True(TestHost.FramesUntil(() => Vector3.Distance(at, boss.transform.position) > 1f, 100), "did not walk after its rest");

        // Every direction has a wall within a leg (30 units, walked in half a second): it stands and shoots.
        props.restDuration = 0.5f;
        props.maxDistance = 30f;
        props.speed = 60f;
        // Going through Base and back makes the boss enter Explosive afresh with the changed
        // properties.
        boss.SetState(MegaBroStateType.Base);
        boss.SetState(MegaBroStateType.Explosive);
        at = boss.transform.position;
        var bullets = new HashSet<MegaBroBullet>(Object.FindObjectsOfType<MegaBroBullet>());
        int before = bullets.Count;
        // The condition never turns true, so all 200 frames run and every bullet seen is gathered.
        TestHost.FramesUntil(() => { bullets.UnionWith(Object.FindObjectsOfType<MegaBroBullet>()); return false; }, 200);
        Assert.True(Vector3.Distance(at, boss.transform.position) < 0.5f, "walked into a wall");
        // At least two new bullets show that it kept shooting while it stood.
        Assert.True(bullets.Count - before >= 2, (bullets.Count - before) + " shots");
    }

    // ---- the rules they rest on ----

    [Fact]
    public void BossNextPhaseTableByLevel()
    {
        // Builds the properties for the level and asks for the next state given the lives, the
        // current state and whether it has healed.
        MegaBroStateType Next(int level, int lifes, MegaBroStateType cur, bool healed = false)
        {
            return MegaBroStateLevelProperties.CreateProperties(level).GetNextStateType(lifes, cur, healed);
        }
        var B = MegaBroStateType.Base; var I = MegaBroStateType.Invisible; var H = MegaBroStateType.Heal;
        var S = MegaBroStateType.Shaman; var E = MegaBroStateType.Explosive;

        // Level 0 keeps Base even at 5 lives.
        Assert.Equal(B, Next(0, 5, B));
        Assert.Equal(B, Next(1, 21, B));
        // At level 1, 20 lives turns Base into Invisible while 21 does not, so the threshold is at
        // or below 20.
        Assert.Equal(I, Next(1, 20, B));
        Assert.Equal(I, Next(2, 20, B));
        Assert.Equal(H, Next(2, 10, I));
        // Where a case may go either way, Contains accepts both Base and Invisible.
        Assert.Contains(Next(2, 15, I), new[] { B, I });
        Assert.Contains(Next(2, 5, B, true), new[] { B, I });
        // At level 2, once healed, Heal stays Heal at 5 lives.
        Assert.Equal(H, Next(2, 5, H, true));
        Assert.Equal(H, Next(3, 10, I));
        Assert.Equal(S, Next(3, 5, B, true));
        Assert.Equal(S, Next(3, 5, S, true));
        Assert.Equal(S, Next(4, 9, S, true));
        Assert.Equal(E, Next(4, 8, S, true));
        // Level -1 also gives Explosive for this case.
        Assert.Equal(E, Next(-1, 8, S, true));
        // At level 4 with 8 lives, leaving Invisible leads to Shaman, not to Explosive.
        Assert.Equal(S, Next(4, 8, I, true));
    }

    [Fact]
    public void FreeDirectionsLeaveOutThoseWithAWallWithinReach()
    {
        TestHost.Game(god: false);
        Wall east = Room.activeRoom.GetComponentsInChildren<Wall>().OrderByDescending(w => w.transform.position.x).First();
        // The origin is 2 units west of the easternmost wall, at the room's z and 0.5 up.
        Vector3 origin = new Vector3(east.transform.position.x - 2f, 0.5f, Room.activeRoom.transform.position.z);
        Vector3[] eight = Directions.EightDirections;

        // With a reach of 1, the wall 2 units east is not hit, so all 8 directions stay.
        Assert.Equal(8, Directions.GetAvailableDirections(eight, origin, 1f, Player.WallMask).Length);
        Vector3[] free = Directions.GetAvailableDirections(eight, origin, 3f, Player.WallMask);
        // With a reach of 3, that wall removes every direction with a positive x, leaving those
        // with x <= 0 in their original order.
        Assert.Equal(eight.Where(d => d.x <= 0).ToArray(), free);
        // A direction of length 5 with a reach of 3 still reports the wall.
        Assert.True(Directions.IsWallThere(origin, Vector3.right * 5, 3f, Player.WallMask));
        Assert.False(Directions.IsWallThere(origin, Vector3.right, 1f, Player.WallMask));
        // A layer mask of 0 hits nothing, so no wall is reported.
        Assert.False(Directions.IsWallThere(origin, Vector3.right, 3f, 0));

        Vector3[] seven = Directions.GetAvailableDirections(Directions.SevenDirections, origin, 3f, Player.WallMask);
        // SevenDirections gives the same free set as eight directions without back, in the same
        // order.
        Assert.Equal(free.Where(d => d != Vector3.back).ToArray(), seven);
    }

    [Fact]
    public void MineAndDeathExplosionsHurtOnlyWithinTheirRadius()
    {
        TestHost.Game(god: false);
        // Takes the mine prefab from the first room enemy prefab that has a Tank.
        TankMine minePref = GameScene.RoomEnemies.Select(p => p.GetComponent<Tank>()).First(t => t).minePref;
        TankMine mine = Object.Instantiate(minePref, PlayerAt + new Vector3(1, 0, 0), Quaternion.identity);
        mine.Fly(Vector3.right);
        // Waits until the thrown mine has almost stopped, below a speed of 0.1.
        Assert.True(TestHost.FramesUntil(() => mine.GetComponent<Rigidbody>().velocity.magnitude < 0.1f, 300));
        Engine.Frames(2);
        // The offset is taken from PlayerAt, so the turret lands 1.5 units along z from the
        // resting mine.
        Turret near = Place<Turret>(EnemyType.Turret, mine.transform.position - PlayerAt + new Vector3(0, 0, 1.5f));
        Engine.Frames(2);

        // The player arms it and steps out of reach before it goes off: only the enemy near it is hurt.
        int health = Health;
        // Stepping onto the mine for 2 frames arms it.
        Control.instance.transform.position = mine.transform.position + new Vector3(0, 0.5f, 0);
        Engine.Frames(2);
        // He then moves explosionRadius + 1 units west of the mine, outside its reach.
        Control.instance.transform.position = mine.transform.position + new Vector3(-mine.explosionRadius - 1, 0.5f, 0);
        Assert.True(TestHost.FramesUntil(() => !mine, 60), "the mine did not go off");
        Assert.Equal(health, Health);
        // The turret, 1.5 units from the mine, loses exactly 2 lives.
        Assert.Equal(near.GetFullLifes() - 2, near.GetCurrentLifes());

        // A sweety that dies farther away than its radius does not hurt the player (within it: SweetyKeepsAway...).
        Kill(Place<Sweety>(EnemyType.sweety, new Vector3(0, 0, -4)));
        Assert.Equal(health, Health);
    }
}
