/*
 * Drives gameplay checks through TestHost and Engine. Every test starts a run with TestHost.Game,
 * then advances frames, sets input axes or presses keys, and asserts on three things: scene
 * objects found by type, global instances such as MainRoom.inst and BulletProperties.instance, and
 * the HUD text from Host.Look. The helpers build on that run. Stand places a motionless slowboat
 * at an offset from the main room's centre, where the player starts, so aim angles and distances
 * can be set by hand. Shoot fires by pressing Space and advancing one frame. The tests cover floor
 * generation and layout, tunnel meshes, moving and shooting, bullet types, passing through doors
 * and the HUD.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

public class GameTests
{
    // ---- helpers ----

    static Tunnel[] Tunnels() { return Object.FindObjectsOfType<Tunnel>(); }

    /// <summary>A slowboat standing (speed 0) at this offset from the main room's centre.</summary>
    static Enemy Stand(Vector3 offset)
    {
        // Offsets are from the main room's centre, and the player starts half a unit above it.
        // Until the player moves, an offset is therefore also the enemy's position relative to the
        // player on the ground plane.
        Enemy e = TestHost.Place<Enemy>(EnemyType.slowboat, MainRoom.inst.transform.position + offset);
        // With speed 0 the enemy stays at its offset, so angles and hit checks worked out from
        // where it was placed still hold in later frames.
        e.speed = 0;
        return e;
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects. This list includes bullets lying stopped, but
    /// not ones already picked up and deactivated.
    /// </summary>
    static Bullet[] Flying() { return Object.FindObjectsOfType<Bullet>(); }

    /// <summary>
    /// The single frame after the press lets the shot happen, so a caller can look up the new
    /// bullet at once.
    /// </summary>
    static void Shoot() { Engine.PressKey(KeyCode.Space); Engine.Frames(1); }

    // ---- G1 floor generation ----

    [Fact]
    public void FloorIsGeneratedFromTheConfigWithTheMinimapAndTheCamera()
    {
        // A floor where an enemy spawns in front of a door, whose clearing removes props alone.
        Control pl = TestHost.Game(seed: 6);
        Room[] rooms = TestHost.Rooms();
        LevelScrObj config = LevelConfigMan.instance.getCurrentConfig();
        // There are two rooms beyond the config's count: the main and exit rooms, which the loop
        // below leaves out. A roomsAmount of 5 gives 7 rooms and, by the check after it, 6
        // tunnels.
        Assert.Equal(config.levelFloors[0].roomsAmount + 2, rooms.Length);
        // Each room but the main and exit ones holds as many of each kind as the floor lists.
        foreach (Room r in rooms.Where(r => !r.GetComponent<MainRoom>() && !r.GetComponent<ExitRoom>()))
            foreach (EnemyTypeConfig kind in config.levelFloors[0].enemies)
                Assert.Equal(kind.amount, r.GetComponentsInChildren<EnemyLevelConfig>(true).Count(c => c.type == kind.type));
        Assert.Equal(rooms.Length - 1, Tunnels().Length);
        foreach (Tunnel t in Tunnels())
        {
            // Each tunnel is linked from its first door, and each of its doors belongs to one of
            // the two rooms it joins.
            Assert.Same(t, t.door1.GetTunnel);
            Assert.Contains(t.door1.OwnerRoom, new[] { t.r1, t.r2 });
            Assert.Contains(t.door2.OwnerRoom, new[] { t.r1, t.r2 });
            Assert.True(t.Length > 0);
        }

        // The main room's tiles spawned its walls, crate and lamp; one wall per tunnel became a door.
        Room main = MainRoom.inst.GetRoom;
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal(main.transform.position + Vector3.up * 0.5f, pl.transform.position);
        Wall[] walls = main.GetComponentsInChildren<Wall>();
        // The 12 by 10 template has 2*12 + 2*10 = 44 border walls, and each door takes the place
        // of one; a main room with 3 doors keeps 41 walls.
        Assert.Equal(2 * 12 + 2 * 10 - main.getDoors().Count, walls.Length);
        Assert.Single(main.GetComponentsInChildren<RoomObj>(), o => o.name == "Crate(Clone)");
        Assert.Single(main.GetComponentsInChildren<RoomObj>(), o => o.name == "Lamp(Clone)");
        // All rooms other than the main one start inactive.
        Assert.All(rooms.Where(r => r != main), r => Assert.False(r.gameObject.activeSelf));

        // The minimap draws each room and each tunnel; the player mark is on the main room.
        MinimapRoom[] minirooms = Minimap.inst.GetComponentsInChildren<MinimapRoom>();
        Assert.Equal(rooms.Length, minirooms.Length);
        Assert.Equal(Tunnels().Length, Minimap.inst.GetComponentsInChildren<MinimapRoomConnection>().Length);
        Assert.Single(minirooms, m => m.playerHereMark.activeSelf);

        // The camera follows the player on the ground plane, within the room's limits.
        Transform cam = CameraFollow.instance.transform;
        Engine.Frames(30);
        // After 30 frames the camera has settled within 2 units of the room's centre. Only x and z
        // are compared, so the camera's height doesn't count.
        Assert.True(Vector2.Distance(new Vector2(cam.position.x, cam.position.z), new Vector2(main.transform.position.x, main.transform.position.z)) < 2f);
        float z = cam.position.z;
        TestHost.Walk(pl.transform.position + Vector3.forward * 3, 40);
        Engine.Frames(30);
        // Only a lower bound: walking 3 units forward must carry the camera more than 0.3 along z,
        // since the room's limits may hold it short of the player.
        Assert.True(cam.position.z > z + 0.3f);
    }

    [Fact]
    public void RoomsNeverOverlapAndATreeOfTunnelsReachesEveryRoom()
    {
        // Many rooms, started within a small circle, so the push apart has work to do.
        TestHost.Game(level: 6, floor: 3, seed: 2);
        Room[] rooms = TestHost.Rooms();
        for (int i = 0; i < rooms.Length; i++)
            for (int j = i + 1; j < rooms.Length; j++)
            {
                Vector3 d = rooms[i].transform.position - rooms[j].transform.position;
                Vector3 s = (rooms[i].TemplateSize + rooms[j].TemplateSize) / 2;
                // Two axis-aligned footprints are apart when the centre distance on x or on z is
                // at least half their summed sizes. For sizes 12 and 10 on x, |d.x| must be at
                // least 11; rooms that exactly touch pass.
                Assert.True(Mathf.Abs(d.x) >= s.x || Mathf.Abs(d.z) >= s.z, rooms[i].name + " overlaps " + rooms[j].name);
            }

        // Two doors a tunnel, and every room is reached from the main room through doors.
        Assert.Equal(2 * Tunnels().Length, rooms.Sum(r => r.getDoors().Count));
        // A breadth-first walk from the main room. Each door leads, through getOtherDoor, to the
        // room on its tunnel's far side. A room is queued only the first time the set takes it, so
        // loops never repeat work.
        var reached = new HashSet<Room> { MainRoom.inst.GetRoom };
        var todo = new Queue<Room>(reached);
        while (todo.Count > 0)
            foreach (Door d in todo.Dequeue().getDoors())
                if (reached.Add(d.getOtherDoor(d).OwnerRoom)) todo.Enqueue(d.getOtherDoor(d).OwnerRoom);
        // Reaching every room means the doors join the whole floor into one connected network.
        Assert.Equal(rooms.Length, reached.Count);
    }

    [Fact]
    public void TheFloorHoldsEveryRoom()
    {
        // A floor whose farthest room overall is not the one that reaches farthest along an axis.
        TestHost.Game();
        // The floor, centred at the origin, holds each room's extent (its size past its centre) on both axes.
        Vector3 half = LevelFloor.inst.Size / 2;
        // Position and Size are both measured on the floor centred at the origin, so |x| + Size.x
        // must not pass half the floor's width. A room at x = -30 with Size.x 6 fits a floor 80
        // wide (36 <= 40); at x = -36 it would not.
        foreach (Room r in TestHost.Rooms())
            Assert.True(Mathf.Abs(r.transform.position.x) + r.Size.x <= half.x && Mathf.Abs(r.transform.position.z) + r.Size.z <= half.z, r.name + " lies outside the floor of " + LevelFloor.inst.Size);
    }

    [Fact]
    public void ARoomTemplatePaintedAwayFromCellZeroSpawnsAllItsTiles()
    {
        TestHost.Game();
        LevelScrObj config = LevelConfigMan.instance.getCurrentConfig();
        Room Spawn(Vector3Int shift)
        {
            // Each call works on a fresh copy of the first small room template, so the shifted
            // painting never touches the template itself.
            Room room = Object.Instantiate(LevelGenerator.inst.smallRoomsInsts[0]);
            Tilemap tm = room.tilemap;
            var painted = new List<KeyValuePair<Vector3Int, TileBase>>();
            // The loop spans the tilemap's bounds from its origin, which can be negative, rather
            // than from cell 0.
            for (int x = tm.origin.x; x < tm.origin.x + tm.size.x; x++)
                for (int y = tm.origin.y; y < tm.origin.y + tm.size.y; y++)
                    if (tm.GetTile(new Vector3Int(x, y, 0)) != null)
                        painted.Add(new KeyValuePair<Vector3Int, TileBase>(new Vector3Int(x, y, 0), tm.GetTile(new Vector3Int(x, y, 0))));
            // Every tile is cleared before any is repainted. If each cell were cleared and
            // repainted in turn, clearing a later original cell could erase a tile just moved onto
            // it.
            foreach (var cell in painted) tm.SetTile(cell.Key, null);
            foreach (var cell in painted) tm.SetTile(cell.Key + shift, cell.Value);
            // The same seed before each init makes both rooms draw the same random spawns, so any
            // difference comes from the shift alone.
            Random.InitState(5);
            room.init(new Vector3(100, 0, 100), 99, config, 0);
            return room;
        }
        string Spawned(Room room)
        {
            // Names with positions relative to the room, sorted and joined, give a string that
            // ignores child order and also counts inactive objects.
            return string.Join(" ", room.GetComponentsInChildren<RoomObj>(true).Select(o => o.name + (o.transform.position - room.transform.position)).OrderBy(n => n));
        }

        // The same template painted at negative cells spawns the same objects at the same places.
        Room plain = Spawn(Vector3Int.zero);
        Room moved = Spawn(new Vector3Int(-30, -20, 0));
        // The unshifted template spawns all 44 border walls, so the comparison below covers a
        // complete room.
        Assert.Equal(2 * 12 + 2 * 10, plain.GetComponentsInChildren<Wall>(true).Length);
        Assert.Equal(plain.TemplateSize, moved.TemplateSize);
        Assert.Equal(Spawned(plain), Spawned(moved));
    }

    [Fact]
    public void TunnelMeshesRunToTheSplineEndAndTheTubeFacesOutOfItsWalls()
    {
        TestHost.Game();
        foreach (Tunnel t in Tunnels())
        {
            // The tunnel's cylinder: its last ring stands at the spline's end, one row height (1) past it at most.
            Vector3[] v = t.tube.GetComponent<MeshFilter>().mesh.vertices;
            // Each ring holds radialSegments + 1 vertices, and the last ring is the final block of
            // that many.
            int columns = t.tube.radialSegments + 1;
            Vector3 ring = Vector3.zero;
            // The loop stops one short of the end and averages columns - 1 vertices into the
            // ring's centre; with 24 radial segments, that is 24 of the last 25.
            for (int i = v.Length - columns; i < v.Length - 1; i++) ring += v[i] / (columns - 1);
            Assert.True(Vector3.Distance(ring, t.spline.GetPoint(1)) < 1.01f, "the tube ends at " + ring + ", the spline at " + t.spline.GetPoint(1));
        }

        // The tube along z: its two end rings (res 24: 50 points each) face back and forward, the outer wall out, the inner wall in.
        Tunnel tunnel = Tunnels()[0];
        GameObject go = new GameObject("Tube");
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        // The tube is generated afresh from the first tunnel, onto a new object, so the vertex
        // order the checks below rely on comes straight from generate.
        go.AddComponent<Tube>().generate(tunnel);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Vector3[] vertices = mesh.vertices, normals = mesh.normals;
        Assert.Equal(vertices.Length, normals.Length);
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 radial = new Vector3(vertices[i].x, vertices[i].y, 0);
            // The first 100 vertices are the end rings: those at z = 0 face back, the others
            // forward. Past them, the normal points away from the z axis on the outer wall and
            // toward it on the inner one, with 0.5 from the axis telling the walls apart. A vertex
            // at (0.8, 0, 3) expects (1, 0, 0); one at (0.3, 0, 3) expects (-1, 0, 0).
            Vector3 expect = i < 100 ? (vertices[i].z == 0 ? Vector3.back : Vector3.forward) : radial.normalized * (radial.magnitude > 0.5f ? 1 : -1);
            Assert.True(Vector3.Angle(expect, normals[i]) < 1f, "vertex " + i + " at " + vertices[i] + " has the normal " + normals[i]);
        }
    }

    // ---- G2 player: move, aim, shoot ----

    [Fact]
    public void PlayerMovesAimsAtTheNearestEnemyAndShootsBothBullets()
    {
        Control pl = TestHost.Game();
        Vector3 start = pl.transform.position;
        Engine.SetAxis("Horizontal", -1);
        Engine.Frames(20);
        Engine.SetAxis("Horizontal", 0);
        Engine.Frames(1);
        // Twenty frames of full left input must move at least 1 unit. Taking a frame as 0.02 s,
        // they may move at most 20 * 0.02 * speed * multiplier plus a little; at speed 5 and
        // multiplier 1 that is 2.01.
        Assert.InRange(start.x - pl.transform.position.x, 1f, 20 * 0.02f * pl.speed * BoosterManager.speedMultiple + 0.01f);

        Enemy near = Stand(new Vector3(0, 0, 2.5f));
        Enemy far = Stand(new Vector3(-3, 0, 4f));
        // Two frames let the auto-aim zone notice the new enemies before the shot. The near enemy
        // is 2.5 away, the far one 5.
        Engine.Frames(2);
        Assert.Same(pl.gun.aim, AutoAimZone.instance);
        Shoot();
        Bullet first = Flying().Single();
        Vector3 aim = near.transform.position - pl.transform.position;
        aim.y = 0;
        // Only the horizontal direction to the near enemy counts, since aim.y is zeroed.
        Assert.True(Vector3.Angle(first.transform.forward, aim) < 3f);
        Assert.Equal(1, BulletProperties.instance.Amount);
        Engine.Frames(1);
        // After a frame the HUD no longer lists the first bullet, the one in flight.
        Assert.DoesNotContain("Bullet1=", Host.Look());

        Shoot();
        Shoot();
        // Three presses but only two bullets: the third press finds none left, so Amount stays 0
        // and two bullets fly.
        Assert.Equal(0, BulletProperties.instance.Amount);
        Assert.Equal(2, Flying().Length);
        Engine.Frames(1);
        Assert.DoesNotContain("Bullet2=", Host.Look());

        // Waits up to 20 frames for a bullet to reach the near enemy; the far one must stay
        // unhurt.
        for (int i = 0; i < 20 && near.GetCurrentLifes() == near.GetFullLifes(); i++) Engine.Frames(1);
        Assert.True(near.GetCurrentLifes() < near.GetFullLifes());
        Assert.Equal(far.GetFullLifes(), far.GetCurrentLifes());

        // Both stop after their distance, come back to the player (magnet) and are picked up.
        for (int i = 0; i < 400 && BulletProperties.instance.Amount < 2; i++)
        {
            Engine.Frames(1);
            // Once every bullet lies still, the player walks toward the first one so it falls
            // within the magnet's range. 400 frames cap the wait.
            if (Flying().All(b => !b.isShooting)) TestHost.Walk(Flying().First().transform.position, 1);
        }
        Assert.Equal(2, BulletProperties.instance.Amount);
        Assert.Contains("Bullet1=\"|\" Bullet2=\"|\"", Host.Look());
    }

    [Fact]
    public void ADuplicateGunThatDestroysItselfLeavesThePlayersGunFiring()
    {
        TestHost.Game();
        DoubleBarrel gun = DoubleBarrel.instance;
        // The second DoubleBarrel arrives after the first, and the frame lets Unity run its
        // start-up before the checks.
        new GameObject("SecondGun").AddComponent<DoubleBarrel>();
        Engine.Frames(1);
        Assert.Same(gun, DoubleBarrel.instance);
        Assert.True(DoubleBarrel.isInitialized);
        Shoot();
        // A single bullet after one press shows only one gun fires.
        Assert.Single(Flying());
    }

    [Fact]
    public void ABulletRicochetsOffWallsAndStopsAfterItsDistanceUnlessItIsAGrenade()
    {
        TestHost.Game();
        Room main = MainRoom.inst.GetRoom;
        Engine.SetAxis("Horizontal", 1);
        // One frame of right input turns the player to face +x, so the shot starts along +x.
        Engine.Frames(1);
        Engine.SetAxis("Horizontal", 0);
        Shoot();
        Bullet b = Flying().Single();
        Assert.True(Vector3.Angle(Vector3.right, b.transform.forward) < 1f);
        // This is the point the shot must turn short of: the room's centre plus half its 12 width,
        // less 1. A room at x = 0 gives 5, so the turn must fall between 3.5 and 4.5.
        float wall = main.transform.position.x + 12 / 2f - 1;
        float maxX = 0, travelled = 0;
        Vector3 last = b.transform.position;
        while (b.isShooting)
        {
            Engine.Frames(1);
            maxX = Mathf.Max(maxX, b.transform.position.x);
            travelled += Vector3.Distance(last, b.transform.position);
            last = b.transform.position;
        }
        Assert.True(maxX < wall - 0.5f && maxX > wall - 1.5f, "turned at " + maxX);
        Assert.True(Vector3.Angle(Vector3.left, b.transform.forward) < 1f);
        // The path length is summed over each frame's step, including the way back, and must match
        // the bullet's distance within half a unit. Once the bullet stops, its body is no longer
        // kinematic.
        Assert.InRange(travelled, b.properties.distance - 0.5f, b.properties.distance + 0.5f);
        Assert.False(b.GetComponent<Rigidbody>().isKinematic);

        // A grenade does not ricochet: the wall stops it.
        BulletProperties.instance.SetBulletOfType(BulletType.Grenade, false);
        Engine.Frames(2);
        Shoot();
        // The first bullet still lies where it stopped, so the grenade is picked out as the one in
        // flight.
        Bullet g = Flying().Single(x => x.isShooting);
        for (int i = 0; i < 50 && g.isShooting; i++) Engine.Frames(1);
        Assert.False(g.isShooting);
        // Within 50 frames the grenade stops, no nearer the centre than wall - 1.5.
        Assert.True(g.transform.position.x > wall - 1.5f);
    }

    [Fact]
    public void TheMagnetPullsAStoppedBulletOnlyWithinItsRange()
    {
        Control pl = TestHost.Game();
        float radius = MagnetBulletZone.instance.GetComponent<SphereCollider>().radius;
        // The collider's radius is the base radius plus any booster bonus, up to
        // maxDifferenceMagnetRange.
        Assert.InRange(radius, MagnetBulletZone.instance.radius, MagnetBulletZone.instance.radius + BoosterManager.instance.maxDifferenceMagnetRange);
        Shoot();
        Bullet b = Flying().Single();
        Vector3 p = pl.transform.position;

        // A bullet at rest (stopped, its push spent) outside the range stays; inside it, it comes to the player.
        b.Stop();
        Rigidbody rb = b.GetComponent<Rigidbody>();
        // p is where the player stood at the start, and no input moves the player here. With
        // velocity zeroed, only the magnet's pull could move the bullet.
        b.transform.position = p + Vector3.right * (radius + 1.5f);
        rb.velocity = Vector3.zero;
        Engine.Frames(20);
        // After 20 frames, the bullet placed 1.5 past the range has moved less than 0.01.
        Assert.True(Vector3.Distance(p + Vector3.right * (radius + 1.5f), b.transform.position) < 0.01f, "pulled from outside the range");

        b.transform.position = p + Vector3.right * (radius - 0.5f);
        Engine.Frames(5);
        // Placed half a unit inside the range, the bullet comes closer within 5 frames. Within 60
        // more it is picked up, deactivated and counted back to 2.
        Assert.True(Vector3.Distance(b.transform.position, p) < radius - 0.5f);
        for (int i = 0; i < 60 && b.gameObject.activeSelf; i++) Engine.Frames(1);
        Assert.False(b.gameObject.activeSelf);
        Assert.Equal(2, BulletProperties.instance.Amount);
    }

    // ---- G3 bullet types ----

    [Fact]
    public void EachBulletTypeHasItsEffect()
    {
        TestHost.Game();
        int Damage(BulletType t) => BulletProperties.instance.FindPropertiesOfType(t).damage;
        var seen = new Dictionary<BulletType, int[]>();
        foreach (BulletType type in new[] { BulletType.Fire, BulletType.Poision, BulletType.Electric, BulletType.Water, BulletType.Fraction, BulletType.Explosive, BulletType.Grenade })
        {
            // Each pass equips one type, fires at three fresh enemies and records the lives each
            // lost, in the order a, b, c.
            BulletProperties.instance.SetBulletOfType(type, false);
            Engine.Frames(1);
            // a is the nearest (the aim); b and c stand 30 degrees to each side of the shot, near a.
            Enemy[] es = { Stand(new Vector3(2.5f, 0, 0)), Stand(new Vector3(3.5f, 0, 2f)), Stand(new Vector3(3.5f, 0, -2f)) };
            // a stands 2.5 east of the centre; b and c stand 3.5 east and 2 to either side.
            Engine.Frames(2);
            Shoot();
            Bullet b = Flying().Single();
            // Raising the chance fields to 100, with electric's second and third set to 0, before
            // the hit lands keeps the recorded damage from depending on a roll.
            if (b is BulletFire fire) fire.addDamageChance = 100;
            if (b is BulletPoison poison) poison.addDamageChance = 100;
            if (b is BulletElectric electric) { electric.addDamageChance1 = 100; electric.addDamageChance2 = electric.addDamageChance3 = 0; }
            for (int i = 0; i < 30 && es[0].GetCurrentLifes() == es[0].GetFullLifes(); i++) Engine.Frames(1);
            if (type == BulletType.Explosive)
            {
                SmallBullet[] parts = Object.FindObjectsOfType<SmallBullet>().Where(x => x.isShooting).ToArray();
                Assert.Equal(3, parts.Length);
                // The explosive shot splits into three parts, at 0 and ±120 degrees around +x,
                // each within 2 degrees.
                Assert.All(new[] { 0f, 120f, -120f }, a => Assert.Contains(parts, x => Vector3.Angle(Quaternion.Euler(0, a, 0) * Vector3.right, x.transform.forward) < 2f));
            }
            // The bullet is stopped after its first hit, so what follows is the type's own effect.
            if (b.isShooting) b.Stop();
            // Poison gets 110 frames so its later ticks land; the other types need only 25.
            Engine.Frames(type == BulletType.Poision ? 110 : 25);
            seen[type] = es.Select(e => e.GetFullLifes() - e.GetCurrentLifes()).ToArray();
            foreach (Enemy e in es) Object.Destroy(e.gameObject);
            // Removing the enemies and deactivating the bullets clears the room for the next type.
            BulletProperties.instance.DeactivateBullets();
            Engine.Frames(1);
        }

        // Fire: a takes exactly the type's damage, and the wave hurts b or c.
        Assert.Equal(Damage(BulletType.Fire), seen[BulletType.Fire][0]);
        Assert.True(seen[BulletType.Fire][1] + seen[BulletType.Fire][2] >= 1, "no fire wave");
        // Poison: two points beyond the hit land on a, and nothing spreads to b or c.
        Assert.Equal(new[] { Damage(BulletType.Poision) + 2, 0, 0 }, seen[BulletType.Poision]);
        Assert.Equal(Damage(BulletType.Electric), seen[BulletType.Electric][0]);
        // Electric chains to exactly one of b and c, for 1.
        Assert.Equal(1, seen[BulletType.Electric][1] + seen[BulletType.Electric][2]);
        Assert.Equal(new[] { Damage(BulletType.Water), 0, 0 }, seen[BulletType.Water]);
        // Fraction hits both side enemies for 1 each, while water hurts only a.
        Assert.Equal(new[] { Damage(BulletType.Fraction), 1, 1 }, seen[BulletType.Fraction]);
        // A grenade hits all three for its full damage.
        Assert.All(seen[BulletType.Grenade], d => Assert.Equal(Damage(BulletType.Grenade), d));
    }

    [Fact]
    public void AFireWaveSkipsAnEnemyBehindAWallAndGoesOnToTheOthers()
    {
        TestHost.Game();
        BulletProperties.instance.SetBulletOfType(BulletType.Fire, false);
        Engine.Frames(1);
        // The struck enemy stands by the room's wall; one enemy is behind it, listed before the other in reach.
        Enemy struck = Stand(new Vector3(3.5f, 0, 0));
        // 7 east lies past the wall of a 12-wide room (half width 6), so a wave to walled must
        // cross the wall. open stands 2.5 from struck, inside the room.
        Enemy walled = Stand(new Vector3(7f, 0, 0));
        Enemy open = Stand(new Vector3(3.5f, 0, 2.5f));
        Engine.Frames(2);
        Shoot();
        ((BulletFire)Flying().Single()).addDamageChance = 100;
        for (int i = 0; i < 30 && struck.GetCurrentLifes() == struck.GetFullLifes(); i++) Engine.Frames(1);
        Assert.True(struck.GetCurrentLifes() < struck.GetFullLifes());
        Assert.Equal(walled.GetFullLifes(), walled.GetCurrentLifes());
        // Exactly one life lost from the wave shows it went on to open after passing over walled.
        Assert.Equal(open.GetFullLifes() - 1, open.GetCurrentLifes());
    }

    [Fact]
    public void AnExplodingSmallShotBlowsUpOnceAndStops()
    {
        // Far above the floor, two crates in a row on the shot's way.
        TestHost.Game();
        // Fifty units up, nothing lies on the shot's path except the two crates.
        Vector3 p = MainRoom.inst.transform.position + Vector3.up * 50;
        foreach (float x in new[] { 2f, 4f })
            new GameObject("Crate").AddComponent<BoxCollider>().transform.position = p + Vector3.right * x;
        GameObject go = new GameObject("Shard");
        // No gravity keeps the shard on a straight course, and the trigger sphere registers the
        // crates without a physical collision.
        go.AddComponent<Rigidbody>().useGravity = false;
        go.AddComponent<SphereCollider>().isTrigger = true;
        SmallBullet s = go.AddComponent<SmallBullet>();
        s.speed = 12f;
        s.distance = 20f;
        s.damage = 1;
        s.explode = true;
        s.explosionRadius = 1.5f;
        s.explosionFX = Engine.NewPrefab("BlastFX");
        // Fired along +x, the shard meets the crate 2 units out first; 40 frames give it time to
        // reach the second as well if it kept flying.
        s.Shot(Vector3.right, p, BulletType.Explosive);
        Engine.Frames(40);
        Assert.False(s.isShooting);
        // Exactly one blast effect: it exploded at the first crate and, once stopped, did not
        // explode again at the second.
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "BlastFX(Clone)");
    }

    // ---- G4 rooms and tunnels ----

    [Fact]
    public void ADoorTakesThePlayerThroughItsTunnelIntoARoomThatOpensOnceCleared()
    {
        // A floor whose main room leads straight to a room with enemies.
        Door door = null;
        // Seeds are tried from 1 up until the main room has a door whose far room holds an enemy.
        // The true flag counts enemies in rooms that are still inactive.
        for (int seed = 1; door == null; seed++)
        {
            TestHost.Game(seed: seed);
            door = MainRoom.inst.GetRoom.getDoors().FirstOrDefault(d => d.getOtherDoor(d).OwnerRoom.GetComponentsInChildren<Enemy>(true).Length > 0);
        }
        Control pl = Control.instance;
        Door other = door.getOtherDoor(door);
        Room room = other.OwnerRoom;
        // Walking first to 1.5 in front of the door along its normal, then onto it, enters the
        // tunnel.
        TestHost.Walk(door.transform.position + door.Normal * 1.5f, 300);
        TestHost.Walk(door.transform.position, 60);
        Assert.True(pl.IsTunneled);
        float t0 = Time.time;
        TestHost.FramesUntil(() => !pl.IsTunneled, 500);
        // The trip takes the tunnel's length over 25, within 0.06 s; a tunnel 10 long takes about
        // 0.4 s.
        Assert.InRange(Time.time - t0, door.GetTunnel.Length / 25f - 0.06f, door.GetTunnel.Length / 25f + 0.06f);
        // The player comes out one unit in front of the far door, along its normal, and one unit
        // up.
        Assert.True(Vector3.Distance(other.transform.position + other.Normal + Vector3.up, pl.transform.position) < 0.01f);
        Assert.Same(room, GameManager.instance.currentRoom);
        Assert.Same(room, Room.activeRoom);

        Engine.Frames(30);
        Assert.False(MainRoom.inst.gameObject.activeSelf);
        Enemy[] enemies = room.GetComponentsInChildren<Enemy>();
        Assert.NotEmpty(enemies);
        Assert.False(room.IsClear);
        // While enemies remain, every door's entry collider is enabled.
        Assert.All(room.getDoors(), d => Assert.True(d.entryCol.enabled));
        // The indicator's texture repeats: closed shows its red half (offset 0), open its green half, not a whole tile on.
        Material gate = other.GetComponentInChildren<GateIndicator>().gateIndicatorMaterial;
        Assert.Equal(0f, gate.mainTextureOffset.x % 1f);

        // Each enemy is hit for 100, and after 100 frames the room counts as clear.
        foreach (Enemy e in enemies) e.Hit(100, BulletType.Base);
        Engine.Frames(100);
        Assert.True(room.IsClear);
        Assert.All(room.getDoors(), d => Assert.False(d.entryCol.enabled));
        Assert.Equal(0.5f, gate.mainTextureOffset.x % 1f);
        // Two rooms are cleared, the main one and this one; with 7 rooms the share is 2/7, about
        // 0.286, to 3 places.
        Assert.Equal(2f / TestHost.Rooms().Length, LevelFloor.inst.getClearedPercentAmount(), 3);
    }

    // ---- G12 HUD ----

    [Fact]
    public void TheHudShowsLivesArmorBulletsRoomClearedLevelAndFloor()
    {
        // god: false lets damage count, for the lives and armor checks below.
        Control pl = TestHost.Game(level: 2, floor: 2, god: false);
        Engine.Frames(2);
        string look = Host.Look();
        int lives = BoosterManager.availableLifes, armor = BoosterManager.availableArmor;
        Assert.Contains("Lives=\"" + lives + "/" + lives + "\" Armor=\"" + armor + "/" + armor + "\"", look);
        Assert.Contains("Bullet1=\"|\" Bullet2=\"|\"", look);
        // At the start only the main room is cleared, so with 7 rooms the HUD shows 1/7 as 0.14.
        Assert.Contains("Cleared=\"" + (1f / TestHost.Rooms().Length).ToString("0.00") + "\"", look);
        Assert.Contains("Level=\"Level: 2\" Floor=\"Floor: 2\"", look);
        // Pause, not settings, in a run; the run's money shows as it is earned, the bank button only at home.
        Assert.Contains("buttons: MinimapBtn PauseBtn\n", look);
        MoneyManager.instance.AddSessionKMF(25);
        Engine.Frames(1);
        Assert.Contains("KMFText=\"25\" NKText=\"0\"", Host.Look());

        // A hit of armor + 1 empties the armor and takes one life.
        pl.Hit(armor + 1);
        Door door = MainRoom.inst.GetRoom.getDoors()[0];
        // MakeMeTunnel starts the trip through the main room's first door without walking there.
        // FramesUntil returns true once the player is out, within 200 frames.
        pl.MakeMeTunnel(door.GetTunnel, door);
        Assert.True(TestHost.FramesUntil(() => !pl.IsTunneled, 200));
        Engine.Frames(2);
        look = Host.Look();
        Assert.Contains("Lives=\"" + (lives - 1) + "/" + lives + "\" Armor=\"0/" + armor + "\"", look);
        Assert.Contains("Room=\"Room: " + door.getOtherDoor(door).OwnerRoom.name + "\"", look);
    }
}
