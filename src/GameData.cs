/*
 * Holds a static per-level flag recording that money doubling was chosen; SetupWhenLevelStarted
 * clears it and only RememberDoubleMoney sets it.
 */
using UnityEngine;

public class GameData
{
    public static bool doubleMoneyByRisk {
        get;
        private set;
    }

    public static void SetupWhenLevelStarted()
    {
        ResetDoubleMoney();
    }

    public static void RememberDoubleMoney()
    {
        doubleMoneyByRisk = true;
    }

    private static void ResetDoubleMoney()
    {
        doubleMoneyByRisk = false;
    }
}
