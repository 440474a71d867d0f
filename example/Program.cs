/*
 * The console host: does Unity's part for the game and no more. It creates the start (the
 * GameManager prefab), steps frames at 1/60 s, reads commands on standard input and prints the
 * screen as text:
 *   tap PATH            clicks the active Button at that object path, e.g. tap MainMenu/Start
 *   press NAME          holds a touch button (ATK, KI, TELEPORT, CHARGE, SCREEN_TAB)
 *   release NAME        lets it go
 *   axis NAME VALUE     moves a stick axis (Horizontal, Vertical) to a value from -1 to 1
 *   wait SECONDS        runs frames
 *   show                prints the screens and popups, the animators, the banner and the last haptic
 * Each command but show and wait takes one frame. The end of the input ends the program.
 */
using System;
using System.Globalization;
using System.Linq;
using AFramework.Ads;
using AFramework.UI;
using ControlFreak2;
using MoreMountains.NiceVibrations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("GameManager"));
        PlayerLoop.Step();
        PlayerLoop.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("usage: tap PATH | press NAME | release NAME | axis NAME VALUE | wait SECONDS | show");
            }
        }
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(words[1]);
                break;
            case "press":
                CF2Input.Press(words[1]);
                break;
            case "release":
                CF2Input.Release(words[1]);
                break;
            case "axis":
                CF2Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            default:
                throw new FormatException();
        }
        PlayerLoop.Step();
    }

    private static string PathOf(Transform t, Transform root = null)
    {
        return t.parent == null || t.parent == root ? t.name : PathOf(t.parent, root) + "/" + t.name;
    }

    private static void Tap(string path)
    {
        var button = UnityEngine.Object.FindObjectOfType<CanvasManager>().GetComponentsInChildren<Button>()
            .FirstOrDefault(b => ("/" + PathOf(b.transform)).EndsWith("/" + path));
        if (button == null)
        {
            Console.WriteLine($"no active button at {path}");
        }
        else if (!button.interactable)
        {
            Console.WriteLine($"{path} is greyed out");
        }
        else
        {
            button.onClick.Invoke();
        }
    }

    private static void Show()
    {
        var canvas = UnityEngine.Object.FindObjectOfType<CanvasManager>();
        foreach (var menu in canvas.GetComponentsInChildren<BaseUIMenu>())
        {
            Console.WriteLine($"[{PathOf(menu.transform, menu.transform.parent)}]");
            foreach (var part in menu.GetComponentsInChildren<MonoBehaviour>())
            {
                string name = PathOf(part.transform, menu.transform.parent);
                switch (part)
                {
                    case Text text when text.text != "":
                        Console.WriteLine($"  {name}: \"{text.text}\"");
                        break;
                    case TextMeshProUGUI text when text.text != "":
                        Console.WriteLine($"  {name}: \"{text.text}\"");
                        break;
                    case Image image when image.type == Image.Type.Filled:
                        Console.WriteLine($"  {name}: fill {image.fillAmount:0.00}");
                        break;
                    case Button button:
                        Console.WriteLine($"  ({name}){(button.interactable ? "" : " greyed")}");
                        break;
                }
            }
        }
        foreach (var animator in UnityEngine.Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
        {
            var clips = animator.GetCurrentAnimatorClipInfo(0);
            var p = animator.transform.position;
            string clip = clips.Length > 0 ? clips[0].clip.name : "-";
            Console.WriteLine($"animator {PathOf(animator.transform)} at ({p.x:0.0}, {p.y:0.0}): {clip}");
        }
        var ads = UnityEngine.Object.FindObjectOfType<AdsManager>();
        Console.WriteLine($"banner: {(ads.IsBannerShown ? "shown" : "hidden")}");
        Console.WriteLine($"haptic: {MMVibrationManager.LastHaptic?.ToString() ?? "none"}");
    }
}
