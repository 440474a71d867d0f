/*
 * Performs a dash attack in two phases. On entry the fighter slides along a fixed attack
 * direction, and friction slows it each frame. A ReloadState call switches to the strike phase,
 * which stops the slide and restarts the timer. CheckNextState goes idle at endMoveTime if no hit
 * came, or at endAtkTime counted from the hit.
 */
using AFramework;
using UnityEngine;
public class CharacterSuperSkillState : BasicState
{
    private BaseCharacter _parent;
    protected float _runStateTime;
    private float _pushSpeed;
    protected bool _isHitOP;
    /// <summary>
    /// Captured once at entry, so the slide keeps its heading even if the opponent moves.
    /// </summary>
    private Vector2 _atkDirection = Vector2.zero;
    protected SuperMoveData stateData;
    public CharacterSuperSkillState(BaseCharacter fighter)
    {
        _stateID = StateID.SuperSkillStateID;
        _parent = fighter;        
    }

    public override void LoadData()
    {
        // Load Data From ChracterControl
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        // Start push force ( Reset to max speed )
        _pushSpeed = stateData.spdMax;
        //Set Direction
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play(AnimationIndex.SUPER_ATK_DASH);
        _parent.audioHandle.PlaySound(stateData.pushSound);
        BattleCamera.I.Shake(0.7f, 0.3f);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Any ReloadState call counts as the hit signal, whatever reloadData holds. Resetting the
        // timer makes endAtkTime count from the hit.
        _isHitOP = true;
        _runStateTime = 0;
        _parent.animator.Play(AnimationIndex.SUPER_ATK);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void ExcuseState()
    {
        // The slide runs only until moveTime, or until the hit arrives, whichever comes first.
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            Vector2 moveSpeed = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.physicHandler.Move(moveSpeed);

            if (_pushSpeed > 0)
            {
                // Speed decays exponentially, losing friction × speed × deltaTime each frame. With
                // friction 5 and 0.02 s, a speed of 100 drops by 10, to 90.
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_isHitOP)
        {
            if (_runStateTime > stateData.endAtkTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        else
        {
            if (_runStateTime > stateData.endMoveTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }

    public override void ExitState()
    {   
    }
}
