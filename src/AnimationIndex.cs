/*
 * Holds cached Animator state hashes, each computed once by Animator.StringToHash when the class
 * is first used. Callers pass them to Animator.Play, which takes a hash as
 * BaseCharacter.PlayAnimation does, so no string is hashed at play time. Each string must match a
 * state name in the loaded animator controller exactly, including case.
 */
using UnityEngine;

public class AnimationIndex
{
    /// <summary>
    /// Field names do not always match the state names they hash; for example PREPARE plays
    /// "idle_stand_02" and SUPER_ATK plays "atk_strong". Check the string, not the field name, when
    /// editing a controller.
    /// </summary>
    public static readonly int INTRO = Animator.StringToHash("intro");
    public static readonly int IDLE = Animator.StringToHash("idle_stand_01");
    public static readonly int PREPARE = Animator.StringToHash("idle_stand_02");

    public static readonly int BLOCK = Animator.StringToHash("block");
    public static readonly int COUNTER = Animator.StringToHash("Counter");
    public static readonly int COUNTER_PREPARE = Animator.StringToHash("Counter_Prepare");

    public static readonly int CHARGE = Animator.StringToHash("Charge_Start");
    public static readonly int TRANSFORM = Animator.StringToHash("transform_02");

    public static readonly int MOVE_FORWARD = Animator.StringToHash("move_fw");
    public static readonly int MOVE_BACK = Animator.StringToHash("move_back");
    public static readonly int JUMP_UP = Animator.StringToHash("move_up");
    public static readonly int JUMP_DOWN = Animator.StringToHash("move_down");

    /// <summary>
    /// The four combo steps use suffixes 01 to 04, while the field indexes run 0 to 3.
    /// </summary>
    public static readonly int ATK_COMBO_0 = Animator.StringToHash("atk_combo_01");
    public static readonly int ATK_COMBO_1 = Animator.StringToHash("atk_combo_02");
    public static readonly int ATK_COMBO_2 = Animator.StringToHash("atk_combo_03");
    public static readonly int ATK_COMBO_3 = Animator.StringToHash("atk_combo_04");

    public static readonly int SUPER_ATK = Animator.StringToHash("atk_strong");
    public static readonly int SUPER_ATK_DASH = Animator.StringToHash("atk_strong_dash");

    public static readonly int NORMAL_SKILL_0 = Animator.StringToHash("normal_skill_01");
    public static readonly int NORMAL_SKILL_1 = Animator.StringToHash("normal_skill_02");
    public static readonly int ULTIMATE_SKILL = Animator.StringToHash("ultimate_skill_start");

    /// <summary>
    /// Three normal hit reactions kept as an array so a caller can pick one by index in the range 0
    /// to 2.
    /// </summary>
    public static int[] HIT_NORMAL_0 = { 
        Animator.StringToHash("hit_nomal_01"),
        Animator.StringToHash("hit_normal_02"),
        Animator.StringToHash("hit_normal_03")
    };
    public static readonly int HIT_HARD = Animator.StringToHash("hit_normal_05");
    public static readonly int DEAD = Animator.StringToHash("death");

    /// <summary>
    /// Teleport is split into a hide clip and a show clip.
    /// </summary>
    public static readonly int TELEPORT_HIDE = Animator.StringToHash("atk_teleport_01");
    public static readonly int TELEPORT_SHOW = Animator.StringToHash("atk_teleport_02");

    public static readonly int TELEPORT_ATK_FORWARD = Animator.StringToHash("dash_atk_forward");
    public static readonly int TELEPORT_ATK_BACK = Animator.StringToHash("dash_atk_back");
}
