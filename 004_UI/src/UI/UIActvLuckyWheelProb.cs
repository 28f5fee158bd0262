/*
 * Shows a scrollable list of prize rows, each an item icon with its count and a probability text,
 * built from a list passed in the window's data. The window will not show without that list. On
 * each show it keeps a snapshot of the list, sizes the loop scroll to it and refreshes. The scroll
 * then calls ProviderData for each visible cell, and that hands the row to the nested slot widget
 * to fill its item view and text.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public class UIActvLuckyWheelProbData : UIData
    {
        /// <summary>
        /// Each entry is an item ID, its quantity and a text shown unchanged as the probability; a
        /// null list stops the window from showing.
        /// </summary>
        public IReadOnlyList<(int ID, int Num, string Prob)> Probs { get; set; } = null;
    }

    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvLuckyWheelProb.prefab", "Window")]
    [GameCommon.Identifier(0x2315EF2B)]
    public partial class UIActvLuckyWheelProb : UIBase<UIActvLuckyWheelProbData>
    {
        /// <summary>
        /// Snapshot of Data.Probs taken in OnShown; ProviderData reads only this, so cell contents
        /// match the count set on the scroll.
        /// </summary>
        private IReadOnlyList<(int ID, int Num, string Prob)> mContentIds = null;
        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollProbs;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            // Must run first, because it resolves the scroll rect and the row template that the
            // factory call below binds to ProviderData.
            OnAutoLoad();
            LoopScrollFactory.Create<UIActvLuckyWheelProbSlotItem>(mLoopVerticalScrollProbs, mGoItem, ProviderData, WidgetContainer);
        }

        protected override bool ShowCheck(UIActvLuckyWheelProbData data)
        {
            return data.Probs != null;
        }

        protected override void OnShown()
        {
            base.OnShown();
            mContentIds = Data.Probs;
            // The count must be set before RefreshCells so the scroll knows how many rows to
            // request; three entries give cell indices 0 to 2.
            mLoopVerticalScrollProbs.totalCount = mContentIds.Count;
            mLoopVerticalScrollProbs.RefreshCells();
        }

        private void ProviderData(UIActvLuckyWheelProbSlotItem unit, int index)
        {
            // An index outside the snapshot leaves the cell as it is.
            if(index < 0 || index >= mContentIds.Count)
            {
                return;
            }
            var data = this.mContentIds[index];
            unit.BindData(data.ID, data.Num, data.Prob);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Animation/Loop Vertical Scroll Rect/Viewport/Item");
            mLoopVerticalScrollProbs = GameObject.GetComponent<LoopVerticalScrollRect>("Animation/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }

    public partial class UIActvLuckyWheelProb
    {
        private class UIActvLuckyWheelProbSlotItem : UIWidget
        {
            private ItemUnitView mItemUnitViewUIItemTemplate;
            private GARBEZOText mGARBEZOTextProb;

            public UIActvLuckyWheelProbSlotItem()
            {
            }

            public UIActvLuckyWheelProbSlotItem(GameObject go)
            {
                GameObject = go;
            }

            //Node [Animation/Loop Vertical Scroll Rect/Viewport/Item] Generating Code
            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            public void BindData(int itemId, int num, string prob)
            {
                // Every row is treated as a plain item, so the ID is looked up as an item and not
                // as any other reward type.
                var data = new global::alteria.EndowItemData()
                {
                    itemType = (int)GameCommon.EndowType.Item,
                    itemID = itemId,
                    num = num
                };
                ItemUnitViewUIItemTemplate.Refresh(data);
                GARBEZOTextProb.text = prob;
            }

            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;

            public GARBEZOText GARBEZOTextProb => mGARBEZOTextProb;

            private void OnAutoLoad()
            {
                mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("UIItemTemplate");
                mGARBEZOTextProb = mGo.GetComponent<GARBEZOText>("Prob");
            }

            //Node [Animation/Loop Vertical Scroll Rect/Viewport/Item] Generating End
        }
    }
}
