/*
 * Combo attack for an AI fighter that hands the follow-up decision to AIControl instead of reading
 * input.
 */
using UnityEngine;

public class NPCAtkComboState : CharacterAtkComboState
{
    AIControl aiControl;

    bool isAiThinking;

    public NPCAtkComboState(NpcControl fighter, int comboIndex) : base(fighter, comboIndex)
    {
        aiControl = fighter.GetAIControl();
    }

    public override void EnterState()
    {
        isAiThinking = false;
        base.EnterState();
    }
    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            // Waits until the combo's end time has passed and the base animation layer has played
            // past one full cycle. AIControl then decides whether to chain; if it declines, the
            // fighter goes idle.
            if (_parent.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
            {
                if (!aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock))
                {
                    _parent.ChangeState(_parent.idleState);
                }
            }
        }
    }
}
