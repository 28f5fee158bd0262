/*
 * Base class for pooled HUD widgets that keeps a logical Active flag apart from the GameObject's
 * active state. Writes to Active reach the GameObject only after ApplyLogicActive has run once,
 * and the pool calls OnGet and OnRelease around each use.
 */
using System;
using GARBEZO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI
{
    public abstract class HUDUIElement : UIWidget
    {
        /// <summary>
        /// 有的挂到其他锚点上显示的需要单独偏移
        /// </summary>
        public Vector2 offsetUI = Vector2.zero;
        public Vector3 offsetWorldUI = Vector3.zero;
        private bool mLogicActive = true;
        private bool mAllowUpdateActive = false;
        public Transform FollowTrans { get; set; }

        public bool Active
        {
            get { return mLogicActive; }
            // Unchanged values are ignored; before ApplyLogicActive, the new value is only stored.
            set
            {
                if (mLogicActive != value)
                {
                    mLogicActive = value;
                    if (mAllowUpdateActive)
                    {
                        SetActive(mLogicActive);
                    }
                }
            }
        }

        public virtual void OnGet()
        {
            // Set through the field so that taking an element from the pool does not touch the
            // GameObject.
            mLogicActive = true;
        }

        public virtual void OnRelease()
        {
            FollowTrans = null;
            SetAlpha(1f);
            // Hides the object only if ApplyLogicActive has already run for this element.
            Active = false;
        }

        protected override void OnLoad()
        {
        }

        private void SetActive(bool visible)
        {
            // The debug flag forces every element visible regardless of the logic state.
            visible = visible  || HUDDebugConfig.debug_ShowAllUnit;
            GameObject.SetActive(visible);
        }

        public void ApplyLogicActive()
        {
            mAllowUpdateActive = true;
            SetActive(mLogicActive);
        }

        public void SetParent(Transform parent)
        {
            // Skipping an unchanged parent keeps the current local offset. On a real move, the
            // world rotation is reset rather than the local one.
            if (GameObject == null || parent == GameObject.transform.parent) return;
            
            var trans = GameObject.transform;
            trans.SetParent(parent);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.rotation = Quaternion.identity;
        }

        public void SetAlpha(float alphaFactor)
        {
            if (GameObject.TryGetComponent<CanvasGroup>(out var canvasGroup))
            {
                canvasGroup.alpha = alphaFactor;
            }
        }

        public void SetLayer(int layer)
        {
            GameObject.SetLayer(layer, true);
        }
    }
}
