/*
 * Keeps the current level and floor as a singleton that survives scene loads. Awake sets defaults
 * and creates a Setting, then loads both values from PlayerPrefs, writing 1 for any missing key.
 * The setters change only memory and the save methods write PlayerPrefs, so persisting a change
 * needs both. getCurrentConfig picks the LevelScrObj for the current level, and a floor of -1
 * marks the boss room.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelConfigMan : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake, and later instances destroy themselves.
    /// </summary>
    public static LevelConfigMan instance = null;

    private int level;
    private int levelFloor;
    private Setting setting;

    const string PREF_KEY_LEVEL = "level";
    const string PREF_KEY_LEVEL_FLOOR = "levelFloor";

    [Header("Level Configs")]
    public List<LevelScrObj> levelConfigs = new List<LevelScrObj>();

    public static bool isInitialized => IsInitialized();
    public static int levelFromZero => GetLevelFromZero();
    public bool isBossRoom => levelFloor == -1;
    public bool isNotBossRoom => !isBossRoom;

    static bool IsInitialized()
    {
        if (instance == null)
        {
            Debug.LogError("LevelConfigMan is not initialized yet");
            return false;
        }
        return true;
    }

    static int GetLevelFromZero()
    {
        if (!isInitialized) return 0;

        // returns rooms from 0-5
        // level 1, floor -1: returns 0
        // level 2, floor -1: returns 1
        // level 3, floor -1: returns 2
        // level 4, floor -1: returns 3
        // level 5, floor -1: returns 4
        // level 6, floor -1: returns 5
        // level 7, floor -1: returns 0
        // level 8, floor -1: returns 1
        // level 9, floor -1: returns 2
        // ... and so on

        int result = instance.level;
        result %= 6; //restart loop
        // Level 12 gives 12 % 6 = 0, which becomes 6 and then 5.
        if (result == 0) result = 6; //set condition of result between 1-6
        result--; //now it's between 0-5
        return result;
    }

    void Awake()
    {
        CreateSingleton();
        // Initialize runs before Load, so Load overwrites its level and floor of 1 while the new
        // Setting object stays.
        Initialize();

        Load();
    }

    void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // A duplicate is removed at once, but the rest of Awake still runs Initialize and Load
            // on it.
            DestroyImmediate(gameObject);
        }
    }

    void Initialize()
    {
        level = 1;
        levelFloor = 1;
        setting = new Setting();
        setting.Initialize(true);
    }

    void Load()
    {
        level = LoadLevelInfo(PREF_KEY_LEVEL);
        levelFloor = LoadLevelInfo(PREF_KEY_LEVEL_FLOOR);

        Debug.Log("level is: " + level);
        Debug.Log("level floor is: " + levelFloor);
    }

    int LoadLevelInfo(string prefKey)
    {
        // A missing key is written as 1 first, so the first run starts at level 1, floor 1.
        if (!PlayerPrefs.HasKey(prefKey)) PlayerPrefs.SetInt(prefKey, 1);
        return PlayerPrefs.GetInt(prefKey);
    }

    public void setLevel(int levelNumber)
    {
        level = levelNumber;
    }

    public void setLevelFloor(int levelFloorNumber)
    {
        levelFloor = levelFloorNumber;
    }

    public int getLevel()
    {
        return level;
    }

    public int getLevelFloor()
    {
        return levelFloor;
    }

    public int GetLevelFloorsCount()
    {
        LevelScrObj currConfig = getCurrentConfig();
        return currConfig.levelFloors.Count;
    }

    public bool IsFloorComplete(int _levelFloor)
    {
        // A negative floor, the boss room, counts every floor as complete. Otherwise floors below
        // the current one count, so current floor 3 completes floors 1 and 2.
        if (levelFloor < 0) return true;
        return _levelFloor < levelFloor;
    }

    public void saveLevel(int levelNumber)
    {
        PlayerPrefs.SetInt(PREF_KEY_LEVEL, levelNumber);
        Debug.Log("saved level: " + levelNumber);
    }

    public void saveLevelFloor(int levelFloorNumber)
    {
        PlayerPrefs.SetInt(PREF_KEY_LEVEL_FLOOR, levelFloorNumber);
        Debug.Log("saved level floor: " + levelFloorNumber);
    }

    public bool hasMoreFloors()
    {
        // True while the floor is below the config's floor count, so with 3 floors, floor 3
        // returns false.
        return levelFloor < getCurrentConfig().levelFloors.Count;
    }

    public LevelScrObj getCurrentConfig()
    {
        // The list must not be empty, and its first entry is the fallback. With startLevelNumbers
        // 1, 5 and 10 and level 7, this returns the config starting at 5.
        LevelScrObj result = levelConfigs[0];

        foreach (LevelScrObj config in levelConfigs)
        {
            if (level >= config.startLevelNumber
                && config.startLevelNumber > result.startLevelNumber
            )
            {
                result = config;
            }
        }

        return result;
    }

    [ContextMenu("Reset Level And Floor")]
    public void resetLevelAndFloor()
    {
        setLevel(1);
        saveLevel(1);
        setLevelFloor(1);
        saveLevelFloor(1);

        Debug.Log("level and floor were reset to 1");
    }

    [ContextMenu("Increase level for test")]
    void IncreaseLevelForTest()
    {
        setLevel(level + 1);
        setLevelFloor(1);
        // Saving after the setters writes the incremented values.
        saveLevel(level);
        saveLevelFloor(levelFloor);
    }

    [ContextMenu("Set floor boss for test")]
    void IncreaseFloorForTest()
    {
        setLevel(1);
        setLevelFloor(2);
        saveLevel(level);
        saveLevelFloor(levelFloor);
    }

    public LevelSetting GetSetting()
    {
        return setting.GetSetting(); 
    }

    public void UpdateSetting()
    {
        // Passes the in-memory level, so call this after setLevel for a new level to apply.
        setting.UpdateSetting(level);
    }

    [ContextMenu("Reset setting")]
    void ResetSetting()
    {
        Setting.ResetSetting();
    }
}
