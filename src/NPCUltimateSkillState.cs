/*
 * AI ultimate that reports its task complete to AIControl on exit, before running the base
 * cleanup.
 */
using AFramework;
using UnityEngine;

public class NPCUltimateSkillState : CharacterUltimateSkillState
{
    AIControl aiControl;

    public NPCUltimateSkillState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void ExitState()
    {
        aiControl.CompleteTask();
        base.ExitState();
    }
}
