/*
 * Shows the player's gift packs of type COMMON as a vertical recycled list, where each row has a
 * main item, a reward strip, a purchase button and an optional countdown. RefreshView rebuilds
 * mPackIDs from GiftMeta and sorts them. It then sets the list's cell count, and the list calls
 * BindItemData to hand each visible row its pack ID. Each row resolves the pack's config ID, fills
 * its widgets, and receives RefreshView as a callback, so a finished countdown rebuilds the whole
 * list. RefreshPackGiftUI events for a listed pack also trigger a rebuild, and hiding the window
 * clears the cells.
 */
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{    
    [GameCommon.Identifier(-1325038745)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargePackCommon.prefab", "Window", UILabel.Leave)]
    public class UIRechargePackCommon : UIBase<UIRechargeTabData>
    {
        #region components
        protected GameObject mGoItem;
        protected GameObject mGoEmpty;
        /// <summary>
        /// Template row, empty-state tip and the vertical loop list, resolved by path from the
        /// window root in OnAutoLoad.
        /// </summary>
        protected LoopVerticalScrollRect mLoopScrollContent;
        #endregion

        private void OnAutoLoad()
        {
            mGoItem             = GameObject.FindByFullPath("Root/LoopScroll/Viewport/Content/Item");
            mGoEmpty            = GameObject.FindByFullPath("Root/EmptyMemberTips");
            mLoopScrollContent  = GameObject.GetComponent<LoopVerticalScrollRect>("Root/LoopScroll");
        }

        protected override void OnLoad()
        {
            // Must run before the factory call, which needs the loop list and the row template
            // already resolved.
            OnAutoLoad();
            
            //上下
            LoopScrollFactory.Create<PackCommonItem>(mLoopScrollContent, mGoItem, BindItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // RefreshView runs first so that mPackIDs and totalCount are current before the
            // selected pack's index is looked up.
            RefreshView();

            // SelectID is compared with pack IDs, not config IDs. When it is absent, FindIndex
            // returns -1 and only the plain refresh from RefreshView applies. Example: mPackIDs
            // [7, 3, 9] with SelectID 3 gives index 1.
            int selectIndex = mPackIDs.FindIndex((id) => id == this.Data.SelectID);
            if (selectIndex >= 0)
            {
                mLoopScrollContent.RefreshCells(selectIndex);
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // Empties the list's cells on hide; the next OnShown repopulates them through
            // RefreshView.
            mLoopScrollContent.ClearCells();
        }
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, so the single UnregisterEvent(this) call below
            // removes the handler again.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnRefreshPackGiftUI(long packID)
        {
            // Events for packs that are not in the current list are ignored, so the list is
            // rebuilt only when one of its own packs changes.
            if (mPackIDs.Contains(packID))
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Pack instance IDs in display order; a position in this list is the loop-list row index
        /// passed to BindItemData.
        /// </summary>
        List<long> mPackIDs = new List<long>();
        private void RefreshView()
        {
            // The same list object is cleared and refilled on every refresh.
            mPackIDs.Clear();
            
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();

            // Only gift infos of type COMMON are taken, and each contributes its ID.
            var FixPackCfgIDs = giftMeta.EnumerateGiftInfos((int)PackType.COMMON).Select(g => g.ID).ToList();
            mPackIDs.AddRange(FixPackCfgIDs);
            
            // Higher Priority comes first, and equal Priority falls back to ascending config ID.
            // Example: configs (Priority 5, ID 20), (5, 10) and (8, 30) end up in the order 30,
            // 10, 20.
            mPackIDs.Sort(delegate(long a, long b)
            {
                var cfgA = giftMeta.GetGiftCfg(a);
                var cfgB = giftMeta.GetGiftCfg(b);
                if (cfgA.Priority == cfgB.Priority)
                {
                    return cfgA.ID - cfgB.ID;
                }

                return cfgB.Priority - cfgA.Priority;
            });
            
            // The count is set before RefreshCells so that the list creates exactly one row per
            // pack.
            mLoopScrollContent.totalCount = mPackIDs.Count;
            mLoopScrollContent.RefreshCells();
            
            // The empty tip is visible only when the player has no COMMON packs.
            mGoEmpty.SetActive(mPackIDs.Count == 0);
        }

        private void BindItemData(PackCommonItem model, int index)
        {
            // Passing RefreshView lets a row's countdown expiry rebuild and re-sort the whole
            // window's list.
            model.BindData(mPackIDs[index],RefreshView);
        }
        
        //一个Item
        [UINodeDescribe(typeof(UIRechargePackCommon),"Root/LoopScroll/Viewport/Content/Item")]
        class PackCommonItem : UIWidget
        {
            #region components
            private GameObject mGoUIItemTemplate;

            //---------折扣图标----------
            private GameObject mGoDiscount;

            private GameObject mGoUIBtnPurchase;

            //---------倒计时-----------
            private GameObject mGoTime;

            private LoopHorizontalScrollRect mLoopScrollReward;
            private GARBEZOText mTextTitle;
            private GARBEZOText mTextDesc;
            private GARBEZOText mTextTime;
            
            private GARBEZOText mTextLimit;
            private GARBEZOImage mImageMainBg;
            private GARBEZOImage mImageBottomBg;
            private ItemUnitView mItemUnitViewMainItem;

            #endregion

            public PackCommonItem()
            {
            }

            /// <summary>
            /// Wraps an existing row GameObject.
            /// </summary>
            public PackCommonItem(GameObject go)
            {
                GameObject = go;
            }
            
            public GameObject GoUIItemTemplate          { get { return mGoUIItemTemplate;           } }
            public GameObject GoDiscount                { get { return mGoDiscount;                 } }
            public GameObject GoUIBtnPurchase           { get { return mGoUIBtnPurchase;            } }
            public GameObject GoTime                    { get { return mGoTime;                     } }
            public LoopHorizontalScrollRect LoopScrollReward            { get { return mLoopScrollReward;           } }
            public GARBEZOText TextTitle                    { get { return mTextTitle;                  } }
            public GARBEZOText TextDesc                     { get { return mTextDesc;                   } }
            public GARBEZOText TextTime                     { get { return mTextTime;                   } }
            public GARBEZOText TextLimit                    { get { return mTextLimit;                  } }
            public GARBEZOImage ImageMainBg                 { get { return mImageMainBg;                } }
            public GARBEZOImage ImageBottomBg               { get { return mImageBottomBg;              } }
            public ItemUnitView ItemUnitViewMainItem    { get { return mItemUnitViewMainItem;       } }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate               = mGo.FindByFullPath("Content/Loop Horizontal Scroll Rect/Viewport/Content/UIItemTemplate");
                mGoDiscount                     = mGo.FindByFullPath("Discount");
                mGoUIBtnPurchase                = mGo.FindByFullPath("Btn/UIBtnPurchase");
                mGoTime                         = mGo.FindByFullPath("Time");
                mLoopScrollReward               = mGo.GetComponent<LoopHorizontalScrollRect>("Content/Loop Horizontal Scroll Rect");
                mTextTitle                      = mGo.GetComponent<GARBEZOText>("Top/Title");
                mTextDesc                       = mGo.GetComponent<GARBEZOText>("Top/Desc");
                mTextTime                       = mGo.GetComponent<GARBEZOText>("Time/text_time");
                mTextLimit                      = mGo.GetComponent<GARBEZOText>("Limit/Txt");
                mImageMainBg                    = mGo.GetComponent<GARBEZOImage>("BG/Img");
                mImageBottomBg                  = mGo.GetComponent<GARBEZOImage>("BG");
                mItemUnitViewMainItem           = mGo.GetComponent<ItemUnitView>("MainItem/UIItemTemplate");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                // The purchase button lives in this row's widget container, and the reward strip
                // draws its cells through ProvideData.
                mUIBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
                LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, ProvideData);
            }

            protected override void OnHide()
            {
                // Stops the countdown so a hidden row does not keep updating mTextTime.
                UIHelper.StopTiming(mTextTime);
                mUIBtnPurchase.Hide();
            }

            /// <summary>
            /// Backing data for the horizontal reward strip. It is refilled in Refresh and indexed
            /// by ProvideData.
            /// </summary>
            private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

            private long mPackID;
            private int  mPackCfgID;
            private System.Action mOnRefresh;
            public void BindData(long packID, System.Action onRefresh)
            {
                mPackID = packID;
                // The config ID resolved here drives the texts, the items and the GameObject name.
                mPackCfgID = G.Player.GetMeta<GiftMeta>().GetGiftCfgID(mPackID);
                using (StringBuilderCache.Acquire(out var builder))
                {
                    builder.Append("RechargeItem_").Append(mPackCfgID);
                    // Example: config ID 1005 names the row "RechargeItem_1005".
                    mGo.name = builder.ToString();
                }

                mOnRefresh = onRefresh;
                Refresh();
            }
            
            
            private UIBtnPurchase mUIBtnPurchase;
            private void Refresh()
            {
                // Recycled rows may still run a timer from the pack they showed before, so the
                // timer is stopped before rebinding.
                UIHelper.StopTiming(mTextTime);         //倒计时
                mUIBtnPurchase.Show(mPackID);

                mEndowItemDatas.Clear();
                // The first item feeds the large main item view, and the remaining endow items
                // feed the reward strip.
                UIHelper.GetPackFirstAndEndowItems(mPackCfgID, out var firstItemData, out List<EndowItemData> endowItems, false);
                mEndowItemDatas.AddRange(endowItems);

                mItemUnitViewMainItem.Refresh(firstItemData);
                
                // Fills title, description, discount, main background, limit text and bottom
                // background from the pack config; the other slots are passed as null.
                UIHelper.SetPackBasicInfo(mPackCfgID, 0, mTextTitle,   mTextDesc, null, null, mGoDiscount, null, mImageMainBg, mTextLimit, null, null, mImageBottomBg, null, null, null);
                
                GiftInfo giftInfo = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(mPackID);
                // Without a GiftInfo the method returns here, before the countdown and the reward
                // strip count are updated.
                if (null == giftInfo)
                {
                    return;
                }
                long time = GameTime.Time;
                long endTime = giftInfo.EndTime;
                // The countdown is hidden by default. It is shown only when the end time is still
                // ahead and is not that fixed constant; for example, time 1000 and endTime 61000
                // leave 60000 remaining, so it shows.
                mGoTime.SetActive(false);
                if (endTime - time > 0 && endTime != 253402300799999)
                {
                    mGoTime.SetActive(true);
                    UIHelper.StartTiming(mTextTime, endTime, null, null, true, OnTimeEnd);
                }

                // The count is taken from the list refilled above, so the strip matches this
                // pack's endow items.
                mLoopScrollReward.totalCount = mEndowItemDatas.Count;
                mLoopScrollReward.RefreshCells(true);
            }

            void ProvideData(UIItemTemplate model, int index)
            {
                // The index comes from the strip and is within 0..totalCount-1 as set in Refresh.
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }
            
            void OnTimeEnd()
            {
                // When no callback was bound, nothing happens; in this window the callback is the
                // owner's RefreshView.
                mOnRefresh?.Invoke();
            }
        }
    }
    
}
