/*
 * Performs one attack check each time the attack collider object is enabled. On its first Update
 * it box-casts at the collider's bounds against opMask and reports any contact point to the
 * fighter's hitOpponent.
 */
using AFramework;
using UnityEngine;

public class CheckAtkCollider : MonoBehaviour
{
    public LayerMask opMask = 0;
    private BaseCharacter parent;
    private BoxCollider2D collider;
    private bool isChecked;

    void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();
        collider = GetComponent<BoxCollider2D>();
    }
    void OnEnable()
    {
        isChecked = false;
    }

    // Update is called once per frame
    void Update()
    {
        CheckHit();
    }
    public void CheckHit()
    {
        if (!isChecked)
        {
            RaycastHit2D hit = Physics2D.BoxCast(collider.bounds.center, collider.size, transform.eulerAngles.z, Vector2.zero, 0, opMask);
            if (hit && hit.collider != null)
            {
                parent.hitOpponent(hit.point);
            }
            // Deactivates itself afterwards, so each activation from SetHitDataIndex yields at
            // most one hit.
            isChecked = true;
            gameObject.SetActive(false);
        }
    }

}
