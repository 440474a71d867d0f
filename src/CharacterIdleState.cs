/*
 * Idle state: each frame it faces the enemy and picks the idle, rising or falling animation from
 * ground contact and vertical air speed. CheckNextState maps input to the next state.
 */
using UnityEngine;

public class CharacterIdleState : BasicState
{
    private BaseCharacter _parent;

    public CharacterIdleState(BaseCharacter fighter)
    {
        _stateID = StateID.IdleStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {

    }

    public override void EnterState()
    {

    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
        if (_parent.physicHandler.IsGrounded)
            _parent.animator.Play(AnimationIndex.IDLE);
        else
        {
            if(_parent.physicHandler.OnAirMovement.y> 0)
            _parent.animator.Play(AnimationIndex.JUMP_UP);
            else
            _parent.animator.Play(AnimationIndex.JUMP_DOWN);
        }  

    }

    public override void CheckNextState()
    {
        // Priority runs block, charge on ground, ki skill, attack, movement, teleport, dash, and
        // only the first pressed input is considered. For example, holding a direction while
        // pressing dash moves instead, and a refused ki or teleport keeps the character idle this
        // frame.
        if (_parent.inputCtr.blockHold)
        {
            _parent.ChangeState(_parent.blockState);
        }
        else if (_parent.inputCtr.charge && _parent.physicHandler.IsGrounded)
        {
            _parent.ChangeState(_parent.chargeEnergyState);
        }
        else if (_parent.inputCtr.ki)
        {         
            if (_parent.normalSkillState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalSkillState);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
        {
            _parent.ChangeState(_parent.moveState);
        }
        else if (_parent.inputCtr.teleport)
        {
            if(_parent.teleportState.CanEnterState())
            {
                _parent.ChangeState(_parent.teleportState);
            }
        }
        else if (_parent.inputCtr.dash)
        {
            _parent.ChangeState(_parent.dashState);
        }
    }

    public override void ExitState()
    {

    }
}
