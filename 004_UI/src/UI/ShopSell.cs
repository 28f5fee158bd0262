/*
 * Drives the shop counter's trade window for the customer the counter has selected. Each redraw
 * goes through ShowTradeInfo, which reads that customer from TradeMeta and branches to a buyer,
 * plain seller or hero seller layout. Each layout hides the action buttons, then shows the ones
 * allowed by the customer's state, the player's storage and resources, and the unlocked functions.
 * Button handlers send requests to TradeMeta. Trade events, resource and storage changes, and the
 * counter's selection and count callbacks come back here to redraw. mServingIDs tracks serve
 * requests still waiting for their result, so repeat taps are ignored and redraws caused by
 * resource changes wait for that result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using EasyBuildSystem.Features;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Utils;

using alteria;
using CustomData = alteria.CustomerData;

namespace UI
{
    public partial class ShopSell : UIBase<ShopSellUIData>
    {
        /// <summary>
        /// Keys are customers with a serve request sent from this window and no OnShopServeCustomer
        /// result yet. The value becomes true when a resource or storage change arrives in the
        /// meantime, which tells OnServeCustomer to redraw fully instead of only re-enabling
        /// buttons. It is cleared when the window hides.
        /// </summary>
        private Dictionary<long, bool> mServingIDs = new Dictionary<long, bool>();

        /// <summary>
        /// Opening is refused when the counter is null, when there is no player, or when TradeMeta
        /// has no data for the selected customer.
        /// </summary>
        protected override bool ShowCheck(ShopSellUIData data)
        {
            if (data.shopCounter == null) return false;
            return G.Player?.GetMeta<TradeMeta>().TryGetCustomerData(data.shopCounter.SelectedCustomerID, out _) ?? false;
        }

        /// <summary>
        /// Build selection is cancelled and switched off for as long as the window is shown;
        /// OnHidden switches it back on.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            Data.shopCounter.CustomerHUD?.SetAlpha(1);

            BuildManager.CancelSelect();
            BuildManager.SetSelectable(false);

            ShowTradeInfo();
            RefreshSwitchButtons();
        }

        protected override void OnHidden()
        {
            base.OnHidden();

            // Killing the chat tween without completing it keeps a pending onComplete, set by
            // OnCustomerChatted, from redrawing a hidden window.
            mTweenAnimBtnChat.DOKill();

            BuildManager.SetSelectable(true);
            // Pending serve markers are dropped, so a serve result that arrives after hiding fails
            // the Remove in OnServeCustomer and is ignored.
            mServingIDs.Clear();
        }

        /// <summary>
        /// All EventMgr registrations are keyed on this window, so UnregisterEvent removes them in
        /// one call; each handler checks the customer id itself.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.OnShopServeCustomer, OnServeCustomer, this);
            EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.OnShopRefuseCustomer, OnRefuseCustomer, this);
            EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.OnShopCustomerChatted, OnCustomerChatted, this);
            EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.OnShopCustomerSuggested, OnSuggestCustomer, this);
            EventMgr.I.RegisterEvent<long, ErrorCode>(TEventType.OnShopTradeCostOperated, OnTradeCostOperated, this);
            EventMgr.I.RegisterEvent<IReadOnlyCollection<long>, ErrorCode>(TEventType.ShopCheckCustomerBuyData, OnCheckCustomerBuyData, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);

            // The counter's callbacks are plain C# events, so they must be removed by hand in
            // UnregisterEvent or the counter keeps a reference to this window.
            Data.shopCounter.OnCustomerCountChanged += RefreshSwitchButtons;
            Data.shopCounter.OnSelectCustomer += OnSelectCustomer;
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);

            Data.shopCounter.OnCustomerCountChanged -= RefreshSwitchButtons;
            Data.shopCounter.OnSelectCustomer -= OnSelectCustomer;
        }

        /// <summary>
        /// This parameterless overload can be assigned directly as the chat tween's onComplete
        /// callback.
        /// </summary>
        private void ShowTradeInfo()
        {
            ShowTradeInfo(false);
        }

        /// <summary>
        /// smoothPrice is only passed on to the customer HUD refresh; OnTradeCostOperated is the
        /// only caller that sets it to true.
        /// </summary>
        private void ShowTradeInfo(bool smoothPrice)
        {
            // The chat animation is killed and the button's rotation snapped back to zero before
            // redrawing, so a redraw during the animation never leaves the button turned.
            mTweenAnimBtnChat.DOKill();
            mBtnChat.transform.localEulerAngles = Vector3.zero;

            TradeMeta tradeMeta = G.Player.GetMeta<TradeMeta>();
            // If TradeMeta has no data for the selected customer, the current layout is left
            // unchanged.
            if (!tradeMeta.TryGetCustomerData(Data.shopCounter.SelectedCustomerID, out CustomerData customerData))
            {
                return;
            }
            switch (customerData.type)
            {
                case CustomerType.Buyer:
                    {
                        ShowBuyerInfo(tradeMeta, customerData, smoothPrice);
                    }
                    break;
                case CustomerType.Seller:
                    {
                        // A seller whose special-event config has Type 3 gets the hero layout; any
                        // other seller, including one with no config, gets the plain seller
                        // layout. Customer types other than buyer and seller change nothing.
                        CSpecialEventRefreshCfg cfg = CSpecialEventRefresh.I(customerData.specialEventCfgID);
                        if (cfg != null && cfg.Type == 3)
                        {
                            ShowHeroSellerInfo(tradeMeta, customerData, smoothPrice);
                        }
                        else
                        {
                            ShowSellerInfo(tradeMeta, customerData, smoothPrice);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the buyer layout in passes: chat state, recommend, sell or produce, the price
        /// buttons by cost state, and the refuse badge. Visibility by unlocked function comes last,
        /// so a locked function hides its button even when an earlier pass set it up.
        /// </summary>
        private void ShowBuyerInfo(TradeMeta tradeMeta, CustomerData customerData, bool smoothPrice)
        {
            ResetButtonAndTips();
            // Once any chat attempt has been made, successful or not, the chat button is greyed,
            // stops taking input and hides its energy cost; chatting is only possible in
            // CustomerChatState.None.
            if (customerData.chatState != CustomerChatState.None)
            {
                UIHelper.SetGraphicsColor(mBtnChat, CConstCfg.Instance.SaleBtnUnclickableColor);
                UIHelper.SetEventEnabledOnly(mBtnChat, false);
                mTextChat.text = customerData.chatState == CustomerChatState.Succeed ? "Text_Sell_Gossip_Success" : "Text_Sell_Gossip_Fail";
                mGoEnergyBg.SetActive(false);
                mGoEnergyIcon.SetActive(false);
            }
            else
            {
                UIHelper.RestoreGraphicsColor(mBtnChat);
                UIHelper.SetEventEnabledOnly(mBtnChat, true);
                mTextChat.text = "Text_Sell_Gossip";
                mGoEnergyBg.SetActive(true);
                mGoEnergyIcon.SetActive(true);
            }

            CustomerBuyData customerBuyData = customerData.buyData;
            // Without buy data the method stops here, and everything hidden by the reset stays
            // hidden.
            if (customerBuyData == null) return;

            Data.shopCounter.CustomerHUD?.Refresh(smoothPrice);

            // 推荐按钮
            bool suggestEnough = false;
            // A recommendation is only offered before any discount or surcharge has been applied,
            // and only once the Advice function is unlocked.
            if (customerBuyData.opState == TradeCostOpState.None                && 
                G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.Advice))
            {
                if (G.Player.GetMeta<StorageMeta>().CheckItemEnoughByID(customerBuyData.suggestItemID, customerBuyData.itemNum))
                {
                    suggestEnough = true;
                }
                else
                {
                    // When the player lacks the suggested item but TradeMeta lists another
                    // suggestion id for this customer, one server recheck is requested, and the
                    // break keeps it to one request. Its result comes back through
                    // OnCheckCustomerBuyData and causes another redraw.
                    foreach (long itemID in tradeMeta.EnumerateSuggestItemIDs(customerData.ID))
                    {
                        if (itemID != customerBuyData.suggestItemID)
                        {
                            tradeMeta.RequestCheckCustomerBuyData(customerData.ID); //触发一下服务器端推荐商品刷新
                            break;
                        }
                    }
                }
            }

            if (suggestEnough)
            {
                mBtnRecommend.SetActive(true);

                // The icon and quality frame come from the suggested item; its id is converted to
                // a config id for the item table lookup.
                CItemCfg itemCfg = CItem.I(ItemUtils.GetItemCfgID(customerBuyData.suggestItemID));
                UIHelper.SetImageWithDisplayKey(mImageRecommendItemIcon, itemCfg.DKIcon);
                ItemQualityType qualityType = ItemUtils.GetItemQualityType(customerBuyData.suggestItemID);
                UIHelper.SetItemQuality(mImageRecommendItemIcon, qualityType);

                tradeMeta.TryGetSuggestEnergy(customerData, customerData.buyData.suggestItemID, out long energy);
                mTextRecommendEnergy.text = energy.ToString();
                // Math.Abs lets a negative energy amount be checked as a cost against resource
                // 1003. A shortfall only greys the button: its input is left as it was, so
                // RequestSuggestCustomer decides whether the tap succeeds.
                if (G.Player.GetMeta<ResMeta>().IsResEnough(1003, Math.Abs(energy)))
                {
                    UIHelper.RestoreGraphicsColor(mBtnRecommend);
                }
                else
                {
                    UIHelper.SetGraphicsColor(mBtnRecommend, CConstCfg.Instance.SaleBtnUnclickableColor);
                }
            }
            else
            {
                mBtnRecommend.SetActive(false);
            }

            // 卖出按钮
            ItemData customerItemData = G.Player.GetMeta<StorageMeta>().GetItemDataByID(customerBuyData.itemID);
            // A locked stack keeps the sell button visible but greyed and unclickable, and it also
            // blocks discount and raise price further down.
            bool isLocked = customerItemData != null && customerItemData.locked;

            ErrorCode haveBuyItem = G.Player.GetMeta<StorageMeta>().CheckItemEnoughByID(customerBuyData.itemID, customerBuyData.itemNum);
            // If storage lacks the wanted item or amount, the produce button takes the sell
            // button's place.
            if (haveBuyItem)
            {
                mBtnSell.SetActive(true);
                if (isLocked)
                {
                    UIHelper.SetGraphicsColor(mBtnSell, CConstCfg.Instance.SaleBtnUnclickableColor);
                    UIHelper.SetEventEnabledOnly(mBtnSell, false);
                }
                else
                {
                    UIHelper.RestoreGraphicsColor(mBtnSell);
                    UIHelper.SetEventEnabledOnly(mBtnSell, true);
                }
                mBtnProduct.SetActive(false);

                mTextSellEnergy.text = string.Format("+{0}", tradeMeta.DealEnergy);
            }
            else
            {
                mBtnSell.SetActive(false);
                mBtnProduct.SetActive(true);
            }

            // After a discount or a surcharge both price buttons are locked. After a surcharge,
            // its cost stays visible on the raise-price badge.
            switch (customerBuyData.opState)
            {
                case TradeCostOpState.Discount:
                    {
                        UIHelper.SetGraphicsColor(mBtnDiscount, CConstCfg.Instance.SaleBtnUnclickableColor);
                        UIHelper.SetEventEnabledOnly(mBtnDiscount, false);
                        mGoDiscountEnergy.SetActive(false);

                        UIHelper.SetGraphicsColor(mBtnRaisePrice, CConstCfg.Instance.SaleBtnUnclickableColor);
                        UIHelper.SetEventEnabledOnly(mBtnRaisePrice, false);
                        mGoRaisePriceEnergy.SetActive(false);
                    }
                    break;
                case TradeCostOpState.Surcharge:
                    {
                        UIHelper.SetGraphicsColor(mBtnDiscount, CConstCfg.Instance.SaleBtnUnclickableColor);
                        UIHelper.SetEventEnabledOnly(mBtnDiscount, false);
                        mGoDiscountEnergy.SetActive(false);

                        UIHelper.SetGraphicsColor(mBtnRaisePrice, CConstCfg.Instance.SaleBtnUnclickableColor);
                        UIHelper.SetEventEnabledOnly(mBtnRaisePrice, false);

                        tradeMeta.TryGetSurchargeEnergy(customerData, out long costEnergy);
                        mGoRaisePriceEnergy.SetActive(true);
                        mTextRaisePriceEnergy.text = string.Format("{0}", costEnergy);
                    }
                    break;
                default:
                    {
                        // With no cost operation yet, both price buttons need the item in storage
                        // and not locked. Raise price also needs enough of resource 1003 for the
                        // absolute surcharge cost. For example, a cost of -20 is checked as 20,
                        // and with 15 in stock the button is greyed and disabled.
                        if (haveBuyItem)
                        {
                            tradeMeta.TryGetDiscountEnergy(customerData, out long discountEnergy);
                            mGoDiscountEnergy.SetActive(!isLocked);
                            mTextDiscountEnergy.text = string.Format("+{0}", discountEnergy);
                            if (isLocked)
                            {
                                UIHelper.SetGraphicsColor(mBtnDiscount, CConstCfg.Instance.SaleBtnUnclickableColor);
                                UIHelper.SetEventEnabledOnly(mBtnDiscount, false);
                            }
                            else
                            {
                                UIHelper.RestoreGraphicsColor(mBtnDiscount);
                                UIHelper.SetEventEnabledOnly(mBtnDiscount, true);
                            }

                            tradeMeta.TryGetSurchargeEnergy(customerData, out long costEnergy);
                            mGoRaisePriceEnergy.SetActive(!isLocked);
                            mTextRaisePriceEnergy.text = string.Format("{0}", costEnergy);
                            ErrorCode buyCostEnough = G.Player.GetMeta<ResMeta>().IsResEnough(1003, Math.Abs(costEnergy));
                            if (isLocked == true || !buyCostEnough)
                            {
                                UIHelper.SetGraphicsColor(mBtnRaisePrice, CConstCfg.Instance.SaleBtnUnclickableColor);
                                UIHelper.SetEventEnabledOnly(mBtnRaisePrice, false);
                            }
                            else
                            {
                                UIHelper.RestoreGraphicsColor(mBtnRaisePrice);
                                UIHelper.SetEventEnabledOnly(mBtnRaisePrice, true);
                            }
                        }
                        else
                        {
                            mGoDiscountEnergy.SetActive(false);
                            UIHelper.SetGraphicsColor(mBtnDiscount, CConstCfg.Instance.SaleBtnUnclickableColor);
                            UIHelper.SetEventEnabledOnly(mBtnDiscount, false);

                            mGoRaisePriceEnergy.SetActive(false);
                            UIHelper.SetGraphicsColor(mBtnRaisePrice, CConstCfg.Instance.SaleBtnUnclickableColor);
                            UIHelper.SetEventEnabledOnly(mBtnRaisePrice, false);
                        }
                    }
                    break;
            }

            // The sign of refuseChangeEnergy picks the display. A positive value shows as +N in
            // white. A negative value shows with its own minus sign in red. Zero hides the badge.
            if (customerData.refuseChangeEnergy > 0)
            {
                mGoRefuseEnergy.SetActive(true);
                mTextRefuseEnergy.text = string.Format("+{0}", customerData.refuseChangeEnergy);
                UIHelper.SetColorToWhite(mTextRefuseEnergy);
            }
            else if (customerData.refuseChangeEnergy < 0)
            {
                mGoRefuseEnergy.SetActive(true);
                mTextRefuseEnergy.text = string.Format("{0}", customerData.refuseChangeEnergy);
                UIHelper.SetColorToRed(mTextRefuseEnergy);
            }
            else
            {
                mGoRefuseEnergy.SetActive(false);
            }

            // Refuse input is re-enabled here because OnBtnRefuseTrigger disables it after sending
            // a request.
            FunctionUnlockMeta functionUnlockMeta = G.Player.GetMeta<FunctionUnlockMeta>();
            mBtnDiscount.SetActive(functionUnlockMeta.IsUnlock(FunctionType.Discount));
            mBtnRefuse.SetActive(functionUnlockMeta.IsUnlock(FunctionType.Refuse));
            UIHelper.SetEventEnabledOnly(mBtnRefuse, true);
            mBtnChat.SetActive(functionUnlockMeta.IsUnlock(FunctionType.Chatter));
            mBtnRaisePrice.SetActive(functionUnlockMeta.IsUnlock(FunctionType.MarkUps));
        }

        /// <summary>
        /// Plain seller layout: only refuse and buy are shown. If the sell data or its event config
        /// is missing, the method returns before the reset, so the buttons keep their previous
        /// state.
        /// </summary>
        private void ShowSellerInfo(TradeMeta tradeMeta, CustomerData customerData, bool smoothPrice)
        {
            CustomerSellData sellData = customerData.sellData;
            if (sellData == null) return;
            CSellEventCfg sellEventCfg = CSellEvent.I(sellData.sellEventCfgID);
            if (sellEventCfg == null) return;
            
            Data.shopCounter.CustomerHUD?.Refresh(smoothPrice);

            ResetButtonAndTips();

            mBtnRefuse.SetActive(true);
            UIHelper.SetEventEnabledOnly(mBtnRefuse, true);

            mBtnBuy.SetActive(true);
            UIHelper.SetEventEnabledOnly(mBtnBuy, true);
            mTextBuyEnergy.text = string.Format("+{0}", tradeMeta.DealEnergy);

            // The total is the item's storage price at its quality, times the count, times the
            // event's PriceValue, cast to long. For example, price 12, count 3 and PriceValue 0.5
            // give 18.
            long totalPrice = (long)(G.Player.GetMeta<StorageMeta>().GetItemPrice(sellData.itemCfgID, sellData.itemQuality)
                                     * sellData.itemNum * sellEventCfg.PriceValue);
            // Affordability checks item id 1001 in storage against that total. A shortfall only
            // greys the buy button and leaves its input enabled.
            ErrorCode itemEnough = G.Player.GetMeta<StorageMeta>()
                .CheckItemEnoughByID(1001L, totalPrice);
            if (itemEnough)
            {
                UIHelper.RestoreGraphicsColor(mBtnBuy);
            }
            else
            {
                UIHelper.SetGraphicsColor(mBtnBuy, CConstCfg.Instance.SaleBtnUnclickableColor);
            }
        }

        /// <summary>
        /// Only visibility is reset here; colours and input flags keep their earlier values until a
        /// layout sets them again.
        /// </summary>
        private void ResetButtonAndTips()
        {
            mBtnRecommend.SetActive(false);
            mBtnDiscount.SetActive(false);
            mBtnChat.SetActive(false);
            mBtnRaisePrice.SetActive(false);
            mBtnRefuse.SetActive(false);
            mGoRefuseEnergy.SetActive(false);
            mBtnSell.SetActive(false);
            mBtnProduct.SetActive(false);
            mBtnBuy.SetActive(false);
            mBtnBtnExchange.SetActive(false);
            mBtnBtnNeed.SetActive(false);
            mGoTips.SetActive(false);
            mGoHeroEvent.SetActive(false);
            mGoSpine.SetActive(false);
        }

        /// <summary>
        /// Hero seller layout, based on the hero from GetLinkHeroCfgId. If the player owns that
        /// hero, an exchange paid in the event's PriceItem is offered. Otherwise a button leading
        /// to where the hero's item is obtained is shown, together with a tip naming the hero.
        /// </summary>
        private void ShowHeroSellerInfo(TradeMeta tradeMeta, CustomerData customerData, bool smoothPrice)
        {
            CustomerSellData sellData = customerData.sellData;
            if (sellData == null) return;
            CHeroSellEventCfg sellEventCfg = CHeroSellEvent.I(sellData.sellEventCfgID);
            if (sellEventCfg == null) return;

            Data.shopCounter.CustomerHUD?.Refresh(smoothPrice);

            ResetButtonAndTips();
            int cfgId = GetLinkHeroCfgId();
            bool hasHero = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(cfgId) != null;

            var heroCfg = CHero.I(cfgId);
            mBtnRefuse.SetActive(true);
            UIHelper.SetEventEnabledOnly(mBtnRefuse, true);

            if (hasHero)
            {
                mBtnBtnExchange.SetActive(true);
                UIHelper.SetEventEnabledOnly(mBtnBtnExchange, true);

                var itemCfg = CItem.I(sellEventCfg.PriceItem);
                if (itemCfg != null)
                {
                    mGARBEZOImageExchangeNeedItemIcon.gameObject.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mGARBEZOImageExchangeNeedItemIcon, itemCfg.DKIcon);
                }
                else
                {
                    mGARBEZOImageExchangeNeedItemIcon.gameObject.SetActive(false);
                }

                // The price amount comes from GetSellEventCfgPriceNum at the seller's level; a
                // shortfall only greys the exchange button.
                ErrorCode itemEnough = G.Player.GetMeta<StorageMeta>()
                    .CheckItemEnoughByID(sellEventCfg.PriceItem,
                        sellEventCfg.GetSellEventCfgPriceNum(sellData.level));
                if (itemEnough)
                {
                    UIHelper.RestoreGraphicsColor(mBtnBtnExchange);
                }
                else
                {
                    UIHelper.SetGraphicsColor(mBtnBtnExchange, CConstCfg.Instance.SaleBtnUnclickableColor);
                }
            }
            else
            {
                mBtnBtnNeed.SetActive(true);
                UIHelper.SetEventEnabledOnly(mBtnBtnNeed, true);

                mGoTips.SetActive(true);
                mGARBEZOTextBuyTips.text = LocalizationMgr.Format("Text_Hero_Sell_Event_Tips", LocalizationMgr.Get(heroCfg.Name));
            }
            mGoHeroEvent.SetActive(true);
            mGARBEZOTextDesTxt.text = sellEventCfg.Desc;

            mGoSpine.SetActive(true);
            // The key is only assigned when it differs, so repeated redraws for the same hero
            // leave the role display alone.
            if (mEffectDisplayRole.DisplayKey != heroCfg.DKSpine)
            {
                mEffectDisplayRole.DisplayKey = heroCfg.DKSpine;
            }
        }

        /// <summary>
        /// The customer HUD owns the switch buttons. This method is subscribed to the counter's
        /// customer-count change and is also called when the window is shown.
        /// </summary>
        private void RefreshSwitchButtons()
        {
            Data.shopCounter.CustomerHUD?.RefreshSwitchButtons();
        }

        /// <summary>
        /// Only results for requests this window sent are handled, because Remove fails for any
        /// other customer. For the selected customer, a change that was deferred during the serve
        /// causes a full redraw. Otherwise a failed serve re-enables sell and buy so the player can
        /// retry, and a success changes nothing here.
        /// </summary>
        private void OnServeCustomer(long customerID, ErrorCode errCode)
        {
            if (!mServingIDs.Remove(customerID, out bool isNeedRefresh)) return;
            if (customerID == Data.shopCounter.SelectedCustomerID)
            {
                if (isNeedRefresh)
                {
                    ShowTradeInfo();
                }
                else
                {
                    if (!errCode)
                    {
                        UIHelper.SetEventEnabledOnly(mBtnSell, true);
                        UIHelper.SetEventEnabledOnly(mBtnBuy, true);
                    }
                }
            }
        }

        /// <summary>
        /// Success needs no work here, because the refuse handler has already switched customer or
        /// closed the window. On failure the error tip is shown and, if that customer is still
        /// selected, refuse is re-enabled.
        /// </summary>
        private void OnRefuseCustomer(long customerID, ErrorCode errCode)
        {
            if (!errCode)
            {
                UIHelper.PopErrCodeTips(errCode);

                if (customerID == Data.shopCounter.SelectedCustomerID)
                {
                    UIHelper.SetEventEnabledOnly(mBtnRefuse, true);
                }
            }
        }

        private void OnSelectCustomer()
        {
            ShowTradeInfo();
        }

        /// <summary>
        /// Skipped while the chat tween plays, because the redraw queued on the tween's completion
        /// covers the change.
        /// </summary>
        private void OnResChanged(int resID, long count, string reason)
        {
            if (mTweenAnimBtnChat.tween?.IsPlaying() == true) return;

            long customerID = Data.shopCounter.SelectedCustomerID;
            // The change is recorded instead of drawn, so OnServeCustomer knows to redraw when the
            // serve result arrives.
            if (mServingIDs.ContainsKey(customerID))
            {
                // 正在服务(出售或后续对话)中不响应玩家资源事件/交互刷新
                mServingIDs[customerID] = true;
                return;
            }

            ShowTradeInfo();
        }

        /// <summary>
        /// Gated the same way as OnResChanged. The changed item ids are not inspected, so any
        /// storage change redraws the selected customer.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (mTweenAnimBtnChat.tween?.IsPlaying() == true) return;

            long customerID = Data.shopCounter.SelectedCustomerID;
            if (mServingIDs.ContainsKey(customerID))
            {
                // 正在服务(出售或后续对话)中不响应玩家资源事件/交互刷新
                mServingIDs[customerID] = true;
                return;
            }

            ShowTradeInfo();
        }

        /// <summary>
        /// Called from the chat event and also directly from OnBtnChatTrigger. While the tween is
        /// playing, the redraw is attached as its onComplete, so the DOKill and rotation reset in
        /// ShowTradeInfo do not cut the animation short.
        /// </summary>
        private void OnCustomerChatted(long customerID, ErrorCode errCode)
        {
            if (errCode && customerID == Data.shopCounter.SelectedCustomerID)
            {
                if (mTweenAnimBtnChat.tween?.IsPlaying() == true)
                {
                    //等动画播放完成后再更新
                    mTweenAnimBtnChat.tween.onComplete = ShowTradeInfo;
                }
                else
                {
                    ShowTradeInfo();
                }
            }
        }

        private void OnSuggestCustomer(long customerID, ErrorCode errCode)
        {
            if (errCode && customerID == Data.shopCounter.SelectedCustomerID)
            {
                ShowTradeInfo();
            }
        }

        /// <summary>
        /// A failed recheck, or one that does not include the selected customer, leaves the view as
        /// it is.
        /// </summary>
        private void OnCheckCustomerBuyData(IReadOnlyCollection<long> customerIDs, ErrorCode errCode)
        {
            if (errCode && customerIDs.Contains(Data.shopCounter.SelectedCustomerID))
            {
                ShowTradeInfo();
            }
        }

        /// <summary>
        /// Also called directly by the discount and raise-price handlers after a successful
        /// request, so the view redraws without waiting for the event.
        /// </summary>
        private void OnTradeCostOperated(long customerID, ErrorCode errCode)
        {
            if (errCode && customerID == Data.shopCounter.SelectedCustomerID)
            {
                ShowTradeInfo(smoothPrice: true);
            }
        }

        /// <summary>
        /// Sends the suggested item id currently in the buy data; the result comes back through
        /// OnShopCustomerSuggested. The button is only shown when buy data exists.
        /// </summary>
        private void OnBtnRecommendTrigger(GameObject go, PointerEventData data)
        {
            TradeMeta tradeMeta = G.Player.GetMeta<TradeMeta>();
            long customerID = Data.shopCounter.SelectedCustomerID;
            if (!tradeMeta.TryGetCustomerData(customerID, out CustomerData customerData))
            {
                return;
            }
            
            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestSuggestCustomer(customerID, customerData.buyData.suggestItemID);
            if (!(bool)errCode)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnSuggestListTrigger(GameObject go, PointerEventData data)
        {
            long customerID = Data.shopCounter.SelectedCustomerID;
            WndMgr.Show<UISuggestCommodity>(new UISuggestCommodityData { customerID = customerID });
        }

        /// <summary>
        /// A request that fails the error-code check causes no redraw.
        /// </summary>
        private void OnBtnDiscountTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestCostDiscount(Data.shopCounter.SelectedCustomerID);
            if (UIHelper.CheckErrorCode(errCode))
            {
                OnTradeCostOperated(Data.shopCounter.SelectedCustomerID, errCode);
            }
        }

        /// <summary>
        /// On success the chat tween is rebuilt and played and the energy cost is hidden at once;
        /// OnCustomerChatted then puts off the full redraw until the tween ends. On failure only
        /// the error tip is shown.
        /// </summary>
        private void OnBtnChatTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestChatWithCustomer(Data.shopCounter.SelectedCustomerID);
            if (errCode)
            {
                mTweenAnimBtnChat.CreateTween();
                mTweenAnimBtnChat.DOPlayForward();

                mGoEnergyBg.SetActive(false);
                mGoEnergyIcon.SetActive(false);

                OnCustomerChatted(Data.shopCounter.SelectedCustomerID, errCode);
            }
            else
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnRaisePriceTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestCostSurcharge(Data.shopCounter.SelectedCustomerID);
            if (UIHelper.CheckErrorCode(errCode))
            {
                OnTradeCostOperated(Data.shopCounter.SelectedCustomerID, errCode);
            }
        }

        /// <summary>
        /// After a successful request, refuse input stays disabled until a redraw or a failed
        /// OnRefuseCustomer re-enables it. The counter then moves to the next customer, or the
        /// window closes when no switch is possible.
        /// </summary>
        private void OnBtnRefuseTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestRefuseCustomer(Data.shopCounter.SelectedCustomerID);
            if (errCode)
            {
                UIHelper.SetEventEnabledOnly(mBtnRefuse, false);

                if (Data.shopCounter.CanSwitchCustomer())
                {
                    Data.shopCounter.SelectNextCustomer();
                }
                else
                {
                    CloseSelf();
                }
            }
            else
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnBtnWaitTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnSellTrigger(GameObject go, PointerEventData data)
        {
            bool isGuide = false;
            int extra = 0;
            // A tap raised by a guide carries its data in CustomPointerEventData. With isGuide set
            // and guideExtra 2, the window closes instead of switching customer.
            if (data is CustomPointerEventData customData)
            {
                // 引导触发
                isGuide = ((GuideCustomData)customData.CustomData).isGuide;
                extra = ((GuideCustomData)customData.CustomData).guideExtra;
            }

            long customerID = Data.shopCounter.SelectedCustomerID;
            // A customer already in mServingIDs is ignored, so repeated taps send only one
            // request.
            if (mServingIDs.ContainsKey(customerID)) return;

            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestServeCustomer(customerID);
            if (errCode)
            {
                // false means no redraw has been deferred yet; resource or storage events may set
                // it to true before the serve result arrives.
                mServingIDs[customerID] = false;
                UIHelper.SetEventEnabledOnly(mBtnSell, false);

                if (isGuide && extra == 2)
                {
                    CloseSelf();
                    return;
                }
                
                if (Data.shopCounter.CanSwitchCustomer())
                {
                    Data.shopCounter.SelectNextCustomer();
                }
                else
                {
                    CloseSelf();
                }
            }
            else
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Closes the trade window and opens manufacturing with the wanted item's blueprint
        /// preselected. If the customer, buy data or item config is missing, nothing happens.
        /// </summary>
        private void OnBtnProductTrigger(GameObject go, PointerEventData data)
        {
            TradeMeta tradeMeta = G.Player.GetMeta<TradeMeta>();
            if (!tradeMeta.TryGetCustomerData(Data.shopCounter.SelectedCustomerID, out CustomerData customerData))
            {
                return;
            }

            CustomerBuyData customerBuyData = customerData.buyData;
            if (customerBuyData == null) return;
            var itemCfg = CItem.I(ItemUtils.GetItemCfgID(customerBuyData.itemID));
            if (itemCfg == null) return;

            CloseSelf();
            WndMgr.Show<UIManufacture>(new UIManufactureData {
                selectBlueprintCfgID = itemCfg.Blueprint
            });

        }

        /// <summary>
        /// A seller purchase uses the same serve request and pending-request guard as selling, but
        /// the window stays on this customer.
        /// </summary>
        private void OnBtnBuyTrigger(GameObject go, PointerEventData data)
        {
            long customerID = Data.shopCounter.SelectedCustomerID;
            if (mServingIDs.ContainsKey(customerID)) return;

            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestServeCustomer(customerID);
            if (errCode)
            {
                mServingIDs[customerID] = false;
                UIHelper.SetEventEnabledOnly(mBtnBuy, false);
            }
            else
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Takes the first value of the customer's special-event config as a group id and maps it
        /// to a hero config id. For example, Value [7] with Group2HeroId {7: 1201} returns 1201. It
        /// returns 0 when the customer, config, value or mapping is missing, or when the group is
        /// 0.
        /// </summary>
        private int GetLinkHeroCfgId()
        {
            TradeMeta tradeMeta = G.Player.GetMeta<TradeMeta>();
            if (!tradeMeta.TryGetCustomerData(Data.shopCounter.SelectedCustomerID, out CustomerData customerData))
            {
                return 0;
            }

            CSpecialEventRefreshCfg eventCfg = CSpecialEventRefresh.I(customerData.specialEventCfgID);
            if (eventCfg == null || eventCfg.Value.Count == 0) return 0;
            int group = eventCfg.Value.FirstOrDefault();
            if (group != 0)
            {
                return CHeroSellEvent.Instance.Group2HeroId.GetValueOrDefault(group);
            }

            return 0;
        }

        /// <summary>
        /// Uses the same serve request and pending-request guard as sell and buy.
        /// </summary>
        private void OnBtnBtnExchangeTrigger(GameObject arg0, PointerEventData arg1)
        {
            long customerID = Data.shopCounter.SelectedCustomerID;
            if (mServingIDs.ContainsKey(customerID)) return;

            ErrorCode errCode = G.Player.GetMeta<TradeMeta>().RequestServeCustomer(customerID);
            if (errCode)
            {
                mServingIDs[customerID] = false;
                UIHelper.SetEventEnabledOnly(mBtnBuy, false);
            }
            else
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Does nothing without a linked hero. Otherwise, if the item table maps that hero to an
        /// item, it opens that item's obtain panel.
        /// </summary>
        private void OnBtnBtnNeedTrigger(GameObject arg0, PointerEventData arg1)
        {
            int linkHeroCfgId = GetLinkHeroCfgId();
            if (linkHeroCfgId <= 0)
            {
                return;
            }

            if (CItem.Instance.ObtainHeroToItemIDMap.TryGetValue(linkHeroCfgId, out int linkHeroItemId))
            {
                UIHelper.ShowItemObtain(linkHeroItemId);
            }
        }
    }
}
