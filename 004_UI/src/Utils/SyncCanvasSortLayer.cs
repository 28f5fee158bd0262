/*
 * Keeps this object drawn just above its parent canvas by copying the parent's sorting layer and
 * its sorting order plus mOfferOrder. RefreshCanvas runs in Awake: it finds the parent canvas,
 * gives this object its own override-sorting Canvas in UI mode, and caches the child
 * SortingGroups. UpdateOffsetOrder applies the values on enable. Update applies them again
 * whenever CheckUpdate sees the parent's layer or order differ from the values last applied.
 */
using GARBEZO;
using TMPro;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.Rendering;
using UnityEngine.UI.Extensions;

namespace Utils
{
    /// <summary>
    /// 同步层级
    /// </summary>
    public class SyncCanvasSortLayer : MonoBehaviour
    {
        /// <summary>
        /// Added to the parent's order: a parent order of 10 with the default 1 gives 11.
        /// </summary>
        public int mOfferOrder = 1; //可以调整默认偏移值

        private Canvas mCanvasParent;
        private Canvas mCanvas;
        private SortingGroup[] mSortingGroup;
        private int mLastOffsetOrder = 0;
        private int mUpdateCount;
        private int mBaseSortingLayerID;
        private int mBaseOrder;
        public bool isUI = false;
        public GameObject parent;

        private void Awake()
        {
            RefreshCanvas();
        }

        private void OnEnable()
        {
            UpdateOffsetOrder();
        }

        private void Update()
        {
            if (!CheckUpdate())
                return;

            UpdateOffsetOrder();
        }

        /// <summary>
        /// Compares against the layer and order recorded by the last UpdateOffsetOrder, so changing
        /// mOfferOrder alone does not cause a reapply until the parent changes.
        /// </summary>
        private bool CheckUpdate()
        {
            if (mCanvasParent == null)
                return false;

            if (mCanvasParent.sortingLayerID != mBaseSortingLayerID)
                return true;

            if (mCanvasParent.sortingOrder != mBaseOrder)
                return true;

            return false;
        }

        public void UpdateOffsetOrder()
        {
            if (mCanvasParent == null)
                return;

            mBaseSortingLayerID = mCanvasParent.sortingLayerID;
            mBaseOrder = mCanvasParent.sortingOrder;
            int order = mBaseOrder + mOfferOrder;
            // In UI mode only this object's own Canvas is changed; otherwise every Renderer and
            // TextMeshPro below this object, inactive ones included, gets the layer and order.
            if (isUI)
            {
                mCanvas.sortingLayerID = mBaseSortingLayerID;
                mCanvas.sortingOrder = order;
            }
            else
            {
                // Pooled lists go back to the pool on dispose, so repeated reapplies do not
                // allocate new lists.
                using (ListPool<Renderer>.Get(out var renderers))
                {
                    GetComponentsInChildren(true, renderers);
                    foreach (var renderer in renderers)
                    {
                        renderer.sortingLayerID = mBaseSortingLayerID;
                        renderer.sortingOrder = order;
                    }

                    using (ListPool<TextMeshPro>.Get(out var texts))
                    {
                        GetComponentsInChildren(true, texts);
                        foreach (var text in texts)
                        {
                            text.sortingLayerID = mBaseSortingLayerID;
                            text.sortingOrder = order;
                        }
                    }
                }
            }

            // update sorting group
            if (mSortingGroup != null && mSortingGroup.Length > 0)
            {
                bool needUpdateSortingGroup = false;
                foreach (var sortingGroup in mSortingGroup)
                {
                    // Only groups not already at the target values are written, and the global
                    // sorting-group refresh runs only when at least one of them changed.
                    if (sortingGroup.sortingLayerID != mBaseSortingLayerID || sortingGroup.sortingOrder != order)
                    {
                        needUpdateSortingGroup = true;
                        sortingGroup.sortingLayerID = mBaseSortingLayerID;
                        sortingGroup.sortingOrder = order;
                    }
                }

                if (needUpdateSortingGroup)
                {
                    SortingGroup.UpdateAllSortingGroups();
                }
            }
        }

        [ContextMenu("RefreshCanvas")]
        public void RefreshCanvas()
        {
            if (isUI)
            {
                //先Canvas parent
                mCanvasParent = parent != null
                    ? parent.GetComponentInParent<Canvas>()
                    : transform.parent.GetComponentInParent<Canvas>();
                var mineCanvas = GetComponent<Canvas>();
                if (mineCanvas == null)
                {
                    mineCanvas = gameObject.AddComponent<Canvas>();
                    mineCanvas.hideFlags = HideFlags.NotEditable;
                }

                // Without override sorting, a nested Canvas inherits the parent's order and the
                // offset would have no effect.
                mineCanvas.overrideSorting = true;
                mCanvas = mineCanvas;
                // A nested Canvas needs its own raycaster for the UI under it to receive pointer
                // events.
                gameObject.GetOrAddComponent<UnityEngine.UI.GraphicRaycaster>();
            }
            else
            {
                mCanvasParent = GetComponentInParent<Canvas>();
            }

            // Sorting groups added below this object later are not picked up until RefreshCanvas
            // runs again.
            mSortingGroup = GetComponentsInChildren<SortingGroup>();
        }
    }


    [ExecuteAlways]
    public class SyncSceneCameraTransform : MonoBehaviour
    {
    }
}
