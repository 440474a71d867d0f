/*
 * AI dash attack. After a hit, AIControl chooses the follow-up at endAtkTime; a dash that hits
 * nothing ends the AI task at endMoveTime.
 */
using AFramework;
using UnityEngine;
public class NPCSuperSkillState : CharacterSuperSkillState
{
    AIControl aiControl;
    public NPCSuperSkillState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        if (_isHitOP)
        {
            if (_runStateTime > stateData.endAtkTime)
            {
                aiControl.StrongAtkThinging();
            }
        }
        else
        {
            if (_runStateTime > stateData.endMoveTime)
            {
                aiControl.EndCurrentTask();
            }
        }
    }
}
