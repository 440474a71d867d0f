using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a fighter's effects from pools, one pool per prefab, and switches its auras. A pool
/// holds at most max copies; past that the oldest copy is taken again.
/// </summary>
public class FighterEffectSpam : MonoBehaviour
{
    public FighterEffectItem BlockFX;
    public FighterEffectItem MoveFX;
    public FighterEffectItem SmokeFX;
    /// <summary>Children of the fighter, switched on and off.</summary>
    public GameObject Aura;
    public GameObject AuraDust;
    public GameObject AuraTransform;
    public GameObject SuperAura;

    private readonly Dictionary<Transform, List<Transform>> mPools = new Dictionary<Transform, List<Transform>>();
    private readonly Dictionary<Transform, int> mMaxCounts = new Dictionary<Transform, int>();
    private BaseCharacter mCharacter;

    public void Init()
    {
        mCharacter = GetComponent<BaseCharacter>();
        AddNewPrefab(BlockFX.prefab, 1, 5);
        AddNewPrefab(MoveFX.prefab, 1, 5);
        AddNewPrefab(SmokeFX.prefab, 1, 5);
        ShowAura(false, true, Color.white);
        ShowAuraTranform(false, Color.white);
        SuperAura.SetActive(false);
    }

    public void AddNewPrefab(Transform prefab, int preload, int max)
    {
        if (!mPools.TryGetValue(prefab, out var pool))
        {
            pool = new List<Transform>();
            mPools[prefab] = pool;
            mMaxCounts[prefab] = 0;
        }
        mMaxCounts[prefab] = System.Math.Max(mMaxCounts[prefab], max);
        while (pool.Count < preload)
        {
            var item = Instantiate(prefab);
            item.gameObject.SetActive(false);
            pool.Add(item);
        }
    }

    public Transform SpawnPrefab(Transform prefab)
    {
        AddNewPrefab(prefab, 0, 1);
        var pool = mPools[prefab];
        pool.RemoveAll(item => !item);
        var spawned = pool.Find(item => !item.gameObject.activeSelf);
        if (spawned == null)
        {
            if (pool.Count < mMaxCounts[prefab])
            {
                spawned = Instantiate(prefab);
            }
            else
            {
                spawned = pool[0];
                pool.RemoveAt(0);
                spawned.gameObject.SetActive(false);
            }
            pool.Add(spawned);
        }
        spawned.gameObject.SetActive(true);
        return spawned;
    }

    public void DespawnPrefab(Transform item)
    {
        item.gameObject.SetActive(false);
    }

    public void DespawnPrefabs(List<Transform> items)
    {
        foreach (var item in items)
        {
            DespawnPrefab(item);
        }
    }

    public void SpawnBlockFX(Vector3 position)
    {
        SpawnPrefab(BlockFX.prefab).position = position + BlockFX.offset;
    }

    /// <summary>
    /// The dash effect at the fighter's feet, turned to the left when flip.
    /// </summary>
    public void SpawnMoveFX(bool flip)
    {
        var fx = SpawnPrefab(MoveFX.prefab);
        fx.position = mCharacter.CalculatorSpawnPosition(MoveFX.offset);
        fx.right = flip ? -Vector3.right : Vector3.right;
    }

    public void SpawnSmokeFX()
    {
        SpawnPrefab(SmokeFX.prefab).position = mCharacter.CalculatorSpawnPosition(SmokeFX.offset);
    }

    /// <summary>
    /// The charging aura in the given colour, with dust under it while on the ground.
    /// </summary>
    public void ShowAura(bool show, bool grounded, Color color)
    {
        Aura.SetActive(show);
        AuraDust.SetActive(show && grounded);
        Aura.GetComponent<SpriteRenderer>().color = color;
    }

    public void ShowAuraTranform(bool show, Color color)
    {
        AuraTransform.SetActive(show);
        AuraTransform.GetComponent<SpriteRenderer>().color = color;
    }

    /// <summary>
    /// The lasting aura of a fighter above its first power level.
    /// </summary>
    public void ActiveSuperAuraFX()
    {
        SuperAura.SetActive(mCharacter.showPowerAura);
    }
}
