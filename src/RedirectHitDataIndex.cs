/*
 * Forwards a hit data index to a stored callback; Init must run before SetHitDataIndex.
 */
using UnityEngine;
using System;
public class RedirectHitDataIndex : MonoBehaviour
{
    Action<HitDataIndexName> mCallback;
    public void Init(Action<HitDataIndexName> callback)
    {
        mCallback = callback;
    }
    public void SetHitDataIndex(HitDataIndexName index)
    {
        mCallback.Invoke(index);
    }
}
