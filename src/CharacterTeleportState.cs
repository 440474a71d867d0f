/*
 * Teleports the fighter beside the opponent and attacks. After hiding for waitTime, the fighter
 * reappears 13 to 19 units to a random side. After a further waitTime it plays a back or forward
 * attack animation, depending on which side the opponent is on. Between changeTime and endTime,
 * pressing teleport with enough KI queues another round, which restarts the state and pays KI
 * again instead of going idle.
 */
using UnityEngine;

public class CharacterTeleportState : BasicState
{
    protected BaseCharacter _parent;

    protected TeleportStateData stateData;

    protected float _runStateTime;
    protected bool isAtk;
    protected bool canAtk;
    protected bool continueAtk;

    public CharacterTeleportState(BaseCharacter fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        // Load Data From ChracterControl
        stateData = _parent.currentPowerData.teleportStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.TELEPORT_HIDE);
        _runStateTime = 0;
        isAtk = false;
        canAtk = false;
        continueAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }

    public override void ExcuseState()
    {
        if (!canAtk)
        {
            if (_runStateTime > stateData.waitTime)
            {
                Vector3 opSpawPosition = _parent._opponent.transform.position;
                // A float Random.Range returns a value between its two bounds, so the horizontal
                // offset falls between 13 and 19 units.
                Vector2 distanceOP = new Vector2(Random.Range(19.0f, 13.0f), 0);
                // Values 0 to 49 out of 0 to 99 mirror the offset to the left, which is an even
                // chance.
                if (Random.Range(0, 100) < 50)
                {
                    distanceOP.x *= -1;
                }
                opSpawPosition.x += distanceOP.x;
                opSpawPosition.y += distanceOP.y;
                _parent.physicHandler.Teleport(opSpawPosition);
                _parent.UpdateFacingEnemy();
                _parent.animator.Play(AnimationIndex.TELEPORT_SHOW);
                _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
                canAtk = true;
                // Restarting the timer makes the attack wait, changeTime and endTime all count
                // from the reappearance.
                _runStateTime = 0;
            }
        }
        else
        {
            if (!isAtk && _runStateTime > stateData.waitTime)
            {
                _parent.UpdateFacingEnemy();
                if (_parent._opponent.transform.position.x < _parent.physicHandler.transform.position.x)
                {
                    _parent.animator.Play(AnimationIndex.TELEPORT_ATK_BACK);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.TELEPORT_ATK_FORWARD);
                }
                isAtk = true;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            if (continueAtk)
            {
                // Calling EnterState directly restarts the sequence without going through
                // ChangeState. It replays the hide animation and sound and deducts KI again.
                EnterState();
            }
            else
            {
                _parent.ChangeState(_parent.idleState);
            }
        }

        else if (_runStateTime > stateData.changeTime)
        {
            if (isAtk)
            {
                // Only frames after the attack has started can queue a follow-up.
                if (_parent.inputCtr.teleport && CanEnterState())
                {
                    continueAtk = true;
                }
            }
        }
    }

    public override bool CanEnterState()
    {
        // Requires the opponent to be flagged teleport-attackable, as the ultimate skill state
        // does during its charge window.
        if (_parent._opponent.canBeTeleportAtk)
        {
            // KI condition
            if (_parent.KI >= stateData.kiCost)
            {
                // Conditions for switching to this state
                return true;
            }
        }
        return false;
    }
}
