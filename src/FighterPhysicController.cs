/*
 * Moves a fighter kinematically, without rigidbody forces. States queue displacement through Move,
 * GetHit and Jump. FixedUpdate adds gravity-driven air motion, lets CheckCapsuleCollisions trim
 * the queued step with raycasts against ground, walls and the opponent, then applies the step,
 * derives Velocity and clears the queue. Update keeps a drop shadow pinned to the ground height,
 * which a coroutine measures one frame after Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FighterPhysicController : MonoBehaviour
{
    public bool IsGrounded { get; protected set; }
    public bool IsHitWall { get; protected set; }
    public bool BecameGroundedThisFrame { get; protected set; }
   public  Vector2 Velocity { get; protected set; }
    public Vector2 OnAirMovement { get; private set; }

    private CapsuleCollider2D m_Capsule;

    private Vector2 m_PreviousPosition;
    private Vector2 m_CurrentPosition;
    /// <summary>
    /// Displacement queued for the next FixedUpdate; it is cleared after each step.
    /// </summary>
    private Vector2 m_NextMovement;

    public LayerMask mOpponentLayerMask;

    public Transform mShadow;
    public float ShadowMaxScale;

    BaseCharacter mCharacter;

    //for countering or teleport
    bool mForceUpdateCollision = false;

    /// <summary>
    /// Ground height used by the shadow; this default holds until CheckGround finds the map.
    /// </summary>
    private float mGroundYPos=22.505f;
    /// <summary>
    /// Gravity in units per second squared, scaled by the character's GravityEfforts.
    /// </summary>
    private float mGravity = 1000;

    void Awake()
    {
        m_Capsule = GetComponentInChildren<CapsuleCollider2D>();

        m_CurrentPosition = transform.position;
        m_PreviousPosition = transform.position;

        mCharacter = GetComponent<BaseCharacter>();

        StartCoroutine(CheckGround());
    }

    IEnumerator CheckGround()
    {
        // Waits one frame, then casts 100 units down from (0, 1) against the MAP layer; a miss
        // keeps the default.
        yield return null;
        RaycastHit2D hit = Physics2D.Raycast(Vector3.up, Vector2.down, 100,1 << LayerMask.NameToLayer("MAP"));
        if (hit)
        {
            mGroundYPos = hit.point.y;
        }
    }
    void Update()
    {
        if(mShadow!=null)
        {
            // Height is clamped to sMaxHighShadow, so the shadow shrinks linearly to zero at that
            // height: ShadowMaxScale 2 at height 25 gives 1.5.
            float dis = transform.position.y- mGroundYPos;
            if(dis> sMaxHighShadow)
            {
                dis = sMaxHighShadow;
            }

            mShadow.localScale = new Vector2(ShadowMaxScale * (1- dis / sMaxHighShadow), ShadowMaxScale * (1 - dis / sMaxHighShadow));
            // Resetting right keeps the shadow unrotated whatever the character's orientation; its
            // y is then pinned to the ground.
            mShadow.right = Vector3.right;
            Vector3 shadowPos = mShadow.position;
            shadowPos.y = mGroundYPos;
            mShadow.position = shadowPos;
        }
    }

    static float sMaxHighShadow = 100;
    void FixedUpdate()
    {
        BecameGroundedThisFrame = false;

        // Air motion resets when grounded and not rising, or when GravityEfforts is zero. A
        // negative value leaves it unchanged and unapplied.
        if ((IsGrounded && OnAirMovement.y <= 0) || mCharacter.GravityEfforts == 0)
        {
            OnAirMovement = Vector2.zero;
        }
        else if (mCharacter.GravityEfforts > 0)
        {
            // Example: a y speed of 300, a 0.02 s step and GravityEfforts 1 give 280, moving 5.6
            // units this step.
            OnAirMovement = OnAirMovement - new Vector2(0, mGravity * Time.deltaTime * mCharacter.GravityEfforts);
            m_NextMovement = m_NextMovement + OnAirMovement * Time.deltaTime;
        }

        m_PreviousPosition = transform.position;

        CheckCapsuleCollisions();

        m_CurrentPosition = m_PreviousPosition + m_NextMovement;
        // Velocity is the applied displacement per second, after collision trimming.
        Velocity = (m_CurrentPosition - m_PreviousPosition) / Time.deltaTime;
        transform.position = m_CurrentPosition;

        m_NextMovement = Vector2.zero;
    }

    public void Move(Vector2 movement)
    {
        // Calls add up, so several moves in one step combine.
        m_NextMovement += movement;
    }

    public void GetHit(Vector2 movement)
    {
        // Replaces rather than adds, discarding earlier moves this step and any jump or fall
        // speed.
        OnAirMovement = Vector2.zero;
        m_NextMovement = movement;
    }

    public void Jump(Vector2 jumpVec)
    {
        // A jump needs ground contact that did not start this step, and no vertical movement
        // queued beyond a tiny downward tolerance.
        if (IsGrounded && !BecameGroundedThisFrame)
        {
            if(m_NextMovement.y> -0.001f && m_NextMovement.y<=0)
            {
                OnAirMovement = jumpVec;
                IsGrounded = false;
            }
        }
    }

    /// <summary>
    /// for counter attack and teleport
    /// </summary>
    public void Teleport(Vector2 position)
    {
        Vector2 v = position - m_CurrentPosition;
        m_PreviousPosition += v;
        m_CurrentPosition = position;
        transform.position = position;
        // The next FixedUpdate then runs collisions even with no queued movement.
        mForceUpdateCollision = true;
    }

    private void CheckCapsuleCollisions()
    {
        // With nothing queued and no forced pass, IsGrounded and IsHitWall keep their last values.
        if (m_NextMovement.magnitude == 0&&!mForceUpdateCollision)
        {
            return;
        }

        mForceUpdateCollision = false;

        Vector2 direction;

        // bottom check
        direction = -Vector2.up;
        // Probes start from the capsule centre at the proposed position.
        Vector2 capsulePositionBottom = (Vector2)transform.position + m_NextMovement + m_Capsule.offset;

        float distance = m_Capsule.size.y * 0.5f;

        RaycastHit2D hitBottom = Physics2D.Raycast(capsulePositionBottom, 
            direction, distance, 1<<LayerMask.NameToLayer("MAP"));

        //hit ground
        if (hitBottom)
        {
            // Only MAP colliders whose name starts with bottom count as ground; other MAP hits
            // leave IsGrounded unchanged.
            if(hitBottom.collider.gameObject.name.StartsWith("bottom"))
            {
                if (!IsGrounded)
                {
                    BecameGroundedThisFrame = true;
                }

                IsGrounded = true;

                Vector2 hitPoint = hitBottom.point;
                Vector2 capsuleHitPoint = capsulePositionBottom + direction * distance;

                // Cancels the penetration, and the Max then keeps the capsule bottom at or above
                // the hit point. E.g. a probe end at 5 with ground at 6 raises the step by 1.
                m_NextMovement.y -= capsuleHitPoint.y - hitPoint.y;
                m_NextMovement.y = Mathf.Max(m_NextMovement.y, hitPoint.y + distance + m_Capsule.offset.y - transform.position.y);
            }
        }
        else
        {
            IsGrounded = false;
        }

        IsHitWall = false;
        // Only the side the step moves toward is probed; zero horizontal movement probes right.
        if (m_NextMovement.x < 0)
        {
            // left check
            distance = m_Capsule.size.x * 0.5f;
            direction = -Vector2.right;
            RaycastHit2D hitLeft = Physics2D.Raycast(capsulePositionBottom, direction, distance, 1 << LayerMask.NameToLayer("WALL")|mOpponentLayerMask);

            //hit left wall
            if (hitLeft)
            {
                // Walls named left stop the capsule at the collider's right edge and set
                // IsHitWall.
                if(hitLeft.collider.gameObject.name.StartsWith("left"))
                {
                    IsHitWall = true;
                    Vector2 hitPoint = hitLeft.point;
                    hitPoint.x = hitLeft.collider.bounds.max.x;
                    Vector2 capsuleHitPoint = capsulePositionBottom + direction * distance;
                    m_NextMovement.x -= capsuleHitPoint.x - hitPoint.x;
                    m_NextMovement.x = Mathf.Max(m_NextMovement.x, hitPoint.x - (transform.position.x - distance - m_Capsule.offset.x));
                }
                else if((1 << hitLeft.collider.gameObject.layer) == mOpponentLayerMask)
                {
                    // The opponent blocks only while grounded, so an airborne fighter passes over.
                    // The layer match compares the collider's bit with the whole mask.
                    if(IsGrounded==true)
                    {
                        Vector2 hitPoint = hitLeft.point;
                        hitPoint.x = hitLeft.collider.bounds.max.x;
                        Vector2 capsuleHitPoint = capsulePositionBottom + direction * distance;
                        m_NextMovement.x -= capsuleHitPoint.x - hitPoint.x;
                        m_NextMovement.x = Mathf.Max(m_NextMovement.x, hitPoint.x - (transform.position.x - distance - m_Capsule.offset.x));
                    }
                    else
                    {
                    }
                }
                else
                {

                }
            }
        }
        else
        {
            // right check
            distance = m_Capsule.size.x * 0.5f;
            direction = Vector2.right;
            RaycastHit2D hitRight = Physics2D.Raycast(capsulePositionBottom, direction, distance, 1 << LayerMask.NameToLayer("WALL") | mOpponentLayerMask);

            //hit right wall
            if (hitRight)
            {
                // Mirrors the left case, stopping at the wall's left edge with Min.
                if(hitRight.collider.gameObject.name.StartsWith("right"))
                {
                    IsHitWall = true;
                    Vector2 hitPoint = hitRight.point;
                    hitPoint.x = hitRight.collider.bounds.min.x;
                    Vector2 capsuleHitPoint = capsulePositionBottom + direction * distance;

                    m_NextMovement.x -= capsuleHitPoint.x - hitPoint.x;
                    m_NextMovement.x = Mathf.Min(m_NextMovement.x, hitPoint.x - distance - m_Capsule.offset.x - transform.position.x);
                }
                else if((1 << hitRight.collider.gameObject.layer) == mOpponentLayerMask)
                {
                    if (IsGrounded == true)
                    {
                        Vector2 hitPoint = hitRight.point;
                        hitPoint.x = hitRight.collider.bounds.min.x;
                        Vector2 capsuleHitPoint = capsulePositionBottom + direction * distance;
                        m_NextMovement.x -= capsuleHitPoint.x - hitPoint.x;
                        m_NextMovement.x = Mathf.Min(m_NextMovement.x, hitPoint.x - distance - m_Capsule.offset.x - transform.position.x);
                    }
                    else
                    {
                    }
                }
                else
                {

                }
            }
        }



    }
}
