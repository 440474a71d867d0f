using System.Linq;
using AFramework;
using AFramework.UI;
using UnityEngine;

/// <summary>
/// The start of the game: made from its prefab together with the canvas, the camera, the battle
/// manager and the services, it opens the main menu.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    /// <summary>Clips whose events are copied onto the fighters' clips of the same name.</summary>
    public AnimationClip[] AnimationEventData;

    [HideInInspector]
    public int P1FighterID;
    [HideInInspector]
    public int P2FighterID;

    private void Start()
    {
        CanvasManager.Push("MainMenu");
    }

    /// <summary>
    /// Any fighter on offer but exceptId; locked ones too when includeLocked.
    /// </summary>
    public static int RandomFighter(bool includeLocked, int exceptId)
    {
        var fighters = ConfigDataManager.availableFighters
            .Where(id => id != exceptId && (includeLocked || Singleton<GameData>.I.IsUnlockedFighter(id)))
            .ToArray();
        return fighters[Random.Range(0, fighters.Length)];
    }

    /// <summary>
    /// The id of one of the ConfigAI levels of the current difficulty.
    /// </summary>
    public int RandomAILevel()
    {
        var levels = ConfigDataManager.configAI.GetAiLevel((int)Singleton<GameData>.I.CurrentDifficulty);
        return levels[Random.Range(0, levels.Count)].id;
    }
}
