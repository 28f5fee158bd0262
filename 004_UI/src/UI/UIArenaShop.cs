// ------------------------------------------------------------
// This file is generated automatically, please do not modify it
// Generation time: 2025/07/23 17:39:59
// ------------------------------------------------------------
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using GARBEZO;
using GARBEZO.UI;
using Logic;

namespace UI
{
	/// <summary>
	/// A shop window that lists the current arena shop's items in a recycled vertical scroll list
	/// and counts down to the end of the arena season. OnLoad binds the list to ProvideData, which
	/// reads from mShopItemIDs. RefreshView is the single rebuild path: it sets the header,
	/// rebuilds the item list through RefreshContent and restarts the countdown. The item-refresh,
	/// matching shop-refresh, season-change and timer-end events all call it. mReadShopTypeID
	/// records whose new-item markers to clear; ReadNewShopItem fires for it when the shop type
	/// changes and when the window hides.
	/// </summary>
	[GameCommon.IdentifierAttribute(-166187792), UIDescribeAttribute("Assets/Res/UI/Prefab/Shop/UIArenaShop.prefab", "Window", UILabel.S0)]
	public class UIArenaShop : UIBase<UIShopTabData>
	{
		#region 组件自动创建代码
		protected GameObject mGoUIAllianceShopItem;
		protected GameObject mGoTime;
		protected GARBEZOText mTextTime;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScroll;
		protected GARBEZOImage mImageBg;
		protected GARBEZOText mTextTitle;
		protected GARBEZOText mTextDesc;
		protected Utils.EffectDisplay mEffectDisplayRole;

		private void OnAutoLoad()
		{
			mGoUIAllianceShopItem = GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/UIAllianceShopItem");
			mGoTime = GameObject.FindByFullPath("Root/Time");
			mTextTime = GameObject.GetComponent<GARBEZOText>("Root/Time/Text");
			mLoopVerticalScrollRectLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/LoopScroll");
			mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/bg");
			mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/txt_title");
			mTextDesc = GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
			mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/HeroMask/Role");
		}
		#endregion
		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<UIShopTemplate>(mLoopVerticalScrollRectLoopScroll, mGoUIAllianceShopItem, ProvideData, WidgetContainer);
		}
		
		protected override void OnShown()
		{
			base.OnShown();
			
			// Reset to zero so the first RefreshContent adopts the current shop type without
			// firing a read event.
			mReadShopTypeID = default;
			RefreshView();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			
			// Stops the countdown started in RefreshView, so its OnTimeEnd callback cannot rebuild
			// the view while the window is hidden.
			UIHelper.StopTiming(mTextTime);
			
			// 关闭时 把新物品清除 
			ReadNewShopItem();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			
			GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
			GameEvent.EventMgr.I.RegisterEvent<HashSet<int>>(GameEvent.TEventType.OnShopRefresh, OnShopRefresh, this);
			GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnArenaSeasonNumChanged, OnArenaSeasonNumChanged, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		
		// 竞技场赛季号改变
		private void OnArenaSeasonNumChanged()
		{
			// Season number maps to an arena config, whose Shop becomes the new Data.ShopID, so
			// later refreshes also read the new season's shop.
			int arenaCfgID = GameCommon.ArenaUtils.GetArenaCfgIDBySeason(Logic.G.Player.GetMeta<ArenaMeta>().SeasonNum);
			Data.ShopID = GameCommon.Cfg.CArena.I(arenaCfgID).Shop;
			RefreshView();
		}

		private void OnShopItemBuyItem(int shopItemID)
		{
		}

		private void OnShopItemRefresh()
		{
			RefreshView();
		}

		private void OnShopRefresh(HashSet<int> shopIdHashSet)
		{
			// Refreshes that concern only other shops are ignored.
			if (!shopIdHashSet.Contains(Data.ShopID))
			{
				return;
			}
			RefreshView();
		}

		private void OnTimeEnd()
		{
			RefreshView();
		}

		private void RefreshView()
		{
			UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc, mImageBg, mEffectDisplayRole);

			// Stopped before the rebuild and restarted below only when needed, so at most one
			// countdown drives mTextTime.
			UIHelper.StopTiming(mTextTime);
			
			RefreshContent();
			
			// 刷新倒计时
			{
				long endSeasonTime = Logic.G.Player.GetMeta<ArenaMeta>().SeasonEndTime;
				// 发邮件那一秒的判定，此时应关闭倒计时
				if (endSeasonTime > GameCommon.GameTime.Time)
				{
    				UIHelper.StartTiming(mTextTime, endSeasonTime, "Text_Item_Shop_Refresh_Tips", endText: null, true, OnTimeEnd, onUpdateFormat: null, false, 1);
				}
			}
		}

		private void RefreshContent()
		{
			GameCommon.Cfg.CShopGroupCfgCfg cfg = GameCommon.Cfg.CShopGroupCfg.I(Data.ShopID);
			
			if (cfg == null)
			{
				D.I?.Error($"shopGroupCfg is null, shopID:{Data.ShopID}");
				return;
			}

			// Only the first shop type in the group is shown; First() throws on an empty Content.
			int shopTypeID = cfg.Content.First();
			// For example, the first refresh after showing stores type 5 with no event; if a later
			// refresh yields type 6, read-markers fire for 5 and then 6 is stored.
			if (mReadShopTypeID == 0)
			{
				mReadShopTypeID = shopTypeID;
			}
			if (mReadShopTypeID != shopTypeID)
			{
				ReadNewShopItem();
			}
			mReadShopTypeID = shopTypeID;
			
			mShopItemIDs.Clear();
			mShopItemIDs.AddRange(Logic.G.Player.GetMeta<ShopMeta>().GetShopTypeLegalItemIDs(shopTypeID));

			// Sorting happens before the selected-item lookup, so the index found matches the
			// displayed order.
			mShopItemIDs.Sort(UIHelper.CompareShopItem);
			mLoopVerticalScrollRectLoopScroll.totalCount = mShopItemIDs.Count;
			int index = 0;
			// A preselected item is used once and then cleared, so later refreshes start from
			// index 0.
			if (Data.selectedShopItemID != 0)
			{
				index = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
				Data.selectedShopItemID = 0;
			}
			mLoopVerticalScrollRectLoopScroll.RefreshCells(index);
		}

		private void ProvideData(UIShopTemplate model, int index)
		{
			// Indexes outside the current list leave the cell unchanged.
			if (index >= mShopItemIDs.Count || index < 0)
			{
				return;
			}
			model.Show(mShopItemIDs[index]);
		}

		private void ReadNewShopItem()
		{
			// Fires for the type recorded in mReadShopTypeID, which in OnHidden is the last type
			// displayed.
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.ReadNewShopItem, mReadShopTypeID);
		}

		private int mReadShopTypeID;
		private List<int> mShopItemIDs = new List<int>(); // 当前显示界面的物品ID
	}
}

// Tabs = 1, start at Line = 29, TableCount = 8
// All Fields:
// GameObject	mGoUIAllianceShopItem	Root/Content/LoopScroll/Viewport/UIAllianceShopItem
// GameObject	mGoTime	Root/Time
// GARBEZOText	mTextTime	Root/Time/Text
// LoopVerticalScrollRect	mLoopVerticalScrollRectLoopScroll	Root/Content/LoopScroll
// GARBEZOImage	mImageBg	Root/bg
// GARBEZOText	mTextTitle	Root/txt_title
// GARBEZOText	mTextDesc	Root/txt_desc
// Utils.EffectDisplay	mEffectDisplayRole	Root/HeroMask/Role
// end
