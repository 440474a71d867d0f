using System.Collections;
using AFramework;
using AFramework.UI;
using UnityEngine;

/// <summary>
/// The screen before a fight: after a moment it starts the battle and closes.
/// </summary>
public class PreBattle : BaseUIMenu
{
    public float Duration = 1f;

    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        StartCoroutine(EnterBattle());
    }

    private IEnumerator EnterBattle()
    {
        yield return new WaitForSeconds(Duration);
        SingletonMono<BattleManager>.I.StartBattle();
        Pop();
    }
}
