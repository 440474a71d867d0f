/*
 * Stand-ins for the store assets and services that the game imports:
 *  - DG.Tweening (tweening asset): the namespace only; the game calls nothing in it.
 *  - ControlFreak2 (touch controls asset): CF2Input reads the stick axes and buttons that the host
 *    (or a test) sets, as the on-screen controls would; GetButtonDown is true only in the first
 *    frame after a press. InputRig and BindingDescriptionList are bare types.
 *  - MoreMountains.NiceVibrations (device): MMVibrationManager keeps the last haptic asked for.
 *  - AFramework.Ads.AdsManager (ad service): shows and hides the banner; ads are never removed,
 *    since no purchase is ever paid.
 *  - AFramework.GameIAP (billing): PurchaseItem always answers unpaid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
    }
}

namespace ControlFreak2
{
    public static class CF2Input
    {
        private static readonly Dictionary<string, float> sAxes = new Dictionary<string, float>();
        private static readonly Dictionary<string, int> sPressFrames = new Dictionary<string, int>();
        private static readonly HashSet<string> sHeld = new HashSet<string>();

        public static float GetAxis(string name)
        {
            return sAxes.TryGetValue(name, out var value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            return sHeld.Contains(name);
        }

        public static bool GetButtonDown(string name)
        {
            return sPressFrames.TryGetValue(name, out var frame) && frame == Time.frameCount;
        }

        /// <summary>A stick moved to value (-1 to 1) and held there.</summary>
        public static void SetAxis(string name, float value)
        {
            sAxes[name] = value;
        }

        /// <summary>A touch on the button; the next frame sees it go down.</summary>
        public static void Press(string name)
        {
            sHeld.Add(name);
            sPressFrames[name] = Time.frameCount + 1;
        }

        public static void Release(string name)
        {
            sHeld.Remove(name);
        }

        public static void ReleaseAll()
        {
            sAxes.Clear();
            sHeld.Clear();
            sPressFrames.Clear();
        }
    }

    public class InputRig
    {
    }

    public class BindingDescriptionList
    {
    }
}

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        /// <summary>The last haptic the game asked for, or null.</summary>
        public static HapticTypes? LastHaptic { get; set; }

        public static void Haptic(HapticTypes type)
        {
            LastHaptic = type;
        }
    }
}

namespace AFramework.Ads
{
    public class AdsManager : MonoBehaviour
    {
        public bool IsBannerShown { get; private set; }

        public bool IsAdsRemoved()
        {
            return false;
        }

        public void ShowBanner()
        {
            IsBannerShown = true;
        }

        public void HideBanner()
        {
            IsBannerShown = false;
        }
    }
}

namespace AFramework
{
    public class GameIAP : MonoBehaviour
    {
        /// <summary>Asks billing for a product; there is no store here, so the answer is always unpaid.</summary>
        public void PurchaseItem(string productId, Action<bool, string> callback)
        {
            callback(false, $"{productId}: billing is not available");
        }
    }
}
