/*
 * Idle state for an AI fighter that asks AIControl every frame what to do next.
 */
using UnityEngine;
public class NPCIdleState : CharacterIdleState
{
    AIControl aiControl;
    public NPCIdleState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        aiControl.IdleStateThinking();
    }

}
