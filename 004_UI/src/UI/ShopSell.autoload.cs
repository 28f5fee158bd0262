/*
 * Binds the ShopSell window's prefab children to fields when the window loads. OnLoad calls
 * OnAutoLoad, which looks up each container, text, image, tween and effect component by its full
 * path under the window root. It then registers a pointer-up handler for each button. The handlers
 * live in the other part of this partial class. Every field here starts as null and is only filled
 * by OnAutoLoad, so all show and refresh code in the other part relies on OnLoad having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

using DG.Tweening;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Utils;
using Logic;
using GameCommon;

using alteria;
using CustomData = alteria.CustomerData;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(197575265)]
    [UIDescribe("Assets/Res/UI/Prefab/Sell/ShopSell.prefab", "Window", UILabel.Window)]
    public partial class ShopSell : UIBase<ShopSellUIData>
    {
        /// <summary>
        /// Containers switched on and off as a whole: the energy badges under the refuse, discount
        /// and raise-price buttons, the chat button's energy background and icon, the hero-event
        /// panel with its spine child, and the tips bar.
        /// </summary>
        protected GameObject mGoRefuseEnergy = null;
        protected GameObject mGoDiscountEnergy = null;
        protected GameObject mGoRaisePriceEnergy = null;
        protected GameObject mGoEnergyBg = null;
        protected GameObject mGoEnergyIcon = null;
        protected GameObject mGoHeroEvent = null;
        protected GameObject mGoTips = null;
        protected GameObject mGoSpine = null;

        /// <summary>
        /// Components whose content is rewritten on every trade refresh: the recommend icon, energy
        /// and label texts, the chat button's tween, the exchange price icon and the role display
        /// used for hero sellers.
        /// </summary>
        protected GARBEZOImage mImageRecommendItemIcon = null;
        protected GARBEZOText mTextRecommendEnergy = null;
        protected GARBEZOText mTextDiscountEnergy = null;
        protected DOTweenAnimation mTweenAnimBtnChat = null;
        protected GARBEZOText mTextRaisePriceEnergy = null;
        protected GARBEZOText mTextRefuseEnergy = null;
        protected GARBEZOText mTextSellEnergy = null;
        protected GARBEZOText mTextChat = null;
        protected GARBEZOText mTextBuyEnergy = null;
        protected GARBEZOText mGARBEZOTextBuyTips = null;
        protected GARBEZOText mGARBEZOTextDesTxt = null;
        protected GARBEZOImage mGARBEZOImageExchangeNeedItemIcon = null;
        protected EffectDisplay mEffectDisplayRole = null;

        /// <summary>
        /// Button roots filled through the out argument of UIHelper.AddListener; the trade layouts
        /// show, hide, grey and disable these per customer.
        /// </summary>
        protected GameObject mBtnRecommend = null;
        protected GameObject mBtnDiscount = null;
        protected GameObject mBtnChat = null;
        protected GameObject mBtnRaisePrice = null;
        protected GameObject mBtnRefuse = null;
        protected GameObject mBtnWait = null;
        protected GameObject mBtnSell = null;
        protected GameObject mBtnProduct = null;
        protected GameObject mBtnBuy = null;
        protected GameObject mBtnSuggestList = null;
        protected GameObject mBtnBtnNeed = null;
        protected GameObject mBtnBtnExchange = null;



        /// <summary>
        /// Paths are relative to the window root and must match the prefab named in UIDescribe, so
        /// renaming a node in the prefab requires changing the string here.
        /// </summary>
        private void OnAutoLoad()
        {
            // Btn01 to Btn07 are positional, as the listener bindings below show: Btn01 recommend,
            // Btn02 discount, Btn03 chat, Btn04 raise price, Btn05 refuse, Btn06 sell, Btn07 wait.
            mGoRefuseEnergy = GameObject.FindByFullPath("Root/Down/Btn05/Energy");
            mGoDiscountEnergy = GameObject.FindByFullPath("Root/Down/Btn02/Energy");
            mGoRaisePriceEnergy = GameObject.FindByFullPath("Root/Down/Btn04/Energy");
            mGoEnergyBg = GameObject.FindByFullPath("Root/Down/Btn03/EnergyBg");
            mGoEnergyIcon = GameObject.FindByFullPath("Root/Down/Btn03/EnergyIcon");
            mGoHeroEvent = GameObject.FindByFullPath("Root/HeroEvent");
            mGoTips = GameObject.FindByFullPath("Root/Down/Tips");
            mGoSpine = GameObject.FindByFullPath("Root/HeroEvent/Spine");
            mImageRecommendItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/Down/Btn01/Icon");
            mTextRecommendEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn01/EnergyValue");
            mTextDiscountEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn02/Energy/EnergyValue");
            // The tween sits on the chat button's own object, so killing it affects that button
            // directly.
            mTweenAnimBtnChat = GameObject.GetComponent<DOTweenAnimation>("Root/Down/Btn03");
            mTextRaisePriceEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn04/Energy/EnergyValue");
            mTextRefuseEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn05/Energy/EnergyValue");
            mTextSellEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn06/EnergyValue");
            mTextChat = GameObject.GetComponent<GARBEZOText>("Root/Down/Btn03/Txt");
            mTextBuyEnergy = GameObject.GetComponent<GARBEZOText>("Root/Down/BtnBuy/EnergyValue");
            mGARBEZOTextBuyTips = GameObject.GetComponent<GARBEZOText>("Root/Down/Tips/BuyTips");
            mGARBEZOTextDesTxt = GameObject.GetComponent<GARBEZOText>("Root/HeroEvent/BG/HeroDesc");
            mGARBEZOImageExchangeNeedItemIcon = GameObject.GetComponent<GARBEZOImage>("Root/Down/BtnExchange/ExchangeNeedItemIcon");
            mEffectDisplayRole = GameObject.GetComponent<EffectDisplay>("Root/HeroEvent/Spine/Role");

            // Each handler fires on PointerUp, and the button object found at the path comes back
            // through the out argument.
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn01", OnBtnRecommendTrigger, out mBtnRecommend);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn02", OnBtnDiscountTrigger, out mBtnDiscount);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn03", OnBtnChatTrigger, out mBtnChat);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn04", OnBtnRaisePriceTrigger, out mBtnRaisePrice);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn05", OnBtnRefuseTrigger, out mBtnRefuse);
            // Wait is bound to Btn07 before sell is bound to Btn06, so binding order does not
            // follow the node numbering.
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn07", OnBtnWaitTrigger, out mBtnWait);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn06", OnBtnSellTrigger, out mBtnSell);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/BtnProduct", OnBtnProductTrigger, out mBtnProduct);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/BtnBuy", OnBtnBuyTrigger, out mBtnBuy);
            // OtherBtn is nested inside the recommend button and opens the full suggestion list
            // rather than sending the single recommended item.
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/Btn01/OtherBtn", OnBtnSuggestListTrigger, out mBtnSuggestList);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/BtnNeed", OnBtnBtnNeedTrigger, out mBtnBtnNeed);
            UIHelper.AddListener(EventTriggerType.PointerUp, GameObject, "Root/Down/BtnExchange", OnBtnBtnExchangeTrigger, out mBtnBtnExchange);
        }
        
        /// <summary>
        /// Handlers and fields are only available after this call.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
    }
}
