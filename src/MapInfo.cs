using UnityEngine;

/// <summary>
/// Marks a battle map and where its fighters start.
/// </summary>
public class MapInfo : MonoBehaviour
{
    public Transform P1Spawn;
    public Transform P2Spawn;
}
