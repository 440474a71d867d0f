/*
 * Counter state for an AI fighter. After an active counter's counterTime, AIControl picks the
 * follow-up. Without an active counter, the task simply ends at endTime.
 */
using UnityEngine;
public class NPCCounterState : CharacterCounterState
{
    AIControl aiControl;
    public NPCCounterState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        if (counterActive)
        {
            if (_runStateTime > stateData.counterTime)
            {
                aiControl.CounterThinging();
            }
        }
        else
        {
            if (_runStateTime > stateData.endTime)
            {
                aiControl.EndCurrentTask();
            }
        }
    }
}
