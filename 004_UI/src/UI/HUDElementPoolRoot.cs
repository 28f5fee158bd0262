/*
 * Keeps one canvas per mark under a shared parent and hands out pooled root objects keyed by id.
 * Each mark gets a child Mark_{mark} with its own Canvas and a GraphicRaycaster masked to that
 * mark's layer, and mark 0 exists from construction. GetUseRoot takes an object from the shared
 * GameObjectCachePool, records it under the id and places it under the mark's canvas. ReleaseRoot
 * moves it back to mark 0 and returns it to the pool. EnableMarkRoot limits raycasting to one mark
 * at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using GARBEZO;

namespace UI
{
    public class HUDElementPoolRoot
    {
        private GameObjectCachePool mRootObjPool;
        private int CurMark { get; set; }
        private Transform mParents { get; }
        public const int DefaultMark = 0;
        /// <summary>
        /// Maps each mark to the Mark_{mark} canvas transform created by AddParent.
        /// </summary>
        private Dictionary<int, Transform> mChildParentTemplate = new Dictionary<int, Transform>();
        /// <summary>
        /// Maps a caller's id to the pooled root object taken for it. A value can be a destroyed
        /// object, which GetUseRoot replaces when asked to add.
        /// </summary>
        private Dictionary<long, GameObject> mUseRootObj = new Dictionary<long, GameObject>();

        public HUDElementPoolRoot(Transform parent, GameObjectCachePool pool)
        {
            mParents = parent;
            mRootObjPool = pool;
            AddParent(DefaultMark);
        }

        /// <summary>
        /// The mark doubles as the Unity layer index, so it must lie in 0–31, and the raycaster
        /// blocks only on the layer named for that mark. A mark already present is left untouched.
        /// </summary>
        private void AddParent(int mark)
        {
            if (!mChildParentTemplate.ContainsKey(mark))
            {
                var parentObj = new GameObject($"Mark_{mark}");
                parentObj.layer = mark;
                var parentCanvas = parentObj.CheckAddComponent<Canvas>();
                var graphicRaycaster = parentObj.CheckAddComponent<GraphicRaycaster>();
                graphicRaycaster.blockingMask = LayerMask.GetMask(LayerMask.LayerToName(mark));
                var parentTrans = parentObj.transform;
                parentTrans.SetParent(mParents);
                parentTrans.localPosition = Vector3.zero;
                parentTrans.localRotation = Quaternion.identity;
                parentTrans.localScale = Vector3.one;
                parentObj.SetActive(true);
                mChildParentTemplate.Add(mark, parentTrans);
            }
        }

        /// <summary>
        /// Gives the child its own Canvas with the parent canvas's render mode and camera, plus a
        /// CanvasScaler and a raycaster for the given layer. With removeParentMono, the parent's
        /// Canvas, CanvasScaler and GraphicRaycaster are destroyed, which Unity defers to the end
        /// of the frame.
        /// </summary>
        private void CopyParentCanvas([NotNull] GameObject child, Transform parentTrans, int layer, bool removeParentMono)
        {
            if (parentTrans == null)
                return;

            var parentCanvas = parentTrans.GetComponent<Canvas>();
            var canvas = child.CheckAddComponent<Canvas>();
            canvas.renderMode = parentCanvas.renderMode;
            canvas.worldCamera = parentCanvas.worldCamera;
            // 移除唯一运行时组件，避免干扰
            if (removeParentMono)
            {
                GameObject.Destroy(parentCanvas);
            }

            var canvasScaler = child.CheckAddComponent<CanvasScaler>();
            var parentTransCanvasScaler = parentTrans.GetComponent<CanvasScaler>();
            if (parentTransCanvasScaler != null)
            {
                canvasScaler.dynamicPixelsPerUnit = parentTransCanvasScaler.dynamicPixelsPerUnit;
                canvasScaler.referencePixelsPerUnit = parentTransCanvasScaler.referencePixelsPerUnit;
                if (removeParentMono)
                {
                    GameObject.Destroy(parentTransCanvasScaler);
                }
            }

            var graphicRaycaster = child.CheckAddComponent<GraphicRaycaster>();
            graphicRaycaster.blockingMask = LayerMask.GetMask(LayerMask.LayerToName(layer));
            if (removeParentMono)
            {
                GraphicRaycaster parentRaycaster = parentTrans.GetComponent<GraphicRaycaster>();
                if (parentRaycaster != null)
                {
                    GameObject.Destroy(parentRaycaster);
                }
            }
        }

        /// <summary>
        /// Returns the Canvas on rt itself or the nearest one above it, inactive objects included,
        /// walking at most 50 parents.
        /// </summary>
        private Canvas GetParentCanvas(Transform rt)
        {
            Transform parentTransform = rt;
            
            Canvas parentCanvas = rt.GetComponent<Canvas>();
            var count = 0;
            while (parentCanvas == null && count < 50)
            {
                if (rt == null)
                    return null;
                
                parentCanvas = parentTransform.GetComponentInParent<Canvas>(true);
                if (parentCanvas == null && parentTransform.parent != null)
                {
                    parentTransform = parentTransform.parent.transform;
                    count++;
                }
                else
                {
                    break;
                }
            }
            
            return parentCanvas;
        }

        /// <summary>
        /// Returns null for an unknown mark unless Add is true, in which case the mark's canvas is
        /// created first.
        /// </summary>
        public Transform GetParent(int mark, bool Add)
        {
            if (mChildParentTemplate.TryGetValue(mark, out var parentTrans))
            {
                return parentTrans.transform;
            }
            if (Add)
            {
                AddParent(mark);
                return mChildParentTemplate[mark];
            }

            return null;
        }

        /// <summary>
        /// Only the raycaster of the given mark stays enabled. For marks 0 and 3, EnableMarkRoot(3)
        /// disables 0 and enables 3, and an unknown mark disables all of them without creating it.
        /// </summary>
        public void EnableMarkRoot(int mark)
        {
            CurMark = mark;
            foreach (var kv in mChildParentTemplate)
            {
                var parent = kv.Value;
                var parentRaycaster = parent.GetComponent<GraphicRaycaster>();
                parentRaycaster.enabled = kv.Key == CurMark;
            }
        }

        public Transform GetDefaultParent()
        {
            return GetParent(DefaultMark, false);
        }

        /// <summary>
        /// A missing or destroyed root is replaced from the pool only when add is true. With add
        /// true, the root is also reparented under the mark's canvas and its local transform is
        /// reset on every call. With add false, the current root or null is returned without moving
        /// it.
        /// </summary>
        public Transform GetUseRoot(long id, int mark = DefaultMark,bool add = true)
        {
            if (!mUseRootObj.TryGetValue(id, out var root) || root == null)
            {
                if (add)
                {
                    root = mRootObjPool.Get();
                    mUseRootObj[id] = root;
                }
            }
            if(root != null && add)
            {
                var rootTrans = root.transform;
                rootTrans.SetParent(GetParent(mark, true));
                rootTrans.localPosition = Vector3.zero;
                rootTrans.localRotation = Quaternion.identity;
                rootTrans.localScale = Vector3.one;
            }
            return root != null ? root.transform : null;
        }

        public void ReleaseRoot(long onlyID = 0)
        {
            // The root goes back under the default mark before returning to the pool. Its id entry
            // is dropped, so the next GetUseRoot for that id takes a fresh object.
            if (mUseRootObj.TryGetValue(onlyID, out var root) && root != null)
            {
                root.name = "free";
                root.transform.SetParent(GetDefaultParent());
                mRootObjPool.Release(root);
                mUseRootObj.Remove(onlyID);
            }
        }

        /// <summary>
        /// SetChildIndex, SetRootVisible and SetRootName do nothing for an id without an entry; the
        /// int id is widened to the long key.
        /// </summary>
        public void SetChildIndex(int id, int index)
        {
            if (mUseRootObj.TryGetValue(id, out var child))
            {
                child.transform.SetSiblingIndex(index);
            }
        }

        public void SetRootVisible(int id, bool visible)
        {
            if (mUseRootObj.TryGetValue(id, out var child))
            {
                child.SetActive(visible);
            }
        }

        public void SetRootName(int id, string name)
        {
            if (mUseRootObj.TryGetValue(id, out var child))
            {
                child.name = name;
            }
        }

        public void ChangeRoot(long id, int mark = DefaultMark)
        {
            if (mUseRootObj.TryGetValue(id, out var child))
            {
                var parent = GetParent(mark, true);
                // Reparenting and the local reset happen only when the parent changes, so repeated
                // calls for the same mark keep the current local transform.
                if (child.transform.parent != parent)
                {
                    child.transform.SetParent(parent);
                    child.transform.localPosition = Vector3.zero;
                    child.transform.localRotation = Quaternion.identity;
                    child.transform.localScale = Vector3.one;
                }
            }
        }
    }
}
