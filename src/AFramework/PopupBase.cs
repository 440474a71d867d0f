namespace AFramework
{
    /// <summary>
    /// A menu shown on the popup layer, over the screen that opened it.
    /// </summary>
    public class PopupBase : UI.BaseUIMenu
    {
        public PopupBase()
        {
            Layer = UI.eUILayer.Popup;
        }
    }
}
