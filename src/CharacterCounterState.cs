/*
 * Drives a counter. Entry opens a guard window with the prepare animation and sets the parent's
 * canCounterAtk flag until exit. ReloadState switches to the active counter and restarts the
 * timer, after which the projectiles and effects from the power data spawn at their timeCreate
 * offsets. The state ends at counterTime when the counter is active, or at endTime otherwise,
 * going to block if block is held.
 */
using UnityEngine;

public class CharacterCounterState : BasicState
{
    protected BaseCharacter _parent;

    protected float _runStateTime;

    private float _counterSpeed;

    protected bool counterActive;

    protected CounterStateData stateData;

    int spawnProjectileIndex;
    int spawnFXIndex;

    /// <summary>
    /// counter state
    /// </summary>
    public CharacterCounterState(BaseCharacter fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }

    Vector2 _counterDirection = Vector2.zero;

    public override void EnterState()
    {
        _parent.canCounterAtk = true;
        _parent.animator.Play(AnimationIndex.COUNTER_PREPARE);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);

        counterActive = false;

        _runStateTime = 0;

        spawnProjectileIndex = 0;
        spawnFXIndex = 0;

        // stateData comes from LoadData, which must run first.
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
    }

    public override void LoadData()
    {
        stateData= _parent.currentPowerData.counterStateData;

        // Registers each effect and projectile prefab with the parent's effect spawner before any
        // spawn happens.
        AddPrefabs();
    }
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        //active counter
        counterActive = true;
        // The spawn counters keep the values entry set, so entries already spawned are not
        // repeated if this runs again.
        _runStateTime = 0;
        _parent.animator.Play(AnimationIndex.COUNTER);

        _parent.ForceFacingEnemy();
    }

    public override void ExcuseState()
    {
        if (counterActive)
        {
            int count= stateData.projectile.Length;
            for(int i=0; i< count; i++)
            {
                // Each spawn advances the counter by one, so with entries in ascending timeCreate
                // order each spawns once. Example: times 0.1 and 0.3 spawn the first after 0.1 s
                // and the second after 0.3 s.
                if(stateData.projectile[i].timeCreate< _runStateTime && spawnProjectileIndex<=i)
                {
                    SpawnProjectile(i);
                    spawnProjectileIndex++;
                }
            }

            count = stateData.particleFx.Length;
            for (int i = 0; i < count; i++)
            {
                if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
                {
                    SpawnFX(i);
                    spawnFXIndex++;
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
        if (counterActive)
        {
            // Both timers count from the latest reset, which is activation for the active counter.
            if (_runStateTime > stateData.counterTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        else
        {
            if (_runStateTime > stateData.endTime)
            {
                if (_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }
                else
                {
                    _parent.ChangeState(_parent.idleState);
                }       
            }
        }
    }

    public override void ExitState()
    {
        _parent.canCounterAtk = false;
    }

    void AddPrefabs()
    {
        int count = stateData.particleFx.Length;
        for(int i=0; i< count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }

        count = stateData.projectile.Length;
        for (int i = 0; i < count; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }

    void SpawnProjectile(int _index)
    {
       Transform tfProjectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
       tfProjectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
       // The spawned object points along the attack direction read at spawn time.
       tfProjectile.right = _parent.GetAtkDirection();

        BaseSkill skill= tfProjectile.GetComponent<BaseSkill>();
        // The projectile prefab must carry a BaseSkill component, which is started with this
        // character passed in.
        skill.StartSkill(_parent);
    }

    void SpawnFX(int _index)
    {
        Transform tfFX = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        tfFX.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        tfFX.right = _parent.GetAtkDirection();
    }
}
