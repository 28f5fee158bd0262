/*
 * Lists the purchasable packs of the route's current pack group in a vertical loop scroll,
 * together with a countdown to the end of the route's time cycle and a role display. RefreshView
 * gets the group id from RouteMeta, copies that group's pack ids and sizes the scroll. The scroll
 * then calls BindItemData to give each visible PackItem its pack id. Each PackItem owns a purchase
 * button and a horizontal reward scroll, and refreshes itself when a RefreshPackGiftUI event names
 * its pack. The countdown closes the window when it ends, and hiding the window stops it.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using TEventType = GameEvent.TEventType;

namespace UI
{
    [Identifier(739057896)]
    [UIDescribe("Assets/Res/UI/Prefab/Route/UIRoutePack.prefab", nameof(UILayer.Window),
        Label = UILabel.ALabel)]
    public class UIRoutePack : UIBase<UIRoutePackData>
    {
        /// <summary>
        /// Pack ids in display order; a cell's scroll index is its index in this list.
        /// </summary>
        private List<int> mPackIDs = new List<int>();
        
        #region UINodeDeclaration

        #region ComponentVarDeclaration


        protected GARBEZOText mTextTime;
        protected EffectDisplay mEffectDisplayRole;
        protected GARBEZOText mTextTitle;
        protected LoopVerticalScrollRect mLoopScrollContent;


        #endregion // ComponentVarDeclaration

        #region CachedGameObjectVarDeclaration

        protected GameObject mGoItem;

        #endregion // CachedGameObjectVarDeclaration

        #region EventListenerVarDeclaration

        protected GameObject mBtnClose;

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Item");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Content/Time/txt");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/Content/Role");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Content/Title/TextTitle");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Content/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion // EventListenerVarDeclaration

        #endregion // UINodeDeclaration

        /// <summary>
        /// One scroll cell showing one pack: its name, discount, limit, main item, reward list and
        /// purchase button.
        /// </summary>
        [UINodeDescribe(typeof(UIRoutePack), "Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Item")]
        private class PackItem : UIWidget
        {
            public PackItem()
            {
            }

            /// <summary>
            /// Wraps an existing cell GameObject.
            /// </summary>
            public PackItem(GameObject go)
            {
                GameObject = go;
            }

            private GameObject mGoUIItemTemplate;
            private GameObject mGoUIBtnPurchase;
            private GameObject mGoDiscount;

            private GARBEZOText mTextPackName;
            private ItemUnitView mItemUnitViewMain;
            private LoopHorizontalScrollRect mLoopScrollReward;
            private GARBEZOText mTextLimit;
            private GARBEZOText mTextTag;

            public GameObject GoUIItemTemplate
            {
                get { return mGoUIItemTemplate; }
            }

            public GameObject GoUIBtnPurchase
            {
                get { return mGoUIBtnPurchase; }
            }

            public GameObject GoDiscount
            {
                get { return mGoDiscount; }
            }

            public GARBEZOText TextPackName
            {
                get { return mTextPackName; }
            }

            public ItemUnitView ItemUnitViewMain
            {
                get { return mItemUnitViewMain; }
            }

            public LoopHorizontalScrollRect LoopScrollReward
            {
                get { return mLoopScrollReward; }
            }

            public GARBEZOText TextLimit
            {
                get { return mTextLimit; }
            }

            public GARBEZOText TextTag
            {
                get { return mTextTag; }
            }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
                mGoUIBtnPurchase = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mGoDiscount = mGo.FindByFullPath("Discount");
                mTextPackName = mGo.GetComponent<GARBEZOText>("Bg/Bg (1)/bg (1)/PackName");
                mItemUnitViewMain = mGo.GetComponent<ItemUnitView>("Important/UIItemTemplate");
                mLoopScrollReward = mGo.GetComponent<LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");
                mTextLimit = mGo.GetComponent<GARBEZOText>("Limit");
                mTextTag = mGo.GetComponent<GARBEZOText>("Discount/Txt");
            }

            /// <summary>
            /// OnAutoLoad must run first, because the purchase button and the reward scroll are
            /// built from the nodes it resolves.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                LoopScrollFactory.Create<UIItemTemplate>(
                    mLoopScrollReward,
                    mGoUIItemTemplate,
                    ProvideData,
                    WidgetContainer);
            }

            protected override void RegisterEvent()
            {
                // Each cell registers itself as owner, so its UnregisterEvent removes only its own
                // handler.
                EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// The event carries a long pack id while mPackID is an int. The int is widened for the
            /// comparison, and events for other packs are ignored.
            /// </summary>
            private void OnRefreshPackGiftUI(long packID)
            {
                if (packID == mPackID)
                {
                    Refresh();
                }
            }
            
            private int mPackID;
            private UIBtnPurchase mUIBtnPurchase;
            private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

            /// <summary>
            /// Called by the outer scroll each time a cell is bound. A reused cell can therefore be
            /// given a different pack id.
            /// </summary>
            public void SetData(int packID)
            {
                mPackID = packID;
                Refresh();
            }
            
            /// <summary>
            /// Rebuilds the whole cell from mPackID. The reward list is replaced before the
            /// scroll's count is set and its cells refreshed, so the cells read the new data.
            /// </summary>
            private void Refresh()
            {
                mUIBtnPurchase.Show(mPackID);
                UIHelper.SetPackBasicInfo(mPackID, mTextPackName, null, mGoDiscount, mTextLimit);
                // The pack's first item goes to the main slot, and the endow items feed the
                // horizontal reward scroll.
                UIHelper.GetPackFirstAndEndowItems(mPackID, out var firstItem, out var endowItems, false);
                mItemUnitViewMain.Refresh(firstItem);
                mEndowItemDatas.Clear();
                mEndowItemDatas.AddRange(endowItems);
                mLoopScrollReward.totalCount = mEndowItemDatas.Count;
                mLoopScrollReward.RefreshCells(true);
            }
            
            /// <summary>
            /// Fills one reward cell from mEndowItemDatas by the index the scroll supplies.
            /// </summary>
            private void ProvideData(UIItemTemplate model, int index)
            {
                var endowItemData = mEndowItemDatas[index];
                model.ItemUnitView.Refresh(endowItemData);
            }
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The template Item node is reused for every cell, and BindItemData supplies each
            // cell's pack id.
            LoopScrollFactory.Create<PackItem>(
                mLoopScrollContent,
                mGoItem,
                BindItemData,
                WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown so it no longer updates the text while the window is hidden.
            UIHelper.StopTiming(mTextTime);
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
        
        private void RefreshView()
        {
            // Cleared first, so a group id with no configured packs yields an empty scroll.
            mPackIDs.Clear();
            int packGroupID = G.Player.GetMeta<RouteMeta>().GetRoutePackGroupID(Data.routeCfgId);
            if (CRoutePack.Instance.GroupPackIDs.TryGetValue(packGroupID, out var packIDs))
            {
                mPackIDs.AddRange(packIDs.Vals);
            }
            
            // The scroll cell count is set from the rebuilt list before the cells are refreshed.
            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells();

            // Any running countdown is stopped before another may start, so only the new end time
            // drives the text.
            UIHelper.StopTiming(mTextTime);
            var cfgRoute = CRoute.I(Data.routeCfgId);
            if (cfgRoute != null)
            {
                // The end time comes from the time cycle that the route config names.
                var endTime = G.Player.GetMeta<TimeCycleMeta>().GetEndTime(cfgRoute.Time);
                // The countdown starts only while the end time is still ahead, and reaching it
                // closes the window.
                if (GameTime.Time < endTime)
                {
                    UIHelper.StartTiming(mTextTime, endTime, onEnd: CloseSelf);
                }

                // The role display uses the pop-up key from the route config.
                mEffectDisplayRole.DisplayKey = cfgRoute.PackPopSpine;
            }
        }

        private void BindItemData(PackItem model, int index)
        {
            model.SetData(mPackIDs[index]);
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
