using GARBEZO.UI;
using UnityEngine;

namespace GARBEZO
{
    public static partial class GameObjectExtensions
    {
        /// <summary>
        /// Greys go and its graphics (and stops its clicks), or brings it back; UIHelper.SetGray
        /// does the work.
        /// </summary>
        public static void SetGray(this GameObject go, bool gray)
        {
            global::UI.UIHelper.SetGray(go, gray);
        }

        public static void SetGray(this GARBEZOImage image, bool gray)
        {
            global::UI.UIHelper.SetGray(image, gray);
        }

        /// <summary>
        /// Plays go's DOTween animations from their start (with its children's when asked).
        /// </summary>
        public static void RestartAllTweenAnims(this GameObject go, bool containsChildren = false)
        {
            global::UI.UIHelper.RestartAllTweenAnims(go, containsChildren);
        }

        public static void RewindAllTweenAnims(this GameObject go)
        {
            global::UI.UIHelper.RewindAllTweenAnims(go);
        }
    }
}
