using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// Lookups and state changes on GameObjects that the UI code calls on its roots: a child is
    /// named by its slash-separated path below the root ("Root/Top/btn_ok"), as Transform.Find
    /// takes it.
    /// </summary>
    public static partial class GameObjectExtensions
    {
        /// <summary>
        /// The child at the path below go, or null (logged as a warning) when go is null or nothing is there.
        /// </summary>
        public static GameObject FindByFullPath(this GameObject go, string path)
        {
            if (go == null)
            {
                D.I?.WarnFormatWithoutStackTrace("FindByFullPath: root is null, path {0}", path);
                return null;
            }

            var child = string.IsNullOrEmpty(path) ? go.transform : go.transform.Find(path);
            if (child == null)
            {
                D.I?.WarnFormatWithoutStackTrace("FindByFullPath: {0} has no child {1}", go.name, path);
                return null;
            }

            return child.gameObject;
        }

        /// <summary>
        /// The T on the child at the path below go, or null when the child or the component is
        /// missing.
        /// </summary>
        public static T GetComponent<T>(this GameObject go, string path)
        {
            var child = FindByFullPath(go, path);
            return child == null ? default : child.GetComponent<T>();
        }

        /// <summary>
        /// A copy of go under the same parent.
        /// </summary>
        public static GameObject Clone(this GameObject go)
        {
            return Object.Instantiate(go, go.transform.parent, false);
        }

        /// <summary>
        /// Turns go off and on again, so its OnEnable (effects, animations) runs anew.
        /// </summary>
        public static void Reactivate(this GameObject go)
        {
            if (go == null)
            {
                return;
            }

            go.SetActive(false);
            go.SetActive(true);
        }

        /// <summary>
        /// Sets the active state only when go exists and the state differs.
        /// </summary>
        public static void TrySetActive(this GameObject go, bool active)
        {
            if (go != null && go.activeSelf != active)
            {
                go.SetActive(active);
            }
        }

        /// <summary>
        /// Puts go (and, when recursive, everything below it) on the layer.
        /// </summary>
        public static void SetLayer(this GameObject go, int layer, bool recursive = false)
        {
            go.layer = layer;
            if (!recursive)
            {
                return;
            }

            var transform = go.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetLayer(layer, true);
            }
        }

        /// <summary>
        /// Destroys every child of go (at the end of the frame, as Object.Destroy does).
        /// </summary>
        public static void DestroyChildren(this GameObject go)
        {
            var transform = go.transform;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Object.Destroy(transform.GetChild(i).gameObject);
            }
        }

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            return go.TryGetComponent<T>(out var component) ? component : go.AddComponent<T>();
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            return component.gameObject.GetOrAddComponent<T>();
        }
    }
}
