/*
 * Guide window of swipeable pages. A ScrollSnap moves through the children of a list object, and
 * each page change shows the left and right arrow buttons only where a neighbouring page exists.
 * OnAutoLoad binds all widgets by path when the window loads. Each time the window opens, OnShown
 * counts the pages and returns to the first one. The return button closes the window.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [GameCommon.Identifier(1633109151)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvKvk/UIActvKvkGuide.prefab", nameof(UILayer.Window))]
    public class UIActvKvkGuide : UIBase
    {
        private int mPageCount;
        protected GameObject mGoList;
        protected UnityEngine.UI.Extensions.ScrollSnap mScrollSnap;

        protected GameObject mBtnReturn;
        protected GameObject mBtnLeft;
        protected GameObject mBtnRight;
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();
            mPageCount = mGoList.transform.childCount;
            // Removing the handler before adding it keeps a single subscription when the window is
            // shown more than once.
            mScrollSnap.onPageChange -= OnPageChange;
            mScrollSnap.onPageChange += OnPageChange;
            mScrollSnap.ChangePage(0);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Also drops every EventMgr handler registered with this window as owner.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnPageChange(int page)
        {
            RefreshView( page);
        }
        /// <summary>
        /// With 3 pages, page 0 shows only the right button, page 1 shows both, and page 2 shows
        /// only the left. A single page, or none, hides both.
        /// </summary>
        private void RefreshView(int page)
        {
            mBtnRight.SetActive(page < mPageCount - 1);
            mBtnLeft.SetActive(page > 0);
        }
        private void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {

        }
        private void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {

        }
        private void OnBtnReturnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
      
        
        private void OnAutoLoad()
        {
            // These paths must match the hierarchy of the prefab named in UIDescribe, or the
            // lookups find nothing.
            mGoList = this.GameObject.FindByFullPath("Root/Animation/Scroll Snap Horizontal Single/List");
            mScrollSnap = this.GameObject.GetComponent<UnityEngine.UI.Extensions.ScrollSnap>("Root/Animation/Scroll Snap Horizontal Single");
           
            
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/BottomTabs/BtnLeft", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/BottomTabs/BtnRight", OnBtnRightTrigger, out mBtnRight);
        }
    }
}
