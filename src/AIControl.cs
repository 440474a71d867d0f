/*
 * Chooses and carries out the opponent fighter's behaviour by switching the parent NpcControl
 * between its states. IdleStateThinking picks a task through GetNewTask and, once a random think
 * delay runs out, turns that task into a state change. Methods such as MoveStateThinking or
 * AtkComboThinking are called back while their state runs and decide what follows. Chances come
 * from a ConfigAIRecord loaded once in InitData, which must run before any thinking method.
 * Delayed changes run as the coroutine stored in coroutine, and isChangingState holds the guarded
 * methods off until it fires, while alert flags steer defensive reactions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIControl : MonoBehaviour {

    private NpcControl _parent;
    private Transform _mTrans;

    private MapInfo _currentMap;

    /// <summary>
    /// Tuning for the level rolled in InitData; its rates are percentages read through WillActive,
    /// and its ranges are compared with GetOpDistance.
    /// </summary>
    private ConfigAIRecord aiParam;

    /// <summary>
    /// Goal the AI pursues across states; None means IdleStateThinking will pick a new one.
    /// </summary>
    public TaskIndex currentTask;
    /// <summary>
    /// True while an ExecuteState coroutine is waiting; guarded thinking methods do nothing
    /// meanwhile so the queued change is not overridden.
    /// </summary>
    private bool isChangingState;

    #region ALERT DATA
    /// <summary>
    /// Latest coroutine started from ExecuteState, kept so ForceStopTask can stop it.
    /// </summary>
    private IEnumerator coroutine;

    /// <summary>
    /// Set by Alert and AlertUltimateMove when the opponent starts an action, and cleared only by
    /// ResetAlertData.
    /// </summary>
    private bool alertNormalMove;
    private bool alertUltimateMove;
    private bool alertAtkCombo;
    private bool alertAtkStrong;
    private bool alertCounter;
    #endregion
    #region DELAY MOVING
    /// <summary>
    /// Seconds left before a chosen task is acted on; -1 or any value at or below zero means a new
    /// delay is rolled the next time a task is chosen.
    /// </summary>
    private float mDelayThink;
    #endregion

    /// <summary>
    /// Caches the map, the parent and this fighter's transform, then draws a random AI level from
    /// GameManager and loads its tuning; an object tagged MAP with a MapInfo must exist.
    /// </summary>
    public void InitData() {
        _mTrans = transform;
        _currentMap = GameObject.FindGameObjectWithTag ("MAP").GetComponent<MapInfo>();
        _parent = GetComponentInParent<NpcControl>();
        currentTask = TaskIndex.None;
        var aiLevel =GameManager.I.RandomAILevel();
        aiParam = ConfigDataManager.configAI.GetRecord(aiLevel);
        mDelayThink = -1;
    }
    #region STATE CONTROL

    /// <summary>
    /// Waits delay seconds, then switches state; isChangingState stays true across the wait so the
    /// thinking methods hold off.
    /// </summary>
    private IEnumerator ExecuteState(BasicState nextState, float delay) {
        isChangingState = true;
        yield return new WaitForSeconds(delay);
        isChangingState = false;
        _parent.ChangeState(nextState);
    }

    private void ForceExecuteState(BasicState nextState) {
        _parent.ChangeState(nextState);
    }

    #endregion

    /// <summary>
    /// Only records the goal; the state change happens on a later IdleStateThinking tick.
    /// </summary>
    private void ChangeTask(TaskIndex _taskIndex) {
        currentTask = _taskIndex;
    }

    /// <summary>
    /// Records the goal and returns to idle at once, so IdleStateThinking acts on it.
    /// </summary>
    private void ForceChangeTask(TaskIndex _taskIndex) {
        currentTask = _taskIndex;
        _parent.ChangeState(_parent.idleState);
    }

    private void DelayChangeTask(TaskIndex _taskIndex, float delay) {
        currentTask = _taskIndex;
        coroutine = ExecuteState(_parent.idleState, delay);
        StartCoroutine(coroutine);
    }

    #region CONTROLLER
    /// <summary>
    /// Clears the task and stops any pending delayed state change so it cannot fire later; the
    /// current state is left as it is.
    /// </summary>
    public void ForceStopTask() {
        currentTask = TaskIndex.None;
        if (isChangingState) {
            StopCoroutine(coroutine);
            isChangingState = false;
        }
    }

    /// <summary>
    /// Clears the task and drops straight to idle, where a new task is picked.
    /// </summary>
    public void EndCurrentTask() {
        currentTask = TaskIndex.None;
        ForceExecuteState(_parent.idleState);
    }

    /// <summary>
    /// Clears the task without changing state.
    /// </summary>
    public void CompleteTask() {
        currentTask = TaskIndex.None;
    }
    #endregion

    #region THINKING LOGIC

    /// <summary>
    /// Runs on each idle tick. Training mode and a pending delayed change suppress it, and a dead
    /// opponent leads to the win state. With no task, a think delay is rolled and a task chosen,
    /// and the delay then counts down before the task is acted on; for example, think_delay 1.0
    /// gives a delay between 0.3 and 1.0 seconds.
    /// </summary>
    public void IdleStateThinking() {
        if (_parent.isTraining) {
            return;
        }
        if (isChangingState) {
            return;
        }
        if (_parent._opponent.isDead) {
            _parent.ChangeState(_parent.winState);
            return;
        }
        if (currentTask == TaskIndex.None) {
            // Rolls only when the old delay has run out, so if GetNewTask picks nothing the same
            // delay is kept for the retry on the next tick.
            if (mDelayThink <= 0) {
                mDelayThink = Random.Range(aiParam.think_delay * 0.3f, aiParam.think_delay);
            }
            GetNewTask();
            return;
        }
        // Counts down only while a task is set. Once it reaches zero it is not rerolled until the
        // task is cleared, so later idle ticks with the same task act at once.
        mDelayThink -= Time.deltaTime;
        if (mDelayThink > 0) {
            return;
        }
        var opDistance = GetOpDistance();
        // Transforming and charging both go through the charge state.
        if (currentTask == TaskIndex.WantToTransform || currentTask == TaskIndex.WantToChargeEnergy) {
            ForceExecuteState(_parent.chargeEnergyState);
            return;
        }
        if (currentTask == TaskIndex.WantToAtk) {
            // Within melee range the first combo hit starts after action_delay; otherwise the
            // fighter walks in, and MoveStateThinking starts the attack on arrival.
            if (opDistance < aiParam.melee_range) {
                coroutine = ExecuteState(_parent.atkComboState[0], aiParam.action_delay);
                StartCoroutine(coroutine);
            } else {
                ForceExecuteState(_parent.moveState);
            }
            return;
        }
        if (currentTask == TaskIndex.WantToStrongAtk) {
            if (opDistance < aiParam.strong_atk_range) {
                coroutine = ExecuteState(_parent.superSkillState, aiParam.action_delay);
                StartCoroutine(coroutine);
            } else {
                ForceExecuteState(_parent.moveState);
            }
            return;
        }
        if (currentTask == TaskIndex.WantToCounter) {
            if (opDistance < aiParam.melee_range) {
                coroutine = ExecuteState(_parent.counterState, aiParam.action_delay);
                StartCoroutine(coroutine);
            } else {
                ForceExecuteState(_parent.moveState);
            }
            return;
        }
        if (currentTask == TaskIndex.WantToUltimateMove) {
            // Without the means to enter the skill state, the fighter charges instead; the task is
            // not cleared here.
            if (_parent.ultimateSkillState.CanEnterState()) {
                ForceExecuteState(_parent.ultimateSkillState);
            } else {
                ForceExecuteState(_parent.chargeEnergyState);
            }
            return;
        }
        if (currentTask == TaskIndex.WantToNormalMove) {
            if (_parent.normalSkillState.CanEnterState()) {
                ForceExecuteState(_parent.normalSkillState);
            } else {
                ForceExecuteState(_parent.chargeEnergyState);
            }
            return;
        }
    }

    /// <summary>
    /// Checks options in a fixed priority and keeps the first that applies: transforming at full
    /// KI, then far-range charging or transforming, then melee, then far-range skills. If every
    /// roll fails, the task stays None and IdleStateThinking retries on the next tick.
    /// </summary>
    private void GetNewTask() {
        var opDistance = GetOpDistance();
        if (_parent.IsMaxKi() && !_parent.isMaxPowerLevel) {
            // A transform is chosen without a roll when the opponent is already at max power
            // level.
            if (WillActive(aiParam.transorm_rate) || _parent._opponent.isMaxPowerLevel) {
                ChangeTask(TaskIndex.WantToTransform);
                return;
            }
        }
        if (opDistance > aiParam.melee_range) {
            // When far away, KI under 30 always leads to charging, and KI under 100 leads to
            // charging on a charge_rate roll.
            if (_parent.KI < 30) {
                ChangeTask(TaskIndex.WantToChargeEnergy);
                return;
            }
            if (_parent.KI < 100 && WillActive(aiParam.charge_rate)) {
                ChangeTask(TaskIndex.WantToChargeEnergy);
                return;
            }
            if (!_parent.isMaxPowerLevel && WillActive(aiParam.transorm_rate)) {
                ChangeTask(TaskIndex.WantToTransform);
                return;
            }
        }
        // The melee roll runs at any distance; a far target is closed in on through the move
        // state.
        if (WillActive(aiParam.melee_rate)) {
            ChangeTask(ChooseMeleeTask());
            return;
        }
        if (opDistance > aiParam.melee_range) {
            if (WillActive(aiParam.normal_skill_rate)) {
                ChangeTask(TaskIndex.WantToNormalMove);
                return;
            }
            // super_skill_rate is the roll used for the ultimate task.
            if (WillActive(aiParam.super_skill_rate)) {
                ChangeTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }
    }

    /// <summary>
    /// Decides what follows combo hit comboIndex, which runs 0 to 3 (the slots MakeFSM fills).
    /// Returns true when a next step was arranged, and false when a change is already pending or,
    /// after the last hit, when the combo ends with the task cleared.
    /// </summary>
    public bool AtkComboThinking(int comboIndex, bool isHitOp, bool isHitGuard) {
        if (isChangingState) {
            return false;
        }
        // Before the last hit: a landed hit chains at once; a blocked hit may turn into a strong
        // attack on counter_block_rate, or else chains after 0.05 s; a miss may end the task on
        // stop_atk_rate, or else chains after 0.1 s.
        if (comboIndex < 3) {
            if (isHitOp) {
                ForceExecuteState(_parent.atkComboState[comboIndex + 1]);
                return true;
            }
            if (isHitGuard) {
                if (WillActive(aiParam.counter_block_rate)) {
                    ForceChangeTask(TaskIndex.WantToStrongAtk);
                    return true;
                }
                coroutine = ExecuteState(_parent.atkComboState[comboIndex + 1], 0.05f);
                StartCoroutine(coroutine);
                return true;
            }
            if (WillActive(aiParam.stop_atk_rate)) {
                EndCurrentTask();
                return true;
            }
            coroutine = ExecuteState(_parent.atkComboState[comboIndex + 1], 0.1f);
            StartCoroutine(coroutine);
            return true;
        }
        // After the last hit, a landed combo may follow up with a teleport 0.2 s later.
        if (isHitOp &&_parent.teleportState.CanEnterState() && WillActive(aiParam.dash_atk_combo_rate)) {
            coroutine = ExecuteState(_parent.teleportState, 0.2f);
            StartCoroutine(coroutine);
            return true;
        }
        CompleteTask();
        return false;
    }

    /// <summary>
    /// Clears the task first. It then may queue the ultimate on a super_skill_rate roll, or
    /// otherwise calls ResetTeleport when the teleport state can be entered. Returns false when
    /// neither applies or a change is pending.
    /// </summary>
    public bool DashAtkThinging() {
        if (isChangingState) {
            return false;
        }
        CompleteTask();
        if (_parent.ultimateSkillState.CanEnterState() && WillActive(aiParam.super_skill_rate)) {
            ForceChangeTask(TaskIndex.WantToUltimateMove);
            return true;
        }
        if (_parent.teleportState.CanEnterState()) {
            (_parent.teleportState as NPCTeleportState).ResetTeleport();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Runs while moving. Reactions to opponent alerts come first, in a fixed order. A normal skill
    /// may lead to a 1.5 s block. An ultimate may lead to a teleport, a 3.5 s block or an answering
    /// ultimate. Nearby combos, strong attacks and counters may be blocked or answered with an
    /// attack. Only then is the approach handled.
    /// </summary>
    public void MoveStateThinking() {
        if (isChangingState) {
            return;
        }
        if (alertNormalMove) {
            if (WillActive(aiParam.defend_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(1.5f);
                ForceExecuteState(_parent.blockState);
                return;
            }
        }
        if (alertUltimateMove) {
            if (_parent.teleportState.CanEnterState() && WillActive(aiParam.dash_counter_rate)) {
                ForceExecuteState(_parent.teleportState);
                return;
            }
            if (WillActive(aiParam.defend_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(3.5f);
                ForceExecuteState(_parent.blockState);
                return;
            }
            if (_parent.ultimateSkillState.CanEnterState() && WillActive(aiParam.super_skill_rate)) {
                ForceChangeTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }
        var opDistance = GetOpDistance();
        if (alertAtkCombo && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_atk_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(1.0f);
                ForceExecuteState(_parent.blockState);
                return;
            }
        }
        if (alertAtkStrong && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_strong_atk_rate)) {
                ForceChangeTask(TaskIndex.WantToAtk);
                return;
            }
        }
        if (alertCounter && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_counter_rate)) {
                ForceChangeTask(TaskIndex.WantToStrongAtk);
                return;
            }
        }
        // Reaching melee range stops movement and starts the combo or the counter. Any other task
        // ends here, WantToStrongAtk included, because this check comes before the strong-attack
        // range check.
        if (opDistance < aiParam.melee_range) {
            (_parent.moveState as NPCMoveState).moveDirection = Vector2.zero;
            if (currentTask == TaskIndex.WantToAtk) {
                ForceExecuteState(_parent.atkComboState[0]);
                return;
            }
            if (currentTask == TaskIndex.WantToCounter) {
                ForceExecuteState(_parent.counterState);
                return;
            }
            EndCurrentTask();
            return;
        }
        if (opDistance < aiParam.strong_atk_range) {
            if (currentTask == TaskIndex.WantToStrongAtk) {
                (_parent.moveState as NPCMoveState).moveDirection = Vector2.zero;
                ForceExecuteState(_parent.superSkillState);
                return;
            }
        }
        (_parent.moveState as NPCMoveState).moveDirection = _parent.GetOpDirection();
    }

    /// <summary>
    /// Runs while charging. Full KI ends the task and returns to idle. Otherwise it applies the
    /// same alert reactions as MoveStateThinking and, when the opponent comes within
    /// defend_move_range, may break off into a melee task.
    /// </summary>
    public void ChargeEnergyStateThinking(bool isMaxKi) {
        if (isChangingState) {
            return;
        }
        if (isMaxKi) {
            EndCurrentTask();
            return;
        }
        if (alertNormalMove) {
            if (WillActive(aiParam.defend_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(1.5f);
                ForceExecuteState(_parent.blockState);
                return;
            }
        }
        if (alertUltimateMove) {
            if (_parent.teleportState.CanEnterState() && WillActive(aiParam.dash_counter_rate)) {
                ForceExecuteState(_parent.teleportState);
                return;
            }
            if (WillActive(aiParam.defend_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(3.5f);
                ForceExecuteState(_parent.blockState);
                return;
            }
            if (_parent.ultimateSkillState.CanEnterState() && WillActive(aiParam.super_skill_rate)) {
                ForceChangeTask(TaskIndex.WantToUltimateMove);
                return;
            }
        }
        var opDistance = GetOpDistance();
        if (alertAtkCombo && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_atk_rate)) {
                (_parent.blockState as NPCBlockState).SetBlockTime(1.0f);
                ForceExecuteState(_parent.blockState);
                return;
            }
        }
        if (alertAtkStrong && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_strong_atk_rate)) {
                ForceChangeTask(TaskIndex.WantToAtk);
                return;
            }
        }
        if (alertCounter && opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.counter_counter_rate)) {
                ForceChangeTask(TaskIndex.WantToStrongAtk);
                return;
            }
        }
        if (opDistance < aiParam.defend_move_range) {
            if (WillActive(aiParam.melee_rate)) {
                ForceChangeTask(ChooseMeleeTask());
                return;
            }
        }
    }

    /// <summary>
    /// Unlike the other guarded thinking methods, this one is not held off by a pending delayed
    /// change. A combo alert shortens the block to 0.4 s, and an opponent in melee range may be
    /// counter-attacked on block_counter_rate.
    /// </summary>
    public void BlockStateThinking() {
        if (alertAtkCombo) {
            (_parent.blockState as NPCBlockState).SetBlockTime(0.4f);
        }

        var opDistance = GetOpDistance();
        if (opDistance < aiParam.melee_range && WillActive(aiParam.block_counter_rate)) {
            ForceChangeTask(ChooseMeleeTask());
        }
    }

    public void NormalMoveThinging() {
        // 60 is a fixed percentage, not read from aiParam.
        if (_parent.normalSkillState.CanEnterState() && WillActive(60)) {
            (_parent.normalSkillState as NPCNormalSkillState).ResetSkill();
            return;
        }
        EndCurrentTask();
    }

    /// <summary>
    /// After a strong attack, may teleport on dash_atk_strong_rate; otherwise returns to idle with
    /// no task.
    /// </summary>
    public void StrongAtkThinging() {
        if (_parent.teleportState.CanEnterState() && WillActive(aiParam.dash_atk_strong_rate)) {
            ForceExecuteState(_parent.teleportState);
            return;
        }
        EndCurrentTask();
    }

    /// <summary>
    /// An opponent still in melee range is followed with a combo; otherwise a teleport may be tried
    /// before the task ends.
    /// </summary>
    public void CounterThinging() {
        var opDistance = GetOpDistance();
        if (opDistance < aiParam.melee_range) {
            ForceChangeTask(TaskIndex.WantToAtk);
            return;
        }
        if (_parent.teleportState.CanEnterState() && WillActive(aiParam.dash_atk_counter_rate)) {
            ForceExecuteState(_parent.teleportState);
            return;
        }
        EndCurrentTask();
    }

    public void ResetAlertData() {
        alertNormalMove = alertUltimateMove = alertAtkCombo = alertAtkStrong = alertCounter = false;
    }

    /// <summary>
    /// Only one flag is set per call, and other state IDs are ignored.
    /// </summary>
    public void Alert(StateID stateID) {
        if (stateID == StateID.AtkComboStateID) {
            alertAtkCombo = true;
            return;
        }
        if (stateID == StateID.SuperSkillStateID) {
            alertAtkStrong = true;
            return;
        }
        if (stateID == StateID.CounterStateID) {
            alertCounter = true;
            return;
        }
        if (stateID == StateID.NormalSkillStateID) {
            alertNormalMove = true;
            return;
        }
    }

    public void AlertUltimateMove() {
        alertUltimateMove = true;
    }

    #endregion

    #region SUPPORT FUNCTIONS
    /// <summary>
    /// Random.Range with ints excludes 10000, and 10000 is a multiple of 100, so rand is spread
    /// evenly over 0 to 99 and rate acts as a percent chance. Example: rate 30 is true for 0 to 29,
    /// which is 30 in 100; rate 0 never passes and 100 always does.
    /// </summary>
    public bool WillActive(int rate) {
        var rand = Random.Range(0, 10000) % 100;
        if (rand < rate) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Splits one roll into bands. Example: atk_combo_rate 50 and atk_strong_rate 30 give WantToAtk
    /// for 0 to 49, WantToStrongAtk for 50 to 79, and WantToAtk again for 80 to 99.
    /// </summary>
    public TaskIndex ChooseMeleeTask() {
        var rand = Random.Range(0, 10000) % 100;
        if (rand < aiParam.atk_combo_rate) {
            return TaskIndex.WantToAtk;
        }
        if (rand < aiParam.atk_combo_rate + aiParam.atk_strong_rate) {
            return TaskIndex.WantToStrongAtk;
        }
        return TaskIndex.WantToAtk;
    }

    /// <summary>
    /// Straight-line distance over all three axes, compared against the ranges in aiParam.
    /// </summary>
    private float GetOpDistance() {
        return Vector3.Distance(_mTrans.position, _parent._opponent.transform.position);
    }
    #endregion

}
