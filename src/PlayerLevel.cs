/*
 * Stores the player's level in PlayerPrefs; reading it writes 0 if the key is missing, and level 0
 * counts as the tutorial.
 */
using UnityEngine;

public class PlayerLevel : MonoBehaviour
{
    static string playerLevelKey = "player_level";

    /// <summary>
    /// Reading Level first makes sure the key exists.
    /// </summary>
    public static void IncLevel()
    {
        PlayerPrefs.SetInt(playerLevelKey, Level + 1);
    }

    public static int Level
    {
        get
        {
            if (!PlayerPrefs.HasKey(playerLevelKey))
            {
                PlayerPrefs.SetInt(playerLevelKey, 0);
            }

            return PlayerPrefs.GetInt(playerLevelKey);
        }
    }

    public static bool IsTutorialLevel
    {
        get
        {
            return Level == 0;
        }
    }
}
