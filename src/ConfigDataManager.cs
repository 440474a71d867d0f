using System.Linq;
using UnityEngine;

/// <summary>
/// The game's data tables, loaded from Resources/Config the first time one is used.
/// </summary>
public static class ConfigDataManager
{
    public static readonly ConfigFighter configFighter = Resources.Load<ConfigFighter>("Config/ConfigFighter");
    public static readonly ConfigAI configAI = Resources.Load<ConfigAI>("Config/ConfigAI");
    public static readonly ConfigBattleMap configBattleMap = Resources.Load<ConfigBattleMap>("Config/ConfigBattleMap");

    /// <summary>The ids of the fighters on offer, locked or not.</summary>
    public static readonly int[] availableFighters = configFighter.records.Select(r => r.id).ToArray();
}
