/*
 * Death state: entry plays the death animation and faces the enemy once. With no transition check,
 * the state never leaves by itself.
 */
using UnityEngine;

public class CharacterDeadState : BasicState
{
    private BaseCharacter _parent;

    public CharacterDeadState(BaseCharacter fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.DEAD);
        _parent.UpdateFacingEnemy();
    }

    public override void ExcuseState()
    {

    }
}
