/*
 * Drives a fighter's walking and jumping from its input controller. Each frame ExcuseState either
 * jumps when vertical input passes 0.5 or walks while grounded. It then turns the fighter toward
 * the enemy and picks a forward, back or airborne animation with dust effects. CheckNextState
 * reads the same input to hand control to block, charge, skill, attack, teleport, idle or dash, in
 * that priority order.
 */
using AFramework;
using UnityEngine;

public class CharacterMoveState : BasicState
{
    protected BaseCharacter _parent;
    protected Vector2 moveSpeed;
    /// <summary>
    /// Seconds until the next move effect may spawn; a negative value means ready. Forward and back
    /// effects share this one cooldown.
    /// </summary>
    float timeSpamFX;
    GameObject mMoveForwardFX;
    GameObject mMoveBackFX;
    float smoothedMovementFactor = 20f;

    public CharacterMoveState(BaseCharacter fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
    }

    public override void ExcuseState()
    {
        // Jumping takes priority over walking. The jump's horizontal velocity scales with moveX,
        // so pressing up with no horizontal input jumps straight up.
        if (_parent.inputCtr.moveY > 0.5f)
        {
            // Jump mechanic
            _parent.physicHandler.Jump(new Vector2(_parent.inputCtr.moveX * GlobalInfo.CharacterJump.x, GlobalInfo.CharacterJump.y));
        }
        else if (_parent.physicHandler.IsGrounded)
        {
            // This is the distance for this frame at 80% of move speed. For example, moveX 1,
            // speed 10 and deltaTime 0.02 give 1 × 10 × 0.02 × 0.8 = 0.16 units.
            float targetXSpeed = _parent.inputCtr.moveX * moveSpeed.x * Time.deltaTime * 0.8f;
            Vector2 finalSpeed = new Vector2(targetXSpeed, 0);
            _parent.physicHandler.Move(finalSpeed);
        }
        _parent.UpdateFacingEnemy();
        UpdateAnimation();
    }


    protected void UpdateAnimation()
    {
        // On the frame the character lands, the airborne branch still runs, so the jump animation
        // holds for that frame.
        if (_parent.physicHandler.IsGrounded && !_parent.physicHandler.BecameGroundedThisFrame)
        {
            // Moving right
            if (_parent.inputCtr.moveX > 0)
            {
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play(AnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX(false);
                }
            }
            // Moving left
            else if (_parent.inputCtr.moveX < 0)
            {
                if (!_parent.isFacingRight)
                {
                    _parent.animator.Play(AnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX(true);
                }
            }
            else
            {
                StopMoveFX();
            }
        }
        else
        {
            // On air animation
            if (_parent.physicHandler.OnAirMovement.y > 0)
            {
                _parent.animator.Play(AnimationIndex.JUMP_UP);
            }
            else
            {
                _parent.animator.Play(AnimationIndex.JUMP_DOWN);
            }
            StopMoveFX();
        }

        // The timer only counts down while it is non-negative. It therefore stops just below zero
        // and stays ready until a spawn resets it.
        if (timeSpamFX >= 0)
        {
            timeSpamFX -= Time.deltaTime;
        }
    }

    void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.physicHandler.IsGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }
    }

    void SpawmMoveBackFX(bool isFlip)
    {
        if (_parent.physicHandler.IsGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }

    void StopMoveFX()
    {
        if (mMoveForwardFX != null)
        {
            mMoveForwardFX.gameObject.SetActive(false);
        }

        if (mMoveBackFX != null)
        {
            mMoveBackFX.gameObject.SetActive(false);
        }
    }

    public override void CheckNextState()
    {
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
            // Because the checks form an else-if chain, skill input without enough KI does nothing
            // this frame. Later branches such as attack are not tried.
            if (_parent.normalSkillState.CanEnterState())
            {
                _parent.ChangeState(_parent.normalSkillState);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.atkComboState[0]);
        }
        else if (_parent.inputCtr.teleport)
        {
            if (_parent.teleportState.CanEnterState())
            {
                _parent.ChangeState(_parent.teleportState);
            }
        }
        else
        if (_parent.inputCtr.moveX == 0 && _parent.inputCtr.moveY == 0)
        {
            // Idle is chosen only when both axes are exactly zero. Because this comes before dash,
            // dash is reached only while some movement input is held.
            _parent.ChangeState(_parent.idleState);
        }
        else
        if (_parent.inputCtr.dash)
        {
            _parent.ChangeState(_parent.dashState);
        }
    }

    public override void ExitState()
    {
        StopMoveFX();
    }
}
