/*
 * Keeps the current level setting, and the level it belongs to, in PlayerPrefs. Initialize must
 * run before use: it loads both values, falling back to a random setting and level 1, then saves
 * them. After that, UpdateSetting switches to a different random setting whenever it receives a
 * new level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Setting
{
    private const string PREF_KEY_SETTING = "SETTING";
    private const string PREF_KEY_SETTING_LEVEL = "SETTING_LEVEL";

    private LevelSetting curSetting;
    private int curLevel;

    private bool debugMode;

    public void Initialize(bool _debugMode = false)
    {
        debugMode = _debugMode;
        LoadSetting();
        LoadLevel();
        Save();
    }

    void LoadSetting()
    {
        // The random fallback is only used when nothing was saved yet; Initialize then saves it,
        // so it lasts across launches while the level stays the same.
        string loadedValue = Loader.LoadString(PREF_KEY_SETTING, GetRandomSetting().ToString());
        // Enum.Parse throws if the stored text names no LevelSetting value.
        curSetting = (LevelSetting)Enum.Parse(typeof(LevelSetting), loadedValue);
    }

    LevelSetting GetRandomSetting()
    {
        int settingsAmount = Enum.GetNames(typeof(LevelSetting)).Length;
        int randInt = UnityEngine.Random.Range(0, settingsAmount);

        return (LevelSetting)randInt;
    }

    void LoadLevel()
    {
        curLevel = Loader.LoadInteger(PREF_KEY_SETTING_LEVEL, 1);

        Log("Setting loaded: " + curSetting);
    }

    /// <summary>
    /// Example: with curLevel 1, UpdateSetting(2) picks and saves a new setting; calling it again
    /// with 2 changes nothing.
    /// </summary>
    public void UpdateSetting(int level)
    {
        if (level != curLevel)
        {
            curSetting = GetRandomSettingExceptCurrent();
            curLevel = level;
            Save();

            Log("New setting setupped: " + curSetting);
        }
    }

    LevelSetting GetRandomSettingExceptCurrent()
    {
        LevelSetting[] all = (LevelSetting[])Enum.GetValues(typeof(LevelSetting));
        List<LevelSetting> list = new List<LevelSetting>(all);

        // Removing the current value makes sure the result differs from it.
        list.Remove(curSetting);

        int randInt = UnityEngine.Random.Range(0, list.Count);
        return list[randInt];
    }

    void Save()
    {
        PlayerPrefs.SetString(PREF_KEY_SETTING, curSetting.ToString());
        PlayerPrefs.SetInt(PREF_KEY_SETTING_LEVEL, curLevel);
    }

    void Log(string text)
    {
        if (debugMode)
        {
            Debug.Log(text);
        }
    }

    public LevelSetting GetSetting()
    {
        return curSetting;
    }

    /// <summary>
    /// Clears both keys, so the next Initialize picks a fresh random setting and level 1.
    /// </summary>
    public static void ResetSetting()
    {
        PlayerPrefs.DeleteKey(PREF_KEY_SETTING);
        PlayerPrefs.DeleteKey(PREF_KEY_SETTING_LEVEL);
    }
}
