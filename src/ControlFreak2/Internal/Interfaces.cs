/*
 * Interfaces for input-binding queries and sprite optimisation. ISpriteAnimator is given an
 * ISpriteOptimizer in both of its methods. The optimizer collects sprites through AddSprite and
 * maps an old sprite to a replacement through GetOptimizedSprite.
 */
namespace ControlFreak2.Internal
{
    public interface IBindingContainer
    {
        /// <summary>
        /// Fills descList with the container's sub-binding descriptions, nested under
        /// parentMenuPath.
        /// </summary>
        void GetSubBindingDescriptions(BindingDescriptionList descList, UnityEngine.Object undoObject, string parentMenuPath);

        bool IsBoundToKey(UnityEngine.KeyCode key, InputRig rig);

        bool IsBoundToAxis(string axisName, InputRig rig);

        bool IsEmulatingTouches();

        bool IsEmulatingMousePosition();
    }

    public interface ISpriteAnimator
    {
        void AddUsedSprites(ISpriteOptimizer optimizer);

        void OnSpriteOptimization(ISpriteOptimizer optimizer);

        /// <summary>
        /// Exposes the Unity component that implements this animator.
        /// </summary>
        UnityEngine.MonoBehaviour GetComponent();
    }

    public interface ISpriteOptimizer
    {
        UnityEngine.Sprite GetOptimizedSprite(UnityEngine.Sprite oldSprite);

        void AddSprite(UnityEngine.Sprite sprite);
    }
}
