// Generate by Tools
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using alteria;
using Logic;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(-2000863267)]
    [UIDescribe("Assets/Res/UI/Prefab/Package/UIChainPack.prefab", "Window")]
    public class UIChainPack : UIBase<UIChainPackData>
    {
        protected GameObject mGoTime;
        protected GameObject mGoChainItem;
        protected GARBEZOText mTextTitle;
        protected GARBEZOText mTextTime;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GameObject mBtnClose;

        /// <summary>
        /// Chain config ID taken from the gift info on every RefreshView, and reset to 0 each time
        /// the window is shown.
        /// </summary>
        private int mChainPackID = 0;
        /// <summary>
        /// Pack IDs in the order they are displayed. BindChainItemData indexes this list, so the
        /// scroll's totalCount must be set from its Count after every rebuild.
        /// </summary>
        private List<int> mPackIDs = new List<int>();
          
        

        ///<summary>
        /// 布局文件加载完成时调用这个接口
        ///</summary>
        private void OnAutoLoad()
        {
            // These lookups are relative to the window's root object, so the paths must match the
            // prefab hierarchy.
            mGoTime = GameObject.FindByFullPath("Root/Time");
            mGoChainItem = GameObject.FindByFullPath("Root/LoopScroll/Viewport/Content/ChainItem");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Title/Text");
            mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Time/Txt");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/LoopScroll");

            // Hooks the close button's click to OnBtnCloseTrigger and returns the button object
            // through mBtnClose.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Title/BtnClose", OnBtnCloseTrigger,out mBtnClose);
        }  

        ///<summary>
        /// Unity Awake时回调该接口
        ///</summary>
        protected override void OnLoad()
        {
            // Runs first because the factory call below needs mLoopScrollContent and mGoChainItem
            // to be bound.
            OnAutoLoad();  

            // 添加布局文件中声明的子控件
            {
                // Each visible cell is a ChainItem built from the ChainItem template, and
                // BindChainItemData fills it by its list index.
                LoopScrollFactory.Create<ChainItem>(mLoopScrollContent, mGoChainItem, BindChainItemData);
            }
        }      

        // 界面数据初始化
        protected override void OnShown()
        {
            base.OnShown();
            // Cleared so that RefreshView reads the chain ID fresh from the current gift info.
            mChainPackID = 0;
            RefreshView();
        }

        // 界面数据清理
        protected override void OnHidden()
        {
            // Clears the list cells when the window is hidden; OnShown rebuilds them through
            // RefreshView.
            mLoopScrollContent.ClearCells();
            base.OnHidden();
        }
                         
        // 事件注册
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.OnTotalPayMoneyChange, OnTotalPayMoneyChange, this);   
            // Purchase results for any gift arrive here; OnBuyGiftSuccess rebuilds only when the
            // gift ID matches this window's activity.
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent(TEventType.DayUpdate, OnDayUpdate, this);
        }

        // 事件反注册
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call removes every handler registered with this window as owner.
            EventMgr.I.UnregisterEvent(this);
        }

        // 事件响应
        private void OnTotalPayMoneyChange()   // 充值金额有变化
        {
        }  


        private void OnBuyGiftSuccess(long giftId, int cfgId)
        {
            // Ignores purchases of other gifts, so unrelated buys do not rebuild this list.
            if (giftId == Data.activityID)
            {
                RefreshView();
            }
        }
        
        /// <summary>
        /// Rebuilds the whole view on a day update, including the countdown target and the pack
        /// list.
        /// </summary>
        private void OnDayUpdate()
        {
            RefreshView();
        }
        
        /// <summary>
        /// Rebuilds the window from the gift info for Data.activityID: first the countdown row,
        /// then the visible pack IDs, then the index of the first pack that can still be bought.
        /// </summary>
        private void RefreshView()
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            GiftInfo giftInfo = giftMeta.GetGiftInfoByID(Data.activityID);
            // Without gift info there is nothing to show, so the window closes itself and stops
            // here.
            if (giftInfo == null)
            {
                CloseSelf();
                return;
            }
            
            mChainPackID = giftInfo.ChainCfgID;
            
            //刷新时间
            {
                var endTime = giftInfo.endTime;
                // An end time of zero or less, or one equal to this fixed constant, hides the time
                // row and shows no countdown.
                bool noShowTimeProgress = endTime <= 0 || endTime == 253402300799999;
                if (noShowTimeProgress)
                {
                    mTextTime.text = "";
                    mGoTime.SetActive(false);
                }
                else
                {
                    mGoTime.SetActive(true);
                    // By default the label counts down to the gift's own end time.
                    var label = "Text_WorldTrend_State_2";
                    // 商品包的当天生效，购买后第二天过期
                    var activityCfg = G.Player.GetMeta<ActivityMeta>().GetActivityCfg(Data.activityID);
                    // For activities that have a chain pack and refresh daily, the countdown
                    // targets the next day update when it is still in the future and no later than
                    // the gift end. For example, if the gift ends in three days and the next
                    // update is five hours away, the timer shows five hours with the refresh
                    // label.
                    if (activityCfg != null && activityCfg.ChainPackID > 0 && activityCfg.PackDailyRefresh)
                    {
                        var nextDayUpdateUtcTs = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
                        if (nextDayUpdateUtcTs <= giftInfo.endTime
                            && nextDayUpdateUtcTs > GameTime.Time)
                        {
                            endTime = nextDayUpdateUtcTs;
                            label = "Text_Arena_Refresh";
                        }
                    }
                    
                    // When the countdown finishes, the time row is hidden. The window closes only
                    // if the gift's real end time has passed, so reaching a daily refresh point
                    // does not close it.
                    UIHelper.StartTiming(mTextTime, endTime, label, null, true, () =>
                    {
                        mTextTime.text = "";
                        mGoTime.SetActive(false);
                        //自己主动关闭界面,防止由于没取到服务器数据界面依然存在
                        if (GameTime.Time >= giftInfo.endTime)
                        {
                            CloseSelf();
                        }
                    });
                }
            }

            // Cleared before the rebuild. If the chain config is missing, the list stays empty and
            // the title keeps its old text.
            mPackIDs.Clear();
            // 刷新礼包列表
            {
                var chainPack = CChainPack.I(mChainPackID);
                if (chainPack != null)
                {
                    var totalPayMoney = G.Player.GetMeta<PayMeta>().TotalPayMoney;
                    bool showNextPack = true;
                    // Walks the packs in their configured order. Gem packs are always added. A
                    // non-gem pack is added only if the previous non-gem pack's remaining
                    // purchases are exactly zero. For example, with non-gem packs A, B and C, each
                    // with BuyCount 1, and A bought once: A and B are shown, and C stops the loop
                    // because B is not yet bought.
                    foreach (var packId in chainPack.PackList)
                    {
                        var packCfg = CPack.I(packId);
                        if (packCfg != null)
                        {
                            // Stops at the first pack whose recharge requirement exceeds the
                            // player's total payment, so every later pack is hidden as well.
                            if (packCfg.RechargeAmount > totalPayMoney)
                                break;
                            // Gem packs never change showNextPack, so they do not gate the non-gem
                            // packs that follow them.
                            if (packCfg.UseGem)
                            {
                                mPackIDs.Add(packId);
                            } else {
                                if (!showNextPack)
                                {
                                    break;
                                }
                                    
                                mPackIDs.Add(packId);
                                var buyChainCount = giftInfo.GetBuyChainCount(packId);
                                // A pack bought more times than its BuyCount gives a negative
                                // difference, which counts as not sold out.
                                showNextPack = packCfg.BuyCount - buyChainCount == 0;
                            }
                        }
                    }

                    mTextTitle.text = chainPack.Name;
                }
            }
            
            // 找到第一个可以购买的商品
            int selectPackIndex = 0;
            // Picks the first listed pack with purchases left. The index stays 0 when every pack
            // is sold out or the list is empty.
            for (int i = 0; i < mPackIDs.Count; i++)
            {
                var packCfgId = mPackIDs[i];
                var packCfg = CPack.I(packCfgId);
                if (packCfg != null)
                {
                    var buyCount = giftInfo.GetBuyChainCount(packCfgId);
                    var limitCount = packCfg.BuyCount - buyCount;
                    // Clamped so that over-bought packs count as zero remaining.
                    limitCount = limitCount < 0 ? 0 : limitCount;
                    if (limitCount > 0)
                    {
                        selectPackIndex = i;
                        break;  
                    }
                }
            }
            
            // totalCount must be set before the refresh, because the bind callback indexes
            // mPackIDs by cell index. The selected index is passed along so the refresh can start
            // from the first buyable pack.
            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells(selectPackIndex);
        }

        private void BindChainItemData(ChainItem model, int index)
        {
            // Each row gets the window's activity ID together with its own pack ID.
            model.BindData(Data.activityID, mPackIDs[index]);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #region 子类

        /// <summary>
        /// One list row for a single pack. It shows either the paid layout (a large main item, the
        /// remaining items, and a purchase widget) or the free layout (all items and a claim
        /// button), along with the remaining-purchase count, a sold-out marker and a tag badge.
        /// </summary>
        private class ChainItem : UIWidget
        {
            private GameObject mGoDiscount;
            private GameObject mGoUIBtnPurchase;
            private GameObject mGoFree;
            private GameObject mGoPack;
            private GameObject mGoUIItemTemplateFree;
            private GameObject mGoUIItemTemplatePack;
            private GameObject mGoSoldout;
            private GARBEZOText mTextItemName;
            private GARBEZOText mTextItemCount;
            private LoopHorizontalScrollRect mLoopScrollFreeContent;
            private GARBEZOText mTextItemPackName;
            private GARBEZOText mTextItemPackCount;
            private LoopHorizontalScrollRect mLoopScrollPackContent;
            private GARBEZOText mTextDiscount;
            private ItemUnitView mMainItemUnitView;
            private Image mImageItemBg;
            private GameObject mBtnFreeBuy;

            /// <summary>
            /// Set by BindData and read by every refresh and by the free claim request.
            /// </summary>
            private long mActivityID;
            private int mPackID;

            /// <summary>
            /// Created in OnLoad and attached to the purchase button object. RefreshView hides it
            /// and shows it only for paid packs with purchases left.
            /// </summary>
            private UIBtnPurchase mUIBtnPurchase;

            /// <summary>
            /// Back the free and paid horizontal scrolls. Each is rebuilt in RefreshView before its
            /// scroll's totalCount is set.
            /// </summary>
            private List<EndowItemData> mFreeItemDatas = new List<EndowItemData>();
            private List<EndowItemData> mPackItemDatas = new List<EndowItemData>();

            public ChainItem()
            {
            }
            
            /// <summary>
            /// Wraps an existing row object.
            /// </summary>
            public ChainItem(GameObject go)
            {
                this.GameObject = go;
            }
            
            public GameObject GoDiscount => mGoDiscount;
            public GameObject GoUIBtnPurchase => mGoUIBtnPurchase;
            public GameObject GoFree => mGoFree;
            public GameObject GoPack => mGoPack;
            public GameObject GoUIItemTemplateFree => mGoUIItemTemplateFree;
            public GameObject GoUIItemTemplatePack => mGoUIItemTemplatePack;
            public GameObject GoSoldout => mGoSoldout;
            public GARBEZOText TextItemName => mTextItemName;
            public GARBEZOText TextItemCount => mTextItemCount;
            public LoopHorizontalScrollRect LoopScrollFreeContent => mLoopScrollFreeContent;
            public GARBEZOText TextItemPackName => mTextItemPackName;
            public GARBEZOText TextItemPackCount => mTextItemPackCount;
            public LoopHorizontalScrollRect LoopScrollPackContent => mLoopScrollPackContent;
            public GARBEZOText TextDiscount => mTextDiscount;
            public ItemUnitView MainItemUnitView => mMainItemUnitView;
            public Image ImageItemBg => mImageItemBg;
            public GameObject BtnFreeBuy => mBtnFreeBuy;

            private void OnAutoLoad()
            {
                mGoDiscount = GameObject.FindByFullPath("Discount");
                mGoUIBtnPurchase = GameObject.FindByFullPath("Btn/UIBtnPurchase");
                mGoFree = GameObject.FindByFullPath("Free");
                mGoPack = GameObject.FindByFullPath("Pack");
                mGoUIItemTemplateFree = GameObject.FindByFullPath("Free/List/Viewport/Content/UIItemTemplate");
                mGoUIItemTemplatePack = GameObject.FindByFullPath("Pack/List/Viewport/Content/UIItemTemplate");
                mGoSoldout = GameObject.FindByFullPath("Soldout");
                mTextItemName = GameObject.GetComponent<GARBEZOText>("Free/Title/Txt/Name");
                mTextItemCount = GameObject.GetComponent<GARBEZOText>("Free/Title/Txt/Name/Time");
                mLoopScrollFreeContent = GameObject.GetComponent<LoopHorizontalScrollRect>("Free/List");
                mTextItemPackName = GameObject.GetComponent<GARBEZOText>("Pack/Title/Txt/Name");
                mTextItemPackCount = GameObject.GetComponent<GARBEZOText>("Pack/Title/Txt/Time");
                mLoopScrollPackContent = GameObject.GetComponent<LoopHorizontalScrollRect>("Pack/List");
                mTextDiscount = GameObject.GetComponent<GARBEZOText>("Discount/Txt");
                mMainItemUnitView = GameObject.GetComponent<ItemUnitView>("Pack/MainItem/UIItemTemplate");
                mImageItemBg = GameObject.GetComponent<Image>("Bg");
                mBtnFreeBuy = GameObject.FindByFullPath("Btn/UIBtnFreeBuy");
                
                // Clicking the free claim button calls OnBtnFreeBuyTrigger.
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnFreeBuy, OnBtnFreeBuyTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                {
                    // Depends on OnAutoLoad having found the purchase button object and the two
                    // list templates.
                    mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                    LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollFreeContent, mGoUIItemTemplateFree,
                        BindItemFreeData);
                    LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollPackContent, mGoUIItemTemplatePack,
                        BindItemPackData);
                }
            }
            
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Every row listens to all BuyGiftSuccess events and refreshes whatever the gift
                // ID, so its remaining counts update after any purchase.
                EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                base.UnregisterEvent();
            }

            protected override void OnShow()
            {
                base.OnShow();
                // Shows the purchase widget along with the row, but RefreshView hides it again
                // unless the pack is paid and still buyable.
                mUIBtnPurchase.Show();
            }

            protected override void OnHide()
            {
                mUIBtnPurchase.Hide();
                base.OnHide();
            }

            private void OnBuyGiftSuccess(long giftID, int giftCfgID)
            {
                RefreshView();
            }

            #region 业务相关
            
            public void BindData(long activityID, int packID)
            {
                mActivityID = activityID;
                this.mPackID = packID;

                RefreshView();
            }

            /// <summary>
            /// Starts by hiding every optional part, then turns back on only what the pack's config
            /// and purchase state call for. This keeps a reused cell from showing state left over
            /// from another pack.
            /// </summary>
            private void RefreshView()
            {
                mGoFree.SetActive(false);
                mGoPack.SetActive(false);
                mGoSoldout.SetActive(false);
                mGoDiscount.SetActive(false);
                mBtnFreeBuy.SetActive(false);
                mUIBtnPurchase.Hide();
                
                // An unknown pack ID leaves the row with all optional parts hidden.
                var packCfg = CPack.I(this.mPackID);
                if (packCfg == null)
                {
                    return;
                }

                UIHelper.SetImageWithDisplayKey(mImageItemBg, packCfg.BottomBg);
                mTextItemName.text = packCfg.Name;
                mTextItemCount.text = string.Empty;
                mTextItemPackName.text = packCfg.Name;
                mTextItemPackCount.text = string.Empty;
                // Stays 0 when there is no gift info, so neither buy button appears and no
                // sold-out marker is shown.
                int limitCount = 0;
                
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                GiftInfo giftInfo = giftMeta.GetGiftInfoByID(mActivityID);
                if (giftInfo != null)
                {
                    var buyCount = giftInfo.GetBuyChainCount(mPackID);
                    limitCount = packCfg.BuyCount - buyCount;
                    limitCount = limitCount < 0 ? 0 : limitCount;
                    mTextItemCount.text = LocalizationMgr.Format("Text_Pack_Limit", limitCount);
                    mTextItemPackCount.text = LocalizationMgr.Format("Text_Pack_Limit", limitCount);
                    // The sold-out marker appears once remaining purchases reach zero.
                    mGoSoldout.SetActive(limitCount <= 0);
                }

                // A non-empty Tag shows the discount badge with that text.
                if (!string.IsNullOrEmpty(packCfg.Tag))
                {
                    mGoDiscount.SetActive(true);
                    mTextDiscount.text = packCfg.Tag;
                }

                UIHelper.GetPackEndowItems(this.mPackID, out var price, out List<EndowItemData> oEndowItemDataList, true);
                // The pack counts as paid if it has a non-empty Price string or a non-zero
                // GemPrice; otherwise the free layout is used.
                if (!string.IsNullOrEmpty(packCfg.Price) || packCfg.GemPrice != 0)
                {
                    mGoPack.SetActive(true);
                    // The purchase widget is offered only while purchases remain.
                    if (limitCount > 0)
                    {
                        // 展示购买组件
                        mUIBtnPurchase.ShowChainPack(mActivityID, mPackID);

                        // Removing the handler before adding it means repeated refreshes keep just
                        // one subscription.
                        mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
                        mUIBtnPurchase.OnBuySuccessEvent += OnBuySuccess;
                    }

                    // 礼包摆设
                    EndowItemData mainEndowItem = oEndowItemDataList?.FirstOrDefault();
                    // The first item is shown large as the main item.
                    if (mainEndowItem != null)
                    {
                        mMainItemUnitView.Refresh(mainEndowItem);
                    }

                    mPackItemDatas.Clear();
                    // The items after the first go to the paid scroll, so a pack with a single
                    // item leaves that scroll empty.
                    if (oEndowItemDataList != null && oEndowItemDataList.Count > 1)
                    {
                        mPackItemDatas.AddRange(oEndowItemDataList);
                        mPackItemDatas.RemoveAt(0);
                    }

                    mLoopScrollPackContent.totalCount = mPackItemDatas.Count;
                    mLoopScrollPackContent.RefreshCells(true);
                
                    // Returns early so the free layout stays hidden for paid packs.
                    return;
                }
                
                mGoFree.SetActive(true);
                
                // The claim button appears only while claims remain.
                if (limitCount > 0)
                {
                    mBtnFreeBuy.SetActive(true);
                }

                // 礼包摆设
                {
                    // Unlike the paid layout, the free layout lists every item, including the
                    // first.
                    mFreeItemDatas.Clear();
                    if (oEndowItemDataList != null)
                    {
                        mFreeItemDatas.AddRange(oEndowItemDataList);
                    }
                }

                mLoopScrollFreeContent.totalCount = mFreeItemDatas.Count;
                mLoopScrollFreeContent.RefreshCells(true);
            }

            private void BindItemFreeData(UIItemTemplate model, int index)
            {
                model.ItemUnitView.Refresh(mFreeItemDatas[index]);
            }
            
            private void BindItemPackData(UIItemTemplate model, int index)
            {
                model.ItemUnitView.Refresh(mPackItemDatas[index]);
            }

            private void OnBuySuccess()
            {
                RefreshView();
            }

            private void OnBtnFreeBuyTrigger(GameObject go, PointerEventData data)
            {
                // The claim is sent against the activity, with this pack passed as the sub chain
                // pack ID.
                var reqData = new BuyGiftExtraInfo();
                reqData.subChainPackID = mPackID;
                G.Player.GetMeta<GiftMeta>().ReqBuyGift(this.mActivityID, reqData, this.OnItemFreeBought);
            }

            private void OnItemFreeBought(GameCommon.ErrorCode errCode, string message)
            {
                // On failure, the message returned with the error code is shown as a tip.
                if (errCode != ErrorCode.Success)
                {
                    UIHelper.PopTips(message);
                }
            }

            #endregion
        }

        #endregion
    }
}
