/*
 * Keeps the sorting orders of child canvases tied to one root canvas. Each ChildCanvasTag finds
 * the nearest ChildCanvasManager among its parents and registers with it. On registration the
 * child at once gets sortingOrder equal to the root order plus its own offset, and it unregisters
 * when disabled. When the manager is told through ICanvasModifySubscriber that the root canvas's
 * sorting order changed, it pushes the new order to every registered child.
 */
using System.Collections.Generic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 挂载到拥有Canvas的物体上，作为子Canvas的管理器
    ///
    /// 在子Canvas中挂载 ChildCanvasTag组件
    /// </summary>
    [DisallowMultipleComponent]
    public class ChildCanvasManager : MonoBehaviour, ICanvasModifySubscriber
    {
        // 需要开始渲染的Canvas，子Canvas按order得到自身order。
        [SerializeField] private Canvas rootCanvas;

        private List<ChildCanvasTag> mChildren = new List<ChildCanvasTag>();

        void Awake()
        {
            // Falls back to the Canvas on this object when none is assigned in the inspector.
            if (rootCanvas == null)
            {
                rootCanvas = GetComponent<Canvas>();
            }

            if (rootCanvas == null)
            {
                D.I?.ErrorFormat("{0}'s rootCanvas is null", name);
                return;
            }
        }

        public void Register(ChildCanvasTag child)
        {
            if (mChildren.Contains(child))
            {
                return;
            }

            mChildren.Add(child);
            // The current root order is applied at once, e.g. root 10 with offset 2 gives the
            // child 12, with offset -1 it gives 9.
            child.UpdateSortingOrder(rootCanvas);
        }

        public void Unregister(ChildCanvasTag child)
        {
            mChildren.Remove(child);
        }

        void ICanvasModifySubscriber.OnSortingOrderChanged(Canvas canvas, int prev, int current)
        {
            // Only changes to rootCanvas propagate; notifications about other canvases are
            // ignored.
            if (canvas == rootCanvas)
            {
                foreach (var child in mChildren)
                    child.UpdateSortingOrder(rootCanvas);
            }
        }
    }

    /// <summary>
    /// 用于将子canvas注册到根ChildCanvasManager下
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [DisallowMultipleComponent]
    public class ChildCanvasTag : UnityEngine.EventSystems.UIBehaviour
    {
        [SerializeField] private int sortingOrderOffset;
        private Canvas mCanvas;
        private ChildCanvasManager mManager;
        private bool mStarted;

        protected override void Awake()
        {
            mCanvas = GetComponent<Canvas>();
            // Without overrideSorting a nested canvas would not use its own sortingOrder, so the
            // offset would have no effect.
            mCanvas.overrideSorting = true;
        }

        protected override void Start()
        {
            // Start runs after Awake, so the manager has resolved rootCanvas by now; the first
            // OnEnable comes before Start and is skipped through mStarted.
            Register();
            mStarted = true;
        }

        protected override void OnEnable()
        {
            if (mStarted)
            {
                Register();
            }
        }

        protected override void OnDisable()
        {
            Unregister();
        }

        void Register()
        {
            // The manager is looked up again on each registration, so reparenting under another
            // manager takes effect the next time the object is enabled.
            mManager = GetComponentInParent<ChildCanvasManager>();
            if (mManager != null)
            {
                mManager.Register(this);
            }
        }

        void Unregister()
        {
            if (mManager != null)
            {
                mManager.Unregister(this);
                // Cleared so a second disable does not unregister again.
                mManager = null;
            }
        }

        public void UpdateSortingOrder(Canvas rootCanvas)
        {
            mCanvas.sortingOrder = rootCanvas.sortingOrder + sortingOrderOffset;
        }
    }
}
