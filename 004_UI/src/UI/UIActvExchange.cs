/*
 * Shows an exchange activity: a top bar with gift, property and daily-gift widgets plus activity
 * info, and a looping vertical list of exchange rows taken from the CActvExchange config for the
 * activity's content id. OnShown reads ActivityId and CfgId from Data and resolves the content id
 * through CActvOnline. RefreshView then rebuilds the ordered id list and the scroll's cell count,
 * and the loop scroll calls BindItemData to hand each cell its exchange id. Each ExchangeItem
 * redraws itself when its cost resource, stored items or its own sub-activity change, and the
 * whole window rebuilds on OnRefreshExchangeActivityUI.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.UI;

namespace UI
{
    [Identifier(1342041158)]
    [UIDescribe(@"Assets/Res/UI/Prefab/Activity/UIActvExchange.prefab", "Window", UILabel.FullScreen)]
    public class UIActvExchange : UIBase<UIActivityData>
    {
        /// <summary>
        /// One row of the list: the cost item, the reward, a remaining-count label, a reminder
        /// toggle, and either a claim or a locked button. BindData can be called again on the same
        /// row with a new id, so RefreshView sets each node from the new config.
        /// </summary>
        [UINodeDescribe(typeof(UIActvExchange), "Root/Animation/Page/List/View/ActvTaskTemplate")]
        private class ExchangeItem : UIWidget
        {
            private long mActivityId;
            private int mExchangeID;
            /// <summary>
            /// Cost item id, set in RefreshView; the resource and storage handlers compare against
            /// it, so it is zero until the first refresh that finds a config row.
            /// </summary>
            private int mNeedItemID;
            #region AUTO GENERATED

            private GameObject mGoGoodsTips;
            private GameObject mGoMask;
            private ItemUnitView mItemUnitViewBefore;
            private ItemUnitView mItemUnitViewAfter;
            private GARBEZOImage mImageCheck;
            private GARBEZOText mTextRemainCount;
            private GARBEZOText mGARBEZOTextGoodsTips;
            private GameObject mBtnTips;
            private GameObject mBtnLocked;
            private GameObject mBtnClaim;

            public ExchangeItem()
            {
            }

            public ExchangeItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoGoodsTips => mGoGoodsTips;
            public GameObject GoMask => mGoMask;
            public ItemUnitView ItemUnitViewBefore => mItemUnitViewBefore;
            public ItemUnitView ItemUnitViewAfter => mItemUnitViewAfter;
            public GARBEZOImage ImageCheck => mImageCheck;
            public GARBEZOText TextRemainCount => mTextRemainCount;
            public GARBEZOText GARBEZOTextGoodsTips => mGARBEZOTextGoodsTips;
            public GameObject BtnTips => mBtnTips;
            public GameObject BtnLocked => mBtnLocked;
            public GameObject BtnClaim => mBtnClaim;

            private void OnAutoLoad()
            {
                mGoGoodsTips = mGo.FindByFullPath("GoodsItem/GoodsTips");
                mGoMask = mGo.FindByFullPath("GoodsItem/Mask");
                mItemUnitViewBefore = mGo.GetComponent<ItemUnitView>("ExchangeItem/UIItemTemplate");
                mItemUnitViewAfter = mGo.GetComponent<ItemUnitView>("GoodsItem/UIItemTemplate");
                mImageCheck = mGo.GetComponent<GARBEZOImage>("Btn_tips/Btn/Img");
                mTextRemainCount = mGo.GetComponent<GARBEZOText>("text_count");
                mGARBEZOTextGoodsTips = mGo.GetComponent<GARBEZOText>("GoodsItem/GoodsTips/GoodsTips");
                mBtnTips = mGo.FindByFullPath("Btn_tips/Btn");
                UIHelper.AddListener(EventTriggerType.Click, mBtnTips, OnBtnTipsTrigger, false);
                mBtnLocked = mGo.FindByFullPath("btn_locked");
                UIHelper.AddListener(EventTriggerType.Click, mBtnLocked, OnBtnLockedTrigger, false);
                mBtnClaim = mGo.FindByFullPath("btn_Claim");
                UIHelper.AddListener(EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
            }

            #endregion

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Each of these notifications can change affordability or the remaining count;
                // each handler filters to this row's ids before redrawing.
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
                EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
                EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }

            private void OnResChanged(int resID, long count, string reason)
            {
                if (mNeedItemID == resID)
                {
                    RefreshView();
                }
            }

            private void OnStorageChanged(HashSet<int> itemIDs)
            {
                if (itemIDs.Contains(mNeedItemID))
                {
                    RefreshView();
                }
            }

            private void OnRefreshSubActivityUI(long activityId, int subItemId)
            {
                if (activityId == mActivityId && subItemId == mExchangeID)
                {
                    RefreshView();
                }
            }

            public void BindData(long activityId, int exchangeID)
            {
                mActivityId = activityId;
                mExchangeID = exchangeID;
                RefreshView();
            }

            private void RefreshView()
            {
                // An unknown id returns with nothing changed, so a rebound row keeps showing the
                // previous exchange.
                CActvExchangeCfg rowConfig = CActvExchange.I(mExchangeID);
                if (rowConfig == null)
                {
                    return;
                }
                
                var bagMeta = G.Player.GetMeta<ActivityMeta>();
                // The reward's mask shows for any result other than success from CheckItemHas on
                // this exchange id.
                ErrorCode errorCode = bagMeta.CheckItemHas(mExchangeID, true);
                mGoMask.SetActive(errorCode != ErrCodeCommon.ErrCodeSuccess);
                RefreshTips();

                // Stored here so the change handlers watch the current cost item after a rebind.
                mNeedItemID = rowConfig.NeedItem;
                mItemUnitViewBefore.Refresh(rowConfig.NeedItem, rowConfig.NeedItemNum);
                mItemUnitViewAfter.RefreshByTypIDVal(rowConfig.ItemType, rowConfig.ChangeItem, rowConfig.ChangeItemNum);

                mGoGoodsTips.SetActive(!string.IsNullOrEmpty(rowConfig.Label));
                mGARBEZOTextGoodsTips.text = rowConfig.Label;
                
                ErrorCode needItemEnoughRes = G.Player.GetMeta<StorageMeta>().CheckItemEnough(mNeedItemID, rowConfig.NeedItemNum);

                // With no limit set, no count is shown and the locked and claim buttons follow the
                // storage check of the cost item and amount.
                if (rowConfig.Limit == 0)
                {
                    mTextRemainCount.text = string.Empty;
                    mBtnLocked.SetActive(!needItemEnoughRes);
                    mBtnClaim.SetActive(needItemEnoughRes);
                }
                else
                {
                    // With a limit, the buttons follow only the remaining count, not the cost
                    // items held. Example: Limit 5 with 3 done gives remainCount 2, the claim
                    // button and Text_Actv_exchange_count; with 5 or more done remainCount is 0 or
                    // below, so the locked button and the _red key are used, and a negative number
                    // is shown as is.
                    int exchangeNum = bagMeta.GetActivityExchangeNum(mActivityId, mExchangeID);
                    int remainCount = rowConfig.Limit - exchangeNum;
                    bool exchangeNotEnough = remainCount <= 0;
                    mBtnLocked.SetActive(exchangeNotEnough);
                    mBtnClaim.SetActive(!exchangeNotEnough);
                    string formatKey = exchangeNotEnough
                        ? "Text_Actv_exchange_count_red"
                        : "Text_Actv_exchange_count";
                    mTextRemainCount.text = LocalizationMgr.Format(formatKey, remainCount);
                }
            }

            private void RefreshTips()
            {
                // The reminder flag is stored per role under a key built from the activity and
                // exchange ids and defaults to true. For example, activity 7 with exchange 12 uses
                // Text_Actv_Exchange_Reminder_7_12.
                string boolKy = $"Text_Actv_Exchange_Reminder_{mActivityId}_{mExchangeID}";
                bool isOpen = GamePlayerPrefs.GetBoolByRole(boolKy, true);
                mImageCheck.gameObject.SetActive(isOpen);
            }

            private void OnBtnTipsTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // Uses the same key and default as RefreshTips, so the toggle flips exactly what
                // the check image shows.
                string boolKy = $"Text_Actv_Exchange_Reminder_{mActivityId}_{mExchangeID}";
                bool isOpen = GamePlayerPrefs.GetBoolByRole(boolKy, true);
                isOpen = !isOpen;
                GamePlayerPrefs.SetByRole(boolKy, isOpen);
                RefreshTips();
                // Red points for activities are recomputed so they reflect the new flag.
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
            }

            private void OnBtnLockedTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // Both out-of-count and not-enough-items states show this button, and it gives the
                // same tip for either.
                UIHelper.PopTips("Text_Btn_Exchange_Insufficient_Times_Tips");
            }

            private void OnBtnClaimTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                // No exchange is made here; the shop pop is opened in exchange mode with this
                // row's activity and exchange ids.
                WndMgr.Show<UIItemShopPop>(new UIItemShopPopData()
                {
                    PopType = ItemPopType.ExchangeActivity,
                    ActivityID = mActivityId,
                    ExchangeItemID = mExchangeID,
                });
            }
        }

        private long mActivityId;
        private int mActivityCfgId;
        /// <summary>
        /// Key into CActvExchange.ContentIndexIds, taken from the online activity config in
        /// OnShown.
        /// </summary>
        private int mContentID;
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        private DailyGift mDailyGift;
        /// <summary>
        /// Ordered exchange ids backing the loop scroll; entry i is bound to cell i.
        /// </summary>
        private List<int> mExchangeIDs = new List<int>();

        #region AUTO GENERATED

        protected GameObject mGoTime;
        protected GameObject mGoActvTaskTemplate;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextDesc;
        protected GARBEZOText mTextTime;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GameObject mBtnInfo;

        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoActvTaskTemplate = GameObject.FindByFullPath("Root/Animation/Page/List/View/ActvTaskTemplate");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_title");
            mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/txt_desc");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Animation/Top/Time/txt");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZOImage>("Root/BG");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Top/btn_info", OnBtnInfoTrigger, out mBtnInfo);
        }

        #endregion

        #region SYSTEM

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // The top widgets are created once per load and refilled by RefreshTopView on each
            // show and rebuild.
            mUIBtnGift = (UIBtnGift)WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = (UIBtnProperty)WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = (DailyGift)WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            // The loop scroll builds ExchangeItem cells from the template and calls BindItemData
            // with each cell and its index.
            LoopScrollFactory.Create<ExchangeItem>(mLoopScrollContent, mGoActvTaskTemplate, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            CActvOnlineCfg actvOnlineCfg = CActvOnline.I(mActivityCfgId);
            mContentID = actvOnlineCfg.ContentID;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the timing run on mTextTime. The gift and property widgets are hidden here,
            // while the daily gift is left as it is.
            UIHelper.StopTiming(mTextTime);
            mUIBtnGift.Hide();
            mUIBtnProperty.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // A full rebuild also re-sorts the rows, unlike the per-row handlers, which redraw one
            // row in place.
            EventMgr.I.RegisterEvent(TEventType.OnRefreshExchangeActivityUI, RefreshView, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        #region HELPER

        private void RefreshView()
        {
            RefreshTopView();
            RefreshContent();
        }

        private void RefreshTopView()
        {
            mUIBtnGift.ShowGift(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, ArrowDir.Left);
            mDailyGift.Show(mActivityId);
            UIHelper.SetActivityBaseInfo(mActivityId, mTextTitle, mTextDesc, mTextTime, mGARBEZOImageBG, mBtnInfo, null,
                mGoTime, null, mEffectDisplayRole, null, null, null);
        }

        private void RefreshContent()
        {
            // Cleared first so a content id with no index entry leaves an empty list and zero
            // cells.
            mExchangeIDs.Clear();
            if (CActvExchange.Instance.ContentIndexIds.TryGetValue(mContentID, out var vals))
            {
                // Rows with exchanges left come first, and the rest follow; each group keeps
                // config order, and the pooled list is returned when the scope ends. Limit 0 gives
                // a remainCount of zero or less, so unlimited rows fall into the second group.
                // Example: A with limit 0, B with limit 2 and 2 used, and C with limit 3 and 1
                // used are ordered C, A, B.
                using var pooled = CollectionPool<List<int>, int>.Get(out var tmpIDs);
                var bagMeta = G.Player.GetMeta<ActivityMeta>();
                foreach (var val in vals.Vals)
                {
                    CActvExchangeCfg cfg = CActvExchange.I(val);
                    int remainCount = cfg.Limit - bagMeta.GetActivityExchangeNum(mActivityId, val);
                    if (remainCount > 0)
                    {
                        mExchangeIDs.Add(val);
                    }
                    else
                    {
                        tmpIDs.Add(val);
                    }
                }

                mExchangeIDs.AddRange(tmpIDs);
            }
            // Setting totalCount and calling RefreshCells makes the scroll rebind its visible
            // cells through BindItemData.
            mLoopScrollContent.totalCount = mExchangeIDs.Count;
            mLoopScrollContent.RefreshCells();
        }

        private void BindItemData(ExchangeItem model, int index)
        {
            // The index comes from the scroll and must be below mExchangeIDs.Count, which
            // totalCount keeps in step.
            model.BindData(mActivityId, mExchangeIDs[index]);
        }

        #endregion

        #region EVENT

        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Rule info is looked up by the activity config id rather than the runtime activity
            // id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }

        #endregion
    }
}
