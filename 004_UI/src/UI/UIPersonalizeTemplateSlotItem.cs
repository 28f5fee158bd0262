/*
 * Acts as one recycled cell of the personalize list. It holds two child tiles, a custom head image
 * tile and a regular tile, and shows one of them per bound entry. Both tiles' clicks are funnelled
 * into this cell's own OnClicked. UIPersonalize sets that callback again on every bind. A UseNow
 * marker shows whether the entry is the current selection.
 */
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO;

namespace UI
{
    public class UIPersonalizeTemplateSlotItem : UIWidget
    {
        #region Init
        private GameObject mGoItem;
        private GameObject mGoCustomize;
        private GameObject mGoCustomUseNow;
        public UIPersonalizeTemplateSlotItem() { }
        public UIPersonalizeTemplateSlotItem(GameObject go)
        {
            base.GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoItem = mGo.FindByFullPath("Item");
            mGoCustomize = mGo.FindByFullPath("Customize");
            mGoCustomUseNow = mGo.FindByFullPath("UseNow");

        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Both child widgets are built on existing child objects, so their visibility is
            // controlled only through mGoCustomize and mGoItem.
            mCustomSlotItem = new UIPersonalCustomSlotItem(mGoCustomize);
            mSlotItem = new UIPersonalizeSlotItem(mGoItem);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The child callbacks are wired on each show because OnHide clears them.
            mCustomSlotItem.OnClicked = OnBtnClick;
            mSlotItem.OnClicked = OnBtnClick;
        }

        protected override void OnHide()
        {
            // Clearing all three callbacks on hide means a hidden cell cannot pass clicks on. The
            // parent must assign OnClicked again before the cell is used.
            OnClicked = null;
            mCustomSlotItem.OnClicked = null;
            mSlotItem.OnClicked = null;
        }
        #endregion Init

        public Action<IPersonalizeData> OnClicked;

        private UIPersonalCustomSlotItem mCustomSlotItem;
        private UIPersonalizeSlotItem mSlotItem;

        public void BindData(IPersonalizeData data)
        {
            // Both tiles start hidden. An unknown tab type or a mismatched data class leaves the
            // cell blank.
            mGoCustomize.SetActive(false);
            mGoItem.SetActive(false);
            switch (data.TabType)
            {
                case PersonalTabType.HeadImage:
                    UIPersonalizeImageData personalizeImageData = data as UIPersonalizeImageData;
                    if (personalizeImageData == null)
                    {
                        return;
                    }
                    // Id 0 is the custom head image entry that UIPersonalize adds first. It gets
                    // the custom tile, and every other head image gets the regular tile.
                    if (personalizeImageData.cfgId == 0)
                    {
                        mGoCustomize.SetActive(true);
                        mCustomSlotItem.BindData(data);
                    }
                    else
                    {
                        mGoItem.SetActive(true);
                        mSlotItem.BindData(data);
                    }
                    break;
                case PersonalTabType.HeadFrame:
                    // Frames never use the custom tile, even when a frame config has id 0.
                    mGoItem.SetActive(true);
                    mSlotItem.BindData(data);
                    break;
            }
        }

        public void OnBtnClick(IPersonalizeData mData)
        {
            OnClicked?.Invoke(mData);
        }

        public void SetSelected(bool selected)
        {
            // Only the UseNow marker changes. The tiles themselves show no selection state.
            this.mGoCustomUseNow.SetActive(selected);
        }
    }
}
