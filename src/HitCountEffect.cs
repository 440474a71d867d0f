using TMPro;
using UnityEngine;

/// <summary>
/// Counts the hits of a combo and shows the count until no hit has come for KeepTime seconds.
/// </summary>
public class HitCountEffect : MonoBehaviour
{
    public TextMeshProUGUI HitText;
    public float KeepTime = 1.5f;

    private int mHits;
    private float mLastHitTime = float.NegativeInfinity;

    public void SetHit()
    {
        mHits = Time.time - mLastHitTime <= KeepTime ? mHits + 1 : 1;
        mLastHitTime = Time.time;
        HitText.text = $"{mHits} HITS";
        HitText.gameObject.SetActive(true);
    }

    private void Update()
    {
        if (HitText.gameObject.activeSelf && Time.time - mLastHitTime > KeepTime)
        {
            HitText.gameObject.SetActive(false);
        }
    }
}
