/*
 * Player-side fighter: it takes input from the touch reader, ends the battle as a loss on defeat,
 * and gives haptic feedback on hits.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class PlayerControl : BaseCharacter {

    public override void InitFighter(CharacterInfo[] _lvPowerInfo) {
        base.InitFighter(_lvPowerInfo);

        inputCtr = new PlayerInputManager();
    }

    public override void OnWin() {
        ChangeState(winState);
    }

    public override void OnDead() {
        if (_isDead) {
            return;
        }
        // Reports the loss before the opponent's win and this fighter's death state.
        BattleManager.I.BattleEnd(false);
        BattleMenu.instance.ActEndFight(false);
        _opponent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }

    public override void OnGetHit(HitData hit, Vector3 position) {
        base.OnGetHit(hit, position);
        // Vibrates only for hits with a direction and when vibration is switched on in GameData;
        // the base hit handling runs first.
        if (hit.hitDirection != HitDirection.None && GameData.I.GetVibrationStatus()) {
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }
}
