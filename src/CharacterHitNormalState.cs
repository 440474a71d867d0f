/*
 * Light hit reaction: a random hit animation plays, and a push away from the opponent decays with
 * friction for moveTime. The state then goes to idle after stunTime, or to the dead state if the
 * character has died. ReloadState restarts it for a repeated hit.
 */
using UnityEngine;

public class CharacterHitNormalState : BasicState
{
    protected BaseCharacter _parent;

    public HitData hitData;

    public Vector2 hitDirection;

    private Vector2 _hitSpeed=Vector2.zero;
    protected float _runStateTime;

    /// <summary>
    /// hit normal state
    /// </summary>
    public CharacterHitNormalState(BaseCharacter fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        // Random.Range with ints excludes the upper bound, so any animation in the array can be
        // picked.
        _parent.animator.Play(AnimationIndex.HIT_NORMAL_0[Random.Range(0, AnimationIndex.HIT_NORMAL_0.Length)]);
       
        hitDirection = _parent.GetOpDirection() * -1.0f;

        // hitData must be assigned before entry.
        _hitSpeed = hitData.pushVector;
        _runStateTime = 0;

        _parent.physicHandler.GetHit(new Vector2(hitDirection.x * _hitSpeed.x, _hitSpeed.y) * Time.deltaTime);
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.HIT_NORMAL_0[Random.Range(0, AnimationIndex.HIT_NORMAL_0.Length)]);

        hitDirection = _parent.GetOpDirection() * -1.0f;

        _hitSpeed = hitData.pushVector;
        _runStateTime = 0;

        _parent.physicHandler.GetHit(new Vector2(hitDirection.x * _hitSpeed.x, _hitSpeed.y) * Time.deltaTime);
    }

    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            _parent.physicHandler.Move(new Vector2(hitDirection.x * _hitSpeed.x, _hitSpeed.y) * Time.deltaTime);

            // A non-positive horizontal push zeroes the whole speed; otherwise the speed shrinks
            // by friction times itself per second.
            if(_hitSpeed.x > 0)
            {
                _hitSpeed = _hitSpeed - hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = Vector2.zero;
            }
        }

         _runStateTime = _runStateTime + Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked first, so it wins over the stun timeout.
        if(_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
            return;
        }

        if (_runStateTime > hitData.stunTime)
        {
                _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {

    }
}
