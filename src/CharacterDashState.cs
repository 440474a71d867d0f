/// <summary>
/// Dash state: entry picks a forward or backward animation from horizontal input, the timer runs
/// each frame, and the state returns to idle once endTime has passed.
/// </summary>
public class CharacterDashState : BasicState
{
    private BaseCharacter _parent;
    private DashStateData stateData;

    private float _runStateTime;

    private bool _dashForward=true;

    /// <summary>
    /// dash state
    /// </summary>
    public CharacterDashState(BaseCharacter fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Must run before the state is used, since the time limit comes from stateData.
    /// </summary>
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _dashForward = true;
        // Only negative horizontal input counts as backward; zero or positive input dashes forward
        // regardless of facing.
        if (_parent.inputCtr.moveX < 0)
        {
            _dashForward = false;
        }

        if (_dashForward)
            _parent.animator.Play(AnimationIndex.MOVE_FORWARD);
        else
            _parent.animator.Play(AnimationIndex.MOVE_BACK);

        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        _runStateTime += UnityEngine.Time.deltaTime;

        float speedDash = stateData.speed * UnityEngine.Time.deltaTime*0.5f;

        if (!_parent.isFacingRight)
        {
            speedDash = -speedDash;
        }

        if (!_dashForward)
        {
            speedDash = -speedDash;
        }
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
        base.ExitState();
    }
}
