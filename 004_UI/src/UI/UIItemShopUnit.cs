/*
 * Shows one shop item as a cell: its discount, remaining purchase limit, price, original price and
 * unlock condition. Clicking the cell opens the purchase popup after a series of checks. Show
 * binds the shop item id and shop type and calls Refresh, which rebuilds every element from
 * CShopItemCfg and the player's ShopMeta and ResMeta. Registered events for resource changes,
 * purchases and shop pay point updates call Refresh again, but only when they concern the bound
 * item, its cost item or its shop type. OnLoad must have resolved the child references before Show
 * or Refresh runs, since neither checks them.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using UnityEngine;
using UnityEngine.EventSystems;
using GARBEZO.Localization;
using Logic;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO;
using GARBEZO.UI;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    // 通用商品单元格
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Shop/UIItemShopUnit.prefab")]
    public class UIItemShopUnit : UIWidget
    {
        /// <summary>
        /// Child references resolved by path in OnAutoLoad; they stay null until OnLoad runs.
        /// </summary>
        private GameObject mGoDiscount;
        private GameObject mGoNew;
        private GameObject mGoUnlock;
        private GameObject mGoPrice;
        private GameObject mGoMask;
        private GARBEZOText mTextDiscount;
        private GARBEZOText mTextLimit;
        private ItemUnitView mItemUnitView;
        private GARBEZOText mTextPrice;
        private GARBEZOImage mImagePriceIcon;
        private GARBEZOText mTextOriginalPrice;
        private GARBEZOText mTextUnlock;
        private GameObject mBtnRoot;

        public UIItemShopUnit() { }
        public UIItemShopUnit(GameObject go)
        {
            GameObject = go;
        }
        
        /// <summary>
        /// The click listener is attached to "Root", so the whole cell acts as the button. Refresh
        /// later turns its events off when the purchase limit is used up.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoDiscount = mGo.FindByFullPath ("Root/Discount");
            mGoNew = mGo.FindByFullPath ("Root/New");
            mGoUnlock = mGo.FindByFullPath ("Root/Unlock");
            mGoPrice = mGo.FindByFullPath ("Root/Price");
            mGoMask = mGo.FindByFullPath ("Root/Mask");
            mTextDiscount = mGo.GetComponent<GARBEZOText> ("Root/Discount/TextDiscount");
            mTextLimit = mGo.GetComponent<GARBEZOText> ("Root/Limit");
            mItemUnitView = mGo.GetComponent<ItemUnitView> ("Root/UIItemTemplate");
            mTextPrice = mGo.GetComponent<GARBEZOText> ("Root/Price/TextPrice");
            mImagePriceIcon = mGo.GetComponent<GARBEZOImage> ("Root/Price/TextPrice/PriceIcon");
            mTextOriginalPrice = mGo.GetComponent<GARBEZOText> ("Root/Price/TextPrice/OriginalPrice");
            mTextUnlock = mGo.GetComponent<GARBEZOText> ("Root/Unlock/Txt");
            mBtnRoot = mGo.FindByFullPath ("Root");
            UIHelper.AddListener (EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // mOriColor is the normal price colour; Refresh passes it to the colour helper so an
            // affordable price uses it.
            ColorUtility.TryParseHtmlString("#FFCF39", out mOriColor);
        }

        /// <summary>
        /// mShopItemID is set in Show. mCostID is the consume item id, set in Refresh and compared
        /// in OnResChanged. mShopId is the shop type, set in Show and filtered in
        /// OnShopPayPointUpdate.
        /// </summary>
        private int mShopItemID;
        private int mCostID;
        private int mShopId;
        private Color mOriColor;
        /// <summary>
        /// Renames the GameObject from the id, for example 1005 becomes "ShopItemUnit_1005". If the
        /// config is missing it returns after storing mShopItemID, skipping Refresh and the red
        /// point, and mShopId keeps its previous value.
        /// </summary>
        public void Show(int shopItemID)
        {
            using (StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append("ShopItemUnit_").Append(shopItemID);
                mGo.name = sb.ToString();
                mShopItemID = shopItemID;

                CShopItemCfgCfg cfg = CShopItemCfg.I(mShopItemID);
                if (cfg == null)
                {
                    return;
                }

                mShopId = cfg.ShopType;
                Refresh();

                // Attaches a New-mode red point keyed by shop type and shop item id to this cell's
                // GameObject.
                RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.ShopItem, cfg.ShopType, shopItemID, Red.RedPointMode.New, true);
            }
        }

        protected override void RegisterEvent()
        {
            // Each handler filters to this cell's item before refreshing. UnregisterEvent removes
            // all of them at once by passing this instance as the owner.
            GameEvent.EventMgr.I.RegisterEvent<int, long, string>(GameEvent.TEventType.ResChanged, OnResChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            GameEvent.EventMgr.I.RegisterEvent<List<int>>(GameEvent.TEventType.OnShopPayPointUpdate, OnShopPayPointUpdate, this);
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// mShopId is the shop type of the bound item, set in Show. Only updates whose list
        /// contains that value reach Refresh.
        /// </summary>
        private void OnShopPayPointUpdate(List<int> shopIds)
        {
            if (!shopIds.Contains(mShopId)) return;

            var cfg = CShopItemCfg.I(mShopItemID);
            // 解锁方式是商店积分，才需要重新刷新
            if (cfg.UnlockType != (int)ShopItemUnlockType.ShopPayPoint) return;

            Refresh();
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            // Only changes to the item used to pay matter, because the price colour depends on
            // whether that amount is enough.
            if (resID == mCostID)
            {
                Refresh();
            }
        }

        private void OnShopItemBuyItem(int shopItemID)
        {
            if (shopItemID != mShopItemID) return;

            Refresh();
        }

        /// <summary>
        /// Every element is set on each call, so repeated calls triggered by events overwrite
        /// earlier state. The common price and limit state is set first, and the unlock switch at
        /// the end then overrides parts of it.
        /// </summary>
        public void Refresh()
        {
            ShopMeta shopMeta = Logic.G.Player.GetMeta<ShopMeta>();
            ShopItemUnitData data = shopMeta.GetShopItemUnitData(mShopItemID);
            CShopItemCfgCfg cfgShopItem = CShopItemCfg.I(mShopItemID);

            var code = shopMeta.CheckItemHas(mShopItemID);
            // The mask covers the cell whenever CheckItemHas reports anything other than success.
            mGoMask.SetActive(code != ErrCodeCommon.ErrCodeSuccess);

            mCostID = cfgShopItem.ConsumeItem;

            // The New marker is always hidden by this method.
            mGoNew.gameObject.SetActive(false);
            mGoDiscount.SetActive(!string.IsNullOrEmpty(cfgShopItem.Discount));
            mTextDiscount.text = cfgShopItem.Discount;
            mItemUnitView.Refresh((long)cfgShopItem.ItemID, (long)cfgShopItem.BuyNum, 1);
            // Remaining purchases equal Limit minus bought, for example Limit 5 with 2 bought
            // shows 3. A Limit of 0 or less hides the label.
            int bugNum = cfgShopItem.Limit - data.buyNum;
            if (cfgShopItem.Limit > 0)
            {
                mTextLimit.gameObject.SetActive(true);
                mTextLimit.text = LocalizationMgr.Format("Text_Item_Shop_Purchase_Limit", UIHelper.ThreeDigitsCommaSeparated(bugNum));
            }
            else
            {
                mTextLimit.gameObject.SetActive(false);
            }
            // The click is disabled only for limited items with nothing left, for example Limit 5
            // with 5 bought. Unlimited items stay clickable.
            bool limitZero = cfgShopItem.Limit > 0 && bugNum <= 0;
            UIHelper.SetEventEnabled(mBtnRoot, !limitZero);

            UIHelper.SetIntText(mTextPrice, cfgShopItem.Price);
            // showObtain is false. The returned code decides between mOriColor and red for the
            // price text.
            var resCode = Logic.G.Player.GetMeta<ResMeta>().IsResEnough(mCostID, cfgShopItem.Price, showObtain: false);
            UIHelper.SetColorToSpecialOrRed(mTextPrice, mOriColor, resCode);
            // The original price is only made visible when it is above zero, but its text is
            // written in every case.
            mTextOriginalPrice.gameObject.SetActive((cfgShopItem.OriginalPrice > 0));
            UIHelper.SetIntText(mTextOriginalPrice, cfgShopItem.OriginalPrice);
            CItemCfg costItemCfg = CItem.I(cfgShopItem.ConsumeItem);
            // When the cost item has no config the icon is left unchanged from the previous
            // Refresh.
            if (costItemCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImagePriceIcon, costItemCfg.DKIcon);
            }

            // Default state before unlock rules: the price is visible and the unlock panel is
            // hidden. Unlock types other than the two cases below keep this state.
            mGoPrice.SetActive(true);
            mGoUnlock.SetActive(false);
            var unlockType = (ShopItemUnlockType)cfgShopItem.UnlockType;
            switch (unlockType)
            {
                case ShopItemUnlockType.FinishTask:
                    // 未完成任务，显示解锁条件
                    if (cfgShopItem.UnlockValue > 0 && !shopMeta.IsTaskCompleted(cfgShopItem.UnlockValue))
                    {
                        // While the task is incomplete, the price and limit are hidden and the
                        // task description is shown instead.
                        mGoPrice.SetActive(false);
                        mTextLimit.gameObject.SetActive(false);
                        mGoUnlock.SetActive(true);
                        var curTask = CFunctionUnlockTask.I(cfgShopItem.UnlockValue);
                        mTextUnlock.text = UIHelper.GetTaskDesc(curTask);
                    }
                    break;

                case ShopItemUnlockType.ShopPayPoint:
                    // Below the required pay points, the cell shows current and required values,
                    // for example 1,200 and 5,000. Unlike the task case, the price stays visible,
                    // and the limit label is blanked but not hidden.
                    long curValue = Logic.G.Player.GetMeta<ShopMeta>().GetShopPayPoint(cfgShopItem.ShopType);
                    if (curValue < cfgShopItem.UnlockValue)
                    {
                        mTextLimit.text = string.Empty;
                        mGoUnlock.SetActive(true);
                        mTextUnlock.text = LocalizationMgr.Format("Text_Shop_Unlock_Condition4"
                            , UIHelper.ThreeDigitsCommaSeparated(curValue)
                            , UIHelper.ThreeDigitsCommaSeparated(cfgShopItem.UnlockValue));
                    }
                    else
                    {
                        mGoPrice.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// The checks run in order: VIP level, then remaining limit, then ownership, then the
        /// unlock rule. The first failure shows a tip and returns. The popup opens only when all of
        /// them pass.
        /// </summary>
        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            //点击item弹出购买确认窗口
            var cfgShop = CShopItemCfg.I(mShopItemID);

            var vipMeta = G.Player.GetMeta<VipMeta>().Level;
            if (vipMeta < cfgShop.VipLevel)
            {
                UIHelper.PopTips(LocalizationMgr.Format("Text_Vip_lv_equirement", cfgShop.VipLevel));
                return;

            }

            ShopMeta shopMeta = Logic.G.Player.GetMeta<ShopMeta>();
            ShopItemUnitData data1 = shopMeta.GetShopItemUnitData(mShopItemID);

            // Same remaining-count rule as in Refresh: a limit of 0 means unlimited, and a limited
            // item with 0 or fewer left is refused.
            if (cfgShop.Limit > 0 && cfgShop.Limit - data1.buyNum <= 0)
            {
                UIHelper.PopTips("Text_Shop_goods_empty_tip");
                return;
            }
            ErrorCode code = shopMeta.CheckItemHas(mShopItemID, false);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopTips("Text_Skin_Already_Have_Tip1");
                return;
            }

            // 限制单纯购买行为
            var unlockType = (ShopItemUnlockType)cfgShop.UnlockType;
            switch (unlockType)
            {
                case ShopItemUnlockType.FinishTask:
                    if (cfgShop.UnlockValue > 0 && !shopMeta.IsTaskCompleted(cfgShop.UnlockValue))
                    {
                        UIHelper.PopTips("Text_Route_Shop_Not_Buy_Tips");
                        return;
                    }
                    break;

                case ShopItemUnlockType.ShopPayPoint:
                    var currValue = Logic.G.Player.GetMeta<ShopMeta>().GetShopPayPoint(cfgShop.ShopType);
                    if (currValue < cfgShop.UnlockValue)
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeShopItemPayPointNotEnough);
                        return;
                    }
                    break;
            }

            // The popup receives only the shop item id.
            WndMgr.Show<UIItemShopPop>(new UIItemShopPopData { ShopItemID = mShopItemID });
        }
    }
}
