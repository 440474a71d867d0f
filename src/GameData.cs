using System;
using System.Linq;
using AFramework;

/// <summary>
/// The player's choices and progress for this run of the game.
/// </summary>
public class GameData : Singleton<GameData>
{
    public static event Action EventOnCharacterUnlocked;

    public GameMode CurrentGameMode { get; set; }
    public GameDifficult CurrentDifficulty { get; set; }

    /// <summary>The P1 last taken into a fight; a new player starts with the first unlocked fighter.</summary>
    public int LastSelectFighter;

    private bool mVibration = true;
    private int mWatchedAds;

    public GameData()
    {
        LastSelectFighter = GetUnlockedFighters()[0];
    }

    /// <summary>The fighters on offer that cost nothing to play.</summary>
    public int[] GetUnlockedFighters()
    {
        return ConfigDataManager.configFighter.records
            .Where(record => record.unlock_price == 0)
            .Select(record => record.id)
            .ToArray();
    }

    public bool IsUnlockedFighter(int id)
    {
        return Array.IndexOf(GetUnlockedFighters(), id) >= 0;
    }

    public bool GetVibrationStatus()
    {
        return mVibration;
    }

    public int WatchedAds()
    {
        return mWatchedAds;
    }
}
