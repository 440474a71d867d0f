/*
 * Runs a timed ki-blast move that alternates hands on each use. Entering spends KI and plays one
 * of two animations. ExcuseState spawns a particle effect and then a projectile, each once, at
 * times from the move data. CheckNextState returns to idle after the end time. LoadData must run
 * before EnterState, because it sets the move data and registers both prefabs with the effect
 * spawner.
 */
using AFramework;
using UnityEngine;

public class CharacterNormalSkillState : BasicState
{
    protected BaseCharacter _parent;
    // Left hand = true else right hand = false
    protected bool isLeftHand;
    protected float _runStateTime;
    protected NormalMoveData stateData;
    protected bool isSpawnParticle;
    protected bool isSpawnProjectile;

    public CharacterNormalSkillState(BaseCharacter fighter)
    {
        _stateID = StateID.NormalSkillStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        // Load Data From ChracterControl
        stateData = _parent.currentPowerData.normalMoveData;
        // Registers each prefab with the effect spawner before SpawnPrefab asks for it.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState()
    {
        // KI takes an int, so a fractional cost is truncated: a cost of 10.7 deducts 10.
        // CanEnterState compares against the uncast cost.
        _parent.KI -= (int)stateData.kiCost;

        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.NORMAL_SKILL_1);
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;

        // Each flag lets its spawn happen once per entry. EnterState clears both flags.
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    void SpawnParticleFX()
    {
        Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // Points the effect's local x axis toward the opponent.
        fx.right = _parent.GetOpDirection();
    }



    void SpawnProjectile()
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        projectile.right = _parent.GetOpDirection();
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        // Toggling the flag on exit makes consecutive uses alternate between the two hand
        // animations.
        isLeftHand = !isLeftHand;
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
}
