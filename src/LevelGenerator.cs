/*
 * Builds a level floor procedurally. It instantiates a LevelFloor, then places a main room, an
 * exit room and a configured number of random room prefabs at random points near the origin. It
 * steps physics by hand until the rooms settle, sizes the floor as a square around them, and links
 * the rooms by a minimum spanning tree over a Delaunay triangulation of room points. Each tree
 * edge becomes a Tunnel whose two ends get doors cut into walls by raycasts, with objects in front
 * of each door removed. Listeners get roomsReadyEvent, createdTunnelEvent for each tunnel, and the
 * static finishedGenerationEvent at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Delaunay;
using KruskalStuff;

public class LevelGenerator : MonoBehaviour {

    /// <summary>
    /// Set in Awake; findAndMakeDoor reads the door prefab list through it.
    /// </summary>
    public static LevelGenerator inst;

    /// <summary>
    /// Layers the door-finding raycasts can hit.
    /// </summary>
    public LayerMask swapWallForTileMask;
    /// <summary>
    /// Layers searched for objects to remove in front of a new door.
    /// </summary>
    public LayerMask doorClearMask;

    public LevelFloor levelFloorInst = null;

    [Space(10)]
    public Tunnel tunnelInst;

    private LevelFloor currLevelFloor = null;

    [Header("Rooms")]
    public List<Room> smallRoomsInsts = new List<Room>();
    public List<Room> mediumRoomsInsts = new List<Room>();
    public List<Room> bigRoomsInsts = new List<Room>();
    public List<Room> bossRooms = new List<Room>();
    /// <summary>
    /// Every room created for the floor, in creation order; the main and exit rooms come first with
    /// indices 0 and 1.
    /// </summary>
    private List<Room> rooms = new List<Room>();
    [Space(10)]
    public Room mainRoomInst, exitRoomInst;

    /// <summary>
    /// findAndMakeDoor uses the last entry of type door as the door prefab.
    /// </summary>
    public List<RoomObj> roomObjInstances = new List<RoomObj>();

    private LevelScrObj levelConfig;
    /// <summary>
    /// Assigned at the start of generateProcess, and createRoom passes it to every room, so it must
    /// be set before any room is made. A negative value marks a boss floor.
    /// </summary>
    private int levelFloorIndex;

    /// <summary>
    /// Static so LevelFloor can subscribe without holding a generator reference; raised once at the
    /// end of generateProcess.
    /// </summary>
    public static event System.Action finishedGenerationEvent;
    public event System.Action<Vector3, List<Room>> roomsReadyEvent;
    public event System.Action<Tunnel> createdTunnelEvent;

    void Awake() {
        inst = this;
    }

    /// <summary>
    /// Splits the asset text on '/' and drops empty pieces; e.g. "a/b//c" gives a, b and c.
    /// </summary>
    List<string> TextAssetToList(TextAsset ta) {

        List<string> textlist = new List<string>();
        string[] TextLines = ta.text.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);

        foreach (string t in TextLines) {
            textlist.Add(t);
        }

        return textlist;
    }

    public void load() {
        generate(LevelConfigMan.instance.getCurrentConfig());
    }

    public void generate(LevelScrObj _levelConfig) {

        levelConfig = _levelConfig;
        // Pulls the current setting into the config before any room or door is created, since both
        // read levelConfig.setting.
        levelConfig.SetupSetting();

        // This local hides the field, which is assigned inside generateProcess. Example: floor 3
        // gives index 2, so levelFloors[2] is used; floor 0 gives -1, a boss floor.
        int levelFloorIndex = LevelConfigMan.instance.getLevelFloor();
        StartCoroutine(generateProcess(levelFloorIndex - 1));
            
    }
    
    IEnumerator generateProcess(int _levelFloorIndex)
    {
        levelFloorIndex = _levelFloorIndex;
        bool isBossFloor = (levelFloorIndex < 0);

        // After this Instantiate, LevelFloor.inst refers to the new floor because its Awake sets
        // it.
        currLevelFloor = Instantiate(levelFloorInst, Vector3.zero, Quaternion.identity);

        Room main = createRoom(mainRoomInst, Vector3.zero, 0);
        LevelFloor.inst.setMainRoom(main.GetComponent<MainRoom>());
        rooms.Add(main);

        Room exit = createRoom(exitRoomInst, Vector3.zero, 1);
        LevelFloor.inst.setExitRoom(exit.GetComponent<ExitRoom>());
        rooms.Add(exit);


        // One flag per size class (small 0x0100, medium 0x0010, big 0x0001); zero means no size is
        // allowed.
        int maxRoomArraySize = 0;

        if (levelConfig.smallRooms) {
            maxRoomArraySize |= 0x0100;
        }
        if (levelConfig.mediumRooms) {
            maxRoomArraySize |= 0x0010;
        }
        if (levelConfig.bigRooms) {
            maxRoomArraySize |= 0x0001;
        }

        if (maxRoomArraySize == 0) {
            // After logging, the coroutine yields every frame without end, so nothing below runs
            // and the finished event is never raised.
            Debug.LogError("there is no possible room sizes. quit and check your config properly");
            while (true) yield return null; 
        }

        List<Room> roomInstances = new List<Room>();

        if ((maxRoomArraySize & 0x0100) != 0) {
            roomInstances.AddRange(smallRoomsInsts);
        } 
        if ((maxRoomArraySize & 0x0010) != 0) {
            roomInstances.AddRange(mediumRoomsInsts);
        } 
        if ((maxRoomArraySize & 0x0001) != 0) {
            roomInstances.AddRange(bigRoomsInsts);
        }


        List<Room> rms;
        int roomsAmount = 1;
        // A boss floor places one room picked from bossRooms instead of the size-filtered pool.
        if (isBossFloor) {
            roomsAmount = 1;
            rms = bossRooms;
        }
        else {
            roomsAmount = levelConfig.levelFloors[levelFloorIndex].roomsAmount;
            rms = roomInstances;
        }


        // Indices 2 to roomsAmount+1 follow the main and exit rooms; e.g. roomsAmount 3 makes
        // rooms 2, 3 and 4, each a uniformly chosen prefab at a random whole-unit point within
        // radius 10.
        for(int i = 2; i < roomsAmount + 2; i++)
        {
            Vector3 circlePoint = getRandomPointInCircle(10f);
            Room room = createRoom(rms[Random.Range(0, rms.Count)], circlePoint, i);
            rooms.Add(room);
        }

        // Positions are measured only after the physics pass reports every room asleep.
        yield return StartCoroutine(simulatePhysics());


        Vector3 levelSize = new Vector3(100, 0, 100);

        // Tracks the farthest extent along each axis. Each room's centre is pushed outward by its
        // Size in the direction it lies from the origin, and Mathf.Sign gives 1 at zero.
        Vector3 theMostFarPoint = new Vector3();
        foreach (Room room in rooms)
        {
            Vector3 roomFarPoint = room.transform.position;
            roomFarPoint += new Vector3(room.Size.x * Mathf.Sign(roomFarPoint.x), 0, room.Size.z * Mathf.Sign(roomFarPoint.z));

            // Each axis keeps its own farthest extent, so a room far along one axis is covered too.
            if (Mathf.Abs(roomFarPoint.x) > Mathf.Abs(theMostFarPoint.x))
            {
                theMostFarPoint.x = roomFarPoint.x;
            }
            if (Mathf.Abs(roomFarPoint.z) > Mathf.Abs(theMostFarPoint.z))
            {
                theMostFarPoint.z = roomFarPoint.z;
            }
        }

        // Doubled because the floor is centred on the origin, then squared off to the larger side;
        // e.g. farthest x 30 and z -20 give 60 by 40, then 60 by 60.
        levelSize.x = Mathf.Abs(theMostFarPoint.x) * 2f;
        levelSize.z = Mathf.Abs(theMostFarPoint.z) * 2f;

        if (levelSize.x > levelSize.z)
        {
            levelSize.z = levelSize.x;
        }
        else
        {
            levelSize.x = levelSize.z;
        }


        currLevelFloor.init(Vector3.zero, levelSize);
        foreach (Room room in rooms) {
            currLevelFloor.addRoom(room);
        }

        // Listeners get the size and room list after the floor knows its rooms but before the
        // rooms are activated.
        if (roomsReadyEvent != null) {
            roomsReadyEvent(levelSize, rooms);
        }

        foreach (Room rm in rooms) {
            rm.activate();
        }


        List<Door> doors = new List<Door>();
        foreach (Room rm in rooms) {
            doors.AddRange(rm.getDoors());
        }


        // Each triangle contributes its three sides as edges between owner room indices, weighted
        // by length, so a side shared by two triangles is added twice. roomIndices collects each
        // distinct room index so the graph knows its vertex count.
        List<Triangle> triangles = DelaunayStuff.TriangulateByFlippingEdges(rooms);

        List<GraphInputInfo> graphInput = new List<GraphInputInfo>();
        List<int> roomIndices = new List<int>();
        foreach (Triangle t in triangles) {
            float mag = (t.v1.position - t.v2.position).magnitude;
            GraphInputInfo ginfo = new GraphInputInfo(t.v1.ownerRoom.Index, t.v2.ownerRoom.Index, mag);

            graphInput.Add(ginfo);

            if (!roomIndices.Contains(t.v1.ownerRoom.Index))
                roomIndices.Add(t.v1.ownerRoom.Index);
            if (!roomIndices.Contains(t.v2.ownerRoom.Index))
                roomIndices.Add(t.v2.ownerRoom.Index);



            mag = (t.v2.position - t.v3.position).magnitude;
            ginfo = new GraphInputInfo(t.v2.ownerRoom.Index, t.v3.ownerRoom.Index, mag);

            graphInput.Add(ginfo);

            if (!roomIndices.Contains(t.v2.ownerRoom.Index))
                roomIndices.Add(t.v2.ownerRoom.Index);
            if (!roomIndices.Contains(t.v3.ownerRoom.Index))
                roomIndices.Add(t.v3.ownerRoom.Index);


            mag = (t.v3.position - t.v1.position).magnitude;
            ginfo = new GraphInputInfo(t.v3.ownerRoom.Index, t.v1.ownerRoom.Index, mag);

            graphInput.Add(ginfo);

            if (!roomIndices.Contains(t.v3.ownerRoom.Index))
                roomIndices.Add(t.v3.ownerRoom.Index);
            if (!roomIndices.Contains(t.v1.ownerRoom.Index))
                roomIndices.Add(t.v1.ownerRoom.Index);
        }


        // A spanning tree over n vertices has n - 1 edges, which sets the loop bound below; each
        // tree edge becomes a Tunnel between its two rooms.
        Graph gr = new Graph(graphInput, roomIndices.Count);
        gr.MST_Kruskal();

        List<Tunnel> tunnels = new List<Tunnel>();
        for (int i = 0; i < roomIndices.Count - 1; i++) {
            Room r1 = getRoomByIndex(gr.mst[i].u);
            Room r2 = getRoomByIndex(gr.mst[i].v);

            Tunnel tunnel = Instantiate(tunnelInst, Vector3.zero, Quaternion.identity);
            tunnel.r1 = r1;
            tunnel.r2 = r2;

            tunnels.Add(tunnel);
            if (createdTunnelEvent != null) {
                createdTunnelEvent(tunnel);
            }
        }

        // Doors are dug only after every tunnel exists and has been announced.
        foreach (Tunnel tunnel in tunnels) {
            digTunnel(tunnel, tunnel.r1, tunnel.r2);
        }

        // Rooms get this call after all tunnels are dug. The finished event follows, which starts
        // LevelFloor's room tracking.
        foreach (Room room in rooms) {
            room.onDoneLightingDown();
        }

        if (finishedGenerationEvent != null) {
            finishedGenerationEvent();
        }
    }

    /// <summary>
    /// Returns true if the list holds an edge between the two indices in either order.
    /// </summary>
    private bool doesGraphInputContainConnection(List<GraphInputInfo> listToCheck, int d1Index, int d2Index) {
        foreach (GraphInputInfo ginfo in listToCheck) {
            if (((ginfo.room1 == d1Index) && (ginfo.room2 == d2Index))
                || ((ginfo.room1 == d2Index) && (ginfo.room2 == d1Index))) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Cuts a door in r1 on the side toward r2 and one in r2 toward r1, clears the space before
    /// each, then hands both doors to the tunnel.
    /// </summary>
    private void digTunnel(Tunnel tunnel, Room r1, Room r2) {

        Vector3 distVec = r2.transform.position - r1.transform.position;
        Vector3 tunnelNorm = (new Vector3(distVec.z, 0, -distVec.x)).normalized * 0.75f;


        Door d1 = null;
        Door d2 = null;

        d1 = findAndMakeDoor(r1.transform.position, r2.transform.position);
        clearSpaceInFrontOfDoor(d1);

        d2 = findAndMakeDoor(r2.transform.position, r1.transform.position);
        clearSpaceInFrontOfDoor(d2);

        tunnel.init(d1, d2);
    }



    /// <summary>
    /// Finds a wall on the line from p1 toward p2 and turns it into a door. It returns an existing
    /// door if the line ends on one, and null if nothing suitable is hit. Both points are first
    /// raised half a unit.
    /// </summary>
    private Door findAndMakeDoor(Vector3 p1, Vector3 p2) {
        p1 += Vector3.up * 0.5f;
        p2 += Vector3.up * 0.5f;

        RoomObj doorTileInst = null;

        Vector3 vecDir = p2 - p1;

        // Snaps the direction to an axis when it lies within about 25.8 degrees of it (dot above
        // 0.9); otherwise forward is kept.
        Vector3 vecNormDir = Vector3.forward;
        if (Vector3.Dot(vecDir.normalized, Vector3.forward) > 0.9f) {
            vecNormDir = Vector3.forward;
        }
        else if (Vector3.Dot(vecDir.normalized, Vector3.back) > 0.9f) {
            vecNormDir = Vector3.back;
        }
        else if (Vector3.Dot(vecDir.normalized, Vector3.left) > 0.9f) {
            vecNormDir = Vector3.left;
        }
        else if (Vector3.Dot(vecDir.normalized, Vector3.right) > 0.9f) {
            vecNormDir = Vector3.right;
        }


        Vector3 tunnelNorm = (new Vector3(-vecNormDir.z, 0, vecNormDir.x)).normalized;


        // When several entries are doors, the last one wins.
        foreach (RoomObj o in inst.roomObjInstances) {
            if (o.type == RoomObjType.door) {
                doorTileInst = o;
            }
        }

        Door door = null;

        Ray ray = new Ray(p1, vecDir);
        Debug.DrawRay(p1, vecDir, Color.cyan, 100);


        RaycastHit hit = new RaycastHit();
        bool findOnWayToWall = true;

        bool wasSet = false;
        // Each pass casts the ray. If it hits a wall or corner wall inside a room, and that wall
        // sits within 2.4 of the end of its side, the direction is bent half a unit toward the
        // room's middle along that side and the cast repeats. Any other hit, or no hit, ends the
        // loop.
        while (findOnWayToWall) {

            if (Physics.Raycast(ray, out hit, 100.0f, swapWallForTileMask)) {

                RoomObj tempWall = hit.collider.GetComponent<RoomObj>();
                if (tempWall != null && (tempWall.type == RoomObjType.wall || tempWall.type == RoomObjType.cornerwall)) {
                    if ((tempWall.type != RoomObjType.door) &&
                        (tempWall.type != RoomObjType.tunnel) &&
                        IsWorldPointInsideRoom(tempWall.transform.position)) {
                        Room oldRoom = tempWall.OwnerRoom;

                        float checkingCoord = 0;
                        float border = 0;
                        bool isByX = false;

                        // Walls facing forward or back run along x, so their local x is compared
                        // with half the template width; left and right walls use z.
                        if (((Wall)tempWall).FaceDir == WallFace.back || ((Wall)tempWall).FaceDir == WallFace.forward) {
                            checkingCoord = tempWall.transform.localPosition.x;
                            border = oldRoom.TemplateSize.x / 2f;
                            isByX = true;
                        }
                        else if (((Wall)tempWall).FaceDir == WallFace.left || ((Wall)tempWall).FaceDir == WallFace.right) {
                            checkingCoord = tempWall.transform.localPosition.z;
                            border = oldRoom.TemplateSize.z / 2f;
                            isByX = false;
                        }
                        else {
                            Debug.Log("ERROR! what the face dir: " + ((Wall)tempWall).FaceDir.ToString());
                        }

                        // Example: TemplateSize.x 10 gives border 5. A wall at local x 4 is 1 from
                        // the end, under 2.4, so the ray turns toward -x; a wall at local x 2 is 3
                        // away and is accepted.
                        if (Mathf.Abs(Mathf.Abs(checkingCoord) - border) < 2.4f) {
                            findOnWayToWall = true;

                            if (wasSet == false) {
                                wasSet = true;
                                // On the first bend the direction is re-aimed at the hit wall
                                // itself and flattened to the horizontal; later bends add to it.
                                vecDir = tempWall.transform.position - p1;
                                vecDir.y = 0;
                            }

                            float checkSign = -Mathf.Sign(checkingCoord);
                            vecDir += (isByX ? Vector3.right * checkSign * 0.5f : Vector3.forward * checkSign * 0.5f);
                            ray.direction = vecDir;
                        }
                        else {
                            findOnWayToWall = false;
                        }


                        // Returns to the loop test and skips the stop below, so the loop repeats
                        // only when the wall was near an end.
                        continue;
                    }
                }

                findOnWayToWall = false;
            }
            else {
                findOnWayToWall = false;
            }
        } //while


        // The final cast is limited to the length of vecDir. That is the full distance to p2 if no
        // bend happened, otherwise the distance to the first hit wall plus the bends.
        if (Physics.Raycast(ray, out hit, vecDir.magnitude, swapWallForTileMask)) {

            RoomObj obj = hit.collider.GetComponent<RoomObj>();
            if (obj == null)
            {
                obj = hit.collider.GetComponentInParent<RoomObj>();
            }

            if (obj != null) {
                // A wall inside a room is swapped: the door takes its place and the wall object is
                // destroyed.
                if (obj.type == RoomObjType.wall || obj.type == RoomObjType.cornerwall) {
                    if (IsWorldPointInsideRoom(obj.transform.position)) {
                        door = CreateDoor(obj, doorTileInst);
                        Destroy(obj.gameObject);
                        return door;
                    }
                }
            }

            // Any other RoomObj except a door or rock gets a door built at its spot and is left in
            // place. A hit door is reused by returning its Door.
            if (obj != null && obj.type != RoomObjType.door && obj.type != RoomObjType.rock) {
                door = CreateDoor(obj, doorTileInst);
            }
            else if (obj != null) {
                return obj.GetComponentInParent<Door>();
            }
        }

        return door;
    }
    /// <summary>
    /// Places a copy of the door prefab under the wall's parent at the wall's local position and
    /// sets it up with the wall's owner room and the level setting. It then inits the Door
    /// component with the wall's facing, so the wall must carry a Wall component.
    /// </summary>
    private Door CreateDoor(RoomObj wall, RoomObj doorTileInst) {
        Transform parent = wall.transform.parent;
        Room oldRoom = wall.OwnerRoom;

        RoomObj tempRoomObj = Instantiate(doorTileInst, wall.transform.position, Quaternion.identity);
        tempRoomObj.transform.SetParent(parent);
        tempRoomObj.transform.localPosition = wall.transform.localPosition;
        tempRoomObj.init(oldRoom, levelConfig.setting);
        tempRoomObj.activate();

        Door door = tempRoomObj.GetComponent<Door>();
        door.init(tempRoomObj, wall.GetComponent<Wall>().FaceDir, levelConfig.setting);

        return door;
    }
    /// <summary>
    /// Removes RoomObjs that overlap an axis-aligned box centred on the door, sized by the door's
    /// clearArea bounds, on doorClearMask layers. The door's own collider and its direct children
    /// are skipped, and GetRoomObject leaves out corner walls and doors.
    /// </summary>
    private void clearSpaceInFrontOfDoor(Door door) {

        if (door == null) {
            Debug.LogError("Door is null!");
            return;
        }


        Collider[] hitColliders = Physics.OverlapBox(door.transform.position, door.clearArea.bounds.extents, Quaternion.identity, doorClearMask);
        foreach (Collider hit in hitColliders) {

            if (hit.transform.parent != door.transform && hit.transform != door.transform) {

                RoomObj roomObj = GetRoomObject(hit);

                if (roomObj != null) {
                    Destroy(roomObj.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Resolves a collider to its RoomObj, on itself or a parent, and returns null for corner walls
    /// and doors so they are never destroyed.
    /// </summary>
    RoomObj GetRoomObject(Collider objCollider)
    {
        RoomObj roomObj = TryToFindRoomObj(objCollider);
        roomObj = ExcludeCornerWall(roomObj);
        roomObj = ExcludeDoor(roomObj);

        return roomObj;
    }

    RoomObj TryToFindRoomObj(Collider collider)
    {
        RoomObj roomObj = collider.GetComponent<RoomObj>();

        if (roomObj == null)
        {
            roomObj = collider.GetComponentInParent<RoomObj>();
        }

        return roomObj;
    }

    RoomObj ExcludeCornerWall(RoomObj potentialWall)
    {
        if (potentialWall != null && potentialWall.type == RoomObjType.cornerwall)
        {
            return null;
        }

        return potentialWall;
    }

    RoomObj ExcludeDoor(RoomObj potentialDoor)
    {
        if (potentialDoor != null && potentialDoor.type == RoomObjType.door)
        {
            return null;
        }

        return potentialDoor;
    }

    /// <summary>
    /// Linear search by Room.Index; returns null when no room has that index.
    /// </summary>
    private Room getRoomByIndex(int index) {
        foreach (Room rm in rooms) {
            if (rm.Index == index) {
                return rm;
            }
        }

        return null;
    }


    /// <summary>
    /// Turns off automatic physics and steps it once per fixed update until every room reports
    /// sleeping, then restores automatic simulation. Within a step rooms are checked in order, and
    /// makePhysicsSimStep runs on each sleeping room up to the first awake one, where checking
    /// stops.
    /// </summary>
    IEnumerator simulatePhysics() {
        Physics.autoSimulation = false;

        foreach (Room rm in rooms) {
            rm.startPhysicsSim();
        }


        bool allSleep = false;
        while (!allSleep) {
            Physics.Simulate(Time.fixedDeltaTime);

            allSleep = true;
            foreach (Room rm in rooms) {
                if (!rm.isPhysicsSleeping()) {
                    allSleep = false;
                    break;
                }
                rm.makePhysicsSimStep();
            }

            yield return new WaitForFixedUpdate();
        } //while

        foreach (Room rm in rooms) {
            rm.stopPhysicsSim();
        }


        Physics.autoSimulation = true;
    }


    /// <summary>
    /// The angle is uniform. The radius fraction folds the sum of two uniform values at 1 (e.g. 1.4
    /// becomes 0.6), so its density grows with distance and points spread evenly over the disc's
    /// area. Coordinates are rounded to whole units.
    /// </summary>
    private Vector3 getRandomPointInCircle(float radius) {

        float t = 2 * Mathf.PI * Random.value;

        float u = Random.value + Random.value;
        float r = 0;
        if (u > 1)
            r = 2 - u;
        else
            r = u;

        return new Vector3(Mathf.RoundToInt(radius * r * Mathf.Cos(t)), 0, Mathf.RoundToInt(radius * r * Mathf.Sin(t)));
    }

    /// <summary>
    /// Logs the index when the prefab is missing. init receives the field levelFloorIndex, not the
    /// local in generate.
    /// </summary>
    private Room createRoom(Room roomInst, Vector3 position, int index) {


        if (roomInst == null) {
            Debug.LogError("Room is NULL: " + index);
        }

        Room room = Instantiate(roomInst);
        room.init(position, index, levelConfig, levelFloorIndex);

        return room;
    }

	/// <summary>
	/// Draws the floor outline at the origin, using its grid counts as the size.
	/// </summary>
	void OnDrawGizmos () {

        if (currLevelFloor != null) {
            Gizmos.color = Color.white;
            Gizmos.DrawWireCube(Vector3.zero, currLevelFloor.Size);
        }
    }


    /// <summary>
    /// A point counts as inside if it lies strictly within any room's template footprint, with both
    /// edges shifted half a unit toward negative x and z; e.g. a room at x 0 with width 10 spans
    /// -5.5 to 4.5. Hits draw a red cross and misses a green mark, each shown for 100 seconds.
    /// </summary>
    public bool IsWorldPointInsideRoom(Vector3 worldPosition) {

        foreach (Room rm in rooms) {
            if (worldPosition.x > rm.transform.position.x - rm.TemplateSize.x / 2 - 0.5f) {
                if (worldPosition.x < rm.transform.position.x + rm.TemplateSize.x / 2 - 0.5f) {
                    if (worldPosition.z > rm.transform.position.z - rm.TemplateSize.z / 2 - 0.5f) {
                        if (worldPosition.z < rm.transform.position.z + rm.TemplateSize.z / 2 - 0.5f) {
                            Debug.DrawLine(worldPosition + new Vector3(-0.5f, 0, -0.5f) * 0.2f, worldPosition + new Vector3(0.5f, 0, 0.5f) * 0.2f, Color.red, 100);
                            Debug.DrawLine(worldPosition + new Vector3(-0.5f, 0, 0.5f) * 0.2f, worldPosition + new Vector3(0.5f, 0, -0.5f) * 0.2f, Color.red, 100);
                            return true;
                        }
                    }
                }
            }
        }

        Debug.DrawLine(worldPosition, worldPosition + new Vector3(-0.5f, 0, 0.5f) * 0.2f, Color.green, 100);
        Debug.DrawLine(worldPosition, worldPosition + new Vector3(0.5f, 0, 0.5f) * 0.2f, Color.green, 100);
        return false;
    }

}
