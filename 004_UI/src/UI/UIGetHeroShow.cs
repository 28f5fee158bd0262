/*
 * Shows a newly obtained hero, or a newly obtained skin, in a full-screen window. OnLoad resolves
 * the prefab nodes by path. OnShown then picks one of two refresh paths from the window data. A
 * positive SkinID selects the skin view, which shows the skin spine, its name and its first skill.
 * Otherwise the hero view shows the hero spine, a regain or "new" marker, a quality background and
 * description, plus a promotion comparison when the hero came from another config. Both paths
 * share mSpineHandler, which is released before each new spine and when the window hides.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using Red;
using Services.Effect;
using Sirenix.Utilities;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameEvent;
using GameCommon.Endow;
using GameCommon.Hero;
using System.Linq;

namespace UI
{
    /// <summary>
    /// The prefab path must match the asset, because every node reference below is looked up by its
    /// full path inside that prefab.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIGetHeroShow.prefab", "Window", UILabel.Window)]
    [Identifier(582812320)]
    public class UIGetHeroShow : UIBase<UIGetHeroData>
    {
        protected GameObject mGoReGain;
        protected GameObject mGoHeroSpine;
        protected GameObject mGoOtherSkill;
        protected GameObject mGoHeroMainSkillTemplate;
        protected GameObject mGoNewSkin;
        protected GameObject mGoDesc;
        protected GameObject mGoHeroStrength;
        protected GameObject mGoHeroStrengthTag;
        protected GARBEZOImage mGARBEZOImageHerorPortrait;
        protected GARBEZOText mGARBEZOTextTxtQuality;
        protected GARBEZOImage mImageBgName;
        protected GARBEZOText mTextName;
        protected GARBEZOImage mImageNew;
        protected GARBEZOImage mImageTranslateIcon;
        protected GARBEZOText mTextTranslateNum;
        protected GARBEZOImage mImageHeroQualityBg;
        protected GARBEZOImage mGARBEZOImageWhiteBg;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mTextPromotionTips;
        protected GARBEZOText mTextSkillTitle;
        protected GARBEZOText mTextSkillDesc;
        protected GARBEZOImage mImageSkillIcon;
        protected GARBEZOText mTextSkillLv;
        protected GARBEZOText mTextAttackLeft;
        protected GARBEZOText mTextAttackRight;
        protected GARBEZOText mTextDefenseLeft;
        protected GARBEZOText mTextDefenseRight;
        protected GARBEZOText mTextPopularityLeft;
        protected GARBEZOText mTextPopularityRight;
        protected GARBEZOText mTextSoldierCapLeft;
        protected GARBEZOText mTextSoldierCapRight;
        protected GARBEZOText mTextTagLeft;
        protected GARBEZOText mTextTagRight;
        protected GameObject mBtnBackGround;
        /// <summary>
        /// Handle to the spine currently shown; it is the only state that survives between
        /// refreshes, so it is released before replacement and in OnHidden.
        /// </summary>
        private EffectManager.EffectHandler mSpineHandler;

        /// <summary>
        /// Each lookup depends on the exact node hierarchy of the prefab, so moving or renaming a
        /// node breaks the matching field. The background click listener also returns its node
        /// through mBtnBackGround.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoReGain = base.GameObject.FindByFullPath("Root/Hero/ReGain");
            mGoHeroSpine = base.GameObject.FindByFullPath("Root/Hero/HeroSpine");
            mGoOtherSkill = base.GameObject.FindByFullPath("Root/Hero/OtherSkill");
            mGoHeroMainSkillTemplate = base.GameObject.FindByFullPath("Root/Hero/OtherSkill/SkillIcon/HeroMainSkillTemplate");
            mGoNewSkin = base.GameObject.FindByFullPath("Root/Hero/Top/Icon/NewSkin");
            mGoDesc = base.GameObject.FindByFullPath("Root/Hero/Info/Desc");
            mGoHeroStrength = base.GameObject.FindByFullPath("Root/Hero/HeroStrength");
            mGoHeroStrengthTag = base.GameObject.FindByFullPath("Root/Hero/HeroStrength/HeroStrengthTag");
            mGARBEZOImageHerorPortrait = base.GameObject.GetComponent<GARBEZOImage>("Root/Hero/HerorPortrait");
            mGARBEZOTextTxtQuality = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/Top/Personal/txt_Quality");
            mImageBgName = base.GameObject.GetComponent<GARBEZOImage>("Root/Hero/Top/Personal/Name/bg_name");
            mTextName = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/Top/Personal/Name/txt_name");
            mImageNew = base.GameObject.GetComponent<GARBEZOImage>("Root/Hero/Top/Icon/new");
            mImageTranslateIcon = base.GameObject.GetComponent<GARBEZOImage>("Root/Hero/ReGain/ReGainAnim/Item/Icon");
            mTextTranslateNum = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/ReGain/ReGainAnim/Item/Num");
            mImageHeroQualityBg = base.GameObject.GetComponent<GARBEZOImage>("Root/BackGround/Bg");
            mGARBEZOImageWhiteBg = base.GameObject.GetComponent<GARBEZOImage>("Root/BackGround/WhiteBg");
            mGARBEZOTextDesc = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/Info/Desc/desc");
            mTextPromotionTips = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/PromotionTips");
            mTextSkillTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/OtherSkill/Title/Txt");
            mTextSkillDesc = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/OtherSkill/Scrollrect/viewport/Content/Desc");
            mImageSkillIcon = base.GameObject.GetComponent<GARBEZOImage>("Root/Hero/OtherSkill/SkillIcon/HeroMainSkillTemplate/Content/Common/Mask/Icon");
            mTextSkillLv = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/OtherSkill/SkillIcon/HeroMainSkillTemplate/Content/TextLv");
            mTextAttackLeft = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Attack/LeftTxt");
            mTextAttackRight = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Attack/RightTxt");
            mTextDefenseLeft = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Defense/LeftTxt");
            mTextDefenseRight = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Defense/RightTxt");
            mTextPopularityLeft = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Popularity/LeftTxt");
            mTextPopularityRight = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/Popularity/RightTxt");
            mTextSoldierCapLeft = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/SoldierCap/LeftTxt");
            mTextSoldierCapRight = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroAttrUp/Attr/SoldierCap/RightTxt");
            mTextTagLeft = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroStrengthTag/Left/HeroTag/TagNum");
            mTextTagRight = base.GameObject.GetComponent<GARBEZOText>("Root/Hero/HeroStrength/HeroStrengthTag/Right/HeroTag/TagNum");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, base.GameObject, "Root/BackGround", OnBtnBackGroundTrigger, out mBtnBackGround);
        }
        protected override void OnLoad()
        {
            OnAutoLoad();
        }
        protected override void OnShown()
        {
            base.OnShown();
            // A SkinID of zero or below falls back to the hero view, which is driven by HeroCfgID
            // instead.
            if (base.Data.SkinID > 0)
            {
                this.RefreshSkinView();
            }
            else
            {
                this.RefreshView();
            }
        }
        protected override void OnHidden()
        {
            // Releasing here keeps the spine from outliving the hidden window.
            mSpineHandler.Release();
            base.OnHidden();
        }
        private void RefreshView()
        {
            // Release the previous spine before a new one is assigned below, so repeated shows of
            // a reused window do not leave the old spine alive.
            mSpineHandler.Release();
            // These sections start hidden on every refresh, because a reused window may still show
            // them from a previous hero; the steps below turn on only the ones this hero needs.
            mGoOtherSkill.SetActive(false);
            mGoNewSkin.SetActive(false);
            mGoHeroStrength.SetActive(false);
            mGoHeroStrengthTag.SetActive(false);
            // A repeat hero shows the regain area with its translate item and hides the "new"
            // marker; a first-time hero does the reverse.
            mGoReGain.SetActive(base.Data.IsRepeat);
            mImageNew.gameObject.SetActive(!base.Data.IsRepeat);
            // If the player already owns a hero with this config, the spine uses that hero's
            // DressID so the look matches the owned hero; otherwise the config's own spine is
            // used.
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(base.Data.HeroCfgID);
            if (heroData != null)
            {
                mSpineHandler = UIHelper.CreateHeroSkinSpine(heroData.DressID, mGoHeroSpine, mGARBEZOImageHerorPortrait);
            }
            else
            {
                mSpineHandler = UIHelper.CreateHeroSpine(base.Data.HeroCfgID, mGoHeroSpine, mGARBEZOImageHerorPortrait);
            }
            UIHelper.SetHeroTranslateInfo(base.Data.HeroCfgID, mImageTranslateIcon, mTextTranslateNum);
            UIHelper.SetHeroBasicInfo(base.Data.HeroCfgID, mTextName, true, null, null, null, false, mImageBgName);
            mTextPromotionTips.gameObject.SetActive(false);
            mGoOtherSkill.SetActive(false);
            // With no config, the quality background, description and promotion block stay as
            // reset above.
            var heroCfg = CHero.I(base.Data.HeroCfgID);
            if (heroCfg != null)
            {
                UIHelper.SetHeroLotteryQuality(heroCfg.Quality, mImageHeroQualityBg);
                mGoDesc.SetActive(true);
                mGARBEZOTextDesc.text = heroCfg.Words;
                var oldHeroCfg = CHero.I(base.Data.FromHeroCfgID);
                // Promotion display needs FromHeroCfgID to resolve to a config and to differ from
                // HeroCfgID. When both ids are equal, no tips or comparison appear. The "new"
                // marker is forced off in this case even for a non-repeat hero.
                if (oldHeroCfg != null && base.Data.FromHeroCfgID != base.Data.HeroCfgID)
                {
                    mTextPromotionTips.gameObject.SetActive(true);
                    var oldHeroName = LocalizationMgr.Get(oldHeroCfg.Name);
                    var newHeroName = LocalizationMgr.Get(heroCfg.Name);
                    // The old name is passed as both the first and third format argument.
                    mTextPromotionTips.text = LocalizationMgr.Format("Text_Hero_Promotion_Tips", oldHeroName, newHeroName, oldHeroName);
                    mGoHeroStrength.SetActive(true);
                    mImageNew.gameObject.SetActive(false);

                    // The tag row appears only when both configs have a tag; otherwise it stays
                    // hidden from the reset at the top.
                    if (!string.IsNullOrEmpty(oldHeroCfg.HeroStrengthTag) && !string.IsNullOrEmpty(heroCfg.HeroStrengthTag))
                    {
                        mGoHeroStrengthTag.SetActive(true);
                        mTextTagLeft.text = oldHeroCfg.HeroStrengthTag;
                        mTextTagRight.text = heroCfg.HeroStrengthTag;
                    }

                    // Left column shows the old config, right column the new. Attack and defense
                    // go through the percentage formatter; troop capacity and energy cap go
                    // through GetAttrShowVal with the attribute ids as written.
                    var oldMaxHeroData = GameCommon.Hero.HeroUtils.GetMaxHeroData(base.Data.FromHeroCfgID);
                    mTextAttackLeft.text = UIHelper.GetAttrPctShowVal(oldMaxHeroData.AtkPct, true);
                    mTextDefenseLeft.text = UIHelper.GetAttrPctShowVal(oldMaxHeroData.DefPct, true);
                    mTextSoldierCapLeft.text = UIHelper.GetAttrShowVal(1020L, oldMaxHeroData.HeroNumeric.TroopCapacity, true);
                    mTextPopularityLeft.text = UIHelper.GetAttrShowVal(1002L, oldMaxHeroData.HeroNumeric.EnergyCap, true);

                    var newMaxHeroData = GameCommon.Hero.HeroUtils.GetMaxHeroData(base.Data.HeroCfgID);
                    mTextAttackRight.text = UIHelper.GetAttrPctShowVal(newMaxHeroData.AtkPct, true);
                    mTextDefenseRight.text = UIHelper.GetAttrPctShowVal(newMaxHeroData.DefPct, true);
                    mTextSoldierCapRight.text = UIHelper.GetAttrShowVal(1020L, newMaxHeroData.HeroNumeric.TroopCapacity, true);
                    mTextPopularityRight.text = UIHelper.GetAttrShowVal(1002L, newMaxHeroData.HeroNumeric.EnergyCap, true);
                }
            }
        }

        /// <summary>
        /// The skin view hides every hero-only section (regain, new marker, promotion, description,
        /// strength) and shows the new-skin marker instead.
        /// </summary>
        private void RefreshSkinView()
        {
            mGoNewSkin.SetActive(true);
            mGoReGain.SetActive(false);
            mImageNew.gameObject.SetActive(false);
            mTextPromotionTips.gameObject.SetActive(false);
            mGoOtherSkill.SetActive(false);
            mGoDesc.SetActive(false);
            mGoHeroStrength.SetActive(false);
            mSpineHandler.Release();
            mSpineHandler = UIHelper.CreateHeroSkinSpine(base.Data.SkinID, mGoHeroSpine, mGARBEZOImageHerorPortrait);
            // The name set here is overwritten below by the skin config's Name whenever that
            // config exists, so the two steps must stay in this order.
            UIHelper.SetHeroSkinBasicInfo(base.Data.SkinID, mTextName, true, null, null, null, false, mImageBgName);
            var heroSkinCfg = CHeroSkin.I(base.Data.SkinID);
            if (heroSkinCfg != null)
            {
                mTextName.text = heroSkinCfg.Name;
                // Only the first skill of the skin is shown; an empty list yields the default
                // value, which the lookup then receives. The icon section becomes visible only if
                // that skill config resolves, but the level and description texts are still
                // filled.
                var skillID = heroSkinCfg.SkillList.FirstOrDefault();
                var skillCfg = CHeroSkillInfo.I(skillID);
                if (skillCfg != null)
                {
                    mGoOtherSkill.SetActive(true);
                    UIHelper.SetImageWithDisplayKey(mImageSkillIcon, skillCfg.DKIcon, false);
                }
                mTextSkillLv.text = LocalizationMgr.Format("Text_Title_Level", 1);
                // The skill id is built for level 1, matching the level label set just above.
                var heroSkillID = GameCommon.Hero.HeroUtils.GenHeroSkillID(skillID, 1);
                mTextSkillDesc.text = UIHelper.GetHeroSkillDesc(heroSkillID);
            }

        }

        /// <summary>
        /// A click anywhere on the background closes the window.
        /// </summary>
        private void OnBtnBackGroundTrigger(GameObject go, PointerEventData data)
        {
            this.CloseSelf();
        }
    }
}
