/*
 * Holds the data of one fighter power level as an asset made from the editor's create menu.
 * BattleManager loads one asset for each level path in the fighter record and passes the array to
 * InitFighter. The nested classes group each state's numbers, and AudioHandle turns soundData into
 * one AudioSource per SoundIndex.
 */
using System;
using UnityEngine;

/// <summary>
/// One power level of a fighter: its model, sounds, stats and the data of each of its states.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/CharacterInfo")]
public class CharacterInfo : ScriptableObject
{
    /// <summary>
    /// Entries that repeat a SoundIndex share one AudioSource in AudioHandle.LoadAudio, so the
    /// later entry's clip, loop and volume win.
    /// </summary>
    public SoundData[] soundData;
    /// <summary>Resources path of the model prefab.</summary>
    public string animatorController;
    public float maxKI;
    public int maxHP;
    public int def;
    public Color kiColor = Color.white;
    public Vector2 moveSpd;
    public AtkStateData[] atkData;
    public HitData[] hitDataList;
    public TeleportStateData teleportStateData;
    public DashStateData dashStateData;
    public SuperMoveData superMoveData;
    public CounterStateData counterStateData;
    public NormalMoveData normalMoveData;
    public UltimateMoveData ultimateMoveData;
    public ChargeEnergyData chargeEnergyData;
}

/// <summary>
/// Unity stores the fields of these classes inside the CharacterInfo asset only because they are
/// marked Serializable; without the attribute these fields and arrays would not be saved or shown
/// in the inspector.
/// </summary>
[Serializable]
public class SoundData
{
    public SoundIndex index;
    public AudioClip clip;
    public bool loop;
    /// <summary>
    /// Range only limits the inspector slider to 0 to 1; AudioHandle copies the value unchanged
    /// into AudioSource.volume.
    /// </summary>
    [Range(0f, 1f)]
    public float volume = 1f;
}

[Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;
    public int dame;
    public bool canCounter;
    public bool canBreakBlock;
    public Transform hitFx;
    public SoundIndex hitSound;
    public Vector2 pushVector;
    public float moveTime;
    public float friction;
    public float stunTime;
}

/// <summary>
/// An effect a state spawns timeCreate seconds after it starts; one that is not auto-destroyed is
/// put away when the state ends.
/// </summary>
[Serializable]
public class SkillEffectData : FighterEffectItem
{
    public float timeCreate;
    public bool isAutoDestroy;
}

[Serializable]
public class AtkStateData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float changeTime;
    public float endTime;
    public SoundIndex atkSound;
}

[Serializable]
public class TeleportStateData
{
    public float kiCost;
    public float waitTime;
    public float changeTime;
    public float endTime;
}

[Serializable]
public class DashStateData
{
    public float speed;
    public float endTime;
}

[Serializable]
public class SuperMoveData
{
    public float spdMax;
    public float friction;
    public float moveTime;
    public float endMoveTime;
    public float endAtkTime;
    public SoundIndex pushSound;
    public SoundIndex atkSound;
}

[Serializable]
public class CounterStateData
{
    public float spd;
    public float counterTime;
    public float endTime;
    public SkillEffectData[] projectile;
    public SkillEffectData[] particleFx;
}

[Serializable]
public class NormalMoveData
{
    public float kiCost;
    public float endTime;
    public SkillEffectData projectile;
    public SkillEffectData particleFx;
}

[Serializable]
public class UltimateMoveData
{
    public float kiCost;
    public float chargeEnergyTime;
    public float endTime;
    public float pushSpeed;
    public SkillEffectData[] prepareFx;
    public SkillEffectData[] auraFx;
    public SkillEffectData projectile;
}

[Serializable]
public class ChargeEnergyData
{
    public float waitTime;
    public float tranformTime;
    public float recoverySpd;
}
