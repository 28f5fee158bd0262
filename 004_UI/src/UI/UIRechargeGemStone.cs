/*
 * Lists the gem packs of one pack-type config entry and lets the player buy them. RefreshView
 * fills mPackIDs, and the loop scroll calls ProvideData for each visible row, which hands the pack
 * ID to a RechargeGemItem. Each item draws the price, gem count and icon, a marker shown while its
 * mall count is zero, and a points badge while the recharge point activity is open. Tapping a row
 * sends a buy request. A BuyGiftSuccess event for a listed pack rebuilds the list so the rows
 * redraw with current counts.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;
using UI;
using Utils;

namespace UI
{
    [Identifier(1979193625)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeGemStone.prefab", "Window", UILabel.Popup)]
    public class UIRechargeGemStone : UIBase
    {
    /// <summary>
    /// One row of the list. It holds the pack ID it shows and redraws from config and player data
    /// on each Show.
    /// </summary>
    private class RechargeGemItem : UIWidget
    {
        private GameObject mGoDouble;
        private GameObject mGoIntegral;
        private GARBEZO.UI.GARBEZOText mTextPriceNum;
        private GARBEZO.UI.GARBEZOImage mImageRwdIcon;
        private GARBEZO.UI.GARBEZOImage mImageIcon;
        private GARBEZO.UI.GARBEZOText mTextGemNum;
        private GARBEZO.UI.GARBEZOText mTextIntegral;
        private GARBEZO.UI.GARBEZOImage mImageIntegralIcon;
        /// <summary>
        /// Pack config ID set by Show and read by Refresh and the buy handler.
        /// </summary>
        private int mPackID;
        public RechargeGemItem() {}
        public RechargeGemItem(GameObject go){ this.GameObject = go; }
        public GameObject GoDouble{get{return mGoDouble;}}
        public GameObject GoIntegral{get{return mGoIntegral;}}
        public GARBEZO.UI.GARBEZOText TextPriceNum{get{return mTextPriceNum;}}
        public GARBEZO.UI.GARBEZOImage ImageRwdIcon{get{return mImageRwdIcon;}}
        public GARBEZO.UI.GARBEZOImage ImageIcon{get{return mImageIcon;}}
        public GARBEZO.UI.GARBEZOText TextGemNum{get{return mTextGemNum;}}
        public GARBEZO.UI.GARBEZOText TextIntegral{get{return mTextIntegral;}}
        public GARBEZO.UI.GARBEZOImage ImageIntegralIcon{get{return mImageIntegralIcon;}}
        private void OnAutoLoad()
{
this.mGoDouble = GameObjectExtensions.FindByFullPath(mGo, "Double");
this.mGoIntegral = GameObjectExtensions.FindByFullPath(mGo, "Integral");
this.mTextPriceNum = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Price/Num");
this.mImageRwdIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Reward/Icon");
this.mImageIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Icon");
this.mTextGemNum = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Reward/Num");
this.mTextIntegral = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Integral/Txt");
this.mImageIntegralIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Integral/Icon");
// The whole row is the tap target rather than a child button.
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mGo, this.OnBtnItemTrigger);
}
        protected override void OnLoad()
        {
            OnAutoLoad();

        }

        public void Show(int packID)
        {
            mPackID = packID;
            Refresh();
        }

        private void Refresh()
        {
            // Only the gem count is used; the endow item output is discarded.
            UIHelper.GetPackGemAndEndowItemInfos(mPackID, out var gemNum, out _);
            // Most arguments are null, so only the price, gem count and icon are set.
            UIHelper.SetPackBasicInfo(mPackID,gemNum,null,null,mTextPriceNum,mTextGemNum,null,mImageIcon, null, null, null, null,null,null,null,null);

            var num = G.Player.GetMeta<GiftMeta>().GetMallItemNum(mPackID);
            // The marker is visible only while GetMallItemNum reports zero for this pack.
            mGoDouble.SetActive(num == 0);
            // Hidden first so that only the activity check below can turn the badge on, including
            // for a row that earlier showed another pack.
            mGoIntegral.SetActive(false);
            

            if (G.Player.GetMeta<ActivityMeta>().IsRechargePointActivityOpen)
            {
                // A missing pack config gives an empty price string instead of null.
                var points = UIHelper.GetRechargePoint(CPack.I(mPackID)?.Price ?? "",mPackID);
                mGoIntegral.SetActive(points > 0);
                UIHelper.SetIntText(mTextIntegral,points);
            }

        }

        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            // No request is sent for a pack without config.
            if (CPack.I(mPackID) == null)
            {
                return;
            }

            // The result comes back through OnItemBought.
            G.Player.GetMeta<GiftMeta>().ReqBuyGift(mPackID, null,OnItemBought);
        }

        private void OnItemBought(ErrorCode errCode, string message)
        {
            // Any nonzero code shows the message passed to the callback instead of the success
            // tip.
            if (errCode != 0)
            {
                UIHelper.PopTips(message);
                return;
            }

            UIHelper.PopTips("Text_PAY_SUCCESS");
        }
    }
        protected GameObject mGoItem;
protected UnityEngine.UI.LoopVerticalScrollRect mLoopScrollContent;
private void OnAutoLoad()
{
this.mGoItem = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Content/LoopScroll/Viewport/Content/Item");
this.mLoopScrollContent = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(base.GameObject, "Root/Content/LoopScroll");
}
        /// <summary>
        /// Pack config IDs in display order; a row index maps directly into this list.
        /// </summary>
        private List<int> mPackIDs = new List<int>();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Rows use mGoItem as their template and are filled through ProvideData.
            LoopScrollFactory.Create<RechargeGemItem>(this.mLoopScrollContent, this.mGoItem, ProvideData,
                this.WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBuyGiftSuccess(long giftID,int giftCfgID)
        {
            // Purchases of packs that are not in this list cause no redraw.
            if (mPackIDs.Contains(giftCfgID))
            {
                RefreshView();
            }
        }
        private void RefreshView()
        {
            // Cleared first so the list keeps no IDs from an earlier show.
            mPackIDs.Clear();
            var packInfo = CPackTypeInfo.I(5);
            // With no config entry the list stays empty and the scroll shows zero rows.
            if (packInfo != null)
            {
                mPackIDs.AddRange(packInfo.Content);
            }
            this.mLoopScrollContent.totalCount = mPackIDs.Count;
            // Redraws the visible rows so each item's Refresh runs again with current purchase
            // counts.
            this.mLoopScrollContent.RefreshCells();
        }
        private void ProvideData(RechargeGemItem model, int index)
        {
            // Guards against row indexes outside the current list.
            if (index < 0 || index >= mPackIDs.Count)
            {
                return;
            }
            model.Show(mPackIDs[index]);
        }
    }
}
