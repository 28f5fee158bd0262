/*
 * Per-cell component that records which row index and widget type a LoopScrollRect cell currently
 * holds. It hides or shows the cell in one of two ways: switching the GameObject off, or keeping
 * it active while making its CanvasGroup transparent and non-interactive and taking its
 * LayoutElement out of layout.
 */
using System;
using GARBEZO;
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 把LoopScrollRect关键信息隔离出来
    /// </summary>
    public class LoopScrollItem : MonoBehaviour, ILoopItemVisible
    {
        public enum LoopItemVisible
        {
            None = 0,
            SetVisible = 1,//隐藏整个元素
            GroupAlpha = 2,//alpha依赖kuang
        }
        
        [SerializeField]
        LoopItemVisible mVisibleType = LoopItemVisible.SetVisible;
        
        
        /// <summary>
        /// CanvasGroup and LayoutElement are cached only in GroupAlpha mode; if either is missing,
        /// Show and Hide skip it.
        /// </summary>
        void Awake()
        {
            if (mVisibleType == LoopItemVisible.GroupAlpha)
            {
                mCanvasGroup = GetComponent<CanvasGroup>();
                mLayoutElement = GetComponent<LayoutElement>();
            }
        }

        CanvasGroup mCanvasGroup;
        LayoutElement mLayoutElement;
        LoopScrollRectBase mLoopScrollRect;
        
        /// <summary>
        /// Renames a disabled cell to "free" as a debug marker; in SetVisible mode Hide disables
        /// the object, so hidden cells get this name too.
        /// </summary>
        private void OnDisable()
        {
            //rename debug
            gameObject.name = "free";
        }

        /// <summary>
        /// Set to -1 by LoopScrollHelperSource when the cell goes back to its pool.
        /// </summary>
        [NonSerialized] public int index;
        public Type typ;
        
        
        public static LoopScrollItem Get(GameObject obj)
        {
            // LoopScrollHelperSource reads and resets a cell's type and index through this.
            return obj.CheckAddComponent<LoopScrollItem>();
        }

        public void Show()
        {
            // None mode leaves the cell untouched in both Show and Hide.
            switch (mVisibleType)
            {
                case LoopItemVisible.SetVisible:
                    gameObject.SetActive(true);
                    break;
                case LoopItemVisible.GroupAlpha:
                    if (mCanvasGroup != null)
                    {
                        mCanvasGroup.alpha = 1;
                        mCanvasGroup.blocksRaycasts = true;
                    }

                    if (mLayoutElement != null)
                    {
                        mLayoutElement.ignoreLayout = false;
                    }
                    break;
            }
        }


        public void Hide()
        {
            switch (mVisibleType)
            {
                case LoopItemVisible.SetVisible:
                    gameObject.SetActive(false);
                    break;
                case LoopItemVisible.GroupAlpha:
                    if (mCanvasGroup != null)
                    {
                        mCanvasGroup.alpha = 0;
                        mCanvasGroup.blocksRaycasts = false;
                    }

                    if (mLayoutElement != null)
                    {
                        mLayoutElement.ignoreLayout = true;
                    }
                    break;
            }
        }
        
        
        public int typeIndex;
        public string typeName;
        public string typeRefreshName;
    }
}
