using System.Collections;
using AFramework;
using AFramework.UI;
using UnityEngine;

/// <summary>
/// The battle's camera: shakes through its CameraShake, shows one fighter alone at the end of a
/// fight, slows time for an ultimate and flashes the screen.
/// </summary>
public class BattleCamera : SingletonMono<BattleCamera>
{
    [Range(0.1f, 1f)]
    public float SlowMotionScale = 0.4f;

    public void Shake(float amount, float time)
    {
        GetComponentInChildren<CameraShake>().Shake(amount, time);
    }

    public void ShowOnlyP1()
    {
        Show(true, false);
    }

    public void ShowOnlyP2()
    {
        Show(false, true);
    }

    private void Show(bool p1, bool p2)
    {
        var battle = SingletonMono<BattleManager>.I;
        battle.Player.transform.Find("BODY").gameObject.SetActive(p1);
        battle.Npc.transform.Find("BODY").gameObject.SetActive(p2);
    }

    /// <summary>
    /// Slows the game for the given seconds of real time.
    /// </summary>
    public void StartSlowMotionFX(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(SlowMotion(seconds));
    }

    private IEnumerator SlowMotion(float seconds)
    {
        Time.timeScale = SlowMotionScale;
        yield return new WaitForSeconds(seconds * SlowMotionScale);
        Time.timeScale = 1f;
    }

    public void FlashEffect()
    {
        CanvasManager.Push("FlashScreen");
    }
}
