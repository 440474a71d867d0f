/*
 * Runs an ultimate move on a timeline from the move data. During the charge window the fighter is
 * open to teleport attacks and warns its opponent. Prepare and aura effects then appear at their
 * listed times, and the projectile launches, which clears the prepare effects and flashes the
 * camera. ReloadState delivers clash outcomes: a lost clash applies a hit, an ended skill goes
 * idle, and a clash hit starts a phase where screen taps push the projectile. Effects that don't
 * destroy themselves are tracked and despawned on exit.
 */
using AFramework;
using UnityEngine;
using System.Collections.Generic;
public class CharacterUltimateSkillState : BasicState
{
    private BaseCharacter _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    /// <summary>
    /// Holds spawned prepare effects that don't auto-destroy, so that launch or exit can despawn
    /// them.
    /// </summary>
    private List<Transform> prepareFxSpawn; // Store the spawn transform
    /// <summary>
    /// Holds persistent aura effects, and the projectile too when it doesn't auto-destroy.
    /// </summary>
    private List<Transform> auraFxSpawn;
    private bool isSpawnProjectile;
    /// <summary>
    /// Counts the prepare effects spawned so far this entry. Entries should be listed in ascending
    /// timeCreate order.
    /// </summary>
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;
    private bool hitUltimateSkill;
    /// <summary>
    /// Set when the projectile spawns; used afterward to push it during a clash.
    /// </summary>
    private BaseSkill superSkill;
    public CharacterUltimateSkillState(BaseCharacter fighter)
    {     
        _stateID = StateID.UltimateSkillStateID;
        _parent = fighter;
        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    public override void LoadData()
    {
        // Load Data From ChracterControl
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }

    public override void EnterState()
    {

        _parent.ForceFacingEnemy();
        _parent.KI -= (int)stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.animator.Play(AnimationIndex.ULTIMATE_SKILL);
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateSkill = false;
        // Slow motion runs only when the fighter is the player-controlled one.
        if (_parent as PlayerControl)
        {
            BattleCamera.I.StartSlowMotionFX(3.5f);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            SuperSkillReloadParam param = reloadData as SuperSkillReloadParam;
            // Only one signal applies per call, checked in the order lose, end, hit.
            if (param.isLosehitFight)
            {
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }
            else if (param.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
            }
            else
            if (param.isHitSuperSkill)
            {
                hitUltimateSkill = true;
            }
        }
    }

    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // The warning fires only while the flag is still clear, so within one charge window it
            // is sent once, on the first frame.
            if (!_parent.canBeTeleportAtk)
            {
                _parent._opponent.AlertUltimateSkill();
            }
            _parent.canBeTeleportAtk = true;
        }
        else
        {
            _parent.canBeTeleportAtk = false;
        }

        int loopCount = stateData.prepareFx.Length;
        for (int i = 0; i < loopCount; i++)
        {
            // An entry fires once its time has passed and the counter hasn't yet moved past its
            // index. Several entries can fire in one frame: at 0.3 s with times 0.1 and 0.2, both
            // spawn.
            if (stateData.prepareFx[i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }

        loopCount = stateData.auraFx.Length;
        for (int i = 0; i < loopCount; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime && spawnAuraFxIndex <= i)
            {
                SpawnAuraEffect(i);
                spawnAuraFxIndex++;
            }
        }

        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }

        // superSkill was set when the projectile launched. Each frame with a screen tap pushes the
        // projectile by the configured speed.
        if (hitUltimateSkill)
        {
            if (_parent.inputCtr.screenTab)
            {
                superSkill.OwnerPushSpeed(stateData.pushSpeed);
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Once a clash hit is flagged, the timer no longer ends the state. It leaves only through
        // another ChangeState, such as ReloadState's end signal.
        if (!hitUltimateSkill)
        {
            if (_runStateTime > stateData.endTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }

    public override void ExitState()
    {
        // Clearing the flag keeps the fighter from staying teleport-attackable if it leaves during
        // the charge window.
        _parent.canBeTeleportAtk = false;
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }

        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public override bool CanEnterState()
    {
        // KI condition
        if (_parent.KI >= stateData.kiCost)
        {
            // Conditions for switching to this state
            return true;
        }
        return false;
    }

    void AddPrefabs()
    {
        int loopCount = stateData.prepareFx.Length;
        for (int i = 0; i < loopCount; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }

        loopCount = stateData.auraFx.Length;
        for (int i = 0; i < loopCount; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }

    void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        projectile.right = atkDirection;
        superSkill = projectile.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        // A persistent projectile joins the aura list, so ExitState despawns it together with the
        // aura.
        if(!stateData.projectile.isAutoDestroy)
        {
            auraFxSpawn.Add(projectile);
        }

        // Launching removes any prepare effects still on screen.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
        BattleCamera.I.FlashEffect();
    }

    void SpawnAuraEffect(int _index)
    {
        Transform _auraFX = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        _auraFX.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        _auraFX.right = atkDirection;
        if (!stateData.auraFx[_index].isAutoDestroy)
        {
            auraFxSpawn.Add(_auraFX);
        }
    }

    void SpawnPrepareEffect(int _index)
    {
        Transform _prepareFX = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        _prepareFX.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        _prepareFX.right = atkDirection;
        if (!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(_prepareFX);
        }
    }
}
