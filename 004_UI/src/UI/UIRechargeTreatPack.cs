/*
 * Shows the INVESTMENT-type packs in a vertical loop list. A header shows title, description, role
 * art and a rule button, along with a countdown to the next scheduled refresh. RefreshView copies
 * the config IDs listed for that type and sorts them so that packs with BuyCount 0 come first,
 * then packs still purchasable, then sold-out ones, with each group in ascending ID. It then
 * refreshes the list toward the selected pack. Each slot row binds one list entry, fills title,
 * discount, limit and reward strip, and re-fills its basic info when its purchase button reports a
 * successful buy. Every RefreshPackGiftUI event rebuilds the list, and the header countdown's
 * expiry fires RefreshRechargeTab.
 */
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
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

namespace UI
{    
    [GameCommon.Identifier(-2020103440)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeTreatPack.prefab", "Window", UILabel.Leave)]
    public class UIRechargeTreatPack : UIBase<UIRechargeTabData>
    {
        #region components
        protected GameObject mGoRoleImg;
        protected GameObject mGoNullTip;
        protected GameObject mGoItem;
        protected GARBEZOImage mGARBEZOImageRoleImg;
        protected EffectDisplay mEffectDisplayHeroSpine;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextTextTime;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected GameObject mBtnIllustrate;
        #endregion

        private void OnAutoLoad()
        {
            mGoRoleImg                          = GameObject.FindByFullPath("Root/BG/Mask/RoleImg");
            mGoNullTip                          = GameObject.FindByFullPath("Root/NullTip");
            mGoItem                             = GameObject.FindByFullPath("Root/Middle/LoopScroll/Viewport/Item");
            mGARBEZOImageRoleImg                    = GameObject.GetComponent<GARBEZOImage>("Root/BG/Mask/RoleImg");
            mEffectDisplayHeroSpine             = GameObject.GetComponent<EffectDisplay>("Root/BG/Mask/HeroSpine");
            mGARBEZOTextTitle                       = GameObject.GetComponent<GARBEZOText>("Root/Top/Title");
            mGARBEZOTextDesc                        = GameObject.GetComponent<GARBEZOText>("Root/Top/Desc");
            mGARBEZOTextTextTime                    = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/text_time");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Middle/LoopScroll");
            // Registers the click handler on "Root/illustrate" and outputs that node into
            // mBtnIllustrate, which OnShown then passes to ShowPackTypeBaseInfo.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/illustrate", OnBtnIllustrateTrigger, out mBtnIllustrate);
        }

        protected override void OnLoad()
        {
            // Must precede the factory call, which needs the loop list and the slot template.
            OnAutoLoad();
            
            //初始化容器
            LoopScrollFactory.Create<UIRechargeTreatPackSlotItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoItem, BindTaskUnitData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // The header is filled from the INVESTMENT pack type's info, including the role image,
            // the spine effect and the rule button.
            UIHelper.ShowPackTypeBaseInfo((int)PackType.INVESTMENT, mGARBEZOTextTitle, mGARBEZOTextDesc, mGARBEZOImageRoleImg, mEffectDisplayHeroSpine, mBtnIllustrate);
            ShowRefreshTiming();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the header countdown while the window is hidden; OnShown restarts it through
            // ShowRefreshTiming.
            UIHelper.StopTiming(mGARBEZOTextTextTime);
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        private void OnRefreshPackGiftUI(long packID)
        {
            // Unlike the COMMON pack window, the packID is not checked, so any pack change
            // rebuilds and re-sorts the list.
            RefreshView();
        }

        /// <summary>
        /// Replaced with a new list on every RefreshView and indexed by BindTaskUnitData.
        /// </summary>
        List<int> mGiftCfgIDs;
        private void RefreshView()
        {
            // The copy lets the sort reorder entries without touching the Vals collection held by
            // the config.
            mGiftCfgIDs = new List<int>(CPack.Instance.PackTypeIndexIDs[(int)PackType.INVESTMENT].Vals);
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            // Example: 101 has BuyCount 0, 102 has a limit of 1 with 1 bought, and 103 has a limit
            // of 3 with 0 bought. The sort order is 101, 103, 102.
            mGiftCfgIDs.Sort(delegate(int a, int b)
            {
                var purchaseNumA = giftMeta.GetGiftPurchaseNum(a);
                var cfgA = CPack.I(a);
                var purchaseNumB = giftMeta.GetGiftPurchaseNum(b);
                var cfgB = CPack.I(b);
                // When both bundles have BuyCount 0 their order falls back to ascending config ID.
                if (cfgA.BuyCount == 0)
                    return cfgB.BuyCount == 0 ? a - b : -1;
                // A has a limit but B has none, so B goes first.
                if (cfgB.BuyCount == 0)
                    return 1;
                // A is sold out while B can still be bought, so B goes first; the next check
                // covers the reverse case.
                if (purchaseNumA >= cfgA.BuyCount && purchaseNumB < cfgB.BuyCount)
                    return 1;
                if (purchaseNumA < cfgA.BuyCount && purchaseNumB >= cfgB.BuyCount)
                    return -1;
                // Both packs are limited and share the same sold-out status, so ascending config
                // ID decides the order.
                return a - b;
            });

            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mGiftCfgIDs.Count;
            // When SelectID is not in the list, FindIndex yields -1, and that value is passed to
            // RefreshCells as it is.
            int selectIndex = mGiftCfgIDs.FindIndex((id) => id == this.Data.SelectID);
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells(selectIndex);

        }
        
        private void ShowRefreshTiming()
        {
            UIHelper.StopTiming(mGARBEZOTextTextTime);
            // The end time is the next fire time that ClockManager schedules for this command's
            // refresh.
            long endTime = Singleton<ClockManager>.Instance.GetNextFireTime((int)CProto.CMD.WATCHAD_INVISSTMENT_FEERESH);
            long time = GameTime.Time;
            // The countdown starts only when the end time is ahead of now and differs from that
            // fixed constant; otherwise the text is left stopped.
            if (endTime - time > 0 && endTime != 253402300799999)
            {
                UIHelper.StartTiming(mGARBEZOTextTextTime, endTime, null,null,true, OnTimeEnd);
            }
        }
        
        void OnTimeEnd()
        {
            // No handler for this event is registered in this class; the countdown's expiry only
            // announces it.
            EventMgr.I.FireEvent(TEventType.RefreshRechargeTab);
        }

        void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowPackTypeRule((int)PackType.INVESTMENT);
        }

        private void BindTaskUnitData(UIRechargeTreatPackSlotItem unit, int index)
        {
            // Out-of-range indexes leave the row untouched instead of throwing.
            if (index < 0 || index >= mGiftCfgIDs.Count)
            {
                return;
            }
            unit.BindData(mGiftCfgIDs[index]);
        }
        
        /// <summary>
        /// One investment pack row, with its purchase button, discount, limit text and horizontal
        /// reward strip.
        /// </summary>
        private class UIRechargeTreatPackSlotItem : UIWidget
        {
            #region components
            private GameObject mGoUIItemTemplate;
            private GameObject mGoUIBtnPurchase;
            private GameObject mGoDiscount;
            private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
            private GARBEZOText mGARBEZOTexDiscount;
            private GARBEZOText mGARBEZOTextTitle0;
            private GARBEZOText mGARBEZOTextOriginPrice;
            private GARBEZOText mGARBEZOTextLimit;
            #endregion
            
            #region UI 组件getter
            public GameObject GoUIItemTemplate                    { get { return mGoUIItemTemplate;                  } }
            public GameObject GoUIBtnPurchase                     { get { return mGoUIBtnPurchase;                   } }
            public GameObject GoDiscount                          { get { return mGoDiscount;                        } }
            public LoopHorizontalScrollRect LoopHorizontalScrollRectLoopHorizontalScrollRect { get { return mLoopHorizontalScrollRectLoopHorizontalScrollRect; } }
            public GARBEZOText GARBEZOTexDiscount                         { get { return mGARBEZOTexDiscount;                    } }
            public GARBEZOText GARBEZOTextTitle0                          { get { return mGARBEZOTextTitle0;                     } }
            public GARBEZOText GARBEZOTextOriginPrice                     { get { return mGARBEZOTextOriginPrice;                } }
            public GARBEZOText GARBEZOTextLimit                           { get { return mGARBEZOTextLimit;                      } }
            #endregion

            public UIRechargeTreatPackSlotItem()
            {
            }

            public UIRechargeTreatPackSlotItem(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate                   = mGo.FindByFullPath("Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
                mGoUIBtnPurchase                    = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mGoDiscount                         = mGo.FindByFullPath("Discount");
                mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");
                mGARBEZOTexDiscount                     = mGo.GetComponent<GARBEZOText>("Discount/Txt");
                mGARBEZOTextTitle0                      = mGo.GetComponent<GARBEZOText>("Title");
                mGARBEZOTextOriginPrice                 = mGo.GetComponent<GARBEZOText>("OriginalPrice/Txt");
                mGARBEZOTextLimit                       = mGo.GetComponent<GARBEZOText>("Limit");
            }

            private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

            private long  mPackID;
            private int  mPackCfgID;
            protected override void OnLoad()
            {
                OnAutoLoad();

                // The purchase button is a single widget in this row's container. The reward strip
                // draws its cells through ProvideData.
                mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectLoopHorizontalScrollRect, mGoUIItemTemplate, ProvideData);
            }

            protected override void OnHide()
            {
                base.OnHide();
                mUIBtnPurchase.Hide();
                // Unsubscribing on hide stops a hidden row from refreshing its texts when its
                // button reports a buy.
                mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
            }

            public void BindData(long giftID)
            {
                // The row is shown explicitly on every bind, because OnHide may have hidden it.
                Show();
                using (StringBuilderCache.Acquire(out var builder))
                {
                    builder.Append("RechargeItem_").Append(giftID);
                    mGo.name = builder.ToString();
                }

                mPackID = giftID;
                mPackCfgID = G.Player.GetMeta<GiftMeta>().GetGiftCfgID(giftID);
                
                // Removing the handler before adding it keeps exactly one subscription when a
                // recycled row is bound again.
                mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
                mUIBtnPurchase.OnBuySuccessEvent += OnBuySuccess;

                Refresh();
            }
            
            UIBtnPurchase mUIBtnPurchase;
            
            private void Refresh()
            {
                mUIBtnPurchase.Show(mPackID);

                // Fills title, discount and limit; the description slot is passed as null.
                UIHelper.SetPackBasicInfo(mPackCfgID,  mGARBEZOTextTitle0, null, mGoDiscount, mGARBEZOTextLimit);

                mEndowItemDatas.Clear();
                // Only the endow list is used here; this row has no main item view for the first
                // item.
                UIHelper.GetPackEndowItems(mPackCfgID, out var firstItemData, out List<EndowItemData> endowItems, true);
                mEndowItemDatas.AddRange(endowItems);
                mLoopHorizontalScrollRectLoopHorizontalScrollRect.totalCount = mEndowItemDatas.Count;
                // The count is set from the freshly filled list before the strip refreshes.
                mLoopHorizontalScrollRectLoopHorizontalScrollRect.RefreshCells(true);
            }

            void ProvideData(UIItemTemplate model, int index)
            {
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }
            
            void OnBuySuccess()
            {
                // After a purchase only the basic info is refilled, such as the limit text. The
                // reward strip and the button are not touched here.
                UIHelper.SetPackBasicInfo(mPackCfgID,  mGARBEZOTextTitle0, null, mGoDiscount, mGARBEZOTextLimit);
            }
        }
    }
}
