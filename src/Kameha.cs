/*
 * Drives a beam that grows from a fixed start cap toward a moving end cap, stretching a tiled
 * middle sprite and a box collider to match. StartSkill caches sprite half-widths once and resets
 * per-use state; each Update then moves the end cap by the owner's speed minus any opposing push
 * and overlap-tests the span. Contacts destroy tagged blasts, start a push contest with another
 * tagged beam, or land up to five normal hits and one final hit, after which Update stops. Owner
 * state reloads are requested when the beam collapses, wins a clash, or lands its final hit.
 */
using UnityEngine;

public class Kameha : BaseSkill
{
    public float moveSpeed = 1f;
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    /// <summary>
    /// Forward growth speed in units per second; it starts at moveSpeed and adds up every
    /// OwnerPushSpeed call.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// Opposing push for the current frame only: OppenentPushSpeed sets it and Move clears it, so
    /// the other beam must push again every frame to keep slowing this one.
    /// </summary>
    private float oppSpeed;

    /// <summary>
    /// Either 1 or -1, taken from the sign of localScale.x; it multiplies startPoint.right so the
    /// beam grows toward the facing side.
    /// </summary>
    private float moveDirection = 1f;
    /// <summary>
    /// Half of each sprite's bounds width, filled in on the first StartSkill only.
    /// </summary>
    private float midSprWidth;
    private float startSprWidth;
    private float endSprWidth;
    /// <summary>
    /// Distance from startPoint to endPoint along the beam direction; the collider length and
    /// middle stretch are derived from it.
    /// </summary>
    private float currentDistance;

    private SpriteRenderer renderer;
    private BoxCollider2D boxCollider2D;

    private Vector2 offset = new Vector2(0.0f, 0f);
    private Vector2 textureScale = new Vector2(1f, 1f);

    private HitData hitNormal;
    private HitData hitData;
    /// <summary>
    /// lastHitTime and hitTime throttle normal hits, isCheckHitKiBeam makes the clash test run only
    /// on the first beam contact of a use, and canHitOp records whether that test was won.
    /// </summary>
    private float lastHitTime;
    private int hitTime;
    private bool isCheckHitKiBeam;
    private bool canHitOp;
    /// <summary>
    /// Set by the final hit and never cleared until the next StartSkill, so Update does nothing for
    /// the rest of this use.
    /// </summary>
    private bool isEndSkill;
    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);
        this.hitData = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        this.hitNormal = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);

        // The collider doubles as a first-run flag, so components and widths are fetched once,
        // while the counters below reset on every call so a reused beam starts each use from the
        // same state.
        if (this.boxCollider2D == null)
        {
            this.renderer = midPoint.GetComponent<SpriteRenderer>();
            this.startSprWidth = startPoint.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2f;
            this.midSprWidth = midPoint.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2f;
            this.endSprWidth = endPoint.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2f;
            this.boxCollider2D = GetComponent<BoxCollider2D>();
        }

        currentSpeed = moveSpeed;
        oppSpeed = 0f;
        lastHitTime = 0;
        hitTime = 0;
        isEndSkill = false;
        canHitOp = false;
        isCheckHitKiBeam = false;
        ResetSkill();
    }

    public override void OwnerPushSpeed(float speed)
    {
        this.currentSpeed += speed;
    }

    public override void OppenentPushSpeed(float speed)
    {
        this.oppSpeed = speed;
    }

    void ResetSkill()
    {
        // A positive scale gives 1; a zero or negative scale gives -1.
        moveDirection = this.transform.localScale.x > 0 ? 1 : -1;
        // Starts at the shortest length where the two caps just meet; with half-widths 0.5 and 0.5
        // the beam begins 1 unit long.
        currentDistance = startSprWidth + endSprWidth;
        var direction = startPoint.right * moveDirection;
        this.endPoint.position = startPoint.position + direction * currentDistance;
        // The box is as long as the beam with its offset at half that length, so it reaches from
        // the pivot to the end cap; length 1 gives size.x 1 and offset.x 0.5. size.y is zeroed
        // only in the copy used for the offset, so the box keeps its height.
        var size = this.boxCollider2D.size;
        size.x = currentDistance;
        this.boxCollider2D.size = size;
        size.y = 0;
        size.x /= 2;
        this.boxCollider2D.offset = size;

        var midScale = this.midPoint.localScale;
        // Scale 1 clears any stretch left over from a previous use.
        midScale.x = 1;
        this.midPoint.localScale = midScale;
    }

    void Update()
    {
        if (isEndSkill)
            return;

        Move();
        CheckHit();
    }

    void Move()
    {
        var direction = startPoint.right * moveDirection;
        // Net growth per frame: with currentSpeed 3, oppSpeed 5 and a 0.1 s frame, the beam
        // shrinks by 0.2.
        currentDistance += (currentSpeed - oppSpeed) * Time.deltaTime;
        this.endPoint.position = startPoint.position + direction * currentDistance;

        var size = this.boxCollider2D.size;
        size.x = currentDistance;
        this.boxCollider2D.size = size;
        size.y = 0;
        size.x /= 2;
        this.boxCollider2D.offset = size;

        var midScale = this.midPoint.localScale;
        // The middle piece stretches over whatever length the caps leave: distance 3, caps summing
        // to 1 and a middle half-width of 0.5 give scale 4, and the same factor goes to
        // mainTextureScale.
        midScale.x = ((currentDistance - startSprWidth - endSprWidth) / midSprWidth);
        this.midPoint.localScale = midScale;
        this.textureScale.x = midScale.x;
        renderer.material.mainTextureScale = textureScale;

        // The offset follows Time.time times -5, scrolling the texture at a constant rate whatever
        // the beam's length.
        offset.x = Time.time * -5;
        renderer.material.mainTextureOffset = offset;

        oppSpeed = 0f;

        // Pushed back below the caps' combined width, the beam counts as collapsed and the owner's
        // state reloads with all three flags true; isEndSkill is not set here, so this repeats
        // every frame the beam stays that short.
        if (currentDistance < startSprWidth + endSprWidth)
        {
            var reloadPram = new SuperSkillReloadParam(true, true, true);
            owner.currentState.ReloadState(reloadPram);
        }
    }

    void CheckHit()
    {
        // Overlap test over the current span: a zero direction and zero distance make BoxCastAll
        // report everything in targetMask that the rotated box already touches.
        var center = (startPoint.position + endPoint.position) / 2;
        var width = Vector3.Distance(startPoint.position, endPoint.position);
        var size = new Vector2(width, height);
        var hits = Physics2D.BoxCastAll(center, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        var hitCount = hits.Length;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; ++i)
            {
                if (hits[i].transform.Equals(transform))
                    continue;
                // A tagged blast inside the beam is destroyed through its own GetDestroy, and
                // nothing else is done with that collider.
                if (hits[i].collider.CompareTag("KI_BLAST"))
                    hits[i].collider.GetComponent<BaseSkill>().GetDestroy();
                else
                {
                    if (hits[i].collider.CompareTag("KI_BEAM"))
                    {
                        var kiBeam = hits[i].collider.GetComponent<BaseSkill>();
                        if (kiBeam != null)
                        {
                            // The clash test runs on the first beam contact only. If both beams
                            // see a hitbox ahead, this one pushes the other with its full
                            // currentSpeed, reloads the owner with only the middle flag, and keeps
                            // pushing on every later contact; if the test fails, later beam
                            // contacts push nothing. Each push ends the scan for this frame.
                            if (isCheckHitKiBeam)
                            {
                                if (canHitOp)
                                {
                                    kiBeam.OppenentPushSpeed(currentSpeed);
                                    break;
                                }
                            }
                            else
                            {
                                isCheckHitKiBeam = true;
                                if (kiBeam.CanHitOppenent() && CanHitOppenent())
                                {
                                    canHitOp = true;
                                    kiBeam.OppenentPushSpeed(currentSpeed);
                                    var reloadPram = new SuperSkillReloadParam(false, true, false);
                                    owner.currentState.ReloadState(reloadPram);
                                    break;
                                }
                            }
                        }
                    }

                    // A KI_BEAM collider also reaches this check whenever no push broke the loop.
                    var hitbox = hits[i].collider.GetComponent<HitboxArea>();
                    if (hitbox != null)
                    {
                        // At most five normal hits, each more than 0.15 s after the last; because
                        // lastHitTime starts at 0, the first one lands at once once the game clock
                        // is past 0.15 s. The next hitbox contact after the fifth, even in the
                        // same frame, applies hitData with no time gap, ends the skill and reloads
                        // the owner with only the first flag.
                        if (hitTime < 5)
                        {
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                hitTime++;
                                lastHitTime = Time.time;
                                hitbox.parent.OnGetHit(hitNormal, hits[i].point);
                            }
                        }
                        else
                        {
                            isEndSkill = true;
                            hitbox.parent.OnGetHit(hitData, hits[i].point);
                            var reloadPram = new SuperSkillReloadParam(true, false, false);
                            owner.currentState.ReloadState(reloadPram);
                            break;
                        }
                        
                    }
                }
            }
        }
    }

    public override bool CanHitOppenent()
    {
        // A box 2000 wide centred 1000 units ahead covers the line from the start point to 2000
        // units forward, so this asks whether any hitbox other than this beam, blasts or beams
        // lies ahead. Both beams run it before a clash push is allowed.
        var direction = startPoint.right * moveDirection;
        var center = startPoint.position;
        center = center + direction * 1000f;
        var size = new Vector2(2000f, height);
        var hits = Physics2D.BoxCastAll(center, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        var hitCount = hits.Length;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; ++i)
            {
                if (hits[i].transform.Equals(transform))
                    continue;

                if (hits[i].collider.CompareTag("KI_BLAST"))
                    continue;

                if (hits[i].collider.CompareTag("KI_BEAM"))
                    continue;

                var hitbox = hits[i].collider.GetComponent<HitboxArea>();
                if (hitbox != null)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
