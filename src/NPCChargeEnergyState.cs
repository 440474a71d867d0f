/*
 * AI charging state that passes each frame's exit decision to AIControl, along with whether KI is
 * full.
 */
using UnityEngine;
public class NPCChargeEnergyState : CharacterChargeEnergyState
{
    AIControl aiControl;
    public NPCChargeEnergyState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        aiControl.ChargeEnergyStateThinking(isMaxKi);
    }
}
