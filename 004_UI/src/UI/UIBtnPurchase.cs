/*
 * Shows a purchase button for a gift pack and sends a buy request when it is clicked. The button
 * can show a claimed label, a gem price, a money price, an allowance discount or a recharge-points
 * badge. Callers pick a Show variant, which sets the gift ID and config ID, and may call a
 * Set…ExtraInfo method to fill ExtraInfo, which goes with the buy request. Refresh works out which
 * child nodes are visible and runs again on a buy-success event for the same gift, on a
 * force-refresh-price event, after a click and after the buy reply. Hiding clears ExtraInfo and
 * OnBuySuccessEvent, so callers must set both again after each hide.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using GARBEZO.UI;
using GARBEZO.Localization;
using Logic;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Button/UIBtnPurchase.prefab")]
    public class UIBtnPurchase : UIWidget
    {
        /// <summary>
        /// Node references are resolved by path in OnAutoLoad; Refresh turns these nodes on and off
        /// to pick one of the price layouts.
        /// </summary>
        private GameObject mGotitle;
        private GameObject mGoOriginalPrice;
        private GameObject mGobg;
        private GameObject mGotext_claimed;
        private GameObject mGoUIBtnGemUnlock;
        private GameObject mGoUIBtnCurrency;
        private GameObject mGoAgain;
        private GameObject mGoIntegral;
        private GameObject mGoAllowance;
        private GARBEZOText mGARBEZOTextTitle;
        private GARBEZOText mGARBEZOTextOriginalPrice;
        private GARBEZOText mTextTitleAgain;
        private GARBEZOImage mImageIntegralIcon;
        private GARBEZOText mTextIntegral;
        //目前用于显示满减的字段
        private GARBEZOText mGARBEZOTextAllowanceOriginalprice;
        private GARBEZOText mGARBEZOTextAllowancePrice;
        private GARBEZOText mGARBEZOTextAllowanceTip;

        /// <summary>
        /// Called from OnItemBought only when the error code is Success; OnHide sets it to null, so
        /// callers must assign it again after every hide.
        /// </summary>
        public System.Action OnBuySuccessEvent;

        /// <summary>
        /// Used for the buy request, for the purchase-count lookup and to match BuyGiftSuccess
        /// events; ShowAgainPrice stores a config ID here instead.
        /// </summary>
        private long mGiftID;
        /// <summary>
        /// Pack config ID; 0 makes Refresh read price data from the gift info, and it then handles
        /// only ark gifts.
        /// </summary>
        private int mCfgID;
        private UIBtnGemUnlock mGemUnlock;
        /// <summary>
        /// Sent with ReqBuyGift and passed to GetGiftPurchaseNum; Refresh may create it and set
        /// useDiscount and realPackPrice on it.
        /// </summary>
        public BuyGiftExtraInfo ExtraInfo { get; private set; }
        /// <summary>
        /// When true, the price is written into the "Again" node instead of the normal title;
        /// OnHide resets it.
        /// </summary>
        private bool mShowAgain = false;

        public UIBtnPurchase() { }

        public UIBtnPurchase(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGotitle = mGo.FindByFullPath("UIBtnCurrency/bg/title");
            mGoOriginalPrice = mGo.FindByFullPath("UIBtnCurrency/originalprice");
            mGobg = mGo.FindByFullPath("UIBtnCurrency/bg");
            mGotext_claimed = mGo.FindByFullPath("text_claimed");
            mGoUIBtnGemUnlock = mGo.FindByFullPath("UIBtnGemUnlock");
            mGoUIBtnCurrency = mGo.FindByFullPath("UIBtnCurrency");
            mGoAgain = mGo.FindByFullPath("UIBtnCurrency/bg/Again");
            mGoIntegral = mGo.FindByFullPath("UIBtnCurrency/Integral");
            mGoAllowance = mGo.FindByFullPath("UIBtnCurrency/bg/Allowance");
            mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/bg/title");
            mGARBEZOTextOriginalPrice = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/originalprice");
            mTextTitleAgain = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/bg/Again/title");
            mImageIntegralIcon = mGo.GetComponent<GARBEZOImage>("UIBtnCurrency/Integral/Txt/Icon");
            mTextIntegral = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/Integral/Txt");
            mGARBEZOTextAllowanceOriginalprice = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/bg/Allowance/originalprice");
            mGARBEZOTextAllowancePrice = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/bg/Allowance/Price");
            mGARBEZOTextAllowanceTip = mGo.GetComponent<GARBEZOText>("UIBtnCurrency/bg/Allowance/AllowanceTip");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // Clicks on the currency node reach OnClicked here; gem clicks reach it through the
            // callback that Refresh passes to ShowGem.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGoUIBtnCurrency, OnClickTrigger, false);
            
            // Must come after OnAutoLoad, which resolves mGoUIBtnGemUnlock.
            mGemUnlock = new UIBtnGemUnlock(mGoUIBtnGemUnlock);
        }

        protected override void OnShow()
        {
            mGemUnlock.Show();
        }

        protected override void OnHide()
        {
            mShowAgain = false;
            mGemUnlock.Hide();
            OnBuySuccessEvent = null;
            ExtraInfo = null;
        }

        protected override void RegisterEvent()
        {
            // The event carries a gift ID and a config ID, but OnBuyGiftSuccess compares only the
            // gift ID.
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess,
                OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent(TEventType.ForceRefreshGiftPrice,
                OnForceRefreshGiftPrice, this);
        }

        protected override void UnregisterEvent()
        {
            // One call removes both registrations, because both were keyed to this.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// The config ID is the sub-pack ID given by the caller, not one looked up from the gift;
        /// ExtraInfo is replaced before Refresh, so its discount fields are rebuilt from scratch.
        /// </summary>
        public void ShowChainPack(long giftID, int subChainPackID)
        {
            Show();
            mGiftID = giftID;
            mCfgID = subChainPackID;
            ExtraInfo = new BuyGiftExtraInfo { subChainPackID = subChainPackID };
            Refresh();
        }

        public void ShowDonatePack(long giftID, long beGiftPlayerID)
        {
            // Set before Show, so that Refresh passes this beGiftPlayerID to CheckCanUseDiscount.
            ExtraInfo = new BuyGiftExtraInfo { beGiftPlayerID = beGiftPlayerID };
            Show(giftID);
        }

        public void Show(long giftID)
        {
            Show();
            mGiftID = giftID;
            // A result of 0 sends Refresh down the gift-info branch.
            mCfgID = G.Player.GetMeta<GiftMeta>().GetGiftCfgID(giftID);
            Refresh();
        }

        /// <summary>
        /// 不需要刷新的价格显示
        /// </summary>
        public void ShowAgainPrice(int giftCfgID)
        {
            // The config ID is also stored as the gift ID, so purchase counts and success matching
            // use the config ID.
            Show();
            mShowAgain = true;
            mGiftID = giftCfgID;
            mCfgID = giftCfgID;
            Refresh();
        }

        /// <summary>
        /// Each Set…ExtraInfo method replaces ExtraInfo. If it is called after Show, the
        /// useDiscount and realPackPrice values that Refresh wrote are lost until Refresh runs
        /// again, and OnClicked sends the request before it refreshes.
        /// </summary>
        public void SetDailyPackExtraInfo(IEnumerable<int> packIDs, int heroID)
        {
            ExtraInfo = new BuyGiftExtraInfo();
            ExtraInfo.dailyPackSelectedHeroID = heroID;
            ExtraInfo.dailyPackIds.AddRange(packIDs);
        }

        public void SetPiggyExtraInfo(int piggyCfgId,int level)
        {
            ExtraInfo = new BuyGiftExtraInfo();
            ExtraInfo.piggyExtraInfo = new BuyGiftPiggyExtraInfo()
            {
                piggyCfgId = piggyCfgId,
                level = level
            };
        }

        public void SetSelfSelectExtraInfo(Dictionary<int, int> selfSelectIndexes)
        {
            var selfSelectExtraInfo = new BuyGiftSelfSelectExtraInfo();
            // Keys are unique in a dictionary, so each index is written once.
            foreach (var index in selfSelectIndexes)
            {
                selfSelectExtraInfo.selfSelectIndexs[index.Key] = index.Value;
            }

            ExtraInfo = new BuyGiftExtraInfo { selfSelectExtraInfo = selfSelectExtraInfo };
        }

        public void SetArkPackExtraInfo(long giftId)
        {
            var info = G.Player.GetMeta<GiftMeta>().GetGiftInfoByID(giftId);
            // With no gift info, ExtraInfo is left as it was.
            if (info == null)
            {
                return;
            }

            ExtraInfo = info.GetBuyArkGiftExtraInfo();
        }

        public void SetDonatePackExtraInfo(long beGiftPlayerID)
        {
            ExtraInfo = new BuyGiftExtraInfo { beGiftPlayerID = beGiftPlayerID };
        }

        /// <summary>
        /// Changes only input handling; visibility stays as Refresh left it.
        /// </summary>
        public void SetEventEnabled(bool enabled)
        {
            UIHelper.SetEventEnabled(mGoUIBtnCurrency, enabled);
            UIHelper.SetEventEnabled(mGoUIBtnGemUnlock, enabled);
        }

        #region 私有方法

        /// <summary>
        /// Price data comes from one of two sources, then the nodes are switched. If the source is
        /// missing, or the gift is not an ark gift, it returns early and leaves the UI as it was.
        /// </summary>
        private void Refresh()
        {
            var useGemNum = 0;
            var gemPrice = 0;
            var price = string.Empty;
            bool usedGem = false;

            var giftMeta = G.Player.GetMeta<GiftMeta>();
            bool isUseDiscount = false;

            string originalPrice = string.Empty;
            string discountItemName = string.Empty;
            string discountVal = "";
            string discountText = "";
            string discountPackName = "";
            
            if (mCfgID == default)
            {
                var gift = giftMeta.GetGiftInfoByID(mGiftID);
                // The property pattern also rejects a null gift.
                if (gift is not { isArk: true })
                {
                    return;
                }

                useGemNum = gift.GetLimitBuyCount();
                gemPrice = gift.GetGemPrice();
                price = gift.GetPackPrice();
                // An empty pack price means the gift is paid with gems.
                usedGem = string.IsNullOrEmpty(price);
                originalPrice = price;
            }
            else
            {
                var packCfg = CPack.I(mCfgID);
                if (packCfg == null)
                {
                    return;
                }

                useGemNum = packCfg.BuyCount;
                gemPrice = packCfg.GemPrice;
                price = packCfg.Price;
                usedGem = packCfg.UseGem;
                originalPrice = price;
                // discountVal starts as the full price and may be replaced by the allowance price
                // or the week-pack price. For example, Price "4.99" with an allowance price of
                // "3.99" ends with price "3.99" and originalPrice "4.99".
                discountVal = price;
                if (packCfg.Allowance > 0)
                {
                    // Without donate info the receiver ID is 0.
                    var beGiftPlayerId = ExtraInfo?.beGiftPlayerID ?? 0;
                    isUseDiscount = G.Player.GetMeta<GiftMeta>().CheckCanUseDiscount(mCfgID, beGiftPlayerId);
                    if (isUseDiscount)
                    {
                        //避免配置出错 不再拿packCfg.Allowance作为满减Id
                        var allowanceCfg = CPackAllowance.I(GiftUtils.GetDiscountCfgId(mCfgID));
                        discountVal = allowanceCfg.Price;
                        ExtraInfo ??= new BuyGiftExtraInfo();
                        ExtraInfo.useDiscount = true;
                        discountItemName = LocalizationMgr.Get(CItem.I(allowanceCfg.Item).Name);
                        // The configured value is divided by 100 before formatting: a Discount of
                        // 2500 is passed as 25.
                        discountText = UIHelper.ExchangeAnyValue(allowanceCfg.Discount / 100f, 1);
                        discountPackName = LocalizationMgr.Get(packCfg.Name);
                    }
                    else if (ExtraInfo != null)
                    {
                        // Clears a useDiscount flag left on a reused ExtraInfo when the discount
                        // no longer applies.
                        ExtraInfo.useDiscount = false;
                    }
                }

                if (packCfg.PackType == (int)EPackType.WeekPack)
                {
                    // Assigned after the allowance step, so for a week pack this price wins over
                    // the allowance price.
                    discountVal = giftMeta.GetWeekPackPrice(mCfgID);
                }

                // Ordinal string comparison; ExtraInfo is created only when the price changed,
                // otherwise an existing one just gets the current price.
                if (discountVal != price)
                {
                    price = discountVal;
                    ExtraInfo ??= new BuyGiftExtraInfo();
                    ExtraInfo.realPackPrice = price;
                }
                else if (ExtraInfo != null)
                {
                    ExtraInfo.realPackPrice = price;
                }
            }


            // Reset first so that each branch below turns on only its own nodes.
            mGoAllowance.SetActive(false);
            mGoAgain.SetActive(false);
            mGotitle.SetActive(false);
            
            
            // The count depends on ExtraInfo, so it must be filled before this lookup.
            var boughtNum = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(mGiftID, ExtraInfo);
            // A buy limit of 0 means the button is never shown as claimed; with a limit of 3 and 3
            // bought, the claimed label replaces the button.
            if (useGemNum > 0 && boughtNum >= useGemNum)
            {
                mGotext_claimed.SetActive(true);
                mGoUIBtnCurrency.SetActive(false);
                mGemUnlock.Hide();
            }
            else
            {
                mGotext_claimed.SetActive(false);
                mGoUIBtnCurrency.SetActive(true);
                mGoOriginalPrice.SetActive(false);

                // In gem mode the money background is hidden, and the gem widget's click calls
                // OnClicked.
                if (usedGem)
                {
                    mGobg.SetActive(false);
                    mGemUnlock.ShowGem(gemPrice, () => OnClicked());
                }
                else
                {
                    mGemUnlock.Hide();
                    mGobg.SetActive(true);
                    // usedGem is false here, so both texts are formatted as money prices, the
                    // original and the discounted.
                    if (isUseDiscount)
                    {
                        mGoAllowance.SetActive(true);
                        mGARBEZOTextAllowanceOriginalprice.text =
                            UIHelper.GetGiftFormattedPriceByPrice(usedGem, gemPrice, originalPrice);
                        mGARBEZOTextAllowancePrice.text =
                            UIHelper.GetGiftFormattedPriceByPrice(usedGem, gemPrice, price);
                        mGARBEZOTextAllowanceTip.text = LocalizationMgr.Format("Text_Pack_Allowance_UI_Tips",
                            discountItemName, discountText, discountPackName);
                    }
                    else
                    {
                        // Exactly one of the two title nodes is shown, and both get the same text.
                        mGoAgain.SetActive(mShowAgain);
                        mGotitle.SetActive(!mShowAgain);
                        var showPrice = UIHelper.GetGiftFormattedPriceByPrice(usedGem, gemPrice, price);
                        mGARBEZOTextTitle.text = showPrice;
                        mTextTitleAgain.text = showPrice;
                    }
                }
            }

            mGoIntegral.SetActive(false);
            // Points are computed from the final, possibly discounted, price; the badge is shown
            // only when the value is above 0.
            if (G.Player.GetMeta<ActivityMeta>().IsRechargePointActivityOpen)
            {
                var value = UIHelper.GetRechargePoint(price, mCfgID);
                mGoIntegral.SetActive(value > 0);
                UIHelper.SetIntText(mTextIntegral, value);
            }
        }

        private void OnBuyGiftSuccess(long giftID, int giftCfgID)
        {
            // giftCfgID is ignored; only events for this gift ID cause a refresh.
            if (giftID == mGiftID)
            {
                Refresh();
            }
        }

        private void OnForceRefreshGiftPrice()
        {
            Refresh();
        }


        private void OnClickTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            OnClicked();
        }

        private void OnClicked()
        {
            // When both IDs are 0, nothing has been shown yet, so there is nothing to buy.
            if (mCfgID == 0 && mGiftID == 0)
            {
                return;
            }

            // The reply arrives in OnItemBought; the Refresh right after runs before that reply.
            G.Player.GetMeta<GiftMeta>().ReqBuyGift(mGiftID, ExtraInfo, OnItemBought);

            Refresh();
        }

        private void OnItemBought(ErrorCode errCode, string message)
        {
            // Stops here when the player object is gone by the time the reply arrives.
            if (G.Player == null)
            {
                return;
            }

            Refresh();
            if (errCode != ErrorCode.Success)
            {
                UIHelper.PopTips(message);
            }
            else
            {
                OnBuySuccessEvent?.Invoke();
                var packCfg = CPack.I(mCfgID);
                // The pay-success tip appears for gift-info purchases (config 0) and non-gem
                // packs; a missing config with a nonzero ID shows no tip, because the
                // null-conditional gives null, not false.
                if (mCfgID == 0 || packCfg?.UseGem == false)
                {
                    UIHelper.PopTips("Text_PAY_SUCCESS");
                }

                if (packCfg?.PackType == (int)EPackType.WeekPack || packCfg?.Allowance > 0)
                {
                    // Every button registered for this event, this one included, runs Refresh
                    // again.
                    EventMgr.I.FireEvent(TEventType.ForceRefreshGiftPrice);
                }
            }
        }

        #endregion
    }
}
