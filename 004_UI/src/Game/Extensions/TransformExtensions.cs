/*
 * Walks a Transform hierarchy: one method builds a slash-separated name path from the root down,
 * and the others invoke a callback recursively, depth first, on the hierarchy below a transform.
 */
using System;
using System.Text;
using UnityEngine;

namespace Game.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// 获取路径 
        /// </summary>
        public static string GetScenePath(this Transform transform)
        {
            // Objects outside a valid scene, such as prefab assets, get an empty path.
            if (transform.gameObject == null || !transform.gameObject.scene.IsValid())
            {
                return string.Empty;
            }

            StringBuilder name = new StringBuilder(transform.name);
            Transform parent = transform.parent;
            while (parent != null)
            {
                // Each ancestor name and separator is prepended, so Root above Arm above Hand
                // yields "Root/Arm/Hand".
                name.Insert(0, '/').Insert(0, parent.name);
                parent = parent.parent;
            }

            return name.ToString();
        }

        public static void ForeachChild(this Transform transform, Action<Transform> callback)
        {
            // Pre-order: a child is visited before its own children, and the starting transform
            // itself is never passed to callback.
            foreach (Transform child in transform)
            {
                callback.Invoke(child);
                ForeachChild(child, callback);
            }
        }
        
        public static void ForeachChildWithSelf(this Transform transform, Action<Transform> callback)
        {
            // Self is handled first, before anything below it.
            callback.Invoke(transform);
            foreach (Transform child in transform)
            {
                ForeachChild(child, callback);
            }
        }
        
    }
}
