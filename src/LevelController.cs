/*
 * Reads and writes the player's progress as PlayerPrefs integers: the current level, the highest
 * unlocked level, stars per level under a key built from the level number, and the total. Current
 * and unlocked level default to 1, and the total to 0.
 */
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs.
/// </summary>
public static class LevelController
{
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("current_level", 1);
    }

    public static int GetUnlockLevel()
    {
        return PlayerPrefs.GetInt("unlock_level", 1);
    }

    public static void SetUnlockLevel(int level)
    {
        PlayerPrefs.SetInt("unlock_level", level);
    }

    public static int GetNumStar(int level, int defaultValue)
    {
        return PlayerPrefs.GetInt("num_star_" + level, defaultValue);
    }

    public static void SetNumStar(int level, int numStar)
    {
        PlayerPrefs.SetInt("num_star_" + level, numStar);
    }

    public static int GetTotalStar()
    {
        return PlayerPrefs.GetInt("total_star");
    }

    public static void SetTotalStar(int totalStar)
    {
        PlayerPrefs.SetInt("total_star", totalStar);
    }
}
