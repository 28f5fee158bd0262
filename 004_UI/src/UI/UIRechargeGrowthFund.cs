/*
 * Shows the growth fund: a purchase button, the total gem amount and a list of level-gated gem
 * rewards. On each show the reward list is rebuilt from every CGrowthFund config key and the
 * purchase button and total-gem text are set. Refresh then sorts the IDs so unclaimed rewards come
 * first. Each visible row receives the fixed gift ID and its fund ID through BindItemData and
 * draws its own claimed state and level gray-out from player data. Tapping a row opens the
 * purchase popup if the gift has not been bought, and otherwise requests the reward.
 * Reward-received and level-change events sort and redraw the list again.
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
    [Identifier(-1619132625)]
    [UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeGrowthFund.prefab", "Window", UILabel.Popup)]
    public class UIRechargeGrowthFund : UIBase
    {
    /// <summary>
    /// One reward row. It keeps the gift and fund IDs it was bound to so its button can send the
    /// claim.
    /// </summary>
    private class UIRechargeGrowthFoundSlotItem : UIWidget
    {
        private GameObject mGoReceiveTxt;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextCondition;
        private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        private GARBEZO.UI.GARBEZOImage mGARBEZOImageBgUse;
        private GameObject mBtnUse;
        private int mGrowthFundID;
        private long mGiftID;

        public UIRechargeGrowthFoundSlotItem() {}
        public UIRechargeGrowthFoundSlotItem(GameObject go){ this.GameObject = go; }
        public GameObject GoReceiveTxt{get{return mGoReceiveTxt;}}
        public GARBEZO.UI.GARBEZOText GARBEZOTextCondition{get{return mGARBEZOTextCondition;}}
        public GARBEZO.UI.GARBEZOText GARBEZOTextTxt{get{return mGARBEZOTextTxt;}}
        public GARBEZO.UI.GARBEZOImage GARBEZOImageBgUse{get{return mGARBEZOImageBgUse;}}
        public GameObject BtnUse{get{return mBtnUse;}}
        private void OnAutoLoad()
{
this.mGoReceiveTxt = GameObjectExtensions.FindByFullPath(mGo, "Btn/ReceiveTxt");
this.mGARBEZOTextCondition = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Condition");
this.mGARBEZOTextTxt = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Desc/GemShow/Txt");
this.mGARBEZOImageBgUse = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(mGo, "Btn/UIBtnUse/bg");
this.mBtnUse = GameObjectExtensions.FindByFullPath(mGo, "Btn/UIBtnUse");
UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUse, this.OnBtnUseTrigger);
}
        protected override void OnLoad()
        {
            this.OnAutoLoad();
        }

        /// <summary>
        /// Runs for each row the scroll displays. It reads the fund config for the required level
        /// and the gem amount, then reads player data for the claim state and level.
        /// </summary>
        public void BindData(long giftID, int growthFundID)
        {
            mGiftID = giftID;
            mGrowthFundID = growthFundID;
            var growthFundCfg = CGrowthFund.I(growthFundID);
            var gems = UIHelper.GetGrowthFoundGems(growthFundID);
            mGARBEZOTextCondition.text = LocalizationMgr.Format("Text_GrowthFund_Need_Level", growthFundCfg.Level);
            mGARBEZOTextTxt.text = UIHelper.ThreeDigitsCommaSeparated(gems);

            var growthFundInfo = G.Player.GetMeta<GiftMeta>().GetGiftExtraInfo(UIRechargeGrowthFund.GROWTH_FUND_GIFT_ID)?.growthFoundInfo;
            var lv = G.Player.GetMeta<BasicMeta>().Level;

            // The == true treats a missing growth info, a missing entry or a null reward as not
            // received.
            var isReceived = growthFundInfo?.rewardItems.GetValueOrDefault(growthFundID)?.received == true;
            
            mGoReceiveTxt.SetActive(isReceived);
            // A claimed row shows only the received text and no button.
            if (isReceived)
            {
                mBtnUse.SetActive(false);
                return;
            }
            
            mBtnUse.SetActive(true);
            // Below the required level the button is grayed but stays active. For example, level
            // 12 against a requirement of 15 is gray, and a tap still goes to OnBtnUseTrigger.
            UIHelper.SetGray(mGARBEZOImageBgUse,lv < growthFundCfg.Level);
        }

        private void OnBtnUseTrigger(GameObject go, PointerEventData data)
        {
            // A fund that has not been bought opens the purchase popup instead of sending a claim.
            var payNum = G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(mGiftID);
            if (payNum == 0)
            {
                WndMgr.Show<UIRechargeGrowthFundPop>();
                return;
            }

            var errCode = G.Player.GetMeta<GiftMeta>().ReqReceiveSpecialGiftReward(mGiftID, mGrowthFundID);
            // A level shortfall gets a tip naming the required level; any other failure uses the
            // generic error tip.
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                if (errCode == ErrCode.ErrCodeLevelNotEnough)
                {
                    var growthFundCfg = CGrowthFund.I(mGrowthFundID);
                    UIHelper.PopTips(LocalizationMgr.Format("Text_GrowthFund_Need_Level_Tips", growthFundCfg.Level));
                    return;
                }
                
                UIHelper.PopErrCodeTips(errCode);
                return;
            }
        }
    }
        /// <summary>
        /// Gift ID used by the purchase button, the extra-info lookup and every row.
        /// </summary>
        private const long GROWTH_FUND_GIFT_ID = 40001;
        protected GameObject mGoBtn;
protected GameObject mGoUIBtnPurchase;
protected GameObject mGoItem;
protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoopScroll;
protected GARBEZO.UI.GARBEZOText mGARBEZOTextGem;
private void OnAutoLoad()
{
this.mGoBtn = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Top/Btn");
this.mGoUIBtnPurchase = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Top/Btn/UIBtnPurchase");
this.mGoItem = GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Content/LoopScroll/Viewport/Item");
this.mLoopVerticalScrollRectLoopScroll = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(base.GameObject, "Root/Content/LoopScroll");
this.mGARBEZOTextGem = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(base.GameObject, "Root/Top/Desc1/GemShow/Txt");
}
        /// <summary>
        /// Fund config IDs in display order once Refresh has sorted them.
        /// </summary>
        private List<int> mGrowthFundIDs = new List<int>();
        private UIBtnPurchase mUIBtnPurchase;
        protected override void OnLoad()
        {
            OnAutoLoad();
            LoopScrollFactory.Create<UIRechargeGrowthFoundSlotItem>(this.mLoopVerticalScrollRectLoopScroll,
                this.mGoItem, BindItemData,this.WidgetContainer);
            // Kept as a single widget so OnShown and OnHidden can show and hide it.
            mUIBtnPurchase = this.WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
        }

        protected override void OnShown()
        {
            base.OnShown();
            mGrowthFundIDs.Clear();
            // Rebuilt on each show from all config keys, so the list matches the loaded config.
            mGrowthFundIDs.AddRange(CGrowthFund.Instance.Configs.Keys);
            // Paired with the Hide call in OnHidden.
            mUIBtnPurchase.Show(GROWTH_FUND_GIFT_ID);
            UIHelper.ShowGrowthFoundTotalGems(mGARBEZOTextGem);
            Refresh();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnPurchase.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int, int>(TEventType.ReceiveSpecialGiftReward, OnReceiveSpecialGiftReward, this);
            // Level changes matter because each row's gray-out depends on the player level.
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        private void Refresh()
        {
            // Fetched once so the comparator does not repeat the lookup for every comparison.
            var growthFundInfo = G.Player.GetMeta<GiftMeta>()
                .GetGiftExtraInfo(GROWTH_FUND_GIFT_ID)?.growthFoundInfo;
            var rewardItems = growthFundInfo?.rewardItems;
            // Unclaimed rewards sort before claimed ones, with ties broken by ascending ID. For
            // example, IDs 3, 1, 2 with 1 claimed become 2, 3, 1.
            mGrowthFundIDs.Sort((a, b) =>
            {
                var aIsReceived = rewardItems?.GetValueOrDefault(a)?.received == true;
                var bIsReceived = rewardItems?.GetValueOrDefault(b)?.received == true;
                
                if (aIsReceived && !bIsReceived)
                {
                    return 1;
                }
                
                if (!aIsReceived && bIsReceived)
                {
                    return -1;
                }

                return a - b;
            });
            
            // Setting totalCount and refreshing makes every visible row rebind from the newly
            // sorted list.
            mLoopVerticalScrollRectLoopScroll.totalCount = mGrowthFundIDs.Count;
            mLoopVerticalScrollRectLoopScroll.RefreshCells();
        }
        private void OnReceiveSpecialGiftReward(long giftID, int cfgID,int subCfgID)
        {
            // Refreshes for this fund's gift, or whenever the sub config ID is zero.
            if (giftID == GROWTH_FUND_GIFT_ID || subCfgID == 0)
            {
                Refresh();
            }
        }
        /// <summary>
        /// Both levels are ignored; any change sorts and rebinds the rows.
        /// </summary>
        private void OnPlayerLevelChanged(int oldLv, int newLv)
        {
            Refresh();
        }

        private void BindItemData(UIRechargeGrowthFoundSlotItem model, int index)
        {
            // Guards against row indexes outside the current list.
            if (index < 0 || index >= mGrowthFundIDs.Count)
            {
                return;
            }

            model.BindData(GROWTH_FUND_GIFT_ID,mGrowthFundIDs[index]);
        }
    }
}
