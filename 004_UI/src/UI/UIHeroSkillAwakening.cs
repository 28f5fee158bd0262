/*
 * Shows a hero skill-awakening window. It contains a tip naming the hero, a star display one step
 * above the required star, the skill widget, an awakening description naming an affix, and, when
 * gift info exists, a pack with a purchase button. Data from the opener supplies the hero, pack,
 * skill, required star and affix IDs. OnLoad binds the nodes and wraps three of them in the
 * purchase, star and skill widgets, and RefreshView fills everything from HeroMeta, GiftMeta and
 * UIHelper. RefreshView runs when the window is shown and again after every BuyGiftSuccess event,
 * and both buttons only close the window.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Network;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using Localization = GARBEZO.Localization.LocalizationMgr;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroSkillAwakening.prefab", "Window", UILabel.Window)]
    [Identifier(91378571)]
    public class UIHeroSkillAwakening : UIBase<UIHeroSkillAwakeningData>
    {
        #region AUTO
        UIBtnPurchase mBtnPurchase;
        protected UnityEngine.GameObject mGoDiscount = null;
        protected UnityEngine.GameObject mGoUIBtnPurchase = null;
        protected UnityEngine.GameObject mViewGoUIItemTemplate = null;
        protected UnityEngine.GameObject mGoChainItem = null;
        UIHeroStarUnit mHeroStarUnit;
        protected UnityEngine.GameObject mGoUIHeroStarUnit = null;
        HeroMainSkillTemplate mHeroSkillUnit;
        protected UnityEngine.GameObject mGoHeroMainSkillTemplate = null;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips = null;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTitle = null;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextDesc = null;
        protected ItemUnitView mItemUnitViewUIItemTemplate = null;
        protected LoopHorizontalScrollRect mLoopHorizontalScrollRectList = null;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextGiftName = null;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextGiftTime = null;
        protected GameObject mBtnUIBtnCommon = null;
        protected GameObject mBtnReturn = null;

        void OnAutoLoad()
        {
            mGoDiscount = this.GameObject.FindByFullPath("Root/Animation/ChainItem/Discount");
            mGoUIBtnPurchase = this.GameObject.FindByFullPath("Root/Animation/ChainItem/Btn/UIBtnPurchase");
            mViewGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Animation/ChainItem/Pack/List/Viewport/Content/UIItemTemplate");
            mGoChainItem = this.GameObject.FindByFullPath("Root/Animation/ChainItem");
            mGoUIHeroStarUnit = this.GameObject.FindByFullPath("Root/Animation/Content/Skill/UIHeroStarUnit");
            mGoHeroMainSkillTemplate = this.GameObject.FindByFullPath("Root/Animation/Content/Skill/HeroMainSkillTemplate");
            mGARBEZOTextTips = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Tips");
            mGARBEZOTextTitle = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Skill/Title");
            mGARBEZOTextDesc = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Skill/Desc");
            mItemUnitViewUIItemTemplate = this.GameObject.GetComponent<ItemUnitView>("Root/Animation/ChainItem/Pack/MainItem/UIItemTemplate");
            mLoopHorizontalScrollRectList = this.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/ChainItem/Pack/List");
            mGARBEZOTextGiftName = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/ChainItem/Pack/Title/Txt/Name");
            mGARBEZOTextGiftTime = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/ChainItem/Pack/Title/Txt/Time");
            UIHelper.AddListener(EventTriggerType.PointerDown,this.GameObject, "Root/Animation/Btn/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
            UIHelper.AddListener(EventTriggerType.PointerDown,this.GameObject, "Root/Animation/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // These widgets wrap nodes that OnAutoLoad found, so this must run after OnAutoLoad.
            // Until OnLoad runs, the three widget fields stay null.
            mBtnPurchase = WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mHeroStarUnit = WidgetContainer.AddSingle<UIHeroStarUnit>(mGoUIHeroStarUnit);
            mHeroSkillUnit = WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplate);
        }
        #endregion

        protected override void OnShown()
        {
            base.OnShown();
            
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, BuyGiftSuccess, this);
        }

        /// <summary>
        /// Any successful gift purchase triggers a full redraw. The gift ID is not compared with
        /// Data.packCfgId.
        /// </summary>
        private void BuyGiftSuccess(long giftId, int obj)
        {
            RefreshView();
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void RefreshView()
        {
            // The hero is looked up in the player's hero list by Data.heroId. Its cfgID gives the
            // config whose name appears in the tip text.
            var heroData = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithID(Data.heroId);
            CHeroCfg heroCfg = CHero.I(heroData.cfgID);

            //礼包
            var giftInfo = Logic.G.Player.GetMeta<Logic.GiftMeta>().GetGiftInfoByCfgId(Data.packCfgId);
            // When there is no gift info for the pack config, the pack block is hidden. The pack
            // contents below are still written into the hidden item views.
            if (giftInfo == null)
            {
                mGoChainItem.SetActive(false);
            }
            else
            {
                mGoChainItem.SetActive(true);

                UIHelper.SetPackBasicInfo(Data.packCfgId, mGARBEZOTextGiftName, null, mGoDiscount, mGARBEZOTextGiftTime);
                // The purchase button is keyed by the gift info's ID, not by the pack config ID
                // that SetPackBasicInfo receives.
                mBtnPurchase.Show(giftInfo.ID);
            }

            //展示礼包内容
            UIHelper.GetPackFirstAndEndowItems(Data.packCfgId, out var mainItemData, out var showItemDatas, false);

            // The main pack item fills the single large slot, and the remaining items go to the
            // looping horizontal list.
            mItemUnitViewUIItemTemplate.Refresh(mainItemData);
            ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectList.gameObject, showItemDatas);

            //Tips
            mGARBEZOTextTips.text = Localization.Format("Text_Hero_Skill_Awakening_Tips", Localization.Format(heroCfg.Name));

            //切换目标英雄的技能进度
            mHeroStarUnit.Show();
            // The star display targets one step above Data.needStar, so a needStar of 4 shows 5.
            // The other two arguments are fixed at 0.
            mHeroStarUnit.Refresh(Data.needStar + 1, 0, 0);

            // The skill config ID is split into a skill level and a main-skill position, which
            // ShowSkill takes together with the hero data.
            var (skillLv, mainSkillPosId) = HeroUtils.ParseHeroSkillID(Data.skillCfgID);
            mHeroSkillUnit.ShowSkill(skillLv, heroData, mainSkillPosId, true);

            // This writes the skill description, and the next lines overwrite mGARBEZOTextDesc with
            // the awakening text, so only the final text stays visible.
            UIHelper.SetSkillBaseInfo(Data.skillCfgID, heroData, Data.needStar, 0, null, mGARBEZOTextDesc, null, "#488E28");
            // The affix name from UIHelper.GetAffixName goes through Localization.Get before it is
            // inserted into the awakening description.
            var affixName = Localization.Get(UIHelper.GetAffixName(Data.affixId));
            mGARBEZOTextDesc.text = Localization.Format("Text_Hero_Skill_Awakening_Desc", affixName);
            
        }


        private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
        {
            // The common button behaves the same as Return: it only closes the window.
            CloseSelf();
        }
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        
    }
}
