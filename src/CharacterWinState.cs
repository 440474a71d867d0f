/*
 * Victory state: entering stops the fighter from turning toward the enemy, and each frame does
 * nothing further.
 */
using UnityEngine;
public class CharacterWinState : BasicState
{
    BaseCharacter _parent;

    public CharacterWinState(BaseCharacter fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;

    }

    public override void EnterState()
    {
        _parent.StopFacingEnemy();
    }

    public override void ExcuseState()
    {   
    }
}
