/*
 * AI ki-blast state where AIControl decides, once the end time passes, whether to fire again.
 */
using UnityEngine;
public class NPCNormalSkillState : CharacterNormalSkillState
{
    AIControl aiControl;
    public NPCNormalSkillState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            aiControl.NormalMoveThinging();
        }
    }

    /// <summary>
    /// Restarts the move in place without an exit. It flips the hand itself and repeats
    /// EnterState's steps, except the sound.
    /// </summary>
    public void ResetSkill()
    {
        isLeftHand = !isLeftHand;
        _parent.KI -= (int)stateData.kiCost;

        _parent.ForceFacingEnemy();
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
}
