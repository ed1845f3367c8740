/*
 * Holds per-floor state for a generated level. LevelGenerator calls init with the floor's centre
 * and square size, passes every room through addRoom, and then raises its finished event. On that
 * event the floor starts a coroutine that counts cleared rooms once a second, updating the cleared
 * fraction and the cleared flag. It also looks up the RoomObj under a world point with a small
 * physics overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelFloor : MonoBehaviour {

    /// <summary>
    /// Awake sets this to the most recently awakened floor. LevelGenerator reads it right after
    /// instantiating a floor, which works because Awake runs during Instantiate.
    /// </summary>
    public static LevelFloor inst = null;

    Vector3 gridWorldSize;
    float nodeRadius = 0.5f;

    int gridSizeX;
    int gridSizeZ;
    float nodeDiameter;

    Vector3 center;

    IEnumerator roomTracker;
    bool cleared = false;

    MainRoom mainRoom = null;
    ExitRoom exitRoom = null;

    List<Room> rooms = new List<Room>();
    float clearedPercentage;

    void Awake() {
        inst = this;
    }

    public void init(Vector3 _center, Vector3 size) {
        center = _center;
        gridWorldSize = size;

        // With nodeRadius 0.5 the diameter is 1, so the grid counts are the world size rounded;
        // e.g. 60.4 by 60.4 gives 60 by 60.
        nodeDiameter = nodeRadius * 2;
        gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridSizeZ = Mathf.RoundToInt(gridWorldSize.z / nodeDiameter);

        cleared = false;

        // The handler removes itself, so each init leads to exactly one tracker start.
        LevelGenerator.finishedGenerationEvent += onFinishedGeneratingLevel;
    }
    private void onFinishedGeneratingLevel() {
        LevelGenerator.finishedGenerationEvent -= onFinishedGeneratingLevel;

        // Stops any tracker still running from an earlier floor before starting a new one.
        if (roomTracker != null) {
            StopCoroutine(roomTracker);
        }

        roomTracker = trackRooms();
        StartCoroutine(roomTracker);
    }

    public void setMainRoom(MainRoom _room) {
        mainRoom = _room;
    }
    public void setExitRoom(ExitRoom _exitRoom)
    {
        exitRoom = _exitRoom;

    }

    IEnumerator trackRooms() {

        bool allCleared = false;

        while (!allCleared) {

            int clearedAmount = 0;
            foreach (Room room in rooms)
            {
                if (room.IsClear) {
                    clearedAmount++;
                }
            }

            // Example: 3 of 4 rooms clear gives 0.75.
            clearedPercentage = Mathf.Clamp01((float)clearedAmount / rooms.Count);


            if (clearedAmount == rooms.Count) {
                clearLevelFloor();
            }

            yield return new WaitForSeconds(1f);
        } //while

        roomTracker = null;
    }

    void clearLevelFloor() {
        cleared = true;
    }

    public RoomObj RoomObjFromWorldPoint(Vector3 worldPosition)
    {
        // Only the first collider found within half a unit is checked; null when nothing overlaps
        // or that collider has no RoomObj.
        Collider[] collidersInRadius = Physics.OverlapSphere(worldPosition, 0.5f);

        if (collidersInRadius.Length == 0)
        {
            return null;
        }

        return collidersInRadius[0].GetComponent<RoomObj>();
    }

    /// <summary>
    /// These are grid cell counts, not world units; LevelGenerator uses them as the gizmo cube
    /// size.
    /// </summary>
    public Vector3 Size { get { return new Vector3(gridSizeX, 0, gridSizeZ); } }


    public void addRoom(Room room)
    {
        rooms.Add(room);
    }

    public float getClearedPercentAmount() {
        return clearedPercentage;
    }

    public bool IsClear { get { return cleared; } }
}
