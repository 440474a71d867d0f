/*
 * AI dash state that behaves exactly like the base dash state.
 */
using AFramework;
using UnityEngine;

public class NPCDashState : CharacterDashState
{
    public NPCDashState(BaseCharacter fighter) : base(fighter)
    {
    }

}
