/*
 * Adds this object's Canvas to one blurred background shared by every UIBlur, and removes it
 * again. The shared background is created on the first Awake, parented under the UI root as its
 * first sibling and kept in a static field. With autoBlur set, enabling or disabling the component
 * switches the blur, and so do visibility changes. mBlurred records the current state so that a
 * later sorting-order change can resend the canvas.
 */
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [DisallowMultipleComponent]
    public class UIBlur : MonoBehaviour, IChangeVisibilityListener, ICanvasModifySubscriber
    {
        [SerializeField]
        public Canvas canvas;

        /// <summary>
        /// 是否只模糊根节点Canvas
        /// </summary>
        [SerializeField]
        public bool onlyRootCanvas = true;

        [SerializeField]
        public bool autoBlur;

        private bool mBlurred;
        private static UICommonBluredBackground sCommonBlurBackground;

        public void EnableBlur()
        {
            if (!canvas) return;

            // onlyRootCanvas makes nested canvases be ignored here; DisableBlur has no such check.
            if (onlyRootCanvas && !canvas.isRootCanvas) return;

            if (!sCommonBlurBackground) return;

            mBlurred = true;
            sCommonBlurBackground.AddBlur(canvas);
        }

        public void DisableBlur()
        {
            if (!canvas) return;
            if (!sCommonBlurBackground) return;

            mBlurred = false;
            sCommonBlurBackground.RemoveBlur(canvas);
        }

        #region IChangeVisibilityListener

        void IChangeVisibilityListener.OnBecomeVisible()
        {
            if (autoBlur)
            {
                EnableBlur();
            }
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            if (autoBlur)
            {
                DisableBlur();
            }
        }

        #endregion

        #region ICanvasModifySubscriber

        /// <summary>
        /// Only a change on this component's own canvas while it is blurred matters here. AddBlur
        /// is called again with the same canvas so the background sees the new order.
        /// </summary>
        void ICanvasModifySubscriber.OnSortingOrderChanged(Canvas pCanvas, int prev, int current)
        {
            if (pCanvas != canvas) return;
            if (!mBlurred) return;

            if (!sCommonBlurBackground) return;

            sCommonBlurBackground.AddBlur(canvas);
        }

        #endregion

        #region Unity Event

        private void Awake()
        {
            // Falls back to a Canvas on the same GameObject when none was assigned; Awake runs
            // before OnEnable, so auto blur already has a canvas.
            if (!canvas)
            {
                canvas = GetComponent<Canvas>();
            }

            InitCommonBlur();
        }

        private void OnEnable()
        {
            if (autoBlur)
            {
                EnableBlur();
            }
        }

        private void OnDisable()
        {
            if (autoBlur)
            {
                DisableBlur();
            }
        }

        #endregion

        // 初始化GlobalBlur
        private static void InitCommonBlur()
        {
            if (sCommonBlurBackground) return;

            var obj = GlobalAssetReferences.Instance.InstantiateCommonBlurBackground();
            obj.transform.SetParent(WndMgr.UIRoot);
            obj.transform.SetAsFirstSibling();
            sCommonBlurBackground = obj.GetComponent<UICommonBluredBackground>();
        }
    }
}
