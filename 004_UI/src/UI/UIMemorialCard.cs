/*
 * Shows the detail panel for one memorial card: a card template, arrows to move to neighbouring
 * cards, the current level's power and property, and, below max level, the upgrade cost and the
 * next level's gain. Refresh is the only redraw path. It runs on show, after arrow presses, and on
 * upgrade or new-card events. The shown card ID lives in Data.memorialCardID, and the arrows
 * overwrite it, so later events are filtered against the card currently shown. Pressing upgrade
 * asks MemorialCardMeta to level the card and reports any error.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Text = UnityEngine.UI.Text;
using GameEvent;
using GameCommon;
using Logic;
using DataModel;
using Spine;
using UnityEngine.SceneManagement;
using GARBEZO;
using GARBEZO.UI;
using Cfg = GameCommon.Cfg;

namespace UI
{
    public class UIMemorialCardData : UIData
    {
        /// <summary>
        /// Card being shown; arrow presses replace it in place.
        /// </summary>
        public int memorialCardID;
    }
    [Identifier(624810785)]
    [UIDescribe("Assets/Res/UI/Prefab/MemorialCard/UIMemorialCard.prefab")]
    public class UIMemorialCard : UIBase<UIMemorialCardData>
    {
        UIMemorialCardTemplate mMemoryCardTemplate;

        protected GameObject mGoUIMemoryCard;
        protected GameObject mGoBtnRight;
        protected GameObject mGoAttribute;
        protected GameObject mGoMaxLv;
        protected GameObject mGoBtnUpgrade;
        protected GameObject mGoBtnLeft;
        protected GARBEZOText mGARBEZOTextText;
        protected GARBEZOText mGARBEZOTextTextPower;
        protected GARBEZOText mGARBEZOTextTextPowerAdd;
        protected GARBEZOText mGARBEZOTextTextProperty;
        protected GARBEZOText mGARBEZOTextTextPropertyAdd;
        protected GARBEZOImage mGARBEZONeedImageImg;
        protected GameObject mBtnClose;
        protected GameObject mBtnLeft;
        protected GameObject mBtnRight;
        protected GameObject mBtnBtnUpgrade;
        protected GameObject mBtnInfo;
        protected GameObject mBtnBtnClose;

        protected override void OnLoad()
        {
            OnAutoLoad();
            // The template is created once on load and shown or hidden along with the panel.
            mMemoryCardTemplate = new UIMemorialCardTemplate(mGoUIMemoryCard);
        }

        protected override void OnShown()
        {
            base.OnShown();
            
            // The template is shown before Refresh binds the card's data into it.
            mMemoryCardTemplate.Show();
            Refresh();
        }

        protected void Refresh()
        {
            mMemoryCardTemplate.BindData(Data.memorialCardID);
            
            // Item1 controls the left arrow and Item2 the right arrow.
            var result = Logic.G.Player.GetMeta<MemorialCardMeta>().CheckHasLeftAndRightMemorialCard(Data.memorialCardID);
            mGoBtnLeft.SetActive(result.Item1);
            mGoBtnRight.SetActive(result.Item2);

            //属性
            if (!Logic.G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(Data.memorialCardID, out var card))
            {
                // If the player does not own the card, nothing below is updated, so the power,
                // property and upgrade areas keep what the last refresh drew.
                return;
            }
            // The level config is looked up by an ID built from the card ID and its current level.
            // A missing config skips every stat and upgrade update.
            var cardLevelCfg = Cfg.CMemorialCardLevel.I(GameCommon.MemorialCard.MemorialCardUtils.GenMemorialCardLevelID(Data.memorialCardID, card.level));
            if (cardLevelCfg != null)
            {
                // Max level counts as reached when the card's level is at or above the configured
                // maximum.
                var isMaxLevel = GameCommon.MemorialCard.MemorialCardUtils.GetMemorialCardMaxLevel(Data.memorialCardID) <= card.level;
                mBtnBtnUpgrade.SetActive(!isMaxLevel);
                mGoMaxLv.SetActive(isMaxLevel);
                UIHelper.SetLongText(mGARBEZOTextTextPower, cardLevelCfg.Power);
                // The property text is the localized affix name followed by its formatted value.
                mGARBEZOTextTextProperty.text = GARBEZO.Localization.LocalizationMgr.Get(UIHelper.GetAffixName(cardLevelCfg.PropType))
                                            + UIHelper.GetAffixShowVal(cardLevelCfg.PropType, cardLevelCfg.PropNum, true);
                mGARBEZOTextTextPowerAdd.gameObject.SetActive(!isMaxLevel);
                mGARBEZOTextTextPropertyAdd.gameObject.SetActive(!isMaxLevel);
                if (isMaxLevel)
                {
                    // At max level the cost text and image are left untouched, because the upgrade
                    // button is hidden.
                    return;
                }
                //图片
                var img = Cfg.CMemorialCard.I(card.id)?.DKImageSmall;
                UIHelper.SetImageWithDisplayKey(mGARBEZONeedImageImg, img);
                //升级消耗
                int cost = GameCommon.MemorialCard.MemorialCardUtils.GetMemorialCardLevelUpgradeCost(card.id, card.level + 1);
                // The green key is used when the owned copies cover the cost, the red one
                // otherwise. For example, 5 owned against a cost of 3 picks green, and the text is
                // formatted with 5 and 3.
                string countTipKey = card.number >= cost ? "Text_Actv_Wonder_Task_Green" : "Text_Actv_Wonder_Task_Red";
                mGARBEZOTextText.text = GARBEZO.Localization.LocalizationMgr.Format(countTipKey, card.number, cost);
                var nextCardLevelCfg = Cfg.CMemorialCardLevel.I(GameCommon.MemorialCard.MemorialCardUtils.GenMemorialCardLevelID(Data.memorialCardID, card.level + 1));
                if (nextCardLevelCfg != null)
                {
                    mGARBEZOTextTextPowerAdd.gameObject.SetActive(true);
                    mGARBEZOTextTextPropertyAdd.gameObject.SetActive(true);
                    // The gains are the differences between the next and current level. For
                    // example, power 1200 now and 1500 next shows +300.
                    var addPower = nextCardLevelCfg.Power - cardLevelCfg.Power;
                    mGARBEZOTextTextPowerAdd.text = "+" + UIHelper.ThreeDigitsCommaSeparated(addPower);
                    var addPropNum = nextCardLevelCfg.PropNum - cardLevelCfg.PropNum;
                    mGARBEZOTextTextPropertyAdd.text = UIHelper.GetAffixShowVal(nextCardLevelCfg.PropType, addPropNum, true);
                }
                else
                {
                    // Without a next-level config the increments are hidden, even though the card
                    // is below max.
                    mGARBEZOTextTextPowerAdd.gameObject.SetActive(false);
                    mGARBEZOTextTextPropertyAdd.gameObject.SetActive(false);
                }
            }
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mMemoryCardTemplate.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, int, int>(TEventType.UpgradeMemorialCard, UpgradeMemorialCard, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.UpgradeAllMemorialCard, UpgradeAllMemorialCard, this);
            EventMgr.I.RegisterEvent<List<int>>(TEventType.GetNewMemorialCard, GetNewMemorialCard, this);
        }

        private void GetNewMemorialCard(List<int> memorialCardIDs)
        {
            // Refreshes regardless of which cards were received.
            Refresh();
        }

        private void UpgradeAllMemorialCard(List<int> memorialCardIDs)
        {
            // A batch upgrade refreshes the panel only if it includes the shown card.
            if (!memorialCardIDs.Contains(Data.memorialCardID))
            {
                return;
            }

            Refresh();
        }

        private void UpgradeMemorialCard(int memorialCardID, int level, int number)
        {
            if (memorialCardID != Data.memorialCardID)
            {
                return;
            }
            Refresh();
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnLeftTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The new ID is written back into Data, so event filters and later arrow presses use
            // it.
            Data.memorialCardID = Logic.G.Player.GetMeta<MemorialCardMeta>().GetLeftMemorialCard(Data.memorialCardID);
            Refresh();
        }
        
        private void OnBtnRightTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            Data.memorialCardID = Logic.G.Player.GetMeta<MemorialCardMeta>().GetRightMemorialCard(Data.memorialCardID);
            Refresh();
        }

        private void OnBtnBtnUpgradeTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var ret = Logic.G.Player.GetMeta<MemorialCardMeta>().UpgradeMemorialCardLevel(Data.memorialCardID);
            // Too few copies shows the card's own get-more tip instead of the generic error
            // handling.
            if (ret == GameCommon.ErrCode.ErrCodeNotEnoughMemorialCardNum)
            {
                UIHelper.PopTips(Cfg.CMemorialCard.I(Data.memorialCardID)?.GetMoreTips);
                return;
            }
            // This handler does not redraw; after an upgrade the panel updates only through its
            // event handlers, such as UpgradeMemorialCard.
            UIHelper.CheckErrorCode(ret, true);
        }

        private void OnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowRuleTips(2003);
        }

        private void OnAutoLoad()
        {
            mGoUIMemoryCard = GameObject.FindByFullPath("Root/UIMemoryCard");
            mGoBtnRight = GameObject.FindByFullPath("Root/Middle/BtnRight");
            mGoAttribute = GameObject.FindByFullPath("Root/Bottom/Attribute");
            mGoMaxLv = GameObject.FindByFullPath("Root/Bottom/MaxLv");
            mGoBtnUpgrade = GameObject.FindByFullPath("Root/Bottom/BtnUpgrade");
            mGoBtnLeft = GameObject.FindByFullPath("Root/Middle/BtnLeft");
            mGARBEZOTextText = GameObject.GetComponent<GARBEZOText>("Root/Bottom/BtnUpgrade/NeedItem/Text");
            mGARBEZOTextTextPower = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Power/TextPower");
            mGARBEZOTextTextPowerAdd = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/Power/TextPowerAdd");
            mGARBEZOTextTextProperty = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/BuffList/Property/TextProperty");
            mGARBEZOTextTextPropertyAdd = GameObject.GetComponent<GARBEZOText>("Root/Bottom/Attribute/BuffList/Property/TextPropertyAdd");
            mGARBEZONeedImageImg = GameObject.GetComponent<GARBEZOImage>("Root/Bottom/BtnUpgrade/NeedItem/Img");
            // The listener sits on Root itself, so a click on Root closes the panel the same way
            // the close button does.
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Middle/BtnLeft/btn", OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Middle/BtnRight/btn", OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Bottom/BtnUpgrade", OnBtnBtnUpgradeTrigger, out mBtnBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BG/BtnInfo/btn", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }
    }
}
