/*
 * Block state for an AI fighter that holds the guard for a countdown set through SetBlockTime,
 * then ends the current AI task.
 */
using UnityEngine;

public class NPCBlockState : CharacterBlockState
{
    float blockTime;
    AIControl aiControl;

    public NPCBlockState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }

    public void SetBlockTime(float time)
    {
        // Only extends the countdown, so a shorter request never cuts an active block short.
        if (blockTime < time)
        {
            blockTime = time;
        }
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        base.ReloadState(reloadData);
        aiControl.BlockStateThinking();
    }

    public override void ExcuseState()
    {
        blockTime -= Time.deltaTime;
        
    }

    public override void CheckNextState()
    {
        if (blockTime < 0)
        {
            aiControl.EndCurrentTask();
        }
    }
}
