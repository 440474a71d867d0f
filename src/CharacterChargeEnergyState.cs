/// <summary>
/// Charges KI, or transforms when KI is full. Entry picks one of three paths: at full KI on the top
/// power level it just idles; at full KI below that level, 50 KI is spent on a power-up with a
/// transform animation; otherwise a charge wind-up starts. Once waitTime counts below zero, the
/// charge aura appears and KI fills at recoverySpd until full. Exit hides both auras.
/// </summary>
public class CharacterChargeEnergyState : BasicState
{
    private BaseCharacter _parent;
    /// <summary>
    /// False during the wind-up or transform delay, true once KI is filling.
    /// </summary>
    bool isActiveCharge;
    float waitTime;

    /// <summary>
    /// True when there is nothing left to charge, so ExcuseState only keeps facing the enemy.
    /// </summary>
    protected bool isMaxKi = false;

    /// <summary>
    /// charge state
    /// </summary>
    public CharacterChargeEnergyState(BaseCharacter fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        isMaxKi = false;

        if (_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if (_parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                // A negative wait lets the idle path leave as soon as the charge button is
                // released.
                waitTime = -1f;
                _parent.animator.Play(AnimationIndex.IDLE);
            }
            else
            {
                _parent.KI -= 50f;

                _parent.PowerUpLevel();

                //change color aura
                _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
                _parent.animator.Play(AnimationIndex.TRANSFORM);
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
                _parent.effectSpam.ActiveSuperAuraFX();
                waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;

                isActiveCharge = false;
            }
        }
        else
        {
            _parent.animator.Play(AnimationIndex.CHARGE);
            waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;

            isActiveCharge = false;
        }
    }

    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge)
            {
                // The check runs before the decrement, so activation comes on the frame after
                // waitTime drops below zero.
                if (waitTime < 0)
                {
                    isActiveCharge = true;

                    BattleCamera.I.Shake(0.7f, 0.3f);

                    _parent.animator.Play(AnimationIndex.CHARGE);
                    _parent.effectSpam.ShowAuraTranform(false, UnityEngine.Color.white);
                    _parent.effectSpam.ShowAura(true,_parent.physicHandler.IsGrounded, _parent.currentPowerData.kiColor);
                }

                waitTime -= UnityEngine.Time.deltaTime;

            }
            else
            {
                if (_parent.KI < _parent.currentPowerData.maxKI)
                {
                    // Example: recoverySpd 20 fills KI from 30 to a maxKI of 100 in 3.5 seconds.
                    _parent.KI += UnityEngine.Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
                }
                else
                {
                    isMaxKi = true;
                    _parent.effectSpam.ShowAura(false,true,UnityEngine.Color.white);
                    _parent.animator.Play(AnimationIndex.IDLE);
                }
            }
        }

        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        //change to counter
        if (_parent.inputCtr.jumpPress)
        {
            _parent.ChangeState(_parent.counterState);
        }
        else if (_parent.inputCtr.ki)
        {
            // When the ultimate skill refuses entry, no other input is checked this frame.
            if (_parent.ultimateSkillState.CanEnterState())
            {
                _parent.ChangeState(_parent.ultimateSkillState);
            }
        }
        else if (_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.superSkillState);
        }
        else if (!_parent.inputCtr.charge && waitTime<0)//wait for finish animation
        {
            // Releasing charge leaves only after the wait or transform time has run out.
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        _parent.effectSpam.ShowAuraTranform(false, UnityEngine.Color.white);
        _parent.effectSpam.ShowAura(false,true, UnityEngine.Color.white);     
    }
}
