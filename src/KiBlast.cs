/*
 * Moves a projectile straight along its right axis and raycasts each frame's step before taking
 * it, so the blast stops on the first collider in targetMask that it would cross. Hitting another
 * tagged blast removes both blasts; any other hit applies the owner's NORMAL_MOVE hit data to a
 * hitbox if one is present, spawns the hit effect at the contact point, and despawns the blast
 * through effectSpam.
 */
using UnityEngine;

public class KiBlast : BaseSkill
{
    public float moveSpeed = 500f;
    public float lifeTime = 5f;
    private HitData hitData;

    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);
        this.hitData = owner.GetHitData(HitDataIndexName.NORMAL_MOVE);
    }

    public override void GetDestroy()
    {
        this.owner.effectSpam.DespawnPrefab(transform);
    }

    void Update()
    {
        var move = transform.right * moveSpeed * Time.deltaTime;
        CheckHit(move);
        transform.position += move;
    }

    void CheckHit(Vector2 move)
    {
        // The ray is exactly as long as this frame's step.
        var hit = Physics2D.Raycast(transform.position, transform.right, move.magnitude, targetMask);
        if (hit)
        {
            if (hit.collider.CompareTag("KI_BLAST"))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                owner.effectSpam.DespawnPrefab(transform);
                return;
            }
            var hitbox = hit.collider.GetComponent<HitboxArea>();
            if (hitbox != null)
            {
                hitbox.parent.OnGetHit(hitData, transform.position);
            }
            var fx = owner.effectSpam.SpawnPrefab(hitData.hitFx);
            fx.position = hit.point;
            owner.effectSpam.DespawnPrefab(transform);
        }
    }
}
