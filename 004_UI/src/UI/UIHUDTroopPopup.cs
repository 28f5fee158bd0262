/*
 * Popup over a troop on the map: hero head with an HP bar, name, power, gather progress and time,
 * a state row and an emoji. OnLoad resolves the children, wraps the HP slider in a
 * BloodUpdateUnitHelper and makes the whole popup clickable, so every HP method must run after
 * load. The owner drives it with the Refresh and Set methods and a per-frame Update; OnRelease
 * drops the click callback and releases the HP helper.
 */
using GARBEZO;
using System;
using GARBEZO.UI;
using UnityEngine;
using Logic;
using alteria;
using GameCommon.Cfg;
using UnityEngine.EventSystems;
using Render.Scene;
using UnityEngine.UI;
using GameCommon;
using TMPro;

namespace UI
{
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/HUD/UIHUDTroopPopup.prefab")]
    public class UIHUDTroopPopup : HUDUIElement
    {
        GameObject mGoLabPower;
        GameObject mGoTroopHead;
        GameObject mGoHPSlider;
        GameObject mGoTroopName;
        GameObject mGoState;
        GameObject mGoReward;
        GameObject mGoTime;
        GameObject mGoEmojiRoot;
        GARBEZOTextMeshPro mTextMeshProLabName;
        GARBEZOTextMeshPro mTextMeshProLabPower;
        Slider mHPSlider;
        GARBEZOTextMeshPro mTextReward;
        GARBEZOImage mGARBEZOImageHeroIcon;
        GARBEZOImage mGARBEZOImageSliderBg;
        GARBEZOImage mGARBEZOImageSlider;
        GARBEZOImage mGARBEZOImageStateIcon;
        GARBEZOText mGARBEZOTextStateText;
        GARBEZOImage mRewardIcon;
        GARBEZOTextMeshPro mGARBEZOTextMeshProTime;
        ImageBindGifTools mImageBindGifToolsImage;

        /// <summary>
        /// Invoked by a tap anywhere on the popup root; cleared in OnRelease.
        /// </summary>
        public System.Action OnClick;

        /// <summary>
        /// Owns the HP bar's display and motion; every HP-related method below forwards to it.
        /// </summary>
        public BloodUpdateUnitHelper bloodUpdate;

        public UIHUDTroopPopup()
        { }

        public UIHUDTroopPopup(GameObject go)
        {
            this.GameObject = go;
        }

        void OnAutoLoad()
        {
            mGoLabPower = mGo.FindByFullPath("Root/Name/lab_power");
            mGoTroopHead = mGo.FindByFullPath("Root/Head");
            mGoHPSlider = mGo.FindByFullPath("Root/Head/HPSlider");
            mGoTroopName = mGo.FindByFullPath("Root/Name");
            mGoState = mGo.FindByFullPath("Root/State");
            mGoReward = mGo.FindByFullPath("Root/Name/Reward");
            mGoTime = mGo.FindByFullPath("Root/Name/Time");
            mGoEmojiRoot = mGo.FindByFullPath("Root/EmojiRoot");
            mTextMeshProLabName = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/lab_name");
            mTextMeshProLabPower = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/lab_power");
            mHPSlider = mGo.GetComponent<Slider>("Root/Head/HPSlider");
            mTextReward = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Reward");
            mGARBEZOImageHeroIcon = mGo.GetComponent<GARBEZOImage>("Root/Head/HeroIcon");
            mGARBEZOImageSliderBg = mGo.GetComponent<GARBEZOImage>("Root/Head/HPSlider/SliderBg");
            mGARBEZOImageSlider = mGo.GetComponent<GARBEZOImage>("Root/Head/HPSlider/SliderBg/Slider");
            mGARBEZOImageStateIcon = mGo.GetComponent<GARBEZOImage>("Root/State/StateIcon");
            mGARBEZOTextStateText = mGo.GetComponent<GARBEZOText>("Root/State/StateText");
            mRewardIcon = mGo.GetComponent<GARBEZOImage>("Root/Name/Reward/icon");
            mGARBEZOTextMeshProTime = mGo.GetComponent<GARBEZOTextMeshPro>("Root/Name/Time");
            mImageBindGifToolsImage = mGo.GetComponent<ImageBindGifTools>("Root/EmojiRoot/Image");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // Built over the HP slider object, so it can only be created after OnAutoLoad has
            // resolved mGoHPSlider.
            bloodUpdate = new BloodUpdateUnitHelper(mGoHPSlider);
            bloodUpdate.Factor = 0.55f;

            // The listener sits on the popup root, so a tap on any child raises OnClick.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnInfoBtnTrigger);
        }

        public override void OnRelease()
        {
            base.OnRelease();
            // Clearing the callback stops a released popup from calling into its former owner.
            OnClick = null;
            bloodUpdate?.OnRelease();
        }
        public void RefreshHero(int cfgID)
        {
            // A config id of 0 shows a fixed default head image instead of looking up a hero.
            if (cfgID == 0)
            {
                RefreshHeroIcon("DK_Img_C_H_0");
            }
            else
            {
                UIHelper.SetHeroBasicInfo(cfgID, null, false, mGARBEZOImageHeroIcon);
            }
        }
        public void RefreshHeroSkin(int cfgID)
        {
            if (cfgID == 0)
            {
                RefreshHeroIcon("DK_Img_C_H_0");
            }
            else
            {
                UIHelper.SetHeroSkinBasicInfo(cfgID, null, false, mGARBEZOImageHeroIcon);
            }
        }
        void RefreshHeroIcon(string dk)
        {
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageHeroIcon, dk);
        }
        public void SetHeadVisible(bool visible)
        {
            mGoTroopHead.SetActive(visible);
        }
        public void SetNameRootVisible(bool visible)
        {
            mGoTroopName.SetActive(visible);
        }
        public void SetGatherRootVisible(bool visible)
        {
            mGoReward.SetActive(visible);
        }
        public void RefreshGatherInfo(long itemID, long val, long maxVal)
        {
            UIHelper.SetItemBasicInfo(itemID, mRewardIcon);
            // Shown as two numbers joined by a slash, current then maximum.
            mTextReward.text = UIHelper.ThreeDigitsCommaSeparated(val) + "/" + UIHelper.ThreeDigitsCommaSeparated(maxVal);
        }
        public void SetEmojiVisible(bool visible)
        {
            mGoEmojiRoot.SetActive(visible);
        }
        public void RefreshEmoji(int emojiID)
        {
            var cfg = CEmoticons.I(emojiID);
            // An unknown emoji id hides the emoji root instead of leaving the previous image.
            if (cfg == null)
            {
                SetEmojiVisible(false);
                return;
            }

            SetEmojiVisible(true);
            mImageBindGifToolsImage.DisplayKey = cfg.Res;
        }
        void OnBtnInfoBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            OnClick?.Invoke();
        }
        public void RefreshState(string iconDk, string state)
        {
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageStateIcon, iconDk);
            mGARBEZOTextStateText.text = state;
        }
        public void SetStateVisible(bool visible)
        {
            mGoState.SetActive(visible);
        }
        public void RefreshTroopInfo(string name, long playerID, string unionName, long unionID, UnitTroopType unitTroopType)
        {
            var state = UIHelper.GetRelationshipState(playerID, unionID);
            // Pirates, monsters and any other type get the plain name with relationship styling;
            // only bombs wrap it in a localized format.
            switch (unitTroopType)
            {
                case UnitTroopType.Pirate:
                case UnitTroopType.Monster:
                    mTextMeshProLabName.text = UIHelper.FormatNickPlayerNameWithRelationship(unionName, name, state);
                    break;
                case UnitTroopType.Bomb:
                    mTextMeshProLabName.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Union_Skill_Ship_Name",UIHelper.FormatNickPlayerNameWithRelationship(unionName, name, state));
                    break;
                default:
                    mTextMeshProLabName.text = UIHelper.FormatNickPlayerNameWithRelationship(unionName, name, state);
                    break;
            }

            // The HP background uses its enemy variant only for enemies, and the fill uses its own
            // variant only for the player's troops.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageSliderBg, state == RelationshipState.Enemy ? "DK_UI_img_battle_headBG1" : "DK_UI_img_battle_headBG");
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageSlider, state == RelationshipState.Self ? "DK_UI_img_battle_loading1" : "DK_UI_img_battle_loading3");
        }
        public void SetPowerRootVisible(bool visible)
        {
            mGoLabPower.SetActive(visible);
        }
        public void SetGatherTime(long time, string format)
        {
            // A time of 0 or less hides the row and leaves the old text; an empty format shows the
            // formatted time alone, otherwise it is placed into the localized format.
            mGoTime.SetActive(time > 0);
            if (time > 0)
            {
                mGARBEZOTextMeshProTime.text = string.IsNullOrEmpty(format) ? UIHelper.GetFormatTime(time) : GARBEZO.Localization.LocalizationMgr.Format(format, UIHelper.GetFormatTime(time));
            }
        }
        public void RefreshPower(long power)
        {
            mTextMeshProLabPower.text = UIHelper.ThreeDigitsCommaSeparated(power);
        }
        public void RefreshHPUnit(Map.NumericComp unit)
        {
            bloodUpdate.RefreshHpUnit(unit);
        }

        /// <summary>
        /// Called each frame by the owner so the HP helper can advance its animation by the elapsed
        /// time.
        /// </summary>
        public void Update(float dealTime)
        {
            bloodUpdate.Update(dealTime);
        }

        public void Move(long curHp)
        {
            bloodUpdate.Move(curHp);
        }

        public void SetSliderValue(float value)
        {
            bloodUpdate.SetSliderValue(value);
        }

        public void SetSliderVisible(bool visible)
        {
            bloodUpdate.SetSliderVisible(visible);
        }
    }
}
