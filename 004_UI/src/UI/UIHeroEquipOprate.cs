/*
 * Shows one hero equipment item's details, either the player's own or one shared in chat, and
 * offers upgrade, enchant, take-off and share actions. OnShown picks the equip data, sets share
 * mode and calls Refresh. Refresh fills the template, base info, enchantment info and attributes
 * through UIHelper and the wrappers, then sets the button states. Upgrade and enchantment open
 * sub-popups keyed by the equip id, and the window redraws on HeroEquipUpgrade or
 * HeroEquipEnchantLevelUp events for the same equip and when the max-level preview is toggled.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    public partial class UIHeroEquipOprate
    {
        /// <summary>
        /// Set on every show, and every refresh and button handler reads it.
        /// </summary>
        private HeroEquipData mEquipData;
        
        private HeroEquipTemplate mEquipTemplate;
        
        private UIHeroEquipAttribute mUIHeroEquipAttribute;

        private MaxLevelPreviewBtn mMaxLevelPreviewBtn;
        
        private bool mIsShare;
        
        protected override void OnLoad()
        {
            OnAutoLoad();
            
            mEquipTemplate = new HeroEquipTemplate(mGoHeroEquipTemplate);
            mUIHeroEquipAttribute = new UIHeroEquipAttribute(mGoUIHeroEquipAttribute);
            mMaxLevelPreviewBtn = new MaxLevelPreviewBtn(mGoMaxLevelPreviewBtn);
            mMaxLevelPreviewBtn.onSwitchPreview = OnClickSwitchPreview;
        }


        protected override void OnShown()
        {
            base.OnShown();

            // Share mode hides the action buttons, the share button and the install state below.
            mIsShare = Data.isShare;
            
            mEquipData = G.Player.GetMeta<HeroMeta>().GetEquipData(Data.equipId);
            // Shared data overrides the player's own: when the chat share info carries an equip
            // map, the equip is taken from it by id.
            if (Data.chatShareHeroInfo?.heroEquipDatas != null)
            {
                mEquipData = Data.chatShareHeroInfo.heroEquipDatas.GetValueOrDefault(Data.equipId);
            }

            // Re-applies the preview toggle's current state, so the state carries over between
            // showings.
            mMaxLevelPreviewBtn.Refresh(mMaxLevelPreviewBtn.IsPreviewOn);
            
            mGoButtons.SetActive(!mIsShare);
            mBtnBtnShare.SetActive(!mIsShare);
            mGoInstallState.SetActive(!mIsShare);
            mBtnEnchantment.AddRedPoint<long>(Red.RedPointType.HeroEquipEnchant, Data.equipId);

            Refresh();
        }


        protected override void OnHidden()
        {
            base.OnHidden();
            mUIHeroEquipAttribute.Clear();
        }


        private void Refresh()
        {
            // 左側模板
            mEquipTemplate.Refresh(mEquipData);

            // The preview flag and the shared hero info, which is null when nothing is shared, are
            // passed through to the helper.
            UIHelper.RefreshHeroEquipBaseInfo(mEquipData, mGARBEZOTextNameTxt, mGARBEZOTextLevelTxt, mGARBEZOTextReputation,
                mGARBEZOTextInstalledDesc, mGARBEZOImageHeroIcon, mGARBEZOTextTroopTypeDesc, mGARBEZOImageTroopType,
                mMaxLevelPreviewBtn.IsPreviewOn, Data.chatShareHeroInfo?.heroInfo);
            UIHelper.RefreshHeroEquipEnchantmentInfo(mEquipData.cfgId, mEquipData.enchantLevel,
                mGoEnchantment, mGARBEZOTextEnchantmentLevel, mGARBEZOImageEnchantmentIcon, mGARBEZOTextEnchantmentDesc,
                mGoSeasonReupRoot, mGARBEZOTextSeasonReputation);
            
            mUIHeroEquipAttribute.RefreshSelfEquip(mEquipData, true, mMaxLevelPreviewBtn.IsPreviewOn,
                Data.chatShareHeroInfo?.heroInfo);
            
            this.RefreshLevelUpBtn();
            
            // The texts above can change the content size, so the area's layout is marked for
            // rebuild.
            LayoutRebuilder.MarkLayoutForRebuild(mGoArea.transform as RectTransform);
        }


        private void RefreshLevelUpBtn()
        {
            bool canUpgrade = HeroUtils.HeroEquipCanNormalUpgrade(mEquipData.cfgId);
            // Example: an equip config that disallows normal upgrade gets the max-level key and a
            // grayed button, which still receives clicks, so the click handler repeats the check.
            mUpgradeBtnTitle.text = canUpgrade ? "Text_HeroEquipPop_LevelUpBtn" : "Text_HeroEquipUpGradeBtnMax";
            UIHelper.SetGray(mBtnUpgradeBtn, !canUpgrade);
            mBtnUpgradeBtn.AddRedPoint<long>(Red.RedPointType.HeroEquipUpgrade, mEquipData.equipId);

            bool canEnchant =
                HeroUtils.HeroEquipCanEnchantmentUpgrade(mEquipData.cfgId);
            int seasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            // The enchantment button needs both an active season (id above zero) and an equip
            // config that allows enchanting.
            mBtnEnchantment.SetActive(seasonCfgID > 0 && canEnchant);
        }
        
        
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.HeroEquipUpgrade, OnEquipUpgrade, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.HeroEquipEnchantLevelUp, OnHeroEquipEnchantLevelUp, this);
        }

        /// <summary>
        /// Compares with mEquipData.equipId, while OnEquipUpgrade compares with Data.equipId.
        /// </summary>
        private void OnHeroEquipEnchantLevelUp(long equipId, int lv)
        {
            if (equipId == mEquipData.equipId)
            {
                this.Refresh();
            }
        }
        
        private void OnEquipUpgrade(long equipId)
        {
            if (equipId != Data.equipId)
            {
                return;
            }
            this.Refresh();
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }


        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
        
        
        private void OnBtnUpgradeBtnTrigger(GameObject go, PointerEventData data)
        {
            if (!HeroUtils.HeroEquipCanNormalUpgrade(mEquipData.cfgId))
            {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeHeroEquipNotSupportLevelUp);
                return;
            }
            WndMgr.ShowAsSub<UIHeroEquipOprate, UIHeroEquipUpgradePop>(new UIHeroEquipUpgradePopData
            {
                equipId = Data.equipId
            });
        }


        private void OnBtnTakeOffBtnTrigger(GameObject go, PointerEventData data)
        {
            // Take-off needs a positive hero id and part id, and otherwise the click does nothing.
            if (Data.heroId <= 0 || Data.partId <= 0)
            {
                return;
            }
            var errCode = G.Player.GetMeta<HeroMeta>().TakeOffHeroEquipReq(mEquipData.equipId,
                Data.heroId, Data.partId);
            
            // The window closes only when CheckErrorCode returns true for the request result.
            if (UIHelper.CheckErrorCode(errCode))
            {
                CloseSelf();
            }
        }
        
        
        /// <summary>
        /// The argument is ignored because Refresh reads IsPreviewOn directly.
        /// </summary>
        private void OnClickSwitchPreview(bool show)
        {
            Refresh();
        }

        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShareHeroEquipInfoToChat(mEquipData);
        }

        /// <summary>
        /// With no active season (id zero or below), the handler reports the season-not-open error
        /// instead of opening the popup.
        /// </summary>
        private void OnBtnEnchantmentTrigger(GameObject arg0, PointerEventData arg1)
        {
            // 没有赛季中无法进行装备附魔
            if (G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID <= 0)
            {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeExpdSeasonNotOpen);
                return;
            }
            // Opens as a sub window of this one, and enchant level-ups done there also redraw this
            // window through HeroEquipEnchantLevelUp.
            WndMgr.ShowAsSub<UIHeroEquipOprate, UIHeroEquipEnchantmentUpgradePop>(new UIHeroEquipEnchantmentUpgradePopData
            {
                equipId = Data.equipId
            });
        }
    }
}
