// The host's part: the "game" scene (a generated floor of rooms and tunnels, the player, the HUD) as the scene file would hold it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public static partial class GameScene
{
    // The enemies and the boss are in GameScene.Enemies.cs, the popups and the run flow in GameScene.Flow.cs.
    public static void Build()
    {
        // Clearing the wall tile cache makes RoomPrefab build new wall tiles for this build
        // instead of reusing the last build's. The room and door animator controllers are not
        // cleared and carry over.
        wallTiles = null;
        // Managers.Build returns the player object, which Controls receives after the floor is
        // generated.
        GameObject player = Managers.Build();

        // GetFields lists the public fields. Every field typed Material[] gets a one-element array
        // holding a new Standard material named after that field, and fields of other types are
        // left alone.
        VisualSetting visual = global::Build.Add<VisualSetting>("VisualSetting");
        foreach (var f in typeof(VisualSetting).GetFields())
            if (f.FieldType == typeof(Material[])) f.SetValue(visual, new[] { new Material(Shader.Find("Standard")) { name = f.Name } });

        // Generator fills RoomEnemies and the enemy tiles before the HUD and popups are built.
        Generator();

        global::Build.Controls(player, new Vector3(0, 14, -7), 63);

        MinimapObj();
        // Canvas runs last. Through Flow it builds the popups and the SaveMeSystem, which looks up
        // the player and the Main Camera by then in the scene.
        Canvas();
    }

    // ---- the floor: generator, rooms, their tiles and objects, tunnels ----

    // The enemy prefabs that the rooms' enemy tiles spawn.
    public static List<RoomObj> RoomEnemies;

    /// <summary>
    /// The layer is looked up by name on every read; NameToLayer gives -1 when no layer has that
    /// name.
    /// </summary>
    public static int WallLayer { get { return LayerMask.NameToLayer("RicochetElement"); } }

    static void Generator()
    {
        LevelGenerator gen = global::Build.Add<LevelGenerator>("LevelGenerator");
        gen.swapWallForTileMask = Player.WallMask;
        gen.doorClearMask = LayerMask.GetMask("Default");
        gen.levelFloorInst = global::Build.Prefab<LevelFloor>("LevelFloor");
        gen.tunnelInst = TunnelPrefab();
        RoomObj door = DoorPrefab();
        // This WallPrefab call makes a separate wall prefab from the one RoomPrefab caches for the
        // wall tiles.
        gen.roomObjInstances = new List<RoomObj> { WallPrefab(), door };

        // Enemies must run before any EnemySpots call, because EnemySpots reads the enemyTiles
        // built from this list.
        RoomEnemies = Enemies();
        // One SpawnerTile is made per enemy, in list order. Each is named EnemyTile plus the
        // enemy's name and holds that enemy as its only object.
        enemyTiles = RoomEnemies.ConvertAll(e => Tile<SpawnerTile>("EnemyTile" + e.name, WallFace.none, e));
        // Every enemy tile gets a 2 x 2 spawn area.
        foreach (SpawnerTile t in enemyTiles) t.spawnAreaSize = new Vector2(2, 2);
        // The crate and lamp tiles are made once and shared by every room that paints them.
        PropTile crate = Tile<PropTile>("PropTile", WallFace.none, Prop("Crate"));
        WallPropTile lamp = Tile<WallPropTile>("WallPropTile", WallFace.none, Prop("Lamp"));

        // Each room's Paint gets the listed triples first and the enemy rows after. In SmallRoom,
        // the crate is at (8,3) and the lamp at (3,10); enemy kinds start from (3,5), so kind 0 is
        // at (3,5), kind 3 at (9,5) and kind 4 at (3,7).
        gen.smallRoomsInsts = new List<Room>
        {
            RoomPrefab("SmallRoom", 12, 12, Paint(EnemySpots(3, 5, crate, 8, 3, lamp, 3, 10))),
            RoomPrefab("SmallRoom2", 12, 10, Paint(EnemySpots(3, 4, crate, 2, 2, crate, 9, 2, lamp, 9, 1))),
        };
        gen.mediumRoomsInsts = new List<Room>
        {
            RoomPrefab("MediumRoom", 16, 12, Paint(EnemySpots(5, 5, crate, 7, 8, crate, 12, 3, lamp, 7, 10))),
        };
        gen.bigRoomsInsts = new List<Room>
        {
            RoomPrefab("BigRoom", 20, 16, Paint(EnemySpots(7, 7, crate, 9, 4, crate, 3, 12, lamp, 10, 14))),
        };
        // The boss room is also given the crate tile.
        gen.bossRooms = new List<Room> { BossRoom(crate) };

        gen.mainRoomInst = MainRoomPrefab(crate, lamp);
        gen.exitRoomInst = ExitRoomPrefab(lamp);
    }

    // One enemy tile a kind, so every kind a floor lists spawns in the room (as many as its config says).
    static List<SpawnerTile> enemyTiles;

    // The room's enemy spots: the kinds' tiles in two rows of four from (x, z), then the other tiles given.
    static object[] EnemySpots(int x, int z, params object[] tileXZ)
    {
        // The given tiles are copied first, so an enemy spot on the same cell is painted later and
        // wins.
        var spots = new List<object>(tileXZ);
        // Kind i goes to column i % 4 and row i / 4, two cells apart. With x 3 and z 5, kind 5
        // lands at (5,7), and more than eight kinds start a third row at z + 4.
        for (int i = 0; i < enemyTiles.Count; i++) spots.AddRange(new object[] { enemyTiles[i], x + 2 * (i % 4), z + 2 * (i / 4) });
        return spots.ToArray();
    }

    static System.Action<Tilemap> Paint(params object[] tileXZ)
    {
        // The returned delegate paints nothing until RoomPrefab calls it with the room's tilemap.
        return tm =>
        {
            // Values are read in triples of tile, x and z. The i + 2 bound skips a trailing group
            // of one or two leftover values.
            for (int i = 0; i + 2 < tileXZ.Length; i += 3)
                tm.SetTile(new Vector3Int((int)tileXZ[i + 1], (int)tileXZ[i + 2], 0), (TileBase)tileXZ[i]);
        };
    }

    static T Tile<T>(string name, WallFace face, params RoomObj[] objs) where T : SpawnerTile
    {
        // CreateInstance makes a new tile in memory on each call, and the objs array is copied
        // into a new list.
        T t = ScriptableObject.CreateInstance<T>();
        t.name = name;
        t.faceDir = face;
        t.objs = new List<RoomObj>(objs);
        return t;
    }

    /// <summary>
    /// Holds the four wall tiles in forward, back, right, left order. They are built on the first
    /// RoomPrefab call after Build clears this field.
    /// </summary>
    static SpawnerTile[] wallTiles;

    // A room prefab of w x h tiles: walls painted round the edge (each facing in), then what paint adds.
    static Room RoomPrefab(string name, int w, int h, System.Action<Tilemap> paint)
    {
        Room room = global::Build.Prefab<Room>(name);
        GameObject go = room.gameObject;
        go.layer = LayerMask.NameToLayer("Room");
        room.collider = go.AddComponent<BoxCollider>();
        room.collider.enabled = false;
        room.anim = go.AddComponent<Animator>();
        // Every room shares one controller instance from RoomController.
        room.anim.runtimeAnimatorController = RoomController();
        room.gridMap = global::Build.Obj("Grid", go.transform);
        room.tilemap = global::Build.Add<Tilemap>("Tilemap", room.gridMap.transform);
        room.floor = global::Build.Add<Floor>("Floor", go.transform);
        // The floor is offset half a tile back in X and Z and 0.1 down.
        room.floor.transform.localPosition = new Vector3(-0.5f, -0.1f, -0.5f);
        room.floor.col = room.floor.gameObject.AddComponent<BoxCollider>();
        room.floor.mf = room.floor.gameObject.AddComponent<MeshFilter>();
        room.floor.mr = room.floor.gameObject.AddComponent<MeshRenderer>();
        room.ceiling = global::Build.Add<FadedCeiling>("FadedCeiling", go.transform);

        if (wallTiles == null)
        {
            // The wall prefab is made once per build and shared by all four wall tiles.
            RoomObj wall = WallPrefab();
            wallTiles = new[]
            {
                Tile<SpawnerTile>("WallTileForward", WallFace.forward, wall), Tile<SpawnerTile>("WallTileBack", WallFace.back, wall),
                Tile<SpawnerTile>("WallTileRight", WallFace.right, wall), Tile<SpawnerTile>("WallTileLeft", WallFace.left, wall),
            };
        }
        Tilemap tm = room.tilemap;
        // Row z = 0 gets the forward tile and row z = h - 1 the back tile across the full width,
        // corners included.
        for (int x = 0; x < w; x++)
        {
            tm.SetTile(new Vector3Int(x, 0, 0), wallTiles[0]);
            tm.SetTile(new Vector3Int(x, h - 1, 0), wallTiles[1]);
        }
        // The side columns skip z = 0 and z = h - 1, because the rows already set those corners.
        // Column x = 0 takes the right tile and x = w - 1 the left, so a 12 x 12 room gets 12 + 12
        // + 10 + 10 = 44 wall cells.
        for (int z = 1; z < h - 1; z++)
        {
            tm.SetTile(new Vector3Int(0, z, 0), wallTiles[2]);
            tm.SetTile(new Vector3Int(w - 1, z, 0), wallTiles[3]);
        }
        // Paint runs after the walls, so a tile placed on an edge cell replaces the wall there.
        paint(tm);
        return room;
    }

    /// <summary>
    /// Each controller is built on first use and kept across builds. All rooms share one, and all
    /// door looks share the other.
    /// </summary>
    static AnimatorController roomController, doorController;

    static AnimatorController RoomController()
    {
        if (roomController != null) return roomController;
        var c = new AnimatorController();
        c.AddState("lit", 0f, true);
        c.AddState("light_up", 0.3f, false, "lit");
        c.AddState("light_down", 0.5f, false, "lit");
        // The light_down event sits at 0.5, the same value as that state's length.
        c.AddEvent("light_down", 0.5f, "onDoneLightingDown");
        c.AddTrigger("light_up", "light_up");
        c.AddTrigger("light_down", "light_down");
        return roomController = c;
    }

    static AnimatorController DoorController()
    {
        if (doorController != null) return doorController;
        var c = new AnimatorController();
        c.AddState("open", 0.3f, false, "opened");
        // The finishedOpening event sits at 0.3, the same value as the open state's length.
        c.AddEvent("open", 0.3f, "finishedOpening");
        c.AddState("opened", 0f, true);
        c.AddState("close", 0.3f, false, "closed");
        // The startedClosing event sits at 0, the start of the close state.
        c.AddEvent("close", 0f, "startedClosing");
        c.AddState("closed", 0f, true);
        c.AddTrigger("open", "open");
        c.AddTrigger("close", "close");
        return doorController = c;
    }

    static Room MainRoomPrefab(PropTile crate, WallPropTile lamp)
    {
        // The main room gets a crate and a lamp but no EnemySpots, so it has no enemy tiles.
        Room room = RoomPrefab("MainRoom", 12, 12, Paint(crate, 2, 2, lamp, 8, 10));
        MainRoom main = room.gameObject.AddComponent<MainRoom>();
        main.inSucker = global::Build.Sucker(room.transform);
        return room;
    }

    static Room ExitRoomPrefab(WallPropTile lamp)
    {
        // The exit room paints only a lamp, with no enemy tiles.
        Room room = RoomPrefab("ExitRoom", 12, 12, Paint(lamp, 3, 10));
        ExitRoom exit = room.gameObject.AddComponent<ExitRoom>();
        exit.outSucker = global::Build.Sucker(room.transform);
        // The exit button component shares the exit room's out sucker.
        exit.exitRoomBtn = room.gameObject.AddComponent<ExitRoomBtn>();
        exit.exitRoomBtn.outSucker = exit.outSucker;
        exit.floorTileThing = global::Build.Add<SpriteRenderer>("ExitTile", room.transform);
        // Green and red are the two floor tile colors the exit room holds.
        exit.froorCleaned = Color.green;
        exit.floorNotCleaned = Color.red;
        // The activation zone is offset half a tile in X and Z and half a unit up.
        global::Build.ActivationZone(room.transform, new Vector3(-0.5f, 0.5f, -0.5f));
        return room;
    }

    static RoomObj WallPrefab()
    {
        Wall wall = global::Build.Prefab<Wall>("Wall");
        wall.type = RoomObjType.wall;
        // Walls use the RicochetElement layer through WallLayer, as doors do.
        wall.gameObject.layer = WallLayer;
        BoxCollider col = wall.gameObject.AddComponent<BoxCollider>();
        // A center at y 1 with height 2 makes the box span y 0 to 2, so the wall stands two units
        // tall on the floor.
        col.center = new Vector3(0, 1, 0);
        col.size = new Vector3(1, 2, 1);
        wall.cols = new Collider[] { col };
        GameObject block = global::Build.Obj("Block", wall.transform);
        block.AddComponent<MeshFilter>();
        block.AddComponent<MeshRenderer>();
        // Only one block is offered as a possible block.
        wall.possibleBlocks = new List<GameObject> { block };
        return wall;
    }

    static RoomObj Prop(string name)
    {
        RoomObj prop = global::Build.Prefab<RoomObj>(name);
        prop.type = RoomObjType.none;
        BoxCollider col = prop.gameObject.AddComponent<BoxCollider>();
        // A center at 0.5 with height 1 puts the prop's box between y 0 and 1, and the 0.8 width
        // keeps it inside a tile.
        col.center = new Vector3(0, 0.5f, 0);
        col.size = new Vector3(0.8f, 1, 0.8f);
        prop.cols = new Collider[] { col };
        prop.gameObject.AddComponent<MeshRenderer>();
        return prop;
    }

    static RoomObj DoorPrefab()
    {
        RoomObj obj = global::Build.Prefab<RoomObj>("Door");
        obj.type = RoomObjType.door;
        GameObject go = obj.gameObject;
        go.layer = WallLayer;
        Door door = go.AddComponent<Door>();
        // The entry box matches the wall's box: y 0 to 2 on a 1 x 1 footprint.
        BoxCollider entry = go.AddComponent<BoxCollider>();
        entry.center = new Vector3(0, 1, 0);
        entry.size = new Vector3(1, 2, 1);
        door.entryCol = entry;
        obj.cols = new Collider[] { entry };

        BoxCollider clear = global::Build.Add<BoxCollider>("ClearArea", go.transform);
        clear.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        clear.isTrigger = true;
        // The clear area is a disabled trigger on Ignore Raycast, 1.2 wide and 4 deep.
        clear.enabled = false;
        clear.size = new Vector3(1.2f, 1, 4f);
        door.clearArea = clear;

        door.plContacter = global::Build.Add<PlayerContact>("PlayerContact", go.transform);
        door.plContacter.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
        // A local z of 0.2 with a box depth of 0.4 makes the contact box run from z 0 to 0.4 in
        // front of the door's origin.
        door.plContacter.transform.localPosition = new Vector3(0, 0.5f, 0.2f);
        BoxCollider contact = door.plContacter.gameObject.AddComponent<BoxCollider>();
        contact.isTrigger = true;
        contact.size = new Vector3(1, 1, 0.4f);

        // Four door looks are built, each an Animator on its own child using the shared door
        // controller.
        door.labDoor = DoorVisual("LabDoor", door);
        door.libraryDoor = DoorVisual("LibraryDoor", door);
        door.sewerageDoor = DoorVisual("SewerageDoor", door);
        door.cyberDoor = DoorVisual("CyberDoor", door);
        GateIndicator gate = global::Build.Add<GateIndicator>("GateIndicator", go.transform);
        gate.gateIndicatorMaterial = new Material(Shader.Find("Standard")) { name = "GateIndicator" };
        return obj;
    }

    static Animator DoorVisual(string name, Door door)
    {
        Animator a = global::Build.Add<Animator>(name, door.transform);
        a.runtimeAnimatorController = DoorController();
        // Each look's receiver holds the same Door.
        a.gameObject.AddComponent<DoorAnimationReceiver>().myDoor = door;
        return a;
    }

    static Tunnel TunnelPrefab()
    {
        Tunnel t = global::Build.Prefab<Tunnel>("Tunnel");
        t.pos1 = global::Build.Obj("Pos1", t.transform).transform;
        t.pos2 = global::Build.Obj("Pos2", t.transform).transform;
        t.coreSpline = global::Build.Add<BezierSpline>("CoreSpline", t.transform);
        t.spline = global::Build.Add<BezierSpline>("Spline", t.transform);
        t.line = t.gameObject.AddComponent<LineRenderer>();
        t.tube = global::Build.Add<ProceduralCylinder>("Tube", t.transform);
        return t;
    }

    // ---- minimap and HUD ----

    static void MinimapObj()
    {
        Minimap map = global::Build.Add<Minimap>("Minimap");
        // The minimap rig sits 100 units below the origin, 50 below the debug spline.
        map.transform.position = new Vector3(0, -100, 0);
        map.minimapRendCam = global::Build.Add<Camera>("MinimapCamera", map.transform);
        // On an orthographic camera, orthographicSize is half the view height, so 10 gives a view
        // 20 units tall. It has no effect while the camera stays perspective.
        map.minimapRendCam.orthographicSize = 10;

        MinimapRoom room = global::Build.Prefab<MinimapRoom>("MinimapRoom");
        room.roomClearMark = global::Build.Obj("ClearMark", room.transform);
        room.playerHereMark = global::Build.Obj("PlayerMark", room.transform);
        room.exitRoomMark = global::Build.Obj("ExitMark", room.transform);
        room.view = global::Build.Obj("View", room.transform).transform;
        // The minimap room prefab carries its clear, player and exit marks as children.
        map.miniroomInst = room;

        MinimapRoomConnection line = global::Build.Prefab<MinimapRoomConnection>("MinimapConnection");
        line.lr = line.gameObject.AddComponent<LineRenderer>();
        map.minitunnelInst = line;
    }

    static void Canvas()
    {
        // The HUD is created first and becomes item 0 of the screens list.
        GameScreen hud = global::Build.Screen<GameScreen>("GameScreen");
        Transform t = hud.transform;
        hud.healthText = global::Build.Text(t, "Lives");
        hud.armorText = global::Build.Text(t, "Armor");
        hud.minimapMap = global::Build.Obj("MinimapMap", t);
        // The minimap button is wired to SetActive with true on the map object, so it only shows
        // the map.
        hud.miniMapBtn = global::Build.Button(t, "MinimapBtn", hud.minimapMap, "SetActive", true);

        BulletsHandler bullets = global::Build.Add<BulletsHandler>("Bullets", t);
        // Each bullet slot is a text holding a single bar, stored as its Transform.
        bullets.bullet1 = global::Build.Text(bullets.transform, "Bullet1", "|").transform;
        bullets.bullet2 = global::Build.Text(bullets.transform, "Bullet2", "|").transform;
        UIBulletPointers pointers = global::Build.Add<UIBulletPointers>("BulletPointers", t);
        pointers.leftPointer = global::Build.Obj("LeftPointer", pointers.transform).AddComponent<RectTransform>();
        pointers.rightPointer = global::Build.Obj("RightPointer", pointers.transform).AddComponent<RectTransform>();

        // The room, cleared and level shower components sit under the HUD, and their texts are
        // separate HUD children.
        global::Build.Add<CurrRoomShower>("CurrRoom", t).currRoomText = global::Build.Text(t, "Room");
        global::Build.Add<ClearedRoomsShower>("ClearedRooms", t).clearedRoomsText = global::Build.Text(t, "Cleared");
        LevelAndFloorShower level = global::Build.Add<LevelAndFloorShower>("LevelAndFloor", t);
        level.levelText = global::Build.Text(t, "Level");
        level.levelFloorText = global::Build.Text(t, "Floor");
        BossBar(t);

        var screens = new List<UiScreen> { hud };
        Flow(screens, hud);
        // Screens become prefabs only after Flow has added them all. The debug panel is not in the
        // list and is not converted.
        foreach (UiScreen s in screens) Prefabs.ToPrefab(s.gameObject);

        GameplayCanvas canvas = global::Build.Add<GameplayCanvas>("GameplayCanvas");
        canvas.screensInsts = screens.ToArray();
        // Index 0 is the HUD, because it was placed first and Flow only appends.
        canvas.screenToOpenByDefault = 0;
    }
}
