/*
 * Shows or hides a UI subtree by switching Canvas components on and off instead of activating
 * GameObjects. Enable and Disable walk the hierarchy breadth-first with a pooled queue and call
 * SetEnabled on each node. A child that carries its own CanvasEnabledChanger is not queued. Its
 * subtree is passed to that component's own walk, or left alone when its ignoreParent flag is set.
 * SetEnabled toggles the Canvas, and the GraphicRaycaster unless a GraphicRaycasterCtrl sits
 * beside it. It then passes the node to IChangeVisibilityListener.ChangeVisibility, which toggles
 * any clipper and notifies the listeners.
 */
#nullable enable

using UnityEngine;
using UnityEngine.UI;
using GameCommon.Pool;

namespace UI
{
    /// <summary>
    /// 切换UI显示，使用Canvas.enabled进行显示隐藏
    /// </summary>
    [DisallowMultipleComponent]
    public class CanvasEnabledChanger : MonoBehaviour
    {
        /// <summary>
        /// When true, an ancestor changer's Enable or Disable stops at this object and leaves its
        /// whole subtree untouched, so only direct calls on this component change it.
        /// </summary>
        [SerializeField]
        private bool ignoreParent;
        
        public bool IgnoreParent
        {
            get => ignoreParent;
            set => ignoreParent = value;
        }

        public void Enable()
        {
            // The using declaration returns the pooled queue when the method exits, including when
            // the walk is cut short by an exception.
            using var _ = QueuePool<Transform>.Get(out var queue);
            queue.Enqueue(transform);
            while (queue.TryDequeue(out var current))
            {
                var go = current.gameObject;
                SetEnabled(go, true);
                for (int i = 0; i < current.childCount; i++)
                {
                    var child = current.GetChild(i);
                    // A nested changer takes over its child: the recursive call walks that subtree
                    // itself, and the child is not queued here, so no node is visited twice.
                    if (child.gameObject.TryGetComponent<CanvasEnabledChanger>(out var changer))
                    {
                        if (!changer.ignoreParent)
                        {
                            changer.Enable();
                        }
                    }
                    else
                    {
                        queue.Enqueue(child);
                    }
                }
            }
        }

        public void Disable()
        {
            using var _ = QueuePool<Transform>.Get(out var queue);
            queue.Enqueue(transform);
            while (queue.TryDequeue(out var current))
            {
                var go = current.gameObject;
                SetEnabled(go, false);
                for (int i = 0; i < current.childCount; i++)
                {
                    var child = current.GetChild(i);
                    if (child.gameObject.TryGetComponent<CanvasEnabledChanger>(out var changer))
                    {
                        if (!changer.ignoreParent)
                        {
                            changer.Disable();
                        }
                    }
                    else
                    {
                        queue.Enqueue(child);
                    }
                }
            }
        }
        
        private static void SetEnabled(GameObject go, bool enabled)
        {
            if (go.TryGetComponent<Canvas>(out var canvas))
            {
                canvas.enabled = enabled;
                // A GraphicRaycasterCtrl on the same object means raycaster state is left to that
                // component, and only the Canvas is switched.
                if(go.TryGetComponent<GraphicRaycaster>(out var graphicRaycaster) && 
                    !go.TryGetComponent<GraphicRaycasterCtrl>(out _))
                {
                    graphicRaycaster.enabled = enabled;
                }
            }
            
            // Runs even on nodes without a Canvas, so listeners on plain child objects inside the
            // subtree are still notified.
            IChangeVisibilityListener.ChangeVisibility(go, enabled);
        }
    }

    public interface IChangeVisibilityListener
    {
        void OnBecomeVisible();
        void OnBecomeInvisible();

        public static void ChangeVisibility(GameObject go, bool visible)
        {
            if (go.TryGetComponent<IClipper>(out var clipper))
            {
                if (clipper is Behaviour behaviour)
                {
                    behaviour.enabled = visible; // Clipper只有Visible = Active时才会有效，所以需要先Enable
                }
            }

            // Listeners are only notified when the object itself is activeSelf. Any listener that
            // is a Behaviour must also be isActiveAndEnabled, while a non-Behaviour listener is
            // always called.
            if (go.activeSelf)
            {
                using var _ = ListPool<IChangeVisibilityListener>.Get(out var listeners);
                go.GetComponents(listeners);
                if (visible)
                {
                    foreach (var listener in listeners)
                    {
                        if ((listener is Behaviour b) && !b.isActiveAndEnabled) continue;
                        listener.OnBecomeVisible();
                    }
                }
                else
                {
                    foreach (var listener in listeners)
                    {
                        if ((listener is Behaviour b) && !b.isActiveAndEnabled) continue;
                        listener.OnBecomeInvisible();
                    }
                }
            }
        }
    }
}
