/// <summary>
/// A state that only sets the null ID and keeps every empty base behavior.
/// </summary>
public class NullState : BasicState
{
    public NullState()
    {
        _stateID = StateID.NullStateID;
    }
}
