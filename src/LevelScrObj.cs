/*
 * Editor-created asset that says which room size classes the generator may use and, for each
 * floor, how many random rooms to place and which enemies in what numbers. LevelConfigMan replaces
 * the setting before generation.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelConfig", menuName = "ScrObjects/LevelConfig")]
public class LevelScrObj : ScriptableObject 
{
    [Space(10)]
    public int startLevelNumber;
    public LevelSetting setting;

    [Header("Room Sizes")]
    public bool smallRooms = true;
    public bool mediumRooms = true;
    public bool bigRooms = true;

    [Space(10)]
    public List<LevelFloorConfig> levelFloors = new List<LevelFloorConfig>();

    public void SetupSetting()
    {
        setting = LevelConfigMan.instance.GetSetting();
    }
}

[System.Serializable]
public class LevelFloorConfig
{
    /// <summary>
    /// Random rooms placed besides the main and exit rooms.
    /// </summary>
    public int roomsAmount = 1;
    public List<EnemyTypeConfig> enemies = new List<EnemyTypeConfig>();
}

[System.Serializable]
public class EnemyTypeConfig
{
    public EnemyType type;
    public int amount = 1;
}
