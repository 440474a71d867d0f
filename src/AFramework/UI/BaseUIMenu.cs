using UnityEngine;

namespace AFramework.UI
{
    /// <summary>
    /// A screen that CanvasManager opens by name: Init gets the values it was pushed with, and Pop
    /// closes it.
    /// </summary>
    public class BaseUIMenu : MonoBehaviour
    {
        public eUILayer Layer = eUILayer.Menu;

        public virtual void Init(object[] initParams)
        {
        }

        public virtual void Pop()
        {
            CanvasManager.PopSelf(this);
        }
    }

    /// <summary>
    /// A part of a screen that the screen sets up itself.
    /// </summary>
    public class BaseUIComp : MonoBehaviour
    {
    }
}
