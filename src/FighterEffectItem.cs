/*
 * Pairs an effect prefab transform with a position offset to apply when it is placed.
 */
using UnityEngine;

[System.Serializable]
public class FighterEffectItem
{
    public Transform prefab;
    public Vector3 offset;
}
