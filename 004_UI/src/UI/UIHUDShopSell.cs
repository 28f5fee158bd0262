/*
 * Drives the shop counter's head-up panel for the customer currently selected in a scene's
 * CounterSystem. The owner sets SceneID, then calls ShowTradeInfo, which reads that customer from
 * the player's TradeMeta and routes to one of three fill methods by customer type and
 * special-event config. Each fill method sets the item, price, price icon, price colour and either
 * the sell-side or buy-side background and arrow. Every price change goes through RefreshPrice,
 * which can count from the shown number to the new one. The prev/next arrows only forward to the
 * CounterSystem, and RefreshSwitchButtons shows them when switching is allowed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using Logic;
using GARBEZO.UI;
using GameEvent;
using System;
using Render.Scene;
using alteria;
using TMPro;
using GameCommon;
using GameCommon.Trade;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDShopSell.prefab")]
    public class UIHUDShopSell : HUDUIElement
    {
        GameObject mGoBuyBG;
        GameObject mGoSellBG;
        GameObject mGoSellArrow;
        GameObject mGoBuyArrow;
        GameObject mGoCustomerSellDesc;
        GameObject mGoCustomerBuyDesc;

        GARBEZOImage mImageTypeIcon;
        GARBEZOText mTextItemName;
        GARBEZOImage mImageItemIcon;
        GARBEZOText mTextPrice;
        ItemUnitView mItemUnitViewRoot;
        GARBEZOImage mGARBEZOImageGold;
        GARBEZOText mTextNum;
        GARBEZOText mTextRatio;
        GARBEZOText mCustomerBuyDescText;
        GameObject mBtnPrev;
        GameObject mBtnNext;

        /// <summary>
        /// Price colour as authored in the prefab, captured in OnLoad before any method recolours
        /// the text; the fill methods restore it for a neutral or affordable price.
        /// </summary>
        Color mPriceOriColor;
        /// <summary>
        /// Must be set before ShowTradeInfo, RefreshSwitchButtons or the arrow clicks, because
        /// every CounterSystem lookup goes through this scene id.
        /// </summary>
        public long SceneID { get; set; }

        /// <summary>
        /// The number the price tween currently shows; read by the tween's getter and written by
        /// its setter in RefreshPrice.
        /// </summary>
        long mAmountCur = 0;
        /// <summary>
        /// The running price tween, or null once it has finished; RefreshPrice kills it first so
        /// two tweens never write mTextPrice at once.
        /// </summary>
        Tweener mTweener = null;

        public UIHUDShopSell()
        {

        }

        public UIHUDShopSell(GameObject go)
        {
            GameObject = go;
        }

        /// <summary>
        /// Resolves the prefab's child objects by path and hooks the two arrow buttons; OnLoad
        /// calls it once.
        /// </summary>
        void OnAutoLoad()
        {
            mGoBuyBG = mGo.FindByFullPath("Root/BGBuy");
            mGoSellBG = mGo.FindByFullPath("Root/BG");
            mGoSellArrow = mGo.FindByFullPath("Root/Arrow");
            mGoBuyArrow = mGo.FindByFullPath("Root/ArrowBuy");
            mGoCustomerSellDesc = mGo.FindByFullPath("Root/DescBuy");
            mGoCustomerBuyDesc = mGo.FindByFullPath("Root/Desc");
            mImageTypeIcon = mGo.GetComponent<GARBEZOImage>("Root/PriceGroup/Name/TypeIcon");
            mTextItemName = mGo.GetComponent<GARBEZOText>("Root/PriceGroup/Name");
            mImageItemIcon = mGo.GetComponent<GARBEZOImage>("Root/ItemIcon");
            mTextPrice = mGo.GetComponent<GARBEZOText>("Root/PriceGroup/Price");
            mItemUnitViewRoot = mGo.GetComponent<ItemUnitView>("Root");
            mGARBEZOImageGold = mGo.GetComponent<GARBEZOImage>("Root/PriceGroup/Price/Gold");
            mTextNum = mGo.GetComponent<GARBEZOText>("Root/Num");
            mTextRatio = mGo.GetComponent<GARBEZOText>("Root/PriceGroup/Price/ratio");
            mCustomerBuyDescText = mGo.GetComponent<GARBEZOText>("Root/Desc/text");

            mBtnPrev = mGo.FindByFullPath("Root/Arrow01");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnPrev, OnBtnPrevTrigger);
            mBtnNext = mGo.FindByFullPath("Root/Arrow02");
            UIHelper.AddListener(EventTriggerType.PointerClick, mBtnNext, OnBtnNextTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
       
            // Taken after OnAutoLoad, since mTextPrice is only resolved there.
            mPriceOriColor = mTextPrice.color;
        }
        //刷新
        public void ShowTradeInfo(bool smoothPrice)
        {
            // With no scene or no CounterSystem for SceneID, the panel keeps whatever it showed
            // before.
            CounterSystem counterSystem = GetCounterSystem();
            if (counterSystem == null)
                return;

            TradeMeta tradeMeta = G.Player.GetMeta<TradeMeta>();

            long customerId = counterSystem.SelectedCustomerID;

            // An unknown customer id also leaves the previous display in place.
            if (!tradeMeta.TryGetCustomerData(customerId, out CustomerData customerData)) return;

            // Customer types other than Buyer and Seller leave the panel untouched.
            switch (customerData.type)
            {
                case CustomerType.Buyer:
                    ShowBuyerInfo(tradeMeta, customerData, smoothPrice);
                    break;
                case CustomerType.Seller:
                    var specialEvenCfg = GameCommon.Cfg.CSpecialEventRefresh.I(customerData.specialEventCfgID);
                    // Sellers whose special-event config has Type 3 use the hero layout; a missing
                    // config or any other type uses the normal seller layout.
                    if (specialEvenCfg != null && specialEvenCfg.Type == 3)
                    {
                        ShowHeroSellerInfo(customerData, smoothPrice);
                    }
                    else
                    {
                        ShowSellerInfo(customerData, smoothPrice);
                    }
                    break;
            }
        }
        //刷价
        public void RefreshPrice(long gold, bool smoothPrice)
        {
            mTweener?.Kill();
            // The start value is parsed from the text on screen; if it does not parse as a long,
            // TryParse sets mAmountCur to 0 and the count starts from 0.
            long.TryParse(mTextPrice.text, out mAmountCur);

            if (smoothPrice)
            {
                // Linear count over 0.8 seconds; for example, from a shown 500 to gold 800, the
                // text reads 650 after 0.4 seconds.
                mTweener = DOTween.To(() => mAmountCur, value =>
                {
                    mAmountCur = value;
                    UIHelper.SetLongText(mTextPrice, mAmountCur);
                }, gold, 0.8f).SetEase(Ease.Linear).OnComplete(() => 
                { 
                    mTweener = null; 
                });
            }
            else
            {
                // Set at once; the earlier Kill keeps an old tween from overwriting this value
                // afterwards.
                UIHelper.SetLongText(mTextPrice, gold);
            }
        }
        //刷新切换按钮
        public void RefreshSwitchButtons()
        {
            CounterSystem counterSystem = GetCounterSystem();
            if (counterSystem == null)
                return;

            // Both arrows share one flag, so they are always shown or hidden together.
            bool canSwitch = counterSystem.CanSwitchCustomer();
            mBtnPrev.SetActive(canSwitch);
            mBtnNext.SetActive(canSwitch);
        }

        public CounterSystem GetCounterSystem()
        {
            // Yields null when the scene module has no scene with SceneID.
            return GameApp.I.GetModule<LocalSceneModule>().GetScene(SceneID)?.GetSystem<CounterSystem>();
        }

        void OnBtnPrevTrigger(GameObject go, PointerEventData data)
        {
            GetCounterSystem()?.SelectPrevCustomer();
        }

        void OnBtnNextTrigger(GameObject go, PointerEventData data)
        {
            GetCounterSystem()?.SelectNextCustomer();
        }

        /// <summary>
        /// 买家
        /// </summary>
        /// <param name="tradeMeta"></param>
        /// <param name="customerData"></param>
        void ShowBuyerInfo(TradeMeta tradeMeta, CustomerData customerData, bool smoothPrice)
        {
            var buyData = customerData.buyData;
            if (buyData == null)
                return;
            mItemUnitViewRoot.Refresh(buyData.itemID, buyData.itemNum, 1);
            int priceItemID = G.Player.GetMeta<StorageMeta>().GetItemPriceByID(buyData.itemID);
            
            // The deal gold is worked out from the customer, the item's price entry and the shop
            // sell ratio.
            TradeUtils.TryGetDealGold(customerData, priceItemID, tradeMeta.ShopSellPriceRatio, out long price);
            RefreshPrice(price, smoothPrice);

            // The multiplier label appears only above 1; a ratio of 2 shows "x2", and a ratio of 1
            // shows nothing.
            mTextRatio.text = tradeMeta.ShopSellPriceRatio > 1 ? $"x{tradeMeta.ShopSellPriceRatio}" : string.Empty;
            // Discount makes the price red with the discount icon, Surcharge makes it green with
            // the surcharge icon; otherwise the price is green only when the ratio is raised, with
            // the plain gold icon.
            switch (buyData.opState)
            {
                case TradeCostOpState.Discount:
                    UIHelper.SetColorToRed(mTextPrice);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageGold, "DK_icon_shop_price_discount");
                    break;

                case TradeCostOpState.Surcharge:
                    UIHelper.SetColorToGreen(mTextPrice);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageGold, "DK_icon_shop_price_surcharge");
                    break;

                default:
                    if (tradeMeta.ShopSellPriceRatio > 1)
                        UIHelper.SetColorToGreen(mTextPrice);
                    else
                        mTextPrice.color = mPriceOriColor;
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageGold, "DK_icon_global_gold");
                    break;
            }

            // Buyers use the "Root/BG" and "Root/Arrow" visuals; both seller layouts switch to the
            // BGBuy/ArrowBuy pair instead.
            mGoSellBG.SetActive(true);
            mGoBuyBG.SetActive(false);
            mGoSellArrow.SetActive(true);
            mGoBuyArrow.SetActive(false);

            // Buyers show no count text, so a count from an earlier seller is cleared.
            mTextNum.text = string.Empty;
            mCustomerBuyDescText.text = "Text_sell_top_desc";
        }

        //卖家
        void ShowSellerInfo(CustomerData customerData, bool smoothPrice)
        {
            var sellData = customerData.sellData;

            if(sellData == null)
                return;

            var sellCfg = GameCommon.Cfg.CSellEvent.I(sellData.sellEventCfgID);

            if (sellCfg == null)
                return;

            // The displayed item id is built from the config id and the quality.
            int itemId = ItemUtils.NewItemID(sellData.itemCfgID, (int)sellData.itemQuality);

            mItemUnitViewRoot.Refresh(itemId, sellData.itemNum, 1); ;
            // Unit price times count times the event's price factor; a unit price of 120, 3 items
            // and a factor of 1.5 give 540, and the cast drops any fraction.
            long price = (long)(G.Player.GetMeta<StorageMeta>().GetItemPrice(sellData.itemCfgID, sellData.itemQuality) * sellData.itemNum * sellCfg.PriceValue);
            RefreshPrice(price, smoothPrice);

            ////货币够用的时候，正常颜色，不够用时，红色
            if (G.Player.GetMeta<ResMeta>().IsResEnough(1001, price)) mTextPrice.color = mPriceOriColor;
            else UIHelper.SetColorToRed(mTextPrice);

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageGold, "DK_icon_global_gold");

            mGoSellBG.SetActive(false);
            mGoBuyBG.SetActive(true);
            mGoSellArrow.SetActive(false);
            mGoBuyArrow.SetActive(true);

            mTextNum.text = $"X{sellData.itemNum}";
            mTextRatio.text = string.Empty;
            mCustomerBuyDescText.text = "Text_Customer_Sell_UI_Desc";
        }

        void ShowHeroSellerInfo(CustomerData customerData, bool smoothPrice)
        {
            var sellData = customerData.sellData;
            if (sellData == null)
                return;

            var sellCfg = GameCommon.Cfg.CHeroSellEvent.I(sellData.sellEventCfgID);

            if (sellCfg == null)
                return;

            // The hero seller's item, count, price item and price all come from the hero sell
            // event config, not from sellData's item fields.
            mItemUnitViewRoot.Refresh(sellCfg.SellItem, sellCfg.SellNum, 1);
            mTextNum.text = $"X{sellCfg.SellNum}";

            // The price depends on sellData.level and is paid in the config's PriceItem, so the
            // affordability check and the icon below use that item.
            if (G.Player.GetMeta<ResMeta>().IsResEnough(sellCfg.PriceItem, sellCfg.GetSellEventCfgPriceNum(sellData.level)))
                mTextPrice.color = mPriceOriColor;
            else
                UIHelper.SetColorToRed(mTextPrice);

            var priceItemCfg = GameCommon.Cfg.CItem.I(sellCfg.PriceItem);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageGold, priceItemCfg.DKIcon);
            RefreshPrice(sellCfg.GetSellEventCfgPriceNum(sellData.level), smoothPrice);

            mGoSellBG.SetActive(false);
            mGoBuyBG.SetActive(true);
            mGoSellArrow.SetActive(false);
            mGoBuyArrow.SetActive(true);

            mTextRatio.text = string.Empty;

            // The description comes from the same special-event config that routed this customer
            // here.
            var specialEvenCfg = GameCommon.Cfg.CSpecialEventRefresh.I(customerData.specialEventCfgID);
            mCustomerBuyDescText.text = specialEvenCfg.SellDesc;
        }
    }
}
