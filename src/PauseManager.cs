/*
 * Global pause flag with a static event: pause and unpause set the flag and notify listeners with
 * the new state, even when the state has not changed.
 */
using System;
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public static event Action<bool> pausedEvent;

    private static bool paused = false;

    public static void pause()
    {
        paused = true;
        pausedEvent?.Invoke(true);
    }

    public static void unpause()
    {
        paused = false;
        pausedEvent?.Invoke(false);
    }

    public static bool IsPaused
    {
        get { return paused; }
    }
}
