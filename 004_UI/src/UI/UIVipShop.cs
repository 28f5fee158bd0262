/*
 * Shows one shop's items in a recycling vertical scroll and keeps the list current. OnLoad binds
 * the nodes and registers ProvideData as the cell filler. Showing the window, an item refresh, a
 * refresh of this shop or the end of the countdown all run RefreshView. RefreshView sets the
 * header and timer through UIHelper, then rebuilds mShopItemIDs from the player's ShopMeta. Cells
 * read mShopItemIDs by index, so the list and totalCount are updated together before any cell
 * refresh.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-864505914)]
    [UIDescribe("Assets/Res/UI/Prefab/Shop/UIVipShop.prefab", "Window", UILabel.Window)]
    public partial class UIVipShop : UIBase<UIShopTabData>
    {
        private int mShopTypeID;
        /// <summary>
        /// Backing list for the scroll cells. ProvideData indexes it, so it is cleared and refilled
        /// in place.
        /// </summary>
        private List<int> mShopItemIDs = new List<int>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIShopTemplate>(mLoopScrollContent, mGoUIShopTemplate, ProvideData,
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
            // Stops the countdown that SetShopBasicInfo started on mTextTime. Clearing cells means
            // the next show rebuilds them.
            UIHelper.StopTiming(mTextTime);
            mLoopScrollContent.ClearCells();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OnShopItemRefresh, OnShopItemRefresh, this);
            EventMgr.I.RegisterEvent<HashSet<int> >(TEventType.OnShopRefresh, OnShopRefresh, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner, which covers all three
            // from RegisterEvent.
            EventMgr.I.UnregisterEvent(this);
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
            // Refreshes for other shops are ignored. For example, a set of {3, 7} with ShopID 5
            // returns without redrawing.
            if (!shopIdHashSet.Contains(Data.ShopID))
            {
                return;
            }

            RefreshView();
        }

        private void RefreshView()
        {
            UIHelper.SetShopBasicInfo(Data.ShopID, mTextTitle, mTextDesc, mImageBg, mEffectDisplayRole, mTextTime,
                OnTimeEnd, OnUpdateFormat, mGoTime);
            RefreshContent();
        }

        private string OnUpdateFormat(long leftTime)
        {
            return LocalizationMgr.Format("Text_Item_Shop_Refresh_Tips", UIHelper.GetFormatTime(leftTime));
        }

        private void OnTimeEnd()
        {
            // When the refresh countdown runs out, the whole view is rebuilt, both header and
            // items.
            RefreshView();
        }

        private void RefreshContent()
        {
            var shopGroupCfg = CShopGroupCfg.I(Data.ShopID);
            if (shopGroupCfg == null)
            {
                D.I?.Error(string.Format("shopGroupCfg is null, shopID:{0}", Data.ShopID));
                return;
            }

            // Only the first shop type in the group is shown. First throws if Content is empty.
            var shopTypeID = shopGroupCfg.Content.First();
            mShopTypeID = shopTypeID;
            mShopItemIDs.Clear();
            mShopItemIDs.AddRange(G.Player.GetMeta<ShopMeta>().GetShopTypeLegalItemIDs(shopTypeID));
            mLoopScrollContent.totalCount = mShopItemIDs.Count;

            // A pending selection scrolls to that item's index once. It is then reset to 0, so
            // later refreshes do not jump back to it.
            if (mShopItemIDs.Count > 0 && Data.selectedShopItemID > 0)
            {
                var index = UIShopTabData.GetItemIndex(mShopItemIDs, Data.selectedShopItemID);
                Data.selectedShopItemID = 0;
                mLoopScrollContent.RefreshCells(index);

                return;
            }

            mLoopScrollContent.RefreshCells();
        }

        private void ProvideData(UIShopTemplate model, int index)
        {
            // The index runs from 0 up to totalCount, which RefreshContent sets to
            // mShopItemIDs.Count.
            model.Show(mShopItemIDs[index]);
        }
    }
}
