/*
 * UI layers whose values rise from Background (0) to AlwaysOnTop (3).
 */
namespace AFramework.UI
{
    public enum eUILayer
    {
        Background = 0,
        Menu = 1,
        Popup = 2,
        AlwaysOnTop = 3
    }
}
