/*
 * Shows one shop group: it takes the first shop type in the group config, lists that type's legal
 * items sorted by UIHelper.CompareShopItem in a loop scroll, and fills the title, description,
 * background, role effect and countdown. RefreshView runs on show, on countdown end, on the
 * item-refresh event, and on the shop-refresh event when that event names this shop.
 * mReadShopTypeID tracks the type being viewed. ReadNewShopItem is fired for the old type when the
 * viewed type changes, and for the current type when the window hides. ProvideData reads the
 * cached sorted IDs, so scrolling never re-sorts the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1330512906)]
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIItemShop.prefab", "Window", UILabel.Normal)]
    public class UIItemShop : UIBase<UIShopTabData>
    {
        protected  GameObject mGoUIItemShopUnit;
        protected  GameObject mGoTime;
        protected  UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
        protected  GARBEZO.UI.GARBEZOText mTextTime;
        protected  GARBEZO.UI.GARBEZOText mTextTitle;
        protected  GARBEZO.UI.GARBEZOText mTextDesc;
        protected  Utils.EffectDisplay mEffectDisplayRole;
        protected  GARBEZO.UI.GARBEZOImage mImageBg;
        
        // 内容缓存 - 解决滚动时重复计算排序的问题
        private  List<int> mShopItemIDs = new List<int>();
        
        // 页签学习标记 - 记录当前UI正在查看的canReadTypeID
        private  int mReadShopTypeID;
     
        //Load Label[控件][Root]
        private  void OnAutoLoad()
        {
            mGoUIItemShopUnit= GameObject.FindByFullPath("Root/Content/LoopScroll/Viewport/Content/UIItemShopUnit") ;
            mGoTime= GameObject.FindByFullPath("Root/Time") ;
            mLoopScrollContent= GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Content/LoopScroll") ;
            mTextTime= GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Time/Time") ;
            mTextTitle= GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/txt_title") ;
            mTextDesc= GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/txt_desc") ;
            mEffectDisplayRole= GameObject.GetComponent<Utils.EffectDisplay>("Root/HeroMask/Role") ;
            mImageBg= GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/bg") ;

        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIItemShopUnit>(mLoopScrollContent, mGoUIItemShopUnit, ProvideData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Resetting to 0 lets the first RefreshContent adopt the current type without firing a
            // read event.
            mReadShopTypeID = 0;
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            // On hide the countdown stops, the viewed type is marked read, and the cells are
            // cleared.
            UIHelper.StopTiming(mTextTime);
            ReadNewShopItem();
            mLoopScrollContent.ClearCells();
        }

        // ======================================
        // 事件注册
        // ======================================
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            // Every handler is registered with this as owner, so UnregisterEvent(this) removes all
            // of them at once.
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnShopRefresh, OnShopRefresh, this);
        }

        // ======================================
        // 事件反注册
        // ======================================
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        // ======================================
        // 事件处理
        // ======================================
        
        private void OnShopItemBuyItem(int shopItemID)
        {
        }
        
        private void OnShopItemRefresh()
        {
            RefreshView();
        }
        
        private void OnShopRefresh(HashSet<int> shopIdHashSet)
        {
            // The event names the shops that were refreshed; a refresh of any other shop is
            // ignored.
            if (!shopIdHashSet.Contains(Data.ShopID))
            {
                return;
            }
            
            RefreshView();
        }
        
        
        // 刷新整个界面
        private void RefreshView()
        {
            // OnUpdateFormat builds the countdown text, and OnTimeEnd rebuilds the view when the
            // countdown reaches zero.
            UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc, mImageBg, mEffectDisplayRole, mTextTime, OnTimeEnd, OnUpdateFormat, mGoTime, 0);
            RefreshContent();
        }

        /// <summary>
        /// 读一次新商品 - 表示玩家已经查看过当前canReadTypeID的新商品, 清除小红点
        /// </summary>
        private void ReadNewShopItem()
        {
            EventMgr.I.FireEvent(TEventType.ReadNewShopItem, mReadShopTypeID);
        }
        
        // 倒计时格式化
        private string OnUpdateFormat(long leftTime)
        {
            // The default tip key is replaced when the group's first shop type uses the guild
            // auction refresh type.
            var noTip = "Text_Item_Shop_Refresh_Tips";
            var sgCfg = CShopGroupCfg.I(Data.ShopID);
            if (sgCfg != null)
            {
                var shopCfg = CShopCfg.I(sgCfg.Content.First());
                if (shopCfg != null && shopCfg.RefreshType == (int)GameCommon.Const.ShopRefreshType.Other_Guild_Auction)
                {
                    noTip = "Text_Guild_Trap_State_3";
                }
            }
            // The formatted remaining time is inserted into the chosen key's format string.
            return noTip.Format(UIHelper.GetFormatTime(leftTime, true, true, true));
        }
        
        private void OnTimeEnd()
        {
            RefreshView();
        }

        private void RefreshContent()
        {
            var shopGroupCfg = CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg == null)
            {
                D.I?.Error($"shopGroupCfg is null, shopID:{Data.ShopID}");
                return;
            }
            
            // 优先刷新新的canReadType的商品列表
            var readableShopTypeID = shopGroupCfg.Content.First();
            // A value of 0 means no type has been recorded since the window was shown.
            if (mReadShopTypeID == 0)
            {
                mReadShopTypeID = readableShopTypeID;
            }
            
            // 有可查看的新页签
            if (mReadShopTypeID != readableShopTypeID)
            {
                // For example, shown on type 5 and then refreshed with 6 first: the read event
                // fires with 5, and then 6 is stored.
                ReadNewShopItem();
            }
            
            mReadShopTypeID = readableShopTypeID;
            
            // 构建商品ID列表（缓存）
            mShopItemIDs.Clear();
            // The list is rebuilt on every refresh, so items added or removed by the shop appear
            // in the next sort.
            mShopItemIDs.AddRange(G.Player.GetMeta<ShopMeta>().GetShopTypeLegalItemIDs(readableShopTypeID));
            mShopItemIDs.Sort(UIHelper.CompareShopItem);
            mLoopScrollContent.totalCount = mShopItemIDs.Count;
            
            int showIndex = 0;
            
            // 刷新对齐ID
            if (Data.selectedShopItemID != 0)
            {
                // The selected item's position in the sorted list is used, and the ID is reset so
                // later refreshes do not jump back to it.
                showIndex = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
                Data.selectedShopItemID = 0;
            }
            
            // showIndex stays 0 when no item was selected.
            mLoopScrollContent.RefreshCells(showIndex);
        }

        private void ProvideData(UIItemShopUnit model, int index)
        {
            // The index comes from the scroll, whose totalCount was set from this same list.
            model.Show(mShopItemIDs[index]);
        }


    }
}
