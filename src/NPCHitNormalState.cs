/*
 * Normal-hit reaction for an AI fighter: it moves to the dead state when dead, and otherwise ends
 * the current AI task once the hit data's stun time passes.
 */
using UnityEngine;
public class NPCHitNormalState : CharacterHitNormalState
{
    AIControl aiControl;
    public NPCHitNormalState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.stunTime)
        {
            aiControl.EndCurrentTask();
        }
    }
}
