/// <summary>
/// The modes of play; GameModeMenu shows one button per mode, in this order.
/// </summary>
public enum GameMode
{
    ARCADE = 0,
    SURVIVAL = 1,
    TRAINING = 2
}

/// <summary>
/// Three levels; the difficulty button cycles through them.
/// </summary>
public enum GameDifficult
{
    EASY = 0,
    NORMAL = 1,
    HARD = 2
}

public enum CurrencyType
{
    ZENIE = 0,
    DIAMOND = 1
}

/// <summary>
/// What a mode pays out; the value is the index of its icon in GlobalInfo.RewardIcon.
/// </summary>
public enum RewardType
{
    ZENIE = 0,
    DIAMOND = 1,
    CHARACTER = 2
}

public enum HitType
{
    Normal = 0,
    Hard = 1,
    Broken = 2
}

/// <summary>
/// Where a hit pushes its target; None leaves the camera and the device still.
/// </summary>
public enum HitDirection
{
    None = 0,
    Forward = 1,
    Up = 2
}

/// <summary>
/// Names a HitData of the fighter's level; the animation events set the one each attack lands.
/// </summary>
public enum HitDataIndexName
{
    ATK_COMBO_0 = 0,
    ATK_COMBO_1 = 1,
    ATK_COMBO_2 = 2,
    ATK_COMBO_3 = 3,
    SUPER_ATK_PUSH = 4,
    SUPER_ATK = 5,
    DASH_ATK = 6,
    COUNTER = 7,
    NORMAL_MOVE = 8,
    ULTIMATE_MOVE_0 = 9,
    ULTIMATE_MOVE_1 = 10,
    ULTIMATE_MOVE_LOSE = 11
}

public enum SoundIndex
{
    ATK = 0,
    HIT_1 = 1,
    HIT_2 = 2,
    HIT_3 = 3,
    KI_CHARGE_LOOP = 4,
    TELEPORT = 5,
    TRANSFORM = 6,
    NORMAL_SKILL = 7,
    FINAL_SKILL_CHARGE = 8,
    FINAL_SKILL_LAUNCH = 9,
    COUNTER = 10
}
