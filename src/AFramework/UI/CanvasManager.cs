using System.Collections.Generic;
using UnityEngine;

namespace AFramework.UI
{
    /// <summary>
    /// Stacks the screens on the canvas, one child per eUILayer. A screen is loaded from
    /// Resources/UI/&lt;name&gt; the first time it is pushed; closed, it is kept, and the next push
    /// shows it again on top of its layer.
    /// </summary>
    public class CanvasManager : SingletonMono<CanvasManager>
    {
        private readonly Dictionary<string, BaseUIMenu> mMenus = new Dictionary<string, BaseUIMenu>();
        private readonly Dictionary<eUILayer, Transform> mLayers = new Dictionary<eUILayer, Transform>();

        private void Awake()
        {
            foreach (eUILayer layer in System.Enum.GetValues(typeof(eUILayer)))
            {
                var layerObj = new GameObject(layer.ToString());
                layerObj.transform.SetParent(transform, false);
                mLayers[layer] = layerObj.transform;
            }
        }

        public static BaseUIMenu Push(string name, params object[] initParams)
        {
            var self = I;
            if (!self.mMenus.TryGetValue(name, out var menu) || !menu)
            {
                var prefab = Resources.Load<BaseUIMenu>("UI/" + name);
                menu = Instantiate(prefab, self.mLayers[prefab.Layer]);
                menu.name = prefab.name;
                self.mMenus[name] = menu;
            }
            menu.gameObject.SetActive(true);
            menu.transform.SetAsLastSibling();
            menu.Init(initParams);
            return menu;
        }

        /// <summary>
        /// Closes the screen. Every closed screen is kept paused for its next push, so makePause
        /// asks for nothing more.
        /// </summary>
        public static void PopSelf(BaseUIMenu menu, bool makePause = false)
        {
            menu.gameObject.SetActive(false);
        }
    }
}
