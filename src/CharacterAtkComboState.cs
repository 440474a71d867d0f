/*
 * Runs one hit of a four-step attack chain, indexed 0 to 3. On entry the fighter lunges along the
 * x of the attack direction, with a speed that decays until a hit is reported through ReloadState.
 * Between changeTime and endTime, inputs buffer a follow-up state. Once endTime passes, that state
 * is taken after the animation finishes; with nothing buffered, the state falls back to move or
 * idle.
 */
using UnityEngine;

//attack state, must inherit basicstate
public class CharacterAtkComboState : BasicState
{
    protected int _comboIndex;

    protected BaseCharacter _parent;

    protected float _runStateTime;

    protected AtkStateData stateData;
    protected float _atkSpeed;

    protected bool _isHitOP;
    protected bool _isHitBlock;

    private BasicState _nextState;

    //combo index: 0,1,2,3
    public CharacterAtkComboState(BaseCharacter fighter,int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;

        _comboIndex = comboIndex;
    }

    Vector2 _atkDirection = Vector2.zero;

    public override void LoadData()
    {
        // Reads from currentPowerData, so it must run before EnterState and reflects the power
        // level current at the time of the call.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();

        _isHitOP= false;
        _isHitBlock = false;
        _nextState = null;

        // Indices outside 0 to 3 play no animation.
        if (_comboIndex == 0)
            _parent.animator.Play(AnimationIndex.ATK_COMBO_0);
        else if (_comboIndex == 1)
            _parent.animator.Play(AnimationIndex.ATK_COMBO_1);
        else if (_comboIndex == 2)
            _parent.animator.Play(AnimationIndex.ATK_COMBO_2);
        else if (_comboIndex == 3)
            _parent.animator.Play(AnimationIndex.ATK_COMBO_3);

        _parent.UpdateFacingEnemy();
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Expects an AtkReloadParam. Setting either flag stops the lunge for the rest of the
        // state, and clearing _nextState drops any buffered follow-up.
        AtkReloadParam anotherData = reloadData as AtkReloadParam;
        _isHitOP = anotherData.isHitOP;
        _isHitBlock = anotherData.isHitBlock;

        _nextState = null;
    }

    public override void ExcuseState()
    {
        if (!_isHitOP && !_isHitBlock)
        {
            if (_runStateTime < stateData.moveTime)
            {
                // Example: spdMax 100, direction x 1 and a 0.02 s frame move 0.8 units. With
                // friction 200 the speed drops by 4 each frame and reaches zero after 25 frames.
                float speedx = _atkDirection.x * _atkSpeed * Time.deltaTime* 0.4f;
                _parent.physicHandler.Move(new Vector2(speedx, 0));
                //friction to reduce hit force
                if (_atkSpeed > 0)
                {
                    _atkSpeed = Mathf.Max(_atkSpeed - stateData.friction * Time.deltaTime, 0);
                }
                else
                {
                    _atkSpeed = 0;
                }
            }
        }
        else
        {

        }

        _runStateTime = _runStateTime + Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            if(_nextState != null)
            {
                 // A normalizedTime above 1 means the layer 0 animation has played through once,
                 // so the buffered state waits for that.
                 if (_parent.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
                {
                    _parent.ChangeState(_nextState);
                }
            }
            else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
            {
                _parent.ChangeState(_parent.moveState);
            }
            else
            {            
                _parent.ChangeState(_parent.idleState);
            }
        }
        else if(_runStateTime > stateData.changeTime)
        {
            // Steps 0 to 2 chain to the next step. The last step offers block, charge or ki skill
            // instead, and a later matching input replaces an earlier pick.
            if (_comboIndex < 3)
            {
                if (_parent.inputCtr.attack)
                {
                    _nextState = _parent.atkComboState[_comboIndex + 1];
                }
            }
            else
            {
                if (_parent.inputCtr.blockHold)
                {
                    _nextState = _parent.blockState;
                }
                else if (_parent.inputCtr.charge && _parent.physicHandler.IsGrounded)
                {
                    _nextState = _parent.chargeEnergyState;
                }
                else if (_parent.inputCtr.ki && _parent.normalSkillState.CanEnterState())
                {
                    _nextState = _parent.normalSkillState;
                }
              } 
        }
    }

    public override void ExitState()
    {
        // Landing a hit restores KI only while KI is below the current maximum.
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }   
    }
}
