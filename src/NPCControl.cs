/*
 * Sets up the computer-controlled fighter. It creates the NPC state objects, connects the
 * AIControl that switches between them, and settles the battle outcome when this fighter dies.
 */
using UnityEngine;


public class NpcControl : BaseCharacter {

    private AIControl aiControl;

    /// <summary>
    /// AIControl is initialised before the base setup runs, and input comes from a plain Controller
    /// rather than the touch reader.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo) {
        aiControl = GetComponent<AIControl>();
        aiControl.InitData();
        base.InitFighter(_lvPowerInfo);
        inputCtr = new Controller();
    }

    public override void OnWin() {
        ChangeState(winState);
    }

    public override void OnDead() {
        // Ignores repeat calls once dead.
        if (_isDead) {
            return;
        }
        // In survival mode the next enemy is brought in while BattleManager reports the mode
        // unfinished; otherwise the opponent wins and the battle ends with true.
        if (GameData.I.CurrentGameMode == GameMode.SURVIVAL && !BattleManager.I.CheckEndSurvivalMode()) {
            BattleManager.I.ShowNewEnemy();
        } else {
            _opponent.OnWin();
            BattleManager.I.BattleEnd(true);
            BattleMenu.instance.ActEndFight(true);
        }

        ChangeState(deadState);
        base.OnDead();
    }
    /// <summary>
    /// The opponent's new state replaces the AI's alerts, so it reacts to what the opponent does now.
    /// </summary>
    public override void AlertAI(StateID stateID) {
        aiControl.ResetAlertData();
        aiControl.Alert(stateID);
    }

    public override void AlertUltimateSkill() {
        aiControl.AlertUltimateMove();
    }

    public AIControl GetAIControl() {
        return aiControl;
    }

    protected override void MakeFSM() {
        idleState = new NPCIdleState(this);
        moveState = new NPCMoveState(this);
        // Six slots, of which indices 0 to 3 get combo states; AtkComboThinking reaches index 3 at
        // most.
        atkComboState = new NPCAtkComboState[6];
        for (int i = 0; i < 4; i++) {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }
        teleportState = new NPCTeleportState(this);
        dashState = new NPCDashState(this);
        blockState = new NPCBlockState(this);
        counterState = new NPCCounterState(this);

        chargeEnergyState = new NPCChargeEnergyState(this);
        normalSkillState = new NPCNormalSkillState(this);
        ultimateSkillState = new NPCUltimateSkillState(this);
        superSkillState = new NPCSuperSkillState(this);

        hitNormalState = new NPCHitNormalState(this);
        hitHardState = new NPCHitHardState(this);
        deadState = new CharacterDeadState(this);
        winState = new CharacterWinState(this);
        LoadLevelPower();
        // NullState holds until the first state change.
        currentState = new NullState();
    }

}
