/*
 * Base for skill components: StartSkill records the owner and builds targetMask, and the other
 * hooks are empty defaults that subclasses override.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
    public LayerMask targetMask;
    protected BaseCharacter owner;

    public virtual void StartSkill(BaseCharacter owner_)
    {
        this.owner = owner_;
        // The mask gets this object's own layer bit plus the owner's opMask; layer 8, for example,
        // gives bit value 256.
        this.targetMask = 1 << gameObject.layer;
        this.targetMask = targetMask | owner.opMask;
    }

    public virtual void OwnerPushSpeed(float speed)
    {

    }

    public virtual void OppenentPushSpeed(float speed)
    {

    }

    public virtual bool CanHitOppenent()
    {
        return false;
    }

    public virtual void GetDestroy()
    {

    }
}
