using UnityEngine;

/// <summary>
/// Reads saved values from PlayerPrefs, falling back to a default without writing it.
/// </summary>
public static class Loader
{
    /// <summary>
    /// Booleans are stored as SetInt(key, 1); any other stored number reads as false.
    /// </summary>
    public static bool LoadBool(string key, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;

        return PlayerPrefs.GetInt(key) == 1;
    }

    public static string LoadString(string key, string defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;

        return PlayerPrefs.GetString(key);
    }

    public static int LoadInteger(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key)) return defaultValue;

        return PlayerPrefs.GetInt(key);
    }
}
