/*
 * On Awake, stores the BaseCharacter found on this object or a parent.
 */
using UnityEngine;

public class HitboxArea : MonoBehaviour {
	[HideInInspector]
	public BaseCharacter parent;

    private void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();
    }
}
