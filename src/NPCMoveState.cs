/*
 * AI movement that follows moveDirection, set from outside, instead of stick input, and leaves
 * every state change to AIControl.
 */
using AFramework;
using UnityEngine;

public class NPCMoveState : CharacterMoveState
{
    AIControl aiControl;
    public Vector2 moveDirection = Vector2.zero;

    public NPCMoveState(BaseCharacter fighter) : base(fighter)
    {
        aiControl = (fighter as NpcControl).GetAIControl();
    }
    public override void ExcuseState()
    {
        // Jumps on about 5% of frames, so jump frequency rises with frame rate.
        if (Random.Range(0, 100) < 5)
        {
            // Jump mechanic
            _parent.physicHandler.Jump(new Vector2(moveDirection.x * GlobalInfo.CharacterJump.x, GlobalInfo.CharacterJump.y));
        }
        else if (_parent.physicHandler.IsGrounded)
        {
            float targetXSpeed = moveDirection.x * moveSpeed.x * Time.deltaTime * 0.8f;
            // Writes the frame's distance into moveX so the inherited animation code sees which
            // way the fighter moves.
            _parent.inputCtr.moveX = targetXSpeed;
            Vector2 finalSpeed = new Vector2(targetXSpeed, 0);
            _parent.physicHandler.Move(finalSpeed);
        }
        _parent.UpdateFacingEnemy();
        UpdateAnimation();
    }

    public override void CheckNextState()
    {
        aiControl.MoveStateThinking();
    }
}
