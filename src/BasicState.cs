/*
 * Base class for the character states: every hook is an empty virtual for subclasses to override,
 * and CanEnterState allows entry unless a subclass overrides it.
 */
using UnityEngine;

/// <summary>
/// this class will describe state
/// </summary>
public abstract class BasicState
{
    protected StateID _stateID;
    public StateID ID { get { return _stateID; } }

    public virtual void LoadData()
    {

    }
    public virtual void CheckNextState()
    {
    }
    public virtual void ReloadState(ReloadStateParam reloadData = null)
    {
    }
    public virtual void ExcuseState()
    {
    }
    public virtual void EnterState()
    {
    }
    public virtual void ExitState()
    {
    }

    public virtual bool CanEnterState()
    {
        return true;
    }
}
