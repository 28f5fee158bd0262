/*
 * Shows the items of one shop, chosen by Data.ShopID, in a recycling vertical list, with a title,
 * description, background, character effect and refresh countdown. RefreshView sets the header and
 * countdown through UIHelper.SetShopBasicInfo and then calls RefreshContent. RefreshContent
 * rebuilds mShopItemIDs, sets the list's total count and redraws the cells. ProvideData binds each
 * cell by index into mShopItemIDs, so the list must be rebuilt before the scroll redraws.
 * RefreshView runs on show, when the countdown ends, on item refresh events, and on shop refresh
 * events that include this shop.
 */
using System;
using System.Collections.Generic;
using GARBEZO;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using UnityEngine;
using UI;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using Utils;
using System.Linq;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIBlackMarketShop.prefab", "Window", UILabel.Window)] 
    [Identifier(427313860)]
    public class UIBlackMarketShop : UIBase<UIShopTabData>
    {
        #region 自动生成
		protected GameObject mGoUIItemShopUnit;
		protected GameObject mGoTime;
		protected GARBEZOText mTextTime;
		protected LoopVerticalScrollRect mLoopScrollContent;
		protected GARBEZOImage mImageBg;
		protected GARBEZOText mTextTitle;
		protected GARBEZOText mTextDesc;
		protected EffectDisplay mEffectDisplayRole;

		private void OnAutoLoad()
		{
			mGoUIItemShopUnit = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIItemShopUnit");
			mGoTime = GameObject.FindByFullPath("Root/Time");
			mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Time/Time");
			mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopScroll");
			mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/bg");
			mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/txt_title");
			mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
			mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/HeroMask/Role");
		}
		#endregion
        
        /// <summary>
        /// Holds the sorted item IDs behind the scroll cells, in the same index order as the cells.
        /// It is cleared and refilled on each RefreshContent.
        /// </summary>
        private List<int> mShopItemIDs = new List<int>();
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Registers ProvideData as the callback that fills each cell the scroll creates from
            // the UIItemShopUnit template.
            LoopScrollFactory.Create<UIItemShopUnit>(mLoopScrollContent, mGoUIItemShopUnit, ProvideData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // Stops the countdown while the window is hidden. The next OnShown restarts it through
            // RefreshView.
            mTextTime.StopTiming();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnShopRefresh, OnShopRefresh, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnShopItemBuyItem(int shopItemID) { }

        private void OnShopItemRefresh()
        {
            RefreshView();
        }
        
        private void OnShopRefresh(HashSet<int> shopIdHashSet)
        {
            // The event carries the set of shop IDs that changed, and this window redraws only
            // when its own shop is in that set.
            if (!shopIdHashSet.Contains(Data.ShopID)) return;
            RefreshView();
        }

        private void RefreshView()
        {
            UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc, mImageBg, mEffectDisplayRole,
                mTextTime,
                OnTimeEnd,
                OnUpdateFormat,
                mGoTime);
            RefreshContent();
        }

        private string OnUpdateFormat(long leftTime)
        {
            // Turns the remaining time into the localized refresh tip. The time is first formatted
            // by UIHelper.GetFormatTime.
            return GARBEZO.Localization.LocalizationMgr.Format("Text_Item_Shop_Refresh_Tips",
                                                       UIHelper.GetFormatTime(leftTime));
        }
        
        private void OnTimeEnd()
        {
            // When the countdown runs out, the header and the item list are read again.
            RefreshView();
        }

        private void RefreshContent()
        {
            var shopGroupCfg = CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg == null)
            {
                // When the shop group config is missing, the error is logged and the list keeps
                // its current contents.
                D.I?.Error($"shopGroupCfg is null, shopID:{Data.ShopID}");
                return;
            }
            
            // Only the first shop type in the group is shown. Content must hold at least one
            // entry, because LINQ First throws on an empty sequence.
            var firstShopTypeID = shopGroupCfg.Content.First();

            mShopItemIDs.Clear();
            mShopItemIDs.AddRange(G.Player.GetMeta<ShopMeta>().GetShopTypeLegalItemIDs(firstShopTypeID));
            mShopItemIDs.Sort(UIHelper.CompareShopItem);

            // The count is set after the ID list is rebuilt, so each index the scroll passes to
            // ProvideData stays inside mShopItemIDs.
            mLoopScrollContent.totalCount = mShopItemIDs.Count;
            
            var index = 0;
            // A nonzero selectedShopItemID starts the list at that item's index, and it is then
            // reset to 0 so later refreshes start at index 0. For example, if GetItemIndex returns
            // 5, RefreshCells(5) is called this time and RefreshCells(0) on the next refresh.
            if (Data.selectedShopItemID != 0)
            {
                index = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
                Data.selectedShopItemID = 0;
            }
            
            mLoopScrollContent.RefreshCells(index);
        }

        private void ProvideData(UIItemShopUnit model, int index)
        {
            model.Show(mShopItemIDs[index]);
        }
    }
}
