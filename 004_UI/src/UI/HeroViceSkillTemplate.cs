/*
 * Shows one hero skill slot: the main skill, the vice skill or one of four extra slots. Refresh
 * hides the whole widget when the slot lies beyond the count allowed by the hero's quality.
 * Otherwise it sets the common, add and lock nodes by slot and by whether the player owns the
 * hero. A click raises onClick with the stored slot.
 */
using System.Linq;
using alteria;
using GameCommon;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    [UINodeDescribe(typeof(HeroViceSkillTemplate),"Assets/Res/UI/Prefab/Role/HeroViceSkillTemplate.prefab")]
    public class HeroViceSkillTemplate : UIWidget
    {
        #region NodePath
        GameObject mGoCommon;
        GameObject mGoAdd;
        GameObject mGoLock;
        ButtonState mButtonStateContent;
        GARBEZOImage mImageSkillIcon;
        GARBEZOText mTextSkillLevel;
        GameObject mBtnContent;
        #endregion

        #region Event
        public System.Action<HeroSkillSlot> onClick;
#endregion

        /// <summary>
        /// Set at the start of Refresh even when the method returns early, so a click reports the
        /// last slot passed in.
        /// </summary>
        private HeroSkillSlot mSlot;

        public HeroViceSkillTemplate()
        {
        }

        public HeroViceSkillTemplate(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoCommon = mGo.FindByFullPath("Content/Common");
            mGoAdd = mGo.FindByFullPath("Content/Add");
            mGoLock = mGo.FindByFullPath("Content/Lock");
            mButtonStateContent = mGo.GetComponent<ButtonState>("Content");
            mImageSkillIcon = mGo.GetComponent<GARBEZOImage>("Content/Common/Mask/Icon");
            mTextSkillLevel = mGo.GetComponent<GARBEZOText>("Content/TextLv");
            mBtnContent  = mGo.FindByFullPath("Content");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnContent, OnBtnContentTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(HeroSkillSlot slot, HeroData heroData)
        { 
            mSlot = slot;
            var heroCfg= GameCommon.Cfg.CHero.I(heroData.cfgID);
            if (heroCfg == null)
            {
                return;
            }
            // The last visible slot starts at ViceSkill and is raised by the SkillSlotNum entry
            // for the hero's quality, but only when the quality maps to an index inside that list.
            // For example, if the quality maps to index 1 and SkillSlotNum[1] is 2, slots up to
            // ViceSkill + 2 are shown.
            var firstViceSkillSlot = HeroSkillSlot.ViceSkill;
            int slotSkill;
            if (GameCommon.Const.HeroConst.HeroQuality2SkillSlotIndex.TryGetValue((ItemQualityType)heroCfg.Quality, out slotSkill)
                    && slotSkill >= 0 && slotSkill < GameCommon.Cfg.CConstCfg.Instance.SkillSlotNum.Count)
            {
                firstViceSkillSlot += GameCommon.Cfg.CConstCfg.Instance.SkillSlotNum[slotSkill];
            }
            // This compares enum values, so it relies on the slots being declared in display
            // order.
            bool show = slot <= firstViceSkillSlot;
            mGo.SetActive(show);
            if(!show)
                return;

            var heroMeta = G.Player.GetMeta<HeroMeta>();
            if (heroMeta.IsHaveHero(heroData.cfgID))
            {
                // The slot's integer value minus 2 is passed to CheckSkillSlotUnlock as the slot
                // index for SlotSkill1 to SlotSkill4.
                var index = (int)slot - 2;
                switch (slot)
                {
                    case HeroSkillSlot.MainSkill:
                        mGoCommon.SetActive(true);
                        mGoLock.SetActive(false);
                        mGoAdd.SetActive(false);
                        // Only the main skill slot writes the level text and icon; the vice slot
                        // just shows the common node and keeps whatever icon it already had.
                        mTextSkillLevel.text =
                                LocalizationMgr.Format("Text_Title_Level",
                                        GameCommon.Hero.HeroUtils.GetHeroMainSkillLevel(heroData));

                        UIHelper.SetHeroSkillIcon(GameCommon.Hero.HeroUtils.GetHeroMainSkillID(heroData.cfgID),
                                mImageSkillIcon);
                        break;
                    case HeroSkillSlot.ViceSkill:
                        mGoCommon.SetActive(true);
                        mGoLock.SetActive(false);
                        mGoAdd.SetActive(false);
                        break;
                    case HeroSkillSlot.SlotSkill1:
                    case HeroSkillSlot.SlotSkill2:
                    case HeroSkillSlot.SlotSkill3:
                    case HeroSkillSlot.SlotSkill4:
                        // An unlocked extra slot shows the add marker and a locked one shows the
                        // lock; the common node is hidden either way.
                        var skillSlotUnlock = heroMeta.CheckSkillSlotUnlock(heroData.cfgID, index);
                        mGoCommon.SetActive(false);
                        mGoAdd.SetActive(skillSlotUnlock);
                        mGoLock.SetActive(!skillSlotUnlock);
                        break;
                }
            }
            else
            {
                // For a hero the player does not own, the main icon is set without level text and
                // all extra slots show as locked.
                switch (slot)
                {
                    case HeroSkillSlot.MainSkill:
                        mGoCommon.SetActive(true);
                        mGoLock.SetActive(false);
                        mGoAdd.SetActive(false);
                        UIHelper.SetHeroSkillIcon(GameCommon.Hero.HeroUtils.GetHeroMainSkillID(heroData.cfgID),
                                mImageSkillIcon);
                        break;
                    case HeroSkillSlot.ViceSkill:
                        mGoCommon.SetActive(true);
                        mGoLock.SetActive(false);
                        mGoAdd.SetActive(false);
                        break;
                    case HeroSkillSlot.SlotSkill1:
                    case HeroSkillSlot.SlotSkill2:
                    case HeroSkillSlot.SlotSkill3:
                    case HeroSkillSlot.SlotSkill4:
                        mGoCommon.SetActive(false);
                        mGoLock.SetActive(true);
                        mGoAdd.SetActive(false);
                        break;
                }
            }
        }

        public void SetSelect(bool select)
        {
            mButtonStateContent.SetSelect(select);
        }
        
        private void OnBtnContentTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(mSlot);
        }
    }
}
