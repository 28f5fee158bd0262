/*
 * A shop item cell widget. When it loads, it binds its prefab children and registers a
 * pointer-down handler on Root. `Show(id)` stores the shop item id, renames the GameObject and
 * calls `Refresh`, which reads the item config and the player metas to choose one display state:
 * VIP lock, sold out, an unlock requirement, or the price. Events for resource changes, purchases
 * of this item, and pay-point updates of its shop run `Refresh` again; they are filtered by ids
 * that the last `Refresh` cached. Pressing the cell repeats the same checks in order and either
 * pops a tip or opens the purchase popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using GameEvent;
using Const = GameCommon.Const;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Shop/UIShopTemplate.prefab")]
    public class UIShopTemplate : UIWidget
    {
        //auto generated code
        private GameObject mGoSoldout;
        private GameObject mGoDiscount;
        private GameObject mGoPrice;
        private GameObject mGoUnlock;
        private GameObject mGoMask;
        private GARBEZOText mTextLimit;
        private ItemUnitView mItemUnitView;
        private GARBEZOText mTextDiscount;
        private GARBEZOText mTextPrice;
        private GARBEZOImage mImagePriceIcon;
        private GARBEZOText mTextLock;
        private GARBEZOText mTextUnlock;
        private GameObject mBtnRoot;

        public UIShopTemplate(){}
        /// <summary>
        /// Wraps an already instantiated GameObject instead of loading the prefab.
        /// </summary>
        public UIShopTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        /// <summary>
        /// Each path must match the prefab hierarchy exactly; the fields stay unbound if a child is
        /// renamed or moved.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSoldout = mGo.FindByFullPath("Root/TxtSoldout");
            mGoDiscount = mGo.FindByFullPath("Root/Discount");
            mGoPrice = mGo.FindByFullPath("Root/Price");
            mGoUnlock = mGo.FindByFullPath("Root/Unlock");
            mGoMask = mGo.FindByFullPath("Root/Mask");
            mTextLimit = mGo.GetComponent<GARBEZOText>("Root/TxtLimit");
            mItemUnitView = mGo.GetComponent<ItemUnitView>("Root/UIItemTemplate");
            mTextDiscount = mGo.GetComponent<GARBEZOText>("Root/Discount/Txt");
            mTextPrice = mGo.GetComponent<GARBEZOText>("Root/Price/Num");
            mImagePriceIcon = mGo.GetComponent<GARBEZOImage>("Root/Price/Img");
            mTextLock = mGo.GetComponent<GARBEZOText>("Root/TextLock");
            mTextUnlock = mGo.GetComponent<GARBEZOText>("Root/Unlock/Txt");
            mBtnRoot = mGo.FindByFullPath("Root");
            // Listens for PointerDown rather than a click, so the popup opens as soon as the cell
            // is pressed.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnRoot, OnBtnRootTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The parsed yellow becomes the normal price color; `Refresh` passes it to the color
            // helper when the player can afford the item.
            ColorUtility.TryParseHtmlString("#FFDE01", out mOriColor);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void RegisterEvent()
        {
            // `ResChanged` delivers a resource id, count and reason; only the id is used, to match
            // the cost resource.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged,
                OnResChanged,
                this);
            EventMgr.I.RegisterEvent<int>(TEventType.OnShopItemBuyItem, OnShopItemBuyItem, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.OnShopPayPointUpdate, OnShopPayPointUpdate, this);
        }

        private void OnResChanged(int resID, long count,string reason)
        {
            // `mCostID` is cached from `cfg.ConsumeItem` in `Refresh`, so only changes to the
            // currency this item costs redraw it.
            if (resID == mCostID)
            {
                Refresh();
            }
        }
        private void OnShopItemBuyItem(int shopItemID)
        {
            if (shopItemID != mShopItemID)
            {
                return;
            }
            Refresh();
        }

        private void OnShopPayPointUpdate(List<int> shopIds)
        {
            // `mShopId` holds the item's `ShopType`, cached in `Refresh`; updates for other shops
            // are ignored.
            if (!shopIds.Contains(mShopId))
            {
                return;
            }
            var cfg = CShopItemCfg.I(mShopItemID);
            // Only items gated by shop pay points can change their display when the points change.
            if (cfg.UnlockType != (int)Const.ShopItemUnlockType.ShopPayPoint)
            {
                return;
            }
            Refresh();
        }

        private int mShopItemID;
        private int mShopId;
        private int mCostID;
        private Color mOriColor;
        public void Show(int shopItemID)
        {
            Show();
            // The id is stored before `Refresh` reads it; for example, id 1203 renames the object
            // to "ShopItemUnit_1203".
            mShopItemID = shopItemID;
            using (StringBuilderCache.Acquire(out var builder))
            {
                builder.Append("ShopItemUnit_").Append(shopItemID);
                this.mGo.name = builder.ToString();
                Refresh();
            }
        }

        public void Refresh()
        {
            // An unknown id returns early and leaves whatever the cell showed before.
            var cfg = CShopItemCfg.I(mShopItemID);
            if (cfg == null)
            {
                return;
            }
            mShopId = cfg.ShopType;
            var shopMeta = G.Player.GetMeta<ShopMeta>();
            var shopItemUnitData = shopMeta.GetShopItemUnitData(mShopItemID);
            var ret = shopMeta.CheckItemHas(mShopItemID, true);
            // The mask is shown for any result other than success.
            mGoMask.SetActive(ret != ErrCodeCommon.ErrCodeSuccess);
            mCostID = cfg.ConsumeItem;
            mGoDiscount.SetActive(!string.IsNullOrEmpty(cfg.Discount));
            mTextDiscount.text = cfg.Discount;
            
            mItemUnitView.Refresh(cfg.ItemID, cfg.BuyNum);

            //只有限购才显示剩余次数
            mTextLimit.gameObject.SetActive(cfg.Limit > 0);
            // For example, Limit 5 with 3 bought gives 2; with Limit 0 the text is still built,
            // but it stays hidden.
            int remainCount = cfg.Limit - shopItemUnitData.buyNum;
            mTextLimit.text = LocalizationMgr.Format("Text_Item_Shop_Purchase_Limit", UIHelper.ThreeDigitsCommaSeparated(remainCount));
            // Limit 5 with 5 bought makes this true; a Limit of 0 or less never counts as limited.
            // Disabling events on Root makes a sold-out cell ignore presses.
            bool typeLimited = cfg.Limit > 0 && remainCount <= 0;
            UIHelper.SetEventEnabled(mBtnRoot, !typeLimited);
            
            bool isVipLevelReach = G.Player.GetMeta<VipMeta>().Level >= cfg.VipLevel;
            //价格显示
            mGoPrice.SetActive(false);
            //购买次数
            mGoSoldout.SetActive(false);
            mGoUnlock.SetActive(false);
            mTextLock.gameObject.SetActive(false);
            // The VIP requirement takes precedence over sold out and unlock conditions; the price
            // text is not updated in this branch.
            if (!isVipLevelReach)
            {
                mTextLock.gameObject.SetActive(true);
                mTextLock.text = LocalizationMgr.Format("Text_Vip_lv_equirement", cfg.VipLevel);
            }
            else
            {
                if (typeLimited)
                {
                    mGoSoldout.SetActive(true);
                }
                else
                {
                    switch ((Const.ShopItemUnlockType)cfg.UnlockType)
                    {
                        case Const.ShopItemUnlockType.FlagShipLevel:
                        {
                            if (G.Player.GetMeta<UnionMeta>().CheckUnionShipLevelEnough(cfg.UnlockValue))
                            {
                                mGoPrice.SetActive(true);
                            }
                            else
                            {
                                // The remaining-count text is blanked while the unlock requirement
                                // is shown.
                                mTextLimit.text = string.Empty;
                                mGoUnlock.SetActive(true);
                                mTextUnlock.text =
                                    LocalizationMgr.Format("TXT_TaskType_EventTxt2_462", cfg.UnlockValue);
                            }
                            break;
                        }
                        case Const.ShopItemUnlockType.ShopPayPoint:
                        {
                            var payPoint = G.Player.GetMeta<ShopMeta>().GetShopPayPoint(mShopId);
                            // For example, 800 points against an UnlockValue of 1000 shows the
                            // unlock text with "800" and "1,000" as its arguments.
                            if (payPoint >= cfg.UnlockValue)
                            {
                                mGoPrice.SetActive(true);
                            }
                            else
                            {
                                mTextLimit.text = string.Empty;
                                mGoUnlock.SetActive(true);
                                mTextUnlock.text =
                                    LocalizationMgr.Format("Text_Shop_Unlock_Condition4", UIHelper.ThreeDigitsCommaSeparated(payPoint), UIHelper.ThreeDigitsCommaSeparated(cfg.UnlockValue));
                            }  
                            break;
                        }
                        default:
                        {
                            mGoPrice.SetActive(true);
                            break;
                        }
                    }

                    // The price number and color are set on every non-sold-out path, even while
                    // the price group stays hidden behind an unlock requirement.
                    UIHelper.SetIntText(mTextPrice, cfg.Price);
                    var ret1 = G.Player.GetMeta<ResMeta>()
                        .IsResEnough(mCostID, cfg.Price);
                    // Chooses between the original yellow and red according to whether the player
                    // holds enough of the cost resource.
                    UIHelper.SetColorToSpecialOrRed(mTextPrice, mOriColor, ret1);
                }
            }

            // The currency icon is set regardless of which state was chosen.
            var costResItemCfg = CItem.I(cfg.ConsumeItem);
            if (costResItemCfg != null)
            {
                UIHelper.SetImageWithDisplayKey(mImagePriceIcon, costResItemCfg.DKIcon);
            }
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            // The checks run in the same order as `Refresh`: VIP level, purchase limit, flagship
            // level, then pay points. The first failing check shows its own tip and stops.
            var cfg = CShopItemCfg.I(mShopItemID);
            //vip等级判断
            if (G.Player.GetMeta<VipMeta>().Level < cfg.VipLevel)
            {
                UIHelper.PopTips(LocalizationMgr.Format("Text_Vip_lv_equirement", cfg.VipLevel));
                return;
            }
            //次数判断
            var shopItemUnitData = G.Player.GetMeta<ShopMeta>().GetShopItemUnitData(mShopItemID);
            // Uses the same remaining-count rule as `Refresh`, so a cell whose events were
            // disabled there is also rejected here.
            bool typeLimited = cfg.Limit > 0 && cfg.Limit - shopItemUnitData.buyNum <= 0;
            if (typeLimited)
            {
                UIHelper.PopTips("Text_Shop_goods_empty_tip");
                return;
            }
            //舰长等级判断
            if (cfg.UnlockType == (int)Const.ShopItemUnlockType.FlagShipLevel &&
                !G.Player.GetMeta<UnionMeta>().CheckUnionShipLevelEnough(cfg.UnlockValue))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeShopItemFlagShipLevelNotEnough);
                return;
            }
            //商店消费点数判断
            if (cfg.UnlockType == (int)Const.ShopItemUnlockType.ShopPayPoint &&
                G.Player.GetMeta<ShopMeta>().GetShopPayPoint(mShopId) < cfg.UnlockValue)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeShopItemPayPointNotEnough);
                return;
            }
            // The popup receives only the shop item id.
            WndMgr.Show<UIItemShopPop>(new UIItemShopPopData()
            {
                ShopItemID = mShopItemID
            });
        }
    }
}
