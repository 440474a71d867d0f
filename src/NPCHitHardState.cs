/// <summary>
/// Hard-hit reaction for an AI fighter: it moves to the dead state when dead, and otherwise ends
/// the current AI task once the hit data's stun time has passed.
/// </summary>
public class NPCHitHardState : CharacterHitHardState
{
    AIControl aiControl;
    public NPCHitHardState(BaseCharacter fighter) : base(fighter)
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
