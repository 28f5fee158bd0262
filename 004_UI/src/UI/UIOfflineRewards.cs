/*
 * Shows offline rewards as a vertical list with one row per unit-type key, each row holding its
 * own horizontal list of items. The window refuses to open when the reward dictionary is null or
 * empty. On show, the keys are copied into a list that fixes row count and order. Each recycled
 * row is bound with that key's title and rewards, which it turns into item entries for its own
 * scroll. Both buttons just close the window.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [GameCommon.Identifier(235468347)]
    [UIDescribe("Assets/Res/UI/Prefab/Public/UIOfflineRewards.prefab", "Window", UILabel.Window)]
    public class UIOfflineRewards : UIBase<UIOfflineRewardsData>
    {
        /// <summary>
        /// One recycled row of the vertical list, showing a title and a horizontal strip of reward
        /// items for a single unit type.
        /// </summary>
        [UINodeDescribe(typeof(UIOfflineRewards), "Root/Content/Loop Vertical Scroll Rect/Viewport/Item")]
        class UIOfflineRewardsSlotItem : UIWidget
        {
            private GameObject mGoUIItemTemplate;
            private GARBEZOText mGARBEZOTextTitle;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectReward;

            /// <summary>
            /// Item entries for the current binding; they are cleared and refilled on every
            /// BindData because the loop scroll reuses rows.
            /// </summary>
            private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();
            
            public UIOfflineRewardsSlotItem()
            { }
            
            public UIOfflineRewardsSlotItem(GameObject go)
            {
                this.GameObject = go;
                return;
            }
			  
            public GameObject GoUIItemTemplate
            {
                get
                {
                    return mGoUIItemTemplate;
                }
            }

            public GARBEZOText GARBEZOTextTitle
            {
                get
                {
                    return mGARBEZOTextTitle;
                }
            }

            public LoopHorizontalScrollRect LoopHorizontalScrollRectReward
            {
                get
                {
                    return mLoopHorizontalScrollRectReward;
                }
            }

            void OnAutoLoad()
            {
                this.mGoUIItemTemplate = mGo.FindByFullPath(@"Reward/Viewport/UIItemTemplate");
                this.mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>(@"Title/Txt");
                this.mLoopHorizontalScrollRectReward = mGo.GetComponent<LoopHorizontalScrollRect>(@"Reward");
            }
            protected override void OnLoad()
            {
                OnAutoLoad();
                // Each row owns a horizontal loop scroll whose cells are filled by ProvideItemData
                // from mEndowItemDatas.
                LoopScrollFactory.Create<UIItemTemplate>(this.mLoopHorizontalScrollRectReward,
                    mGoUIItemTemplate, this.ProvideItemData);
                return;
            }

            /// <summary>
            /// Turns the reward dictionary, item ID to amount, into entries with itemType 1, then
            /// sets the cell count and refreshes. Example: {101: 5, 102: 20} gives two cells,
            /// showing 5 of item 101 and 20 of item 102.
            /// </summary>
            public void BindData(string title, Dictionary<int , long> rewards)
            {
                mGARBEZOTextTitle.text = title;
                mEndowItemDatas.Clear();
                foreach (var reward in rewards)
                {
                    mEndowItemDatas.Add(new alteria.EndowItemData
                    {
                        itemID = reward.Key,
                        num = reward.Value,
                        itemType = 1
                    });
                }

                mLoopHorizontalScrollRectReward.totalCount = mEndowItemDatas.Count;
                mLoopHorizontalScrollRectReward.RefreshCells(true);
            }


            void ProvideItemData(UIItemTemplate model, int index)
            {
                // Out-of-range indexes are ignored and leave the cell unchanged.
                if (index >= mEndowItemDatas.Count || index < 0) return;
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }

        }

        protected GameObject mGoItem;
        protected LoopVerticalScrollRect mLoopVerticalScrollRect;
        protected GameObject mBtnBtn;
        protected GameObject mBtnClose;

        void OnAutoLoad()
        {
            this.mGoItem = GameObject.FindByFullPath(@"Root/Content/Loop Vertical Scroll Rect/Viewport/Item");
            this.mLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>(@"Root/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, @"Root/Btn", OnBtnBtnTrigger, out this.mBtnBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, @"Root/Close", OnBtnCloseTrigger, out this.mBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Rows are created through WidgetContainer and filled by ProvideItem as they scroll
            // into view.
            LoopScrollFactory.Create<UIOfflineRewardsSlotItem>(
                this.mLoopVerticalScrollRect, mGoItem, ProvideItem, WidgetContainer);
        }

        /// <summary>
        /// Returning false for a null or empty dictionary stops the window from showing at all.
        /// </summary>
        protected override bool ShowCheck(UIOfflineRewardsData data)
        {
            var offlineRewards = data.OfflineRewards;
            return offlineRewards != null && offlineRewards.Count > 0;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Row order follows the dictionary's key enumeration. For example, keys 3 and 7 make
            // two rows, and row index 1 binds unit type 7.
            mUnitTypes.Clear();
            mUnitTypes.AddRange(Data.OfflineRewards.Keys);
            mLoopVerticalScrollRect.totalCount = mUnitTypes.Count;
            mLoopVerticalScrollRect.RefreshCells();
        }

        void OnBtnBtnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Unit-type keys in row order, rebuilt on every show.
        /// </summary>
        List<int> mUnitTypes = new List<int>();

        /// <summary>
        /// The title and the rewards for a row are both looked up by the same unit-type key taken
        /// from mUnitTypes.
        /// </summary>
        void ProvideItem(UIOfflineRewardsSlotItem itemUnit, int index)
        {
            if (index < 0 || index >= mUnitTypes.Count) return;
            int unitType = mUnitTypes[index];
            string title = Data.Titles[unitType];
            itemUnit.BindData(title, Data.OfflineRewards[unitType]);
        }
    }
}
