/*
 * AI teleport attack: past endTime the AI may chain another dash attack, and otherwise the task
 * ends. ResetTeleport restarts the sequence in place, paying KI again.
 */
using UnityEngine;
public class NPCTeleportState : CharacterTeleportState
{
    AIControl aiControl;
    public NPCTeleportState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime && !aiControl.DashAtkThinging())
        {
            aiControl.EndCurrentTask();
        }
    }

    public void ResetTeleport()
    {
        EnterState();
    }
}
