using UnityEngine;

namespace AFramework.ExtensionMethods
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Puts the object and everything below it on the layer.
        /// </summary>
        public static void SetLayerRecursively(this GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }
    }
}
