using AFramework;
using UnityEngine.UI;

/// <summary>
/// Shown while the battle is paused; Resume lets both fighters go on.
/// </summary>
public class PausePopup : PopupBase
{
    public Button ResumeButton;

    private void Awake()
    {
        ResumeButton.onClick.AddListener(() =>
        {
            SingletonMono<BattleManager>.I.OnResume();
            Pop();
        });
    }
}
