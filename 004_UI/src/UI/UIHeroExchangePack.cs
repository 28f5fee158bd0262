/*
 * Shows a window of purchasable packs whose ids come from the ActvHeroExchangePack constant
 * config. The outer window turns that id list into a vertical loop scroll. BindItemData gives each
 * PackItem row the activity id and its pack id. Each row then fills its title, limit text,
 * background, main item, horizontal reward list and purchase button. The whole list reloads on
 * RefreshActvDailyPackGift, and each row redraws itself on BuyGiftSuccess. Rows are cleared when
 * the window hides.
 */
using System.Collections.Generic;
using GARBEZO;

namespace UI
{
    /// <summary>
    /// Open data for the window. activityID is passed unchanged to every pack row.
    /// </summary>
    public class UIHeroExchangePackData : UIData
    {
        public long activityID;
    }

    /// <summary>
    /// 活动-英雄召唤卷兑换礼包
    /// </summary>
    [GameCommon.Identifier(-1601481643)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Activity/UIHeroExchangePack.prefab", "Window", UILabel.UIHeroExchangePack)]
    public class UIHeroExchangePack : UIBase<UIHeroExchangePackData>
    {
        #region 成员变量&属性

        /// <summary>
        /// Pack ids in display order. BindItemData indexes straight into it, so it must match the
        /// scroll's totalCount.
        /// </summary>
        private List<int> mPackIDs = new List<int>();

        #endregion

        #region BIND_MEMBER

        protected UnityEngine.GameObject mGoItem;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
        protected UnityEngine.GameObject mBtnClose;

        /// <summary>
        /// One pack row, created by the loop scroll from the mGoItem template. It owns a purchase
        /// button widget and a nested horizontal reward list.
        /// </summary>
        private class PackItem : UIWidget
        {
            private UIBtnPurchase mUIBtnPurchase;
            private UnityEngine.GameObject mGoUIBtnPurchase;
            private UnityEngine.GameObject mGoUIItemTemplate;
            private UnityEngine.GameObject mGoSoldOut;
            private GARBEZO.UI.GARBEZOText mTextTitle;
            private ItemUnitView mItemUnitViewMain;
            private UnityEngine.UI.LoopHorizontalScrollRect mLoopScrollReward;
            private GARBEZO.UI.GARBEZOText mTextLimit;
            private GARBEZO.UI.GARBEZOImage mImageItemBg;
            protected override void OnLoad()
            {
                // OnAutoLoad must come first, because the button object and the reward template it
                // finds are used on the next two lines. The reward list gets no widget container,
                // unlike the outer list.
                OnAutoLoad();
                mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideData);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each live row listens for purchases on its own, so a purchase refreshes the row
                // without a full list reload.
                GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            }

            protected override void UnregisterEvent()
            {
                // Unregisters this row's handlers before base cleanup, the reverse of the order
                // used in RegisterEvent.
                GameEvent.EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }

            protected override void OnShow()
            {
                base.OnShow();
                // The purchase button widget is shown and hidden together with its row.
                mUIBtnPurchase.Show();
            }

            protected override void OnHide()
            {
                mUIBtnPurchase.Hide();
                base.OnHide();
            }

            /// <summary>
            /// Both event arguments are ignored, so every registered row redraws on each purchase,
            /// whichever gift was bought.
            /// </summary>
            private void OnBuyGiftSuccess(long giftID, int giftCfgID)
            {
                RefreshView();
            }

            #region Bind Variable

            public UnityEngine.GameObject GoUIBtnPurchase
            {
                get { return mGoUIBtnPurchase; }
            }

            public UnityEngine.GameObject GoUIItemTemplate
            {
                get { return mGoUIItemTemplate; }
            }

            public UnityEngine.GameObject GoSoldOut
            {
                get { return mGoSoldOut; }
            }

            public GARBEZO.UI.GARBEZOText TextTitle
            {
                get { return mTextTitle; }
            }

            public ItemUnitView ItemUnitViewMain
            {
                get { return mItemUnitViewMain; }
            }

            public UnityEngine.UI.LoopHorizontalScrollRect LoopScrollReward
            {
                get { return mLoopScrollReward; }
            }

            public GARBEZO.UI.GARBEZOText TextLimit
            {
                get { return mTextLimit; }
            }

            public GARBEZO.UI.GARBEZOImage ImageItemBg
            {
                get { return mImageItemBg; }
            }

            #endregion Bind Variable

            #region Bind Internal

            private void OnAutoLoad()
            {
                mGoUIBtnPurchase = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mGoUIItemTemplate = mGo.FindByFullPath("Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
                mGoSoldOut = mGo.FindByFullPath("Btn/SoldOut");
                mTextTitle = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Title/Txt");
                mItemUnitViewMain = mGo.GetComponent<ItemUnitView>("Important/UIItemTemplate");
                mLoopScrollReward = mGo.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");
                mTextLimit = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Limit/Limit");
                mImageItemBg = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Bg");
            }

            #endregion Bind Internal

            public PackItem()
            {
            }

            public PackItem(UnityEngine.GameObject go)
            {
                GameObject = go;
            }

            #region 辅助成员变量&属性

            private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();
            private long mActivityID;
            private int mPackID;

            /// <summary>
            /// Stores the ids first, because RefreshView and later purchase events read them from
            /// these fields.
            /// </summary>
            public void BindData(long activityID, int packID)
            {
                mActivityID = activityID;
                mPackID = packID;
                RefreshView();
            }

            private void RefreshView()
            {
                // Hides the sold-out marker at the start of each refresh.
                mGoSoldOut.SetActive(false);

                // Gives the purchase button the pack id.
                mUIBtnPurchase.Show(mPackID);

                mEndowItemDatas.Clear();
                // Splits the pack contents: the first item goes to the main slot and the rest go
                // to the scrolling reward list. The list is cleared first so that rewards from the
                // row's previous pack do not remain.
                UIHelper.GetPackFirstAndEndowItems(mPackID, out alteria.EndowItemData firstItemData,
                    out var otherEndowItemDatas, false);
                mEndowItemDatas.AddRange(otherEndowItemDatas);

                mItemUnitViewMain.Refresh(firstItemData);

                // Fills only the title, limit text and background image; null is passed for the
                // display slots this row does not have.
                UIHelper.SetPackBasicInfo(mPackID, 0L,
                    mTextTitle, null, null, null, null, null, null, mTextLimit, null, null, mImageItemBg, null, null);

                // The count must be set from the freshly filled list before RefreshCells, because
                // ProvideData indexes that list without a bounds check.
                mLoopScrollReward.totalCount = mEndowItemDatas.Count;
                mLoopScrollReward.RefreshCells(true);
            }

            private void ProvideData(UIItemTemplate model, int index)
            {
                // Assumes the index is below mEndowItemDatas.Count, which holds as long as
                // totalCount was last set from that list.
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }

            #endregion 辅助成员变量&属性
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // OnAutoLoad must run first, because the scroll rect and the row template come from
            // it. Rows are registered in WidgetContainer.
            LoopScrollFactory.Create<PackItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/Item");
            mLoopScrollContent = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerUp, GameObject, "Root/BG/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        #endregion BIND_MEMBER

        #region 生命周期

        protected override void OnShown()
        {
            base.OnShown();
            // Clears the id list before RefreshView refills it.
            mPackIDs.Clear();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Releases the row cells on hide, so the next OnShown rebuilds them from scratch.
            mLoopScrollContent.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshActvDailyPackGift, OnRefreshActvDailyPackGift, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region 界面事件

        private void OnRefreshActvDailyPackGift()
        {
            RefreshView();
        }

        /// <summary>
        /// Reloads the ids from config on every call. For example, a config list of 3 ids gives
        /// totalCount 3 and three rows, with indexes 0 to 2.
        /// </summary>
        private void RefreshView()
        { 
            mPackIDs.Clear();
            mPackIDs.AddRange(GameCommon.Cfg.CConstCfg.Instance.ActvHeroExchangePack);

            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void BindItemData(PackItem model, int index)
        {
            // Has no bounds check on index; it relies on totalCount having been set from
            // mPackIDs.Count.
            model.BindData(Data.activityID, mPackIDs[index]);
        }

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
