using UnityEngine;

/// <summary>
/// Debug output switched by each caller's own isDebug flag.
/// </summary>
public static class Logger
{
    public static void Log(bool enabled, string line)
    {
        if (!enabled) return;

        Debug.Log(line);
    }
}
