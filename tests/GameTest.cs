using System;
using System.Linq;
using AFramework;
using AFramework.UI;
using ControlFreak2;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one scene for the whole process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game from its start, as the host does, and drives it as a player would: taps,
/// touch buttons, sticks and time.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerLoop.Reset();
        CF2Input.ReleaseAll();
        MMVibrationManager.LastHaptic = null;
        UnityEngine.Random.InitState(7);
        var data = Singleton<GameData>.I;
        data.CurrentGameMode = GameMode.ARCADE;
        data.CurrentDifficulty = GameDifficult.EASY;
        data.LastSelectFighter = data.GetUnlockedFighters()[0];
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameManager"));
        Run(2 * PlayerLoop.FrameTime);
    }

    public void Dispose()
    {
        Assert.Equal(0, UnityEngine.Debug.errorCount);
    }

    protected static void Run(float seconds)
    {
        PlayerLoop.Run(seconds);
    }

    /// <summary>Runs frames until done says so, for at most the given seconds; true if it did.</summary>
    protected static bool RunUntil(Func<bool> done, float seconds = 5f)
    {
        for (float t = 0; t < seconds && !done(); t += PlayerLoop.FrameTime)
        {
            PlayerLoop.Step();
        }
        return done();
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The active object whose path ends with path.</summary>
    protected static GameObject Find(string path)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>()
            .FirstOrDefault(t => ("/" + PathOf(t)).EndsWith("/" + path))?.gameObject;
    }

    protected static void Tap(string path)
    {
        var button = Find(path)?.GetComponent<Button>();
        Assert.True(button != null && button.interactable, "no button to tap at " + path);
        button.onClick.Invoke();
        PlayerLoop.Step();
    }

    protected static void Press(string button, float hold = 0f)
    {
        CF2Input.Press(button);
        PlayerLoop.Step();
        Run(hold);
        CF2Input.Release(button);
    }

    protected static string TextAt(string path)
    {
        var go = Find(path);
        return go?.GetComponent<Text>()?.text ?? go?.GetComponent<TMPro.TextMeshProUGUI>()?.text;
    }

    protected static bool IsOpen(string view)
    {
        return UnityEngine.Object.FindObjectsOfType<BaseUIMenu>().Any(m => m.name == view);
    }

    protected static bool BannerShown
    {
        get { return UnityEngine.Object.FindObjectOfType<AFramework.Ads.AdsManager>().IsBannerShown; }
    }

    protected static BattleManager Battle
    {
        get { return SingletonMono<BattleManager>.I; }
    }

    protected static T SingletonOf<T>() where T : MonoBehaviour
    {
        return SingletonMono<T>.I;
    }

    /// <summary>From the main menu into a battle of the given mode; the fight has begun on return.</summary>
    protected static void StartBattle(GameMode mode)
    {
        Singleton<GameData>.I.CurrentGameMode = mode;
        Tap("MainMenu/Start");
        Tap("GameModeMenu/Next");
        if (mode == GameMode.TRAINING) Tap("ChooseFighter/Select");
        Tap("ChooseFighter/Fight");
        Run(2.7f);
    }

    protected static string Clip(BaseCharacter fighter)
    {
        return fighter.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
    }
}
