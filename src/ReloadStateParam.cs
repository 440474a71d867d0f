/// <summary>
/// Empty base type passed to BasicState.ReloadState, with subclasses carrying per-state flags; the
/// attack state casts its argument to AtkReloadParam and copies both flags.
/// </summary>
public class ReloadStateParam
{
}

/// <summary>
/// data for attack state
/// </summary>
public class AtkReloadParam : ReloadStateParam
{
    public bool isHitOP;
    public bool isHitBlock;
    public AtkReloadParam(bool isHitOP_, bool isHitBlock_)
    {
        isHitOP = isHitOP_;
        isHitBlock = isHitBlock_;
    }
}

public class SuperSkillReloadParam : ReloadStateParam
{
    public bool isEndSkill;
    public bool isHitSuperSkill;
    public bool isLosehitFight;
    /// <summary>
    /// Every flag defaults to false, so callers pass only the flags they need.
    /// </summary>
    public SuperSkillReloadParam(bool isEndSkill_ = false,bool isHitSuperSkill_=false, bool isLosehitFight_ = false)
    {
        isEndSkill = isEndSkill_;
        isHitSuperSkill = isHitSuperSkill_;
        isLosehitFight = isLosehitFight_;
    }
}


public class GrabReloadParam : ReloadStateParam
{
    public bool isGrab;
    public bool isGrabAtk;
}
