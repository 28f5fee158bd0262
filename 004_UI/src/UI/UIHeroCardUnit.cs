#if FB_DEV
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    [UINodeDescribe(typeof(UIHeroCardUnit), "Assets/Res/UI/Prefab/Role/UIHeroTemplate.prefab")]
    public class UIHeroCardUnit : UIWidget
    {
        #region 自动生成

        private GameObject mGoLevel;
        private GameObject mGoFxUIJiesuo;
        private GameObject mGoRedFusion;
        private GameObject mGoLocked;
        private GameObject mGoHeroStarRoot;
        private GameObject mGoRedGift;
        private GameObject mGoGiftRed;
        private GameObject mGoEmployed;
        private GameObject mGoSkill;
        private GameObject mGoEffect;
        private GameObject mGoHeroMainSkillTemplate;
        private GameObject mGoImgSuggest;
        private GameObject mGoUseLab;
        private GameObject mGoTryOut;
        private GameObject mGoMust;
        private GameObject mGoRedEquipUpgrade;
        private GameObject mGoRedHeroUpgrade;
        private GameObject mGoChange;
        private GameObject mGoHurting;
        private GameObject mGoSeasonHero;
        private GameObject mGoInBattle;
        private GameObject mGoHeroTag;

        private GARBEZOImage mImageBg;
        private GARBEZOText mTextLevel;
        private GARBEZOImage mImageHead;
        private GARBEZOText mTextPiecesNum;
        private GARBEZOText mTextFusion;
        private GARBEZOText mTextNoRecruit;
        private Image mImageFill;
        private GARBEZOImage mImageGradientBg;
        private GARBEZOImage mImageLabIcon;
        private GARBEZOImage mImageInlayIcon;
        private GARBEZOImage mImageSpFrame;
        private Slider mSliderFusion;
        private GARBEZOImage mImagePieceIcon;
        private GARBEZOImage mGARBEZOImageUseLabIcon;
        private GARBEZOText mTextHeroTagNum;
        // 皮肤标记
        private GARBEZOImage mGARBEZOImageSkinMark;
        private GARBEZOText mGARBEZOTextSkinMark;

        private GameObject mBtnRoot;

        private void OnAutoLoad()
        {
            mGoLevel = mGo.FindByFullPath("Root/level");
            mGoFxUIJiesuo = mGo.FindByFullPath("Root/Fx_UI_jiesuo");
            mGoRedFusion = mGo.FindByFullPath("Root/RedFusion/RedFusion");
            mGoLocked = mGo.FindByFullPath("Root/locked");
            mGoHeroStarRoot = mGo.FindByFullPath("Root/HeroStarRoot");
            mGoRedGift = mGo.FindByFullPath("Root/RedGift");
            mGoGiftRed = mGo.FindByFullPath("Root/GiftRed");
            mGoEmployed = mGo.FindByFullPath("Root/Employed");
            mGoSkill = mGo.FindByFullPath("Root/Skill");
            mGoEffect = mGo.FindByFullPath("Root/Skill/Effect");
            mGoHeroMainSkillTemplate = mGo.FindByFullPath("Root/Skill/HeroMainSkillTemplate");
            mGoImgSuggest = mGo.FindByFullPath("Root/ImgSuggest");
            mGoUseLab = mGo.FindByFullPath("Root/UseLab");
            mGoTryOut = mGo.FindByFullPath("Root/TryOut");
            mGoMust = mGo.FindByFullPath("Root/Must");
            mGoRedEquipUpgrade = mGo.FindByFullPath("Root/RedFusion/RedEquipUpgrade");
            mGoRedHeroUpgrade = mGo.FindByFullPath("Root/RedFusion/RedHeroUpgrade");
            mGoChange = mGo.FindByFullPath("Root/LabelIcon/TroopChange");
            mGoHurting = mGo.FindByFullPath("Root/Hurting");
            mGoSeasonHero = mGo.FindByFullPath("Root/SeasonHeroIcon");
            mGoInBattle = mGo.FindByFullPath("Root/InBattle");
            mGoHeroTag = mGo.FindByFullPath("Root/HeroTag");
            mImageBg = mGo.GetComponent<GARBEZOImage>("Root/bg");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Root/level/txt");
            mImageHead = mGo.GetComponent<GARBEZOImage>("Root/Img_head");
            mTextPiecesNum = mGo.GetComponent<GARBEZOText>("Root/locked/txt_num");
            mTextFusion = mGo.GetComponent<GARBEZOText>("Root/locked/txt_fusion");
            mTextNoRecruit = mGo.GetComponent<GARBEZOText>("Root/locked/txt_noRecruit");
            mImageFill = mGo.GetComponent<Image>("Root/locked/Slider/Fill");
            mImageGradientBg = mGo.GetComponent<GARBEZOImage>("Root/sp_jianbian");
            mImageLabIcon = mGo.GetComponent<GARBEZOImage>("Root/LabelIcon");
            mImageInlayIcon = mGo.GetComponent<GARBEZOImage>("Root/Employed/Bg/Img");
            mImageSpFrame = mGo.GetComponent<GARBEZOImage>("Root/sp_biankaung");
            mSliderFusion = mGo.GetComponent<Slider>("Root/locked/Slider");
            mImagePieceIcon = mGo.GetComponent<GARBEZOImage>("Root/locked/Icon");
            mGARBEZOImageUseLabIcon = mGo.GetComponent<GARBEZOImage>("Root/UseLab/UseLabIcon");
            mTextHeroTagNum = mGo.GetComponent<GARBEZOText>("Root/HeroTag/TagNum");
            mGARBEZOImageSkinMark = mGo.GetComponent<GARBEZOImage>("Root/SkinMark");
            mGARBEZOTextSkinMark = mGo.GetComponent<GARBEZOText>("Root/SkinMark/txt");
            mBtnRoot = mGo.FindByFullPath("Root");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger);
        }

        #endregion
        public int HeroCfgID { get; private set; }

        public Action<UIHeroCardUnit> onClick;

        private long mFusionTimer; //合成的定时器

        private UIHeroStarUnit mUIHeroStarUnit;
        private HeroMainSkillTemplate mMainSkill;
        private UIHeroHurting mUIHeroHurting;
        private bool mShowInInjured; // 是在待恢复伤兵界面
        private long mHeroID;
        private List<int> mAllHeroCfgIDs;
        private bool mShowRed = true;
        private bool mShowSkill;
        private bool mShowSuggest;
        private bool mShowTryOut;
        private bool mShowMust;
        private bool mInTroop;

        public UIHeroCardUnit()
        {
        }

        public UIHeroCardUnit(GameObject go)
        {
            GameObject = go;
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            mMainSkill = (HeroMainSkillTemplate)WidgetContainer.AddSingle<HeroMainSkillTemplate>(mGoHeroMainSkillTemplate);
            mMainSkill.onClickAction = OnSkillClick;
            mUIHeroStarUnit = new UIHeroStarUnit(mGoHeroStarRoot);
            mUIHeroHurting = (UIHeroHurting)WidgetContainer.AddSingle<UIHeroHurting>(mGoHurting);
        }

        protected override void RegisterEvent()
        {
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp, OnHeroStarUp, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.HeroDressChanged, OnHeroDressChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.HeroHurtChanged, OnHeroHurtChanged, this);
        }

        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnHide()
        {
            base.OnHide();

            CancelFusion();
            mUIHeroHurting.Hide();
        }

        // Redraws the card with the flags it was last refreshed with.
        private void RefreshAsShown()
        {
            Refresh(HeroCfgID, mShowRed, mShowSkill, mShowSuggest, mShowTryOut, mShowMust, mShowInInjured, mInTroop);
        }

        private void OnResChanged(int resID, long count, string reason)
        {
            var heroCfg = CHero.I(HeroCfgID);
            if (heroCfg == null)
            {
                return;
            }

            if (heroCfg.PiecesID == resID)
            {
                RefreshAsShown();
            }
        }

        private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
        {
            if (errorCode)
            {
                if (G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(HeroCfgID)?.cfgID == HeroCfgID)
                {
                    RefreshAsShown();
                }
            }
        }

        private void OnHeroStarUp(long heroID, ErrorCode errorCode, int fromStarLsID, int toStarLsID)
        {
            if (errorCode)
            {
                if (G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(HeroCfgID)?.cfgID == HeroCfgID)
                {
                    RefreshAsShown();
                }
            }
        }

        private void OnHeroDressChanged(long heroID, int dressCfgID)
        {
            if (heroID == G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(HeroCfgID)?.id)
            {
                RefreshAsShown();
            }
        }

        public void Show(int heroCfgID, bool showRed = false, List<int> allHeroCfgIDs = null, bool showInInjured = false)
        {
            Show();

            CancelFusion();
            mAllHeroCfgIDs = allHeroCfgIDs;
            Refresh(heroCfgID, showRed, showInInjured: showInInjured);
        }

        public void ShowTryOut(bool show)
        {
            mGoTryOut.SetActive(show);
        }

        public void Refresh(int heroCfgID, bool showRed = true, bool showSkill = false, bool showSuggest = false, bool showTryOut = false, bool showMust = false, bool showInInjured = false, bool inTroop = false)
        {
            HeroData heroData = G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(heroCfgID);

            this.Refresh(heroCfgID, heroData, showRed, showSkill, showSuggest, showTryOut, showMust, showInInjured, inTroop);
        }
        public void Refresh(int heroCfgID, HeroData heroData, bool showRed = true, bool showSkill = false, bool showSuggest = false, bool showTryOut = false, bool showMust = false, bool showInInjured = false, bool inTroop = false)
        {
            mGoTryOut.SetActive(showTryOut);
            mGoSkill.SetActive(showSkill);
            mGoImgSuggest.SetActive(showSuggest);
            mGoMust.SetActive(showMust);
            mGo.name = $"Hero_{heroCfgID}";
            HeroCfgID = heroCfgID;
            int cfgID = heroCfgID;
            int dressCfgID = heroCfgID;
            if (heroData != null)
            {
                cfgID = heroData.cfgID;
                dressCfgID = heroData.DressID;
            }

            mHeroID = heroData?.id ?? 0;
            mShowInInjured = showInInjured;
            mShowRed = showRed;
            mShowSkill = showSkill;
            mShowSuggest = showSuggest;
            mShowTryOut = showTryOut;
            mShowMust = showMust;
            mInTroop = inTroop;
            ShowHurtInfo();

            var heroCfg = CHero.I(cfgID);

            //卡背景
            UIHelper.SetImageWithDisplayKey(mImageBg, UIHelper.GetHeroCardBanner(heroCfg.Quality));

            UIHelper.ShowHeroPrefab(dressCfgID, mImageHead);
            var lab = heroData?.SoldierType ?? heroCfg.Soldier;
            mGoChange.SetActive(lab != heroCfg.Soldier);  // 类型改变
            UIHelper.SetImageWithDisplayKey(mImageLabIcon, UIHelper.GetSoldierTypeDk(lab));

            // 英雄标签
            mGoHeroTag.SetActive(!string.IsNullOrEmpty(heroCfg.HeroStrengthTag));
            mTextHeroTagNum.text = heroCfg.HeroStrengthTag;

            // 皮肤标记
            var skinCfg = CHeroSkin.I(dressCfgID);
            if (skinCfg != null && !string.IsNullOrEmpty(skinCfg.DKCollectIcon))
            {
                mGARBEZOImageSkinMark.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageSkinMark, skinCfg.DKCollectIcon);
                mGARBEZOTextSkinMark.text = skinCfg.CollectTxt;
            }
            else
            {
                mGARBEZOImageSkinMark.gameObject.SetActive(false);
            }

            if (HeroConst.HeroQualityTypeGradientBg.TryGetValue((ItemQualityType)heroCfg.Quality, out string gradientBgDk))
            {
                UIHelper.SetImageWithDisplayKey(mImageGradientBg, gradientBgDk);
            }
            if (HeroConst.HeroQualityTypeBgFrameBg.TryGetValue((ItemQualityType)heroCfg.Quality, out string bgFrame))
            {
                UIHelper.SetImageWithDisplayKey(mImageSpFrame, bgFrame);
            }

            // 是否赛季角色
            var isSeasonHero = HeroUtils.CheckIsSeasonHero(G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID, heroCfg.HeroGroup);
            mGoSeasonHero.SetActive(isSeasonHero);

            mGoFxUIJiesuo.SetActive(false);
            UIHelper.SetHeroUseLabel(cfgID, mGARBEZOImageUseLabIcon);

            if (heroData == null)
            {
                mGoLevel.SetActive(false);
                mGoLocked.SetActive(!showTryOut);
                mGoEmployed.SetActive(false);
                mGoHeroStarRoot.SetActive(false);

                if (!showTryOut)
                {
                    var colorString = CConstCfg.Instance.HeroListNotOwnedColor;
                    colorString = colorString.Trim();
                    colorString = colorString.StartsWith("#") ? colorString : colorString.Insert(0, "#");
                    if (!ColorUtility.TryParseHtmlString(colorString, out Color color))
                    {
                        color = Color.black;
                        D.I?.Warn($"CConstCfg.Instance.HeroListNotOwnedColor {CConstCfg.Instance.HeroListNotOwnedColor} parse error");
                    }
                    mImageHead.color = color;
                }
                else
                {
                    mImageHead.color = Color.white;
                }

                mTextPiecesNum.gameObject.SetActive(true);
                var hasItemNum = G.Player.GetMeta<Logic.StorageMeta>().GetItemNum(heroCfg.PiecesID);
                mTextPiecesNum.text = $"{hasItemNum}/{heroCfg.PiecesNum}";
                mSliderFusion.value = (float)hasItemNum / heroCfg.PiecesNum;

                var errorCode = G.Player.GetMeta<Logic.HeroMeta>().IsCanFusionHeroWithCfgID(heroCfgID, false);
                mTextFusion.gameObject.SetActive(errorCode);
                mTextNoRecruit.gameObject.SetActive(!errorCode);

                UIHelper.SetHeroQualityUniversalIcon(heroCfg.Quality, mImagePieceIcon);
                mUIHeroStarUnit.Refresh(0, 0, 0);
                mGoInBattle.SetActive(false);
            }
            else
            {
                mGoLevel.SetActive(true);
                mGoLocked.SetActive(false);
                mGoHeroStarRoot.SetActive(true);
                mImageHead.color = Color.white;
                mTextPiecesNum.gameObject.SetActive(false);
                mTextFusion.gameObject.SetActive(false);
                mTextLevel.text = $"{heroData.level}";
                mUIHeroStarUnit.Refresh(heroData.starLevel, heroData.starStep, showRed ? heroData.cfgID : 0);
                mGoEmployed.SetActive(false);

                bool inInjuredState = false;
                if ((mHeroID > 0) & showInInjured)
                {
                    var heroMeta = G.Player.GetMeta<Logic.HeroMeta>();
                    inInjuredState = heroMeta.IsInjured(mHeroID); // 是伤兵则隐藏上阵
                    var endTime = heroMeta.GetInjuredEndTime(mHeroID);
                    inInjuredState = inInjuredState && GameTime.Time < endTime;
                }

                mGoInBattle.SetActive(!inInjuredState & inTroop);
            }

            int mapID;
            if (showSkill && CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup, out mapID))
            {
                if (showTryOut && heroData == null)
                {
                    mMainSkill.RefreshMainSkill(HeroUtils.GetMaxHeroData(heroCfgID, false));
                }
                else
                {
                    mMainSkill.RefreshMainSkill(heroData);
                }
            }

            if (showRed)
            {
                mGoRedHeroUpgrade.AddRedPoint(RedPointType.HeroUpgrade, heroData?.cfgID ?? 0, redPointMode: RedPointMode.GreenArrow);
                mGoRedFusion.AddRedPoint(RedPointType.HeroFusion, heroCfgID, redPointMode: RedPointMode.Point);
                mGoRedGift.AddRedPoint(RedPointType.HeroGift, heroCfgID, RedPointMode.Gift, true);
                mGoRedEquipUpgrade.AddRedPoint(RedPointType.HeroEquip, heroCfgID, redPointMode: RedPointMode.Point);
            }
        }

        /// <summary>
        /// 显示场景推荐技能
        /// </summary>
        /// <param name="heroCfgID"></param>
        public void ShowSKillByRecommendScene(int heroCfgID, int sceneType, bool tryOut, bool showCd)
        {
            var heroMeta = G.Player.GetMeta<Logic.HeroMeta>();
            HeroData heroData = tryOut ? HeroUtils.GetMaxHeroData(heroCfgID, true) : heroMeta.GetHeroWithCfgID(heroCfgID);
            ShowSKillByRecommendScene(heroData, sceneType, showCd);
        }

        /// <summary>
        /// 显示场景推荐技能
        /// </summary>
        /// <param name="heroData"></param>
        public void ShowSKillByRecommendScene(HeroData heroData, int sceneType, bool showCd)
        {
            if (heroData == null)
                return;

            var skillId = G.Player.GetMeta<Logic.HeroMeta>().GetRecommendSceneSkillLevelId(heroData.cfgID, sceneType, heroData);

            if (skillId <= 0)
            {
                return;
            }

            var result = HeroUtils.ParseHeroSkillID(skillId);
            var skillCfgId = result.Item1;
            var skillLevel = result.Item2;
            mMainSkill.ShowSkill(skillCfgId, heroData, skillLevel, showCd);
        }

        private void OnHeroHurtChanged(long heroID)
        {
            if (!mShowInInjured)
            {
                return;
            }

            if (heroID != mHeroID)
            {
                return;
            }

            ShowHurtInfo();
        }

        private void ShowHurtInfo()
        {
            if (mShowInInjured && mHeroID != 0)
            {
                mUIHeroHurting.Show(mHeroID);
            }
            else
            {
                mUIHeroHurting.Hide();
            }
        }

        public void SetLocked(bool locked)
        {
            mGoLocked.SetActive(locked);
        }

        private void OnBtnRootTrigger(GameObject go, PointerEventData data)
        {
            if (onClick != null)
            {
                onClick(this);
                return;
            }

            if (mFusionTimer != 0)
            {
                //不打开英雄信息，只处理合成
                return;
            }

            var errorCode = G.Player.GetMeta<Logic.HeroMeta>().IsCanFusionHeroWithCfgID(HeroCfgID, false);
            if (errorCode)
            {
                mGoFxUIJiesuo.SetActive(false);
                mGoFxUIJiesuo.SetActive(true);
                long tick = (long)(CalcUnlockParticleDuration() * 1000f);
                mFusionTimer = G.Timer.AddTimer(tick, HeroFusion);
            }
            else
            {
                WndMgr.Show<UIHeroInfo>(new UIHeroInfoData()
                {
                    heroCfgID = HeroCfgID,
                    allHeroCfgIDs = mAllHeroCfgIDs,
                }, false);
            }
        }

        private float CalcUnlockParticleDuration()
        {
            float duration = 0;
            if (mGoFxUIJiesuo.TryGetComponent<EffectDisplay>(out var displayer))
            {
                duration = displayer.GetDuration();
            }

            return duration;
        }

        private void HeroFusion(float dt)
        {
            mFusionTimer = 0;

            UIHelper.CheckErrorCode(G.Player.GetMeta<Logic.HeroMeta>().HeroFusion(HeroCfgID));
        }

        private void CancelFusion()
        {
            if (mFusionTimer != 0)
            {
                G.Timer.DelTimer(mFusionTimer);
                mFusionTimer = 0;
            }
        }

        private void OnSkillClick(HeroMainSkillTemplate unit)
        {
            UIHelper.ShowUIHeroSkillBubble(HeroUtils.GenHeroSkillID(unit.SkillCfgID, unit.SkillLevel), ArrowDir.Down, mMainSkill.GameObject.transform as RectTransform, BubbleType.Skill, false);
        }
    }
}
#endif
