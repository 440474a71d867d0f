/*
 * Runs a growing beam that is sized from the child colliders' world bounds rather than sprite
 * widths. It places the middle piece between the cap colliders, widens the main box by
 * ColliderOffset, and adds a camera shake and a spawned hit effect to every hit. Awake turns off
 * any Animator on the object. StartSkill caches colliders and widths on first use, resets the
 * counters and calls ResetSkill; each Update then grows, resizes and overlap-tests the beam until
 * the final hit sets isEndSkill.
 */
using UnityEngine;

public class KamehaNew : BaseSkill
{
    public float moveSpeed = 1f;
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    /// <summary>
    /// Stretches the box toward its start side: the offset drops by this value and the size grows
    /// by twice it, so on x a box spanning 0 to 4 with ColliderOffset.x 0.5 becomes -1 to 4, and
    /// the far end stays where it was.
    /// </summary>
    public Vector2 ColliderOffset;

    /// <summary>
    /// Growth speed in units per second; it starts at moveSpeed and adds up every OwnerPushSpeed
    /// call.
    /// </summary>
    private float currentSpeed;
    /// <summary>
    /// Holds the opposing push for one frame only, because Move clears it after use.
    /// </summary>
    private float oppSpeed;

    /// <summary>
    /// Either 1 or -1 from the sign of localScale.x after ResetSkill has moved any rotation flip
    /// into the scale.
    /// </summary>
    private float moveDirection = 1f;
    /// <summary>
    /// Full world-space bounds widths of the three collider pieces, cached on the first StartSkill;
    /// only midSprWidth is used for the middle stretch.
    /// </summary>
    private float midSprWidth;
    private float startSprWidth;
    private float endSprWidth;
    private float currentDistance;

    private SpriteRenderer renderer;
    private BoxCollider2D boxCollider2D;

    private Vector2 offset = new Vector2(0.0f, 0f);
    private Vector2 textureScale = new Vector2(1f, 1f);

    private Collider2D startPointCollider;
    private Collider2D midPointCollider;
    private Collider2D endPointCollider;
    private HitData hitNormal;
    private HitData hitData;
    private float lastHitTime;
    /// <summary>
    /// hitTime counts normal hits, and lastHitTime holds the time of the last one for the 0.15 s
    /// gap.
    /// </summary>
    private int hitTime;
    /// <summary>
    /// isCheckHitKiBeam limits the clash test to the first beam contact of a use, and canHitOp
    /// records whether that test was won.
    /// </summary>
    private bool isCheckHitKiBeam;
    private bool canHitOp;
    private bool isEndSkill;

    /// <summary>
    /// mColliderHeight keeps the box's designed height so every resize restores it; the other two
    /// hold each cap collider's centre x minus its pivot x.
    /// </summary>
    float mBeginPointOffset, mEndPointOffset, mColliderHeight;

    private void Awake()
    {
        // Any Animator on the beam is switched off when the object awakes, so only this script
        // moves the beam's parts.
        var animator = GetComponent<Animator>();
        if (animator != null)
            animator.enabled = false;
    }
    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);
        this.hitData = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        this.hitNormal = owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);

        // The box collider doubles as a first-run flag; the counters after this block reset on
        // every call so a reused beam starts each use from the same state.
        if (this.boxCollider2D == null)
        {
            this.renderer = midPoint.GetComponent<SpriteRenderer>();
            this.boxCollider2D = GetComponent<BoxCollider2D>();
            mColliderHeight = boxCollider2D.size.y;
            this.startPointCollider = startPoint.GetComponent<Collider2D>();
            this.midPointCollider = midPoint.GetComponent<Collider2D>();
            this.endPointCollider = endPoint.GetComponent<Collider2D>();

            this.startSprWidth = startPointCollider.bounds.size.x;
            this.midSprWidth = midPointCollider.bounds.size.x;
            this.endSprWidth = endPointCollider.bounds.size.x;
            mBeginPointOffset = startPointCollider.bounds.center.x - startPoint.position.x;
            mEndPointOffset = endPointCollider.bounds.center.x - endPoint.position.x;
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
        currentSpeed += speed;
    }

    public override void OppenentPushSpeed(float speed)
    {
        oppSpeed = speed;
    }

    void ResetSkill()
    {
        // A beam turned round by rotation has right.x exactly -1; the rotation is undone and the
        // flip moved into localScale.x, so the scale sign read below gives the facing. For
        // example, right (-1,0,0) with scale (2,1,1) becomes right (1,0,0) with scale (-2,1,1).
        if (this.transform.right.x == -1f)
        {
            var direction = this.transform.right;
            this.transform.right = direction * -1;
            direction = this.transform.localScale;
            direction.x *= -1f;
            this.transform.localScale = direction;
        }

        moveDirection = this.transform.localScale.x > 0 ? 1 : -1;

        // Both caps return to their parents' origin and the middle piece is centred between the
        // cap colliders, so currentDistance starts as the world x gap between the cap pivots,
        // which is zero when both origins coincide.
        this.startPoint.transform.localPosition = Vector3.zero;
        this.endPoint.transform.localPosition = Vector3.zero;
        this.midPoint.transform.position = (startPointCollider.bounds.center + endPointCollider.bounds.center) / 2;
        currentDistance = Mathf.Abs(this.startPoint.transform.position.x - this.endPoint.transform.position.x);
        // Span from the start collider's outer edge to the end collider's outer edge: centres 3
        // apart with half-extents of 0.5 each give 4.
        float totalWidth = Mathf.Abs(startPointCollider.bounds.center.x - endPointCollider.bounds.center.x) + startPointCollider.bounds.extents.x + endPointCollider.bounds.extents.x;

        var size = this.boxCollider2D.size;
        // Dividing by the absolute x scale turns the world span into the collider's local units,
        // so 4 world units at scale 2 become size.x 2. The height comes back from mColliderHeight,
        // and an offset of half the length puts the box's start at the pivot.
        size.x = totalWidth / Mathf.Abs(this.transform.localScale.x);
        size.y = mColliderHeight;
        this.boxCollider2D.size = size;
        size.y = 0;
        size.x /= 2;
        this.boxCollider2D.offset = size;
        this.boxCollider2D.offset -= ColliderOffset;
        this.boxCollider2D.size += ColliderOffset * 2;


        var midScale = this.midPoint.transform.localScale;
        // The middle piece covers the gap between the cap centres: 3 units over a middle width of
        // 0.5 give scale 6.
        midScale.x = Mathf.Abs(startPointCollider.bounds.center.x - endPointCollider.bounds.center.x) / midSprWidth;
        this.midPoint.transform.localScale = midScale;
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

        // The opposing push subtracts here and is cleared at the end of Move, so a clash only
        // holds this beam back while the other keeps pushing every frame.
        currentDistance += (currentSpeed - oppSpeed) * Time.deltaTime;
        this.endPoint.transform.position = startPoint.transform.position + direction * currentDistance;

        // Same sizing as in ResetSkill, recomputed every frame from the cap colliders' bounds.
        float totalWidth = Mathf.Abs(startPointCollider.bounds.center.x - endPointCollider.bounds.center.x) + startPointCollider.bounds.extents.x + endPointCollider.bounds.extents.x;

        var size = this.boxCollider2D.size;
        size.x = totalWidth / Mathf.Abs(this.transform.localScale.x);
        size.y = mColliderHeight;
        this.boxCollider2D.size = size;
        size.y = 0;
        size.x /= 2;
        this.boxCollider2D.offset = size;
        this.boxCollider2D.offset -= ColliderOffset;
        this.boxCollider2D.size += ColliderOffset * 2;

        var midScale = this.midPoint.transform.localScale;
        midScale.x = Mathf.Abs(startPointCollider.bounds.center.x - endPointCollider.bounds.center.x) / midSprWidth;
        this.midPoint.transform.localScale = midScale;

        oppSpeed = 0f;

        // Here the beam collapses only when the end cap is pushed back past the start, below zero
        // instead of below the caps' widths; the reload uses all three flags, and because
        // isEndSkill stays false it repeats every frame the distance stays negative.
        if (currentDistance < 0f)
        {
            var reloadPram = new SuperSkillReloadParam(true, true, true);
            owner.currentState.ReloadState(reloadPram);
        }
    }

    void CheckHit()
    {
        // Overlap test over the main box's world bounds, which already include ColliderOffset,
        // rotated by the box's z angle; a zero direction and zero distance make BoxCastAll report
        // only what is touched now.
        var hits = Physics2D.BoxCastAll(boxCollider2D.bounds.center, boxCollider2D.bounds.size, boxCollider2D.transform.eulerAngles.z, Vector2.zero, 0, targetMask);
        var hitCount = hits.Length;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; ++i)
            {
                if (hits[i].transform.Equals(transform))
                    continue;
                // A tagged blast in the beam is destroyed through its own GetDestroy, and the scan
                // moves on.
                if (hits[i].collider.CompareTag("KI_BLAST"))
                    hits[i].collider.GetComponent<BaseSkill>().GetDestroy();
                else
                {
                    if (hits[i].collider.CompareTag("KI_BEAM"))
                    {
                        var kiBeam = hits[i].collider.GetComponent<BaseSkill>();
                        if (kiBeam != null)
                        {
                            // Only the first beam contact runs the clash test; after a win every
                            // later contact pushes the other beam with currentSpeed, and after a
                            // loss beam contacts push nothing. Winning also reloads the owner with
                            // only the middle flag, and each push ends this frame's scan.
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
                        // Normal hits: at most five, each more than 0.15 s after the last, and
                        // each shakes the battle camera and spawns hitNormal's effect at the
                        // contact point.
                        if (hitTime < 5)
                        {
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                hitTime++;
                                lastHitTime = Time.time;
                                hitbox.parent.OnGetHit(hitNormal, hits[i].point);
                                BattleCamera.I.Shake(1, 0.3f);
                                var fx = owner.effectSpam.SpawnPrefab(hitNormal.hitFx);
                                fx.position = hits[i].point;
                            }
                        }
                        else
                        {
                            // The next hitbox contact after five ends the skill: hitData lands
                            // with no time gap, with a stronger shake (1.5 for 0.5 against 1 for
                            // 0.3), the final hit effect, and an owner reload with only the first
                            // flag.
                            isEndSkill = true;
                            hitbox.parent.OnGetHit(hitData, hits[i].point);
                            BattleCamera.I.Shake(1.5f, 0.5f);
                            var fx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
                            fx.position = hits[i].point;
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
