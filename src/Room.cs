/*
 * Builds a room from a painted tilemap template and runs it during play. init walks every template
 * cell and spawns the object each spawner tile picks for the level setting. It turns each object
 * toward nearby wall faces, filters and multiplies enemies from the floor config, then moves the
 * room into place. startPhysicsSim, makePhysicsSimStep and stopPhysicsSim, called in that order,
 * give the room a temporary rigidbody whose position snaps to whole units. During play, enterRoom
 * closes the doors of an uncleared room, and a once-per-second coroutine opens them when every
 * tracked enemy is dead. RoomTemplate and RoomTemplateObj parse a text grid in which each
 * character names an object type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Tilemaps;
using UnityEngine.SceneManagement;

public class Room : MonoBehaviour
{
    /// <summary>
    /// Raised by clearRoom before cleared is set.
    /// </summary>
    public event Action roomClearEvent;
    public Tilemap tilemap;
    public GameObject gridMap;
    public BoxCollider collider;
    public Floor floor;
    public FadedCeiling ceiling;
    public Animator anim;
    
    private Rigidbody rbody;
    private Room myself;
    private int index;
    /// <summary>
    /// Once true, enterRoom only opens the doors instead of closing them and tracking enemies.
    /// </summary>
    private bool cleared;
    /// <summary>
    /// Filled by Door.init through AddDoor; init empties it first.
    /// </summary>
    private List<Door> doors = new List<Door>();
    /// <summary>
    /// Enemies and bosses spawned by init; the tracker checks these for isDead.
    /// </summary>
    private List<Enemy> enemies = new List<Enemy>();
    /// <summary>
    /// Every spawned object; hidden during the physics simulation and switched on by activate.
    /// </summary>
    private List<RoomObj> everyRoomObj = new List<RoomObj>();
    /// <summary>
    /// Handle of the running trackEnemies coroutine, kept so resetRoom can stop it before starting
    /// another; it is set to null when the loop ends.
    /// </summary>
    private IEnumerator enemyTracker;
    private bool entered;
    /// <summary>
    /// Only set in the room-edit scene, from a PlayerPosTile.
    /// </summary>
    private Vector3 testCharPos;
    private bool hasRoomPos;

    public Vector3         TestCharPos
    {
        get
        {
            return testCharPos;
        }
    }

    public bool HasRoomPos
    {
        get
        {
            return hasRoomPos;
        }
    }

    /// <summary>
    /// Set by lightUp to the room most recently lit.
    /// </summary>
    public static Room activeRoom { get; private set; }

    public void init(Vector3 roomCenterPos, int _index, LevelScrObj levelConfig, int levelFloorIndex)
    {
        index = _index;
        doors.Clear();
        enemies.Clear();

        // Shrinks the tilemap bounds to the painted tiles, so TemplateSize covers the painted area
        // and the loop reads its cells from the bounds' origin.
        tilemap.CompressBounds();

        // Shifts by half the template; for example, center (20,0,20) with a 10×6 template becomes
        // (15,0,17), which is where the room's transform ends up.
        roomCenterPos += new Vector3(-TemplateSize.x / 2, 0, -TemplateSize.z / 2);
        float size = TemplateSize.x;

        if (TemplateSize.z > size) size = TemplateSize.z;
        // A cube sized to the larger side plus 10; for example, 12×8 gives 22 on every axis.
        collider.size = new Vector3(size + 10, size + 10, size + 10);

        hasRoomPos = false;
        for (int x = 0; x < TemplateSize.x; x++)
        {
            for (int z = 0; z < TemplateSize.z; z++)
            {
                Vector3 pos = new Vector3(x, 0, z);
                // Tilemap x and y map to world x and z; adding the compressed bounds' origin turns
                // the loop index into a tile cell.
                Vector3Int cell = new Vector3Int(Mathf.RoundToInt(pos.x) + tilemap.origin.x, Mathf.RoundToInt(pos.z) + tilemap.origin.y, 0);

                SpawnerTile spawnerTile = null;

                Vector3 offset = new Vector3(TemplateSize.x, 0, TemplateSize.z);
                TileBase tile = tilemap.GetTile(cell);

                // set the player spawning point.
                if (SceneManager.GetActiveScene().name == "room-edit")
                {
                    // A direct cast throws for other tile types, and the empty catch treats that
                    // as "not this kind of tile".
                    try
                    {
                        PlayerPosTile plPosTile = (PlayerPosTile)tile;

                        if (plPosTile != null)
                        {
                            // The spawn point is recentred like other objects and lifted to y 0.5.
                            testCharPos = pos - offset / 2;
                            testCharPos.y = 0.5f;

                            hasRoomPos = true;
                        } 
                    }
                    catch { }
                }
                
                try
                {
                    spawnerTile = (SpawnerTile)tilemap.GetTile(cell);
                }
                catch { }

                // Cells without a spawner tile produce nothing.
                if (spawnerTile == null) continue;

                PropTile propTile = null;
                    
                try
                {
                    propTile = (PropTile)spawnerTile;
				}
				catch { }

				WallPropTile wallPropTile = null;

				try
				{
					wallPropTile = (WallPropTile)spawnerTile;
				}
				catch { }

                // A wall prop's offset takes precedence; either offset moves the position by the
                // tile's centerOffset, with its y applied to world z.
                if (wallPropTile != null)
                {
                    pos += new Vector3(wallPropTile.centerOffset(tilemap, cell).x, 0, wallPropTile.centerOffset(tilemap, cell).y);
                }
                else if (propTile != null)
                {
                    pos += new Vector3(propTile.centerOffset(tilemap, cell).x, 0, propTile.centerOffset(tilemap, cell).y);

                }
                // Recentres on the template; for example, cell (3,2) in a 10×6 template gives (−2,
                // 0, −1) before jitter.
                Vector3 posOffset = pos - offset / 2;
                posOffset.y = 0;

                // A null pick is logged, and the cell is skipped.
                RoomObj roomObjToSpawn = spawnerTile.getRandomObj(levelConfig.setting);
                if (roomObjToSpawn == null)
                {
                    Debug.LogError("No objToSpawn for a tile (" + spawnerTile.name + "). forgot to add it?");
                    continue;
                }

                    
                Quaternion rot = Quaternion.identity;
                
                // Random jitter inside the tile's spawnAreaSize, centered on the cell; the area's
                // y scales world z.
                posOffset.x += UnityEngine.Random.Range(-spawnerTile.spawnAreaSize.x/2, spawnerTile.spawnAreaSize.x/2);
                posOffset.z += UnityEngine.Random.Range(-spawnerTile.spawnAreaSize.y / 2, spawnerTile.spawnAreaSize.y / 2);
                
                // rotate it to the nearest wall facing dir
                bool foundNearbyWall = false;
                // Scans the 3×3 block around the cell, including the cell itself, row by row from
                // (−1,−1). The first spawner tile whose face is not none sets the yaw; otherwise
                // the rotation stays identity.
                for (int ny = -1; ny <= 1; ny++)
                {
                    for (int nx = -1; nx <= 1; nx++)
                    {
                        Vector3Int testPos = new Vector3Int(cell.x + nx, cell.y + ny, cell.z);
                        WallFace faceDir = GetNearFacingDir(testPos);
                        if (faceDir == WallFace.back)
                        {
                            rot = Quaternion.Euler(0, 0, 0);
                            foundNearbyWall = true;
                        }
                        else if (faceDir == WallFace.forward)
                        {
                            rot = Quaternion.Euler(0, -180, 0);
                            foundNearbyWall = true;
                        }
                        else if (faceDir == WallFace.left)
                        {
                            rot = Quaternion.Euler(0, -270, 0);
                            foundNearbyWall = true;
                        }
                        else if (faceDir == WallFace.right)
                        {
                            rot = Quaternion.Euler(0, -90, 0);
                            foundNearbyWall = true;
                        }

                        if (foundNearbyWall) break;
                    }
                    if (foundNearbyWall) break;
                }

                // only spawn it if we specified the info about this enemy
                // on the floor where we are on.
                bool isEnemy = roomObjToSpawn.type == RoomObjType.enemy;
                // An ordinary enemy spawns only when the current floor's config lists its type;
                // bosses skip this check.
                if (isEnemy)
                {
                    EnemyLevelConfig enemyLvlConfig = roomObjToSpawn.GetComponent<EnemyLevelConfig>();

                    bool foundOnThisFloor = false;
                    foreach (var enemyInfo in levelConfig.levelFloors[levelFloorIndex].enemies)
                    {
                        if (enemyInfo.type.Equals(enemyLvlConfig.type))
                        {
                            foundOnThisFloor = true;
                            break;
                        }
                    }
                    if (!foundOnThisFloor) continue;
                }

                // amount comes from the first matching config entry; for example, amount 3 spawns
                // three copies.
                int amount = 1;
                if (isEnemy)
                {
                    EnemyLevelConfig enemyLvlConfig = roomObjToSpawn.GetComponent<EnemyLevelConfig>();

                    foreach (var enemyInfo in levelConfig.levelFloors[levelFloorIndex].enemies)
                    {
                        if (enemyInfo.type.Equals(enemyLvlConfig.type))
                        {
                            amount = enemyInfo.amount;
                            break;
                        }
                    }
                }

                // All copies share posOffset and rot, because both were computed once for the
                // cell.
                for (int i = 0; i < amount; i++)
                {
                    // spawn object
                    RoomObj newRoomObj = Instantiate(roomObjToSpawn, posOffset, rot);
                    // RoomObj.init parents the object to this room and keeps its world position,
                    // so moving the room later carries the object along.
                    newRoomObj.init(Myself, levelConfig.setting);

                    // if it's enemy, add to the list
                    if (newRoomObj.type == RoomObjType.enemy || newRoomObj.type == RoomObjType.boss)
                    {
                        var enemyScrpt = newRoomObj.GetComponent<Enemy>();
                        enemies.Add(enemyScrpt);
                    }
                    // if it's wall, set rotation.
                    else if (newRoomObj.type == RoomObjType.wall)
                    {
                        // A wall's orientation comes from its own cell's face, not from the
                        // neighbor scan; a face of none keeps forward.
                        Vector3 normal = Vector3.forward;

                        if (spawnerTile.faceDir == WallFace.back)
                        {
                            normal = Vector3.back;
                        }
                        else if (spawnerTile.faceDir == WallFace.right)
                        {
                            normal = Vector3.right;
                        }
                        else if (spawnerTile.faceDir == WallFace.forward)
                        {
                            normal = Vector3.forward;
                        }
                        else if (spawnerTile.faceDir == WallFace.left)
                        {
                            normal = Vector3.left;
                        }

                        newRoomObj.transform.rotation = Quaternion.LookRotation(normal, Vector3.up);
                        Wall wallScrpt = newRoomObj.GetComponent<Wall>();
                        wallScrpt.initWall(spawnerTile.faceDir);
                    }

                    // add this room object to the list
                    everyRoomObj.Add(newRoomObj);
                }
            }
        }

        // Moving the room after spawning shifts every parented object by the same amount.
        transform.position = roomCenterPos;

        // The template grid is hidden once its content has spawned.
        gridMap.SetActive(false);
    }

    /// <summary>
    /// Returns the face of a spawner tile at the cell, or none for an empty cell or another tile
    /// type.
    /// </summary>
    WallFace GetNearFacingDir(Vector3Int position)
    {
        TileBase tile = tilemap.GetTile(position);

        SpawnerTile spawnerTile = null;
        try
        {
            spawnerTile = (SpawnerTile)tile;
        }
        catch { }

        if (spawnerTile != null)
        {
            return spawnerTile.faceDir;
        }

        return WallFace.none;
    }

    public void startPhysicsSim()
    {
        // With Y and rotation frozen and heavy drag, the body can only slide in X and Z and slows
        // quickly; the room's objects are hidden while it moves.
        collider.enabled = true;
        rbody = gameObject.AddComponent<Rigidbody>();

        rbody.constraints = RigidbodyConstraints.FreezeRotation
            | RigidbodyConstraints.FreezePositionY;
        rbody.drag = 50;
        rbody.useGravity = false;

        rbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        rbody.mass = 1;

        foreach (var rObj in everyRoomObj)
        {
            rObj.gameObject.SetActive(false);
        }
    }
    public void makePhysicsSimStep()
    {
        // Snaps to whole units; for example, (3.6, 0, −2.4) becomes (4, 0, −2), and RoundToInt
        // rounds .5 to the nearest even number.
        var currPos = rbody.position;
        currPos.x = Mathf.RoundToInt(currPos.x);
        currPos.y = Mathf.RoundToInt(currPos.y);
        currPos.z = Mathf.RoundToInt(currPos.z);

        rbody.position = currPos;
        transform.position = currPos;
    }
    public void stopPhysicsSim()
    {
        // Destroy takes effect at the end of the frame; the collider goes off and the objects come
        // back.
        Destroy(rbody);
        collider.enabled = false;

        foreach (var rObj in everyRoomObj)
        {
            rObj.gameObject.SetActive(true);
        }
    }
    public bool isPhysicsSleeping()
    {
        // Valid only between startPhysicsSim and stopPhysicsSim, while rbody exists.
        return rbody.IsSleeping();
    }

    public Room Myself
    {
        get
        {
            // Cached on first use.
            if (myself == null)
            {
                myself = GetComponent<Room>();
            }

            return myself;
        }
    }

    public Door getRandomDoor()
    {
        // Returns null for a room with no doors.
        if (doors.Count == 0)
        {
            return null;
        }

        return doors[UnityEngine.Random.Range(0, doors.Count)];
    }
    public List<Door> getDoors()
    {
        // Returns the room's own list, so changes to it change the room's doors.
        return doors;
    }
    public Door getClosestDoor(Door targDoor)
    {
        if (doors.Count == 0)
        {
            return null;
        }

        // A linear scan that keeps the door nearest to targDoor; ties keep the earlier door, and
        // if targDoor is in this list it wins at distance 0.
        Door closestDoor = doors[0];
        foreach (var otherDoor in doors)
        {
            float dist = (closestDoor.transform.position - targDoor.transform.position).magnitude;
            float currDist = (otherDoor.transform.position - targDoor.transform.position).magnitude;

            if (currDist < dist)
            {
                closestDoor = otherDoor;
            }
        } 

        return closestDoor;
    }

    public Vector3 Size
    {
        get
        {
            // The collider's size, which is the enlarged cube from init, not the template size.
            return collider.size;
        }
    }

    public Vector3 TemplateSize
    {
        get
        {
            // Tilemap width and height as world x and z; after CompressBounds this is the painted
            // extent.
            return new Vector3(tilemap.size.x, 0, tilemap.size.y);
        }
    }

    public int Index
    {
        get
        {
            return index;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawWireCube(transform.position, TemplateSize);
    }

    public static string currRoomName = "room name";
    /// <summary>
    /// Static, so it refers to the last room lit up across all rooms.
    /// </summary>
    public static Room currentRoom;

    /// <summary>
    /// Switches on the room's objects, then builds the floor and ceiling for the current config's
    /// setting.
    /// </summary>
    public void activate()
    {
        foreach (var rObj in everyRoomObj)
        {
            rObj.activate();
        }

        LevelSetting setting = LevelSetting.laboratory;

		setting = LevelConfigMan.instance.getCurrentConfig().setting;

		floor.init(TemplateSize, setting);
        ceiling.init(TemplateSize);
    }
    public void enterRoom()
    {
        // A cleared room just reopens; otherwise its doors shut and the enemy tracker restarts.
        if (cleared)
        {
            openRoom();
        }
        else
        {
            closeRoom();

            entered = true;
            resetRoom();
        }
    }
    public void exitRoom()
    {
        // The tracker stops at its next check, within a second.
        entered = false;
    }

    void openRoom()
    {
        foreach (var door in doors)
        {
            door.open();
        }
    }

    public void lightUp()
    {
        currentRoom = this;

        gameObject.SetActive(true);
        // Clearing the opposite trigger keeps a queued light_down from firing after this light_up.
        anim.ResetTrigger("light_down");
        anim.SetTrigger("light_up");
        activeRoom = myself;
    }
    public void lightDown()
    {
        anim.ResetTrigger("light_up");
        anim.SetTrigger("light_down");
    }
    public void onDoneLightingDown()
    {
        // Hides the room after lighting down; lightUp enables it again.
        gameObject.SetActive(false);
    }
    void closeRoom()
    {
        foreach (var door in doors)
        {
            door.close();
        }
    }

    void resetRoom()
    {
        foreach (var enemy in enemies)
        {
        }

        // Stops any earlier tracker, so only one runs at a time.
        if (enemyTracker != null)
        {
            StopCoroutine(enemyTracker);
        }
        
        enemyTracker = trackEnemies();
        StartCoroutine(enemyTracker);
    }
    IEnumerator trackEnemies()
    {
        // Polls once a second; for example, with 3 enemies and 2 dead it keeps waiting. An empty
        // list counts as all dead, so a room without enemies clears on the first pass.
        while (entered && !cleared)
        {
            // check enemies
            int deadAmount = 0;
            foreach (var enemy in enemies)
            {
                if (enemy.isDead)
                {
                    deadAmount++;
                }
            }

            // count them
            if (deadAmount == enemies.Count)
            {
                // clearRoom sets cleared, which ends the loop after the wait.
                clearRoom();
                openRoom();
            }

            yield return new WaitForSeconds(1);
        }

        enemyTracker = null;
    }

    bool IsBossNotDead()
    {
        if (MegaBro.isInitialized)
        {
            return MegaBro.instance.isDead == false;
        }
        else
        {
            return true;
        }
    }

    void clearRoom()
    {
        // Handlers run before cleared becomes true, so IsClear still reads false inside them.
        if (roomClearEvent != null) roomClearEvent();
        cleared = true;
    }

    public void AddDoor(Door door)
    {
        // Duplicates are not checked.
        doors.Add(door);
    }

    public bool IsClear
    {
        get
        {
            return cleared;
        }
    }
}

/// <summary>
/// A grid of template objects parsed from text, with one row per line and one object per character.
/// </summary>
public class RoomTemplate
{
    public Vector3 size;

    List<RoomTemplateObj> roomStructure = new List<RoomTemplateObj>();

    public RoomTemplate(string textInfo)
    {
        // Empty lines are dropped. The row count sets size z and the first line's length sets size
        // x; for example, "XDX\nXEX" gives (3,0,2).
        string[] lines = textInfo.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        // Empty text leaves size at zero and adds no objects.
        if (lines.Length == 0) return;

        size.z = lines.Length;
        size.x = lines[0].Length;

        for (int z = 0; z < lines.Length; z++)
        {
            string line = lines[z];
            for (int x = 0; x < line.Length; x++)
            {
                char c = line[x];
                RoomTemplateObj obj = new RoomTemplateObj(c, x, z);
                roomStructure.Add(obj);
            }
        }
    }

    /// <summary>
    /// Linear lookup by exact x and z, returning null when nothing matches; in the grid above,
    /// (1,0,1) returns the 'E' enemy.
    /// </summary>
    public RoomTemplateObj getRoomTemplateObj(Vector3 localRoomPos)
    {
        foreach (var roomObj in roomStructure)
        {
            if (roomObj.localPos.x.Equals(localRoomPos.x)
                && roomObj.localPos.z.Equals(localRoomPos.z))
            {
                return roomObj;
            }
        }

        return null;
    }
}
public class RoomTemplateObj
{
    public Vector3 localPos;
    public RoomObjType type;

    /// <summary>
    /// Maps one template character to a type; any character not listed becomes none.
    /// </summary>
    public RoomTemplateObj(char letterType, int posX, int posZ)
    {
        localPos.x = posX;
        localPos.z = posZ;

        if (letterType == 'X')
        {
            type = RoomObjType.wall;
        }
        else if (letterType == 'E')
        {
            type = RoomObjType.enemy;
        }
        else if (letterType == 'D')
        {
            type = RoomObjType.door;
        }
        else if (letterType == 'O')
        {
            type = RoomObjType.cornerwall;
        }
        else if (letterType == 'v')
        {
            type = RoomObjType.topside;
        }
        else if (letterType == '>')
        {
            type = RoomObjType.leftside;
        }
        else if (letterType == '^')
        {
            type = RoomObjType.bottomside;
        }
        else if (letterType == '<')
        {
            type = RoomObjType.rightside;
        }
        else if (letterType == 'R')
        {
            type = RoomObjType.rock;
        }
        else if (letterType == 'H')
        {
            type = RoomObjType.innerwall;
        }
        else if (letterType == 'Z')
        {
            type = RoomObjType.innercornerwall;
        }
        else
        {
            type = RoomObjType.none;
        }
    }
}
