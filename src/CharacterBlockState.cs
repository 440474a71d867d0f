/// <summary>
/// Holds the block animation while the block button stays held and returns to idle on release;
/// ReloadState only turns the character to face the enemy.
/// </summary>
public class CharacterBlockState : BasicState
{
    private BaseCharacter _parent;

    public CharacterBlockState(BaseCharacter fighter)
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.BLOCK);
    }

    public override void CheckNextState()
    {
        if(!_parent.inputCtr.blockHold)
        {           
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {

    }
}
