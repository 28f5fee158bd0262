/*
 * Holds one of three buttons for an item, chosen in Refresh. The use button shows when the item is
 * owned, the gain button when it has no buy price type, and the gem buy button otherwise. Gem
 * buying goes through ShopMeta.BuyItem. The OnShopItemBuyItem event is filtered to this item's
 * shop entry; it shows a tip when use info is set and raises OnUseClick for gift packs. Refresh
 * must run before any click, since the handlers read mCfgID and mShopItemUseInfo.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using alteria;

namespace UI
{
    public class UIShopBuyAndUseBtn : UIWidget
    {
        private GameObject mGoUIBtnGemUnlock;
        private GameObject mGoUIBtnCommon;
        private GameObject mBtnUIBtnCommon;
        private GameObject mBtnGain;

        private UIBtnGemUnlock UIBtnGem;
        private int mCfgID;
        /// <summary>
        /// May be null; then the purchase tip is skipped and no use request is sent.
        /// </summary>
        private alteria.ShopItemUseInfo mShopItemUseInfo;

        /// <summary>
        /// Receives the item config id. It is raised on every use click and after buying a gift
        /// pack.
        /// </summary>
        public event Action<int> OnUseClick;

        public UIShopBuyAndUseBtn()
        {
        }

        public UIShopBuyAndUseBtn(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("UIBtnGemUnlock");
            mGoUIBtnCommon = GameObject.FindByFullPath("UIBtnCommon");
            // Same object as mGoUIBtnCommon: one field is used to toggle visibility and the other
            // carries the click listener.
            mBtnUIBtnCommon = GameObject.FindByFullPath("UIBtnCommon");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger ,false);
            mBtnGain = GameObject.FindByFullPath("UIBtnGain");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGain, OnBtnGainTrigger, false);

        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The gem button wrapper is built only after OnAutoLoad has found its object, and it
            // is shown and hidden along with this widget.
            UIBtnGem = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this as owner, so UnregisterEvent(this) removes it.
            EventMgr.I.RegisterEvent<Int32>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
        }

        protected override void OnShow()
        {
            base.OnShow();
            UIBtnGem.Show();
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIBtnGem.Hide();
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        public void Refresh(int cfgID, alteria.ShopItemUseInfo shopItemUseInfo)
        {
            Show();
            mCfgID = cfgID;
            mShopItemUseInfo = shopItemUseInfo;
            // Ownership counts only White quality; an owned item shows just the use button and
            // skips the price lookup.
            if (G.Player.GetMeta<StorageMeta>().GetItemNum(cfgID, alteria.ItemQualityType.White) > 0)
            {
                mGoUIBtnCommon.SetActive(true);
                mBtnGain.SetActive(false);
                mGoUIBtnGemUnlock.SetActive(false);
                return;
            }
            mGoUIBtnCommon.SetActive(false);
            var (priceType, price) = ItemUtils.GetBuyItemCost(cfgID);
            // A price type of 0 shows the gain button instead of a price.
            if (priceType == 0)
            {
                mBtnGain.SetActive(true);
                mGoUIBtnGemUnlock.SetActive(false);
                return;
            }
            mBtnGain.SetActive(false);
            mGoUIBtnGemUnlock.SetActive(true);
            UIBtnGem.ShowGem(price, OnClickBuyItem);
        }

        private void OnShopItemBuyItem(int shopItemID)
        {
            // The event fires for every shop item, so it is matched against this item's shop
            // entry; an unmapped item gives 0.
            if (CShopItemCfg.Instance.ShopItemIndexID.GetValueOrDefault(mCfgID) != shopItemID)
            {
                return;
            }
            var itemCfg = CItem.I(mCfgID);
            if (mShopItemUseInfo != null)
            {
                var shopItemCfg = CShopItemCfg.I(shopItemID);
                UIHelper.PopTips(LocalizationMgr.Format("Text_buy_use_tip", LocalizationMgr.Get(itemCfg.Name), shopItemCfg.BuyNum));
            }

            // A bought gift pack raises OnUseClick with its config id.
            if (itemCfg.Type == (int)ItemType.GiftPack)
            {
                OnUseClick?.Invoke(mCfgID);
            }
        }

        private void OnClickBuyItem()
        {
            int shopItemID = CShopItemCfg.Instance.ShopItemIndexID.GetValueOrDefault(mCfgID);
            // 0 means the item has no shop entry, so nothing is bought.
            if (shopItemID == 0)
            {
                return;
            }

            // Buys a quantity of 1; a false result is passed to CheckErrorCode.
            ErrorCode errorCode = G.Player.GetMeta<ShopMeta>().BuyItem(shopItemID, 1, mShopItemUseInfo);
            if (!errorCode)
            {
                UIHelper.CheckErrorCode(errorCode);
            }
        }

        private void OnBtnUIBtnCommonTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Raised before the type check, so gift packs also raise it here but send no use
            // request.
            OnUseClick?.Invoke(mCfgID);
            var storageMeta = G.Player.GetMeta<StorageMeta>();
            alteria.ItemData itemData = storageMeta.GetItemDataByConfigID(mCfgID);
            if (CItem.I(mCfgID).Type != (int)ItemType.GiftPack)
            {
                // Without use info there is no target to use the item on, so no request is sent.
                // Assumes the stored item data exists whenever the use button is showing.
                if (mShopItemUseInfo == null)
                {
                    return;
                }
                ErrorCode errorCode = storageMeta.ReqUseItem(mShopItemUseInfo.useTarget, mShopItemUseInfo.targetID, itemData.ID, 1, mShopItemUseInfo.extraInfo);
                if (!errorCode)
                {
                    UIHelper.PopErrCodeTips(errorCode);
                }       
            }
        }
        
        private void OnBtnGainTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens the item's obtain view for a quantity of 1.
            UIHelper.ShowItemObtain(mCfgID, 1);
        }
    }
}
