using AFramework;
using UnityEngine;

/// <summary>
/// Settings shared by the menus and the fighters.
/// </summary>
public class GlobalInfo : SingletonMono<GlobalInfo>
{
    public static readonly int PlayerMask = LayerMask.NameToLayer("PLAYER");
    public static readonly int IgnoreRaycastMask = LayerMask.NameToLayer("Ignore Raycast");
    /// <summary>Jump speed: x is multiplied by the stick, y is upwards.</summary>
    public static readonly Vector2 CharacterJump = new Vector2(60f, 330f);
    /// <summary>Where a fighter's model stands in its body: the body is at the middle of the fighter.</summary>
    public static readonly Vector3 CharacterOffset = new Vector3(0f, -20f, 0f);
    /// <summary>The model's colliders whose reach makes an attack's hit box.</summary>
    public static readonly string[] CharacterHitList = { "hand_L", "hand_R", "foot_L", "foot_R" };

    public Sprite[] GameModeButtonSprite;
    public Color[] GameModeTextColor;
    public Sprite[] RewardIcon;
    public ConfigGameMode[] GameModeConfigs;

    public ConfigGameMode GetConfigGameMode(GameMode mode)
    {
        return GameModeConfigs[(int)mode];
    }
}
