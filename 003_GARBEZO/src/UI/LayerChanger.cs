/*
 * Moves a UI object and, optionally, its descendants to a given layer. It switches each object's
 * GraphicRaycaster on for show and off for hide, and passes the visibility change to
 * IChangeVisibilityListener. Descendants are walked breadth-first with a pooled queue. A
 * descendant that has its own LayerChanger takes over its whole subtree, or leaves that subtree
 * untouched when its ignoreParent is set.
 */
using GameCommon.Pool;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 更改自身及子对象的 layer，并开关 GraphicRaycaster、通知可见性变化<br/>
    /// 如果子对象有该组件，就交由该组件处理（ignoreParent 为 true 时跳过）<br/>
    /// 切换层级时，应该先显示正确的元素，再隐藏，避免出现闪烁
    /// </summary>
    [DisallowMultipleComponent]
    public class LayerChanger : MonoBehaviour
    {
        /// <summary>
        /// When true, an ancestor's walk skips this object and everything under it, so the subtree
        /// keeps its current layer; calling this component's own methods directly still changes it.
        /// </summary>
        [SerializeField] private bool ignoreParent;
        public bool IgnoreParent
        {
            set => ignoreParent = value;
            get => ignoreParent;
        }

        /// <param name="includeChildren">是否修改子对象的 layer</param>
        public void ChangeToShowLayer(int layer, bool includeChildren = true)
        {
            SetLayerAndNotify(gameObject, layer, true);
            if (!includeChildren) return;

            // The queue is taken from the pool and returned when the using block ends. It starts
            // from this transform, whose layer was already set above.
            using (QueuePool<Transform>.Get(out var queue))
            {
                queue.Enqueue(transform);
                while (queue.Count > 0)
                {
                    var cur = queue.Dequeue();
                    for (int i = 0; i < cur.childCount; i++)
                    {
                        var child = cur.GetChild(i);
                        // A child with its own LayerChanger is not enqueued. It recurses with
                        // includeChildren left true and walks its own descendants, so no object is
                        // visited twice.
                        if (child.gameObject.TryGetComponent<LayerChanger>(out var layerChanger))
                        {
                            if (!layerChanger.ignoreParent)
                            {
                                layerChanger.ChangeToShowLayer(layer);
                            }
                        }
                        else
                        {
                            SetLayerAndNotify(child.gameObject, layer, true);
                            queue.Enqueue(child);
                        }
                    }
                }
            }
        }

        /// <param name="includeChildren">是否修改子对象的 layer</param>
        public void ChangeToHideLayer(int layer, bool includeChildren = true)
        {
            SetLayerAndNotify(gameObject, layer, false);
            if (!includeChildren) return;

            // This is the same walk as ChangeToShowLayer, but it passes false, so raycasters are
            // disabled and listeners are told the object is hidden.
            using (QueuePool<Transform>.Get(out var queue))
            {
                queue.Enqueue(transform);
                while (queue.Count > 0)
                {
                    var cur = queue.Dequeue();
                    for (int i = 0; i < cur.childCount; i++)
                    {
                        var child = cur.GetChild(i);
                        if (child.gameObject.TryGetComponent<LayerChanger>(out var layerChanger))
                        {
                            if (!layerChanger.ignoreParent)
                            {
                                layerChanger.ChangeToHideLayer(layer);
                            }
                        }
                        else
                        {
                            SetLayerAndNotify(child.gameObject, layer, false);
                            queue.Enqueue(child);
                        }
                    }
                }
            }
        }

        private static void SetLayerAndNotify(GameObject go, int layer, bool isShow)
        {
            go.layer = layer;

            // An object that also has a GraphicRaycasterCtrl keeps its raycaster state, and that
            // component decides when the raycaster is enabled.
            if (go.TryGetComponent<GraphicRaycaster>(out var graphicRaycaster) &&
                !go.TryGetComponent<GraphicRaycasterCtrl>(out _))
                graphicRaycaster.enabled = isShow;

            IChangeVisibilityListener.ChangeVisibility(go, isShow);
        }
    }
}
