/*
 * Lets the player ask their union for help with an activity's donation items. On show it gathers
 * the non-purchase item configs of the activity's item group and lists them in a recycled scroll
 * view. It preselects the first item that passes the need-day check and limits a count selector to
 * the requests left today. ItemTemplate is the recycled cell: the window owns the selected index
 * and pushes the selection state into each cell whenever cells are rebound. The use button sends
 * the chosen item and count and closes the window on success.
 */
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using alteria;
using System;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-485591843)]
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvDonateRequest.prefab", "Window", UILabel.NeverClose)]
    public class UIActvDonateRequest : UIBase<UIActivityData>
    {
        /// <summary>
        /// One cell of the item list, bound to the Template node under the scroll content; it keeps
        /// its config id and list index so that the window can tell which cell was tapped.
        /// </summary>
        [UINodeDescribe(
            typeof(UIActvDonateRequest), 
            "Root/Animation/Content/ItemList/Scroll/ViewPort/Content/Template"
        )]
        private class ItemTemplate : UIWidget
        {
            private GameObject mGoTab;
            private ItemUnitView mItemUnitViewUIItemTemplate;

            private long mActivityId;
            /// <summary>
            /// Set on each BindData; the popup opened from this cell reads this id.
            /// </summary>
            public int mDonateItemCfgId;
            /// <summary>
            /// Position of this cell's config in the window's mDonateItemCfgIds; the window
            /// compares it with its mSelectIndex.
            /// </summary>
            public int mIndex;

            /// <summary>
            /// Assigned by the window in BindItemData and raised when the cell's item view is
            /// clicked.
            /// </summary>
            public Action<ItemTemplate> onToggle;

            public ItemTemplate()
            {
            }

            public ItemTemplate(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoTab => mGoTab;

            public ItemUnitView ItemUnitViewUIItemTemplate => mItemUnitViewUIItemTemplate;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // Clicks on the item view go to OnClickUnit, which forwards this cell to onToggle.
                mItemUnitViewUIItemTemplate.onClick = OnClickUnit;
            }

            public void BindData(int donateItemCfgId, long activityId, int index)
            {
                mActivityId = activityId;
                mDonateItemCfgId = donateItemCfgId;
                mIndex = index;

                var activityInfo = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);

                var donateItem = CActvDonateItem.I(donateItemCfgId);
                // A missing config returns after the ids are stored, so a recycled cell keeps the
                // icon and tab from its previous binding.
                if (donateItem == null)
                {
                    return;
                }
                
                var num = G.Player.GetMeta<StorageMeta>().GetItemNum(donateItem.ItemID);
                mItemUnitViewUIItemTemplate.Refresh(new EndowItemData
                {
                    itemType = (int)EndowType.EndowItemTypeItem,
                    itemID = donateItem.ItemID,
                    num = num,
                });
                
                // The Tab marker follows CheckActivityDonateNeedDay for this item's group, the
                // activity start time and the item id.
                mGoTab.SetActive(ActivityUtils.CheckActivityDonateNeedDay(donateItem.ItemGroup, activityInfo.startTime, donateItem.ItemID));
            }

            public void Select(bool select)
            {
                mItemUnitViewUIItemTemplate.SetSelected(select);
            }

            private void OnClickUnit(ItemUnitView unit)
            {
                onToggle?.Invoke(this);
            }

            /// <summary>
            /// Opens UIActvDonatePopup with this cell's activity and config id, which that popup
            /// reads in its OnShown.
            /// </summary>
            private void OnBtnTempTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                WndMgr.Show<UIActvDonatePopup>(new UIActvDonatePopupData
                {
                    activityId = mActivityId,
                    donateItemCfgId = mDonateItemCfgId,
                });
            }

            /// <summary>
            /// These paths are relative to the cell's own root object.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoTab = GameObjectExtensions.FindByFullPath(mGo, "Tab");
                mItemUnitViewUIItemTemplate = GameObjectExtensions.GetComponent<ItemUnitView>(mGo, "UIItemTemplate");
            }
        }
        
        protected GameObject mGoUseCount;
        protected GameObject mGoTemplate;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtCount;
        protected LoopScrollRect mLoopScrollRectScroll;
        protected GameObject mBtnBtnUse;
        protected GameObject mBtnBtnClose;

        private long mActivityId;
        private int mActivityCfgId;
        private int mContentID;
        
        public UIActvDonateRequest()
        {
        }

        /// <summary>
        /// Config ids shown in the list, in the order the group yields them; a cell's index and
        /// mSelectIndex both index into this list.
        /// </summary>
        private List<int> mDonateItemCfgIds = new List<int>();
        /// <summary>
        /// -1 while the list is being built means no default has been found yet.
        /// </summary>
        private int mSelectIndex;
        private UICommonUseCount mCommonUseCount;

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // The factory ties the scroll view to the template and calls BindItemData for each
            // visible cell index.
            LoopScrollFactory.Create<ItemTemplate>(mLoopScrollRectScroll, mGoTemplate, BindItemData, WidgetContainer);
            mCommonUseCount = new UICommonUseCount(mGoUseCount);
        }

        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;

            var meta = G.Player.GetMeta<ActivityMeta>();
            
            mContentID = meta.GetContentId(mActivityId);
            
            var activityInfo = meta.GetActivityData(mActivityId);
            // The donate config is looked up by content id, not by the activity's CfgId.
            var cfg = CActvDonate.I(mContentID);
            if (activityInfo == null || cfg == null)
            {
                return;
            }

            // A group with no item configs returns here, leaving the list, the count text and the
            // selector unchanged.
            if (!CActvDonateItem.Instance.Group2ItemIDs.TryGetValue(cfg.ItemGroup, out var itemCfgIds))
            {
                return;
            }
            
            // Requests left = RequestCount minus today's help count, taken as 0 when there is no
            // donation record; for example 3 - 1 = 2.
            mGARBEZOTextTxtCount.text = LocalizationMgr.Format("Text_Actv_Request_Limit", cfg.RequestCount - (activityInfo.donateData?.dailyHelpCount ?? 0));
            
            mSelectIndex = -1;
            mDonateItemCfgIds.Clear();
            // Each entry yields a sort value and a config id. The first kept item whose need-day
            // check passes becomes the default selection, stored as its index in the filtered
            // list.
            foreach (var (sort, itemId) in itemCfgIds.Vals)
            {
                var donateItem = CActvDonateItem.I(itemId);
                // A missing config counts as a purchase item, so it is skipped along with real
                // purchase items.
                if (donateItem?.PurchaseItem ?? true)
                {
                    continue;
                }
                
                // Example: filtered list [A, B, C] with B the first to pass the check gives
                // mSelectIndex 1; later passing items do not move it.
                if (ActivityUtils.CheckActivityDonateNeedDay(cfg.ItemGroup, activityInfo.startTime, sort) && mSelectIndex == -1)
                {
                    mSelectIndex = mDonateItemCfgIds.Count;
                }
                mDonateItemCfgIds.Add(itemId);
            }

            // Falls back to the first entry. With an empty list it is still 0, and the range check
            // in OnBtnBtnUseTrigger then blocks the request.
            if (mSelectIndex == -1)
            {
                mSelectIndex = 0;
            }

            // Setting totalCount and then RefreshCells rebinds the visible cells through
            // BindItemData.
            mLoopScrollRectScroll.totalCount = mDonateItemCfgIds.Count;
            mLoopScrollRectScroll.RefreshCells();

            // Created only after the list is built; the count text above used ?? 0 instead.
            activityInfo.donateData ??= new ActivityDonateData();

            // Maximum = min(requests left today, global request limit). Example: RequestCount 5, 2
            // used, limit 10 gives 3; the selector starts at its minimum of 1.
            var maxNum = Math.Min(cfg.RequestCount - activityInfo.donateData.dailyHelpCount, CConstCfg.Instance.ActvDonateRequestLimit);
            mCommonUseCount.SetMinMax(1, maxNum);
            mCommonUseCount.Cur = 1;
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
            
            EventMgr.I.UnregisterEvent(this);
        }
        
        /// <summary>
        /// Recycled cells can ask for indices outside the list; those are ignored. onToggle is
        /// reassigned on every bind because cells are reused.
        /// </summary>
        private void BindItemData(ItemTemplate template, int index)
        {
            if (index < 0 || index >= mDonateItemCfgIds.Count)
            {
                return;
            }
            
            template.BindData(mDonateItemCfgIds[index], mActivityId, index);
            template.Select(mSelectIndex == index);
            template.onToggle = OnClickUnit;
        }

        /// <summary>
        /// Tapping the cell that is already selected does nothing; otherwise the new index is
        /// stored and all visible cells are rebound so the highlight moves.
        /// </summary>
        private void OnClickUnit(ItemTemplate unit)
        {
            if (mSelectIndex == unit.mIndex)
            {
                return;
            }
            
            mSelectIndex = unit.mIndex;
            mLoopScrollRectScroll.RefreshCells();
        }

        /// <summary>
        /// This range check guards against an empty list or a stale index.
        /// </summary>
        private void OnBtnBtnUseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (mSelectIndex < 0 || mSelectIndex >= mDonateItemCfgIds.Count)
            {
                return;
            }
            var donateItem = CActvDonateItem.I(mDonateItemCfgIds[mSelectIndex]);
            // Sends the item id from the config, not the config id, along with the chosen count;
            // on failure a tip is shown and the window stays open.
            var ret = G.Player.GetMeta<ActivityMeta>().ReqActivityDonateHelp(mActivityId, donateItem.ItemID, mCommonUseCount.Cur);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(ret);
                return;
            }
            CloseSelf();
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            // These paths must match the prefab hierarchy.
            mGoUseCount = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/UseCount");
            mGoTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/ItemList/Scroll/ViewPort/Content/Template");
            mGARBEZOTextTxtCount = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/txt_Count");
            mLoopScrollRectScroll = GameObjectExtensions.GetComponent<LoopScrollRect>(GameObject, "Root/Animation/Content/ItemList/Scroll");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnUse", OnBtnBtnUseTrigger, out mBtnBtnUse);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
