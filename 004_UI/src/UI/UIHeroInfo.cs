/*
 * Window for one hero, chosen by config id, with Level, Star, Skill, Favor and Equip tabs and a
 * skin view; the hero can come from a chat share or be browsed across a list. OnLoad binds nodes
 * and widgets once. OnShown reads UIHeroInfoData into mViewHeroCfgID, mHeroCfgIDs and the share
 * fields, selects the tab and calls ChangeView. ChangeView sets the common buttons and red points
 * and calls the chosen tab's refresh method, and each refresh starts from RefreshCommon, which
 * picks real or max preview data and redraws the name and spine. Level, break, star, gift,
 * resource and storage events redraw only the affected tab, and next and previous cycle
 * mHeroCfgIDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DG.Tweening;
using Framework;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Hero;
using GameCommon.Numeric;
using GameCommon.Pool;
using Logic;
using GameEvent;
using Red;
using Services.Effect;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using GameCommon.Endow;
using static System.Math;

namespace UI
{
    [Identifier(-2023059567)]
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroInfo.prefab", "Window", UILabel.Title_Role_hero)]
    public partial class UIHeroInfo : UIBase<UIHeroInfoData>
    {
        /// <summary>
        /// The views of the screen, as UIHeroInfoData.tabIndex names them; OnClickTab maps tab buttons
        /// 0 to 3 to Level, Star, Skill and Equip.
        /// </summary>
        public enum TabIndex
        {
            Level,
            Star,
            Skill,
            Equip,
            /// <summary>
            /// Favor has enum value 4. OnShown turns a data tabIndex into a button position through
            /// the list Level, Star, Skill, Favor, which puts Favor at position 3 and gives Equip
            /// position -1.
            /// </summary>
            Favor,
        }

        protected GameObject mGoFXHeroaStarUpgrade;
        protected GameObject mGoHeroStar;
        protected GameObject mGoHeroLevel;
        protected GameObject mGoFXHeroLevelUpgrade;
        protected GameObject mGoLevelStarRoot;
        protected GameObject mGoPiecesBar;
        protected GameObject mGoUIHeroStarUnit;
        protected GameObject mGoHeroSkill;
        protected GameObject mGoMaxLv;
        protected GameObject mGoMaxStar;
        protected GameObject mGoEmployed;
        protected GameObject mGoStarPowerAdd;
        protected GameObject mGoSkillInfo;
        protected GameObject mGoSkillMaxLv;
        protected GameObject mGoHeroSpine;
        protected GameObject mGoHeroFavor;
        protected GameObject mGoFavorLevelItem;
        protected GameObject mGoHeroViceSkillTemplate1;
        protected GameObject mGoHeroViceSkillTemplate2;
        protected GameObject mGoHeroViceSkillTemplate3;
        protected GameObject mGoHeroViceSkillTemplate4;
        protected GameObject mGoHeroViceSkillTemplate;
        protected GameObject mGoHeroMainSkillTemplate;
        protected GameObject mGoTabLevel;
        protected GameObject mGoTabStar;
        protected GameObject mGoTabSkill;
        protected GameObject mGoTabFavor;
        protected GameObject mGoUIHeroName;
        protected GameObject mGoNotHave;
        protected GameObject mGoMaxViewTips;
        protected GameObject mGoOff;
        protected GameObject mGoOn;
        protected GameObject mGoPropertyPreview;
        protected GameObject mGoTextPreviewbg;
        protected GameObject mGoNeedStar;
        protected GameObject mGoRecruit;
        protected GameObject mGoHeroEquip;
        protected GameObject mGoHeroEquipRed;
        protected GameObject mGoHeroMainSkillTemplate1;
        protected GameObject mGoLevelBottom;
        protected GameObject mGoStartBottom;
        protected GameObject mGoSkillBottom;
        protected GameObject mGoBackgroundBtn;
        protected GameObject mGoHeroEvent;
        protected GameObject mGoSeasonHeroInfo;
        protected GameObject mGoHurting;
        protected GameObject mGoHeroMainSkillTemplate2;
        protected GameObject mGoHeroMainSkillTemplate3;
        protected GameObject mGoCommon;
        protected GameObject mGoHeroSkin;
        protected GameObject mGoHeroSkinTemplate;
        protected GameObject mGoFXHeroSkinUpgrade;
        protected GameObject mGoUICommonAttribute;
        protected GameObject mGoHeroSkinSkill1;
        protected GameObject mGoContentMiddle;
        protected GameObject mGoMiddleControl;
        protected GameObject mGoHeroTag;
        protected GameObject mGoHeroSkillAwakening;
        protected GameObject mGoSeasonHeroPower;
        protected GameObject mGoSeasonHeroPowerZero;
        protected GARBEZOImage mImagePortrait;
        protected GARBEZOImage mImagePiecesBar;
        protected GARBEZOText mTextPiecesNum;
        protected GARBEZOImage mImageHeroPieceIcon;
        protected TabGroupController mTabGroup;
        protected ChildGroupController mImproveMaterialsGroup;
        protected ChildGroupController mBreakMaterialsGroup;
        protected GARBEZOText mTextLevel;
        protected GARBEZOText mTextHeroEnergy;
        protected GARBEZOText mTextEnergy;
        protected GARBEZOText mTextSoldierCap;
        protected GARBEZOText mTextPowerPromotion;
        protected GARBEZOText mTextBreakLevel;
        protected GARBEZOText mTextUpgradePower;
        protected GARBEZOImage mImageUniversalPieceIcon;
        protected GARBEZOText mTextUniversalPieceNum;
        protected GARBEZOImage mImageEmployedIcon;
        protected GARBEZOText mTextEmployedDesc;
        protected GARBEZOText mTextStarPower;
        protected GARBEZOText mTextStarPowerAdd;
        protected GARBEZOText mTextStarAtk;
        protected GARBEZOText mTextStarAtkAdd;
        protected GARBEZOText mTextStarDef;
        protected GARBEZOText mTextStarDefAdd;
        protected GARBEZOText mTextStarSoldierCap;
        protected GARBEZOText mTextStarEnergy;
        protected GARBEZOText mTextStarEnergyAdd;
        protected GARBEZOText mTextSkillDesc;
        protected GARBEZOText mTextSkillName;
        protected GARBEZOText mTextPreview;
        protected GARBEZOText mTextSkillUpInfo;
        protected ChildGroupController mSkillUpMatGroup;
        protected GARBEZOText mTextStarSoldierCapAdd;
        protected GARBEZOText mTextPower;
        protected GARBEZOText mTextLevelLimit;
        protected Slider mSliderFavor;
        protected GARBEZOText mTextFavorLevel;
        protected LoopVerticalScrollRect mLoopScrollFavor;
        protected GARBEZOText mTextSliderFavor;
        protected GARBEZOImage mImageBg;
        protected GARBEZOText mTextNeedStarDesc;
        protected GARBEZOText mTextActvTime;
        protected GARBEZOText mTextActvDesc;
        protected GARBEZOText mTextActvTitle;
        protected GARBEZOImage mImageActvIcon;
        protected GARBEZOText mTextMainSkillLv;
        protected GARBEZOText mHeroEventDesc;
        protected GARBEZOText mGARBEZOTextSpecialEventTips;
        protected GARBEZOText mTextSeasonHeroTitle;
        protected GARBEZOText mTextSeasonHeroDes;
        protected GARBEZOText mTextSeasonStarPower;
        protected GARBEZOText mTextSkinName;
        protected LoopHorizontalScrollRect mLoopScrollSkin;
        protected GARBEZOText mTextTagNum;
        protected GameObject mBtnNext;
        protected GameObject mBtnPrevious;
        protected GameObject mBtnPiecesAdd;
        protected GameObject mBtnClose;
        protected GameObject mBtnUpgrade;
        protected GameObject mBtnBreak;
        protected GameObject mBtnUpStar;
        protected GameObject mBtnExchange;
        protected GameObject mBtnSkillJump;
        protected GameObject mBtnSkillUpgrade;
        protected GameObject mBtnSkillInsert;
        protected GameObject mBtnSkillExchange;
        protected GameObject mBtnFavorAll;
        protected GameObject mBtnGive;
        protected GameObject mBtnIllustrateBtn;
        protected GameObject mBtnGotoBtn;
        protected GameObject mBtnSwitch;
        protected GameObject mBtnStarIllustrateBtn;
        protected GameObject mBtnRecruit;
        protected GameObject mBtnGoActivity;
        protected GameObject mBtnTryOut;
        protected GameObject mBtnMainSkillExtra;
        protected GameObject mBtnIllustrateBtnAttack;
        protected GameObject mBtnIllustrateBtnDefense;
        protected GameObject mBtnIllustrateBtnMaxSailors;
        protected GameObject mBtnIllustrateBtnStarMaxSailors;
        protected GameObject mBtnIllustrateBtnStarAttack;
        protected GameObject mBtnIllustrateBtnStarDefense;
        protected GameObject mBtnChangeDress;
        protected GameObject mBtnBtnShare;
        protected GameObject mBtnSeasonHeroInfo;
        protected GameObject mBtnPromotion;
        protected GameObject mBtnRank;
        protected GameObject mBtnSkinCancel;
        protected GameObject mBtnSkinChoose;
        protected GameObject mBtnSkinGet;
        protected GameObject mBtnSkillSet;
        protected GameObject mBtnBtnSticker;
        protected GameObject mBtnHideUI;
        protected GameObject mBtnShowUI;
        protected GameObject mBtnHeroSkillAwakening;
        protected GameObject mBtnBuildingProp;
        protected GameObject mBtnHeroTalentTrail;

        /// <summary>
        /// The window may be shown without input data.
        /// </summary>
        public override bool IsInputDataRequired { get { return false; } }

        /// <summary>
        /// Hero config ids that next and previous cycle through, refilled on every OnShown.
        /// </summary>
        private List<int> mHeroCfgIDs = new List<int>();
        /// <summary>
        /// Parallel lists: entry i of the ids and entry i of the nums describe one material row for
        /// BindMaterialItem. The improve, break and skill groups all read them, so every refresh
        /// clears and refills them before setting a group count.
        /// </summary>
        private List<int> mImproveMaterialIDs = new List<int>();
        private List<int> mImproveMaterialNums = new List<int>();

        // 界面入口中使用的英雄配置ID
        private int mViewHeroCfgID { get; set; }

        /// <summary>
        /// Instance id of the drawn hero, used by requests, events and popups keyed by hero id.
        /// ChangeView sets it to 0 for a hero that is not owned, and RefreshCommon then takes it
        /// from the drawn data.
        /// </summary>
        private long mViewHeroID;
        /// <summary>
        /// Data for the awakening popup, found by CheckCanShowHeroSkillAwakening. While it is null,
        /// the awakening button does nothing.
        /// </summary>
        private UIHeroSkillAwakeningData mShowAwakeningData;

        /// <summary>
        /// Taken from the prefab's UIHeroinfoConfig, or defaults when the component is missing.
        /// </summary>
        private UIHeroinfoConfig.ValueTweenSettings mValueTweenSettings;

        private UIHeroinfoConfig.PageTopResourceIDs mPageTopResourceIDs;

        /// <summary>
        /// Marks a power counter as not yet shown, so the next RefreshPower or RefreshStarPower
        /// sets its text without a tween.
        /// </summary>
        private const long UNSET_VALUE = -1;

        /// <summary>
        /// Shown and target value of the level tab power tween.
        /// </summary>
        private long mAmountCur = -1;
        private long mAmountExpect = -1;

        /// <summary>
        /// Shown and target value of the star tab power tween.
        /// </summary>
        private long mAmountCurStarPower = -1;
        private long mAmountExpectStarPower = -1;

        /// <summary>
        /// Running level power tween, killed before a new one starts and cleared on completion.
        /// </summary>
        private DG.Tweening.Tweener mTweener;

        private DG.Tweening.Tweener mTweenerStarPower;

        /// <summary>
        /// Current TabIndex as an int.
        /// </summary>
        private int mView;
        private UIHeroStarUnit mUILevelHeroStarUnit;
        private UIHeroStarUnit mUIHeroStarUnit;
        private UIHeroName mUIHeroName;
        private EffectManager.EffectHandler mSpineHandler;
        /// <summary>
        /// Max preview switch. While it is on, RefreshCommon draws max-level data even for an owned
        /// hero, and many owned-hero buttons hide.
        /// </summary>
        private bool mShowMaxLevelHero;
        private ChatShareHeroInfo mChatShareHeroInfo;
        private bool mIsShare;
        private UIHeroHurting mUIHeroHurting;
        /// <summary>
        /// False while the hide UI button has hidden the middle content.
        /// </summary>
        private bool mShowContentMiddle;
        private bool mHaveHeroData;
        private UIBattleTags mUIBattleTags;
        private UICommonAttribute mUICommonAttribute;
        /// <summary>
        /// True while the skin view replaces the tab content. Several event handlers use it to
        /// choose between RefreshChooseSkinView and ChangeView.
        /// </summary>
        private bool mShowSkinView;

        /// <summary>
        /// Finds every node by path from the window root. Paths must match the prefab, because
        /// every later step uses these fields.
        /// </summary>
        private void OnAutoLoad()
        {
            GameObject root = base.GameObject;
            mGoFXHeroaStarUpgrade = root.FindByFullPath("Root/Animation/HeroStar/Middle/FX_Hero_Upgrade");
            mGoHeroStar = root.FindByFullPath("Root/Animation/HeroStar");
            mGoHeroLevel = root.FindByFullPath("Root/Animation/HeroLevel");
            mGoFXHeroLevelUpgrade = root.FindByFullPath("Root/Animation/HeroLevel/Middle/FX_Hero_Upgrade");
            mGoLevelStarRoot = root.FindByFullPath("Root/Animation/HeroLevel/Middle/LevelStarRoot");
            mGoPiecesBar = root.FindByFullPath("Root/Animation/HeroStar/Bottom/PiecesBar");
            mGoUIHeroStarUnit = root.FindByFullPath("Root/Animation/HeroStar/Middle/StarRoot/UIHeroStarUnit");
            mGoHeroSkill = root.FindByFullPath("Root/Animation/HeroSkill");
            mGoMaxLv = root.FindByFullPath("Root/Animation/HeroLevel/Bottom/MaxLv");
            mGoMaxStar = root.FindByFullPath("Root/Animation/HeroStar/Bottom/MaxStar");
            mGoEmployed = root.FindByFullPath("Root/Animation/HeroLevel/Middle/Employed");
            mGoStarPowerAdd = root.FindByFullPath("Root/Animation/HeroStar/Middle/Attribute/Power/StarPowerAdd");
            mGoSkillInfo = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Info");
            mGoSkillMaxLv = root.FindByFullPath("Root/Animation/HeroSkill/Bottom/MaxLv");
            mGoHeroSpine = root.FindByFullPath("Root/HeroSpine");
            mGoHeroFavor = root.FindByFullPath("Root/Animation/HeroFavorability");
            mGoFavorLevelItem = root.FindByFullPath("Root/Animation/HeroFavorability/FavorList/ItemGroup/Viewpoint/Content/FavorLevelItem");
            mGoHeroViceSkillTemplate1 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/ViceSkillsList/HeroViceSkillTemplate1");
            mGoHeroViceSkillTemplate2 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/ViceSkillsList/HeroViceSkillTemplate2");
            mGoHeroViceSkillTemplate3 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/ViceSkillsList/HeroViceSkillTemplate3");
            mGoHeroViceSkillTemplate4 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/ViceSkillsList/HeroViceSkillTemplate4");
            mGoHeroViceSkillTemplate = root.FindByFullPath("Root/Animation/HeroSkill/Middle/ViceSkillsList/HeroViceSkillTemplate");
            mGoHeroMainSkillTemplate = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate");
            mGoTabLevel = root.FindByFullPath("Root/Bottom/BottomTab/TabContent/Level");
            mGoTabStar = root.FindByFullPath("Root/Bottom/BottomTab/TabContent/Star");
            mGoTabSkill = root.FindByFullPath("Root/Bottom/BottomTab/TabContent/Skill");
            mGoTabFavor = root.FindByFullPath("Root/Bottom/BottomTab/TabContent/Favor");
            mGoUIHeroName = root.FindByFullPath("Root/Animation/UIHeroName");
            mGoNotHave = root.FindByFullPath("Root/Animation/Common/NotHave");
            mGoMaxViewTips = root.FindByFullPath("Root/Animation/Common/MaxViewTips");
            mGoOff = root.FindByFullPath("Root/Animation/Common/PropertyPreview/Switch/Off");
            mGoOn = root.FindByFullPath("Root/Animation/Common/PropertyPreview/Switch/On");
            mGoPropertyPreview = root.FindByFullPath("Root/Animation/Common/PropertyPreview");
            mGoTextPreviewbg = root.FindByFullPath("Root/Animation/HeroSkill/bg/TextPreviewbg");
            mGoNeedStar = root.FindByFullPath("Root/Animation/HeroSkill/Bottom/NeedStar");
            mGoRecruit = root.FindByFullPath("Root/Animation/Common/Recruit");
            mGoHeroEquip = root.FindByFullPath("Root/Animation/HeroEquip");
            mGoHeroEquipRed = root.FindByFullPath("Root/Bottom/BottomTab/TabContent/Equip/Red");
            mGoHeroMainSkillTemplate1 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate1");
            mGoLevelBottom = root.FindByFullPath("Root/Animation/HeroLevel/Bottom");
            mGoStartBottom = root.FindByFullPath("Root/Animation/HeroStar/Bottom");
            mGoSkillBottom = root.FindByFullPath("Root/Animation/HeroSkill/Bottom");
            mGoBackgroundBtn = root.FindByFullPath("Root/Animation/HeroFavorability/FavorList/BackgroundBtn");
            mGoHeroEvent = root.FindByFullPath("Root/Animation/HeroEvent");
            mGoSeasonHeroInfo = root.FindByFullPath("Root/Animation/Common/SeasonHeroInfo");
            mGoHurting = root.FindByFullPath("Root/Animation/Hurting");
            mGoHeroMainSkillTemplate2 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate2");
            mGoHeroMainSkillTemplate3 = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate3");
            mGoFXHeroSkillUpgrade = root.FindByFullPath("Root/Animation/HeroSkill/Middle/FX_Hero_Upgrade");
            mGoBottom = root.FindByFullPath("Root/Bottom");
            mGoCommon = root.FindByFullPath("Root/Animation/Common");
            mGoHeroSkin = root.FindByFullPath("Root/Animation/HeroSkin");
            mGoHeroSkinTemplate = root.FindByFullPath("Root/Animation/HeroSkin/SkinList/HeroPage/Viewport/Content/HeroSkinTemplate");
            mGoFXHeroSkinUpgrade = root.FindByFullPath("Root/Animation/HeroSkin/FX_Hero_Upgrade");
            mGoUICommonAttribute = root.FindByFullPath("Root/Animation/HeroSkin/SkinInfo/UICommonAttribute");
            mGoHeroSkinSkill1 = root.FindByFullPath("Root/Animation/HeroSkin/HeroSkill/HeroMainSkillTemplate");
            mGoUIBattleTags = root.FindByFullPath("Root/Animation/HeroSkill/Middle/Info/UIBattleTags");
            mGoContentMiddle = root.FindByFullPath("Root/Animation");
            mGoMiddleControl = root.FindByFullPath("Root/MiddleControl");
            mGoHeroTag = root.FindByFullPath("Root/Animation/Common/HeroTag");
            mGoHeroSkillAwakening = root.FindByFullPath("Root/Animation/Common/LeftUpper/HeroSkillAwakening");
            mGoSeasonHeroPower = root.FindByFullPath("Root/Animation/Common/SeasonHeroInfo/Power");
            mGoSeasonHeroPowerZero = root.FindByFullPath("Root/Animation/Common/SeasonHeroInfo/PowerZero");
            mImagePortrait = root.GetComponent<GARBEZOImage>("Root/HerorPortrait");
            mImagePiecesBar = root.GetComponent<GARBEZOImage>("Root/Animation/HeroStar/Bottom/PiecesBar/Bg/Bar");
            mTextPiecesNum = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Bottom/PiecesBar/Bg/Text");
            mImageHeroPieceIcon = root.GetComponent<GARBEZOImage>("Root/Animation/HeroStar/Bottom/PiecesBar/Bg/Icon");
            mTabGroup = root.GetComponent<TabGroupController>("Root/Bottom/BottomTab");
            mImproveMaterialsGroup = root.GetComponent<ChildGroupController>("Root/Animation/HeroLevel/Bottom/Btn_Upgrade/PowerIncrease/NeedItem");
            mBreakMaterialsGroup = root.GetComponent<ChildGroupController>("Root/Animation/HeroLevel/Bottom/Btn_Break/NeedItem");
            mTextLevel = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/Level/Text");
            mTextHeroEnergy = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/HeroEnergy/Text");
            mTextEnergy = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/Energy/Text");
            mTextSoldierCap = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/SoldierCap/Text");
            mTextPowerPromotion = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/PowerPromotion/Text");
            mTextBreakLevel = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Bottom/Btn_Break/LvMax/Text");
            mTextUpgradePower = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Bottom/Btn_Upgrade/PowerIncrease/Text");
            mImageUniversalPieceIcon = root.GetComponent<GARBEZOImage>("Root/Animation/HeroStar/Bottom/BtnExchange/Icon");
            mTextUniversalPieceNum = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Bottom/BtnExchange/Num");
            mImageEmployedIcon = root.GetComponent<GARBEZOImage>("Root/Animation/HeroLevel/Middle/Employed/Bg/Img");
            mTextEmployedDesc = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Employed/Text");
            mTextStarPower = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/Power/TextStarPower");
            mTextStarPowerAdd = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/Power/TextStarPowerAdd");
            mTextStarAtk = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/HeroAtk/Text");
            mTextStarAtkAdd = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/HeroAtk/Text/TextStarAtkAdd");
            mTextStarDef = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/HeroDef/Text");
            mTextStarDefAdd = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/HeroDef/Text/TextStarDefAdd");
            mTextStarSoldierCap = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/SoldierCap/Text");
            mTextStarEnergy = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/Energy/Text");
            mTextStarEnergyAdd = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/Energy/Text/TextStarEnergyAdd");
            mTextSkillDesc = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Middle/Info/ScrollRect/Viewpoint/Content/SkillDesc");
            mTextSkillName = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Middle/Info/Name");
            mTextPreview = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Middle/Info/TextPreview");
            mTextSkillUpInfo = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Middle/Info/UpInfo/Item");
            mSkillUpMatGroup = root.GetComponent<ChildGroupController>("Root/Animation/HeroSkill/Bottom/Btn_Upgrade/PowerIncrease/NeedItem");
            mTextStarSoldierCapAdd = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/Middle/Attribute/SoldierCap/Text/TextStarSoldierCapAdd");
            mTextPower = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Middle/Attribute/Power/Text");
            mTextLevelLimit = root.GetComponent<GARBEZOText>("Root/Animation/HeroLevel/Bottom/TextLimit");
            mSliderFavor = root.GetComponent<Slider>("Root/Animation/HeroFavorability/FavorList/Title/Slider_Count");
            mTextFavorLevel = root.GetComponent<GARBEZOText>("Root/Animation/HeroFavorability/FavorList/Title/FavorNum/FavorLevel");
            mLoopScrollFavor = root.GetComponent<LoopVerticalScrollRect>("Root/Animation/HeroFavorability/FavorList/ItemGroup");
            mTextSliderFavor = root.GetComponent<GARBEZOText>("Root/Animation/HeroFavorability/FavorList/Title/Slider_Count/text_count");
            mImageBg = root.GetComponent<GARBEZOImage>("Root/BG/bg");
            mTextNeedStarDesc = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Bottom/NeedStar/desc");
            mTextActvTime = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Bottom/UIBtnGoActivity/Text");
            mTextActvDesc = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Bottom/UIBtnGoActivity/Desc");
            mTextActvTitle = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Bottom/UIBtnGoActivity/Title");
            mImageActvIcon = root.GetComponent<GARBEZOImage>("Root/Animation/HeroSkill/Bottom/UIBtnGoActivity/mask/Icon");
            mTextMainSkillLv = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate/Content/TextLv");
            mHeroEventDesc = root.GetComponent<GARBEZOText>("Root/Animation/HeroEvent/Loopscroll/Viewport/List/Desc");
            mGARBEZOTextSpecialEventTips = root.GetComponent<GARBEZOText>("Root/Animation/HeroStar/SpecialEventTips");
            mTextSeasonHeroTitle = root.GetComponent<GARBEZOText>("Root/Animation/Common/SeasonHeroInfo/TxtTitle");
            mTextSeasonHeroDes = root.GetComponent<GARBEZOText>("Root/Animation/Common/SeasonHeroInfo/Des");
            mTextSeasonStarPower = root.GetComponent<GARBEZOText>("Root/Animation/Common/SeasonHeroInfo/Power/TextStarPower");
            mTextSkinName = root.GetComponent<GARBEZOText>("Root/Animation/HeroSkin/SkinInfo/Txt_Name");
            mLoopScrollSkin = root.GetComponent<LoopHorizontalScrollRect>("Root/Animation/HeroSkin/SkinList/HeroPage");
            mTextTagNum = root.GetComponent<GARBEZOText>("Root/Animation/Common/HeroTag/TagNum");
            // Each AddListener binds a click handler on the node at the path and returns that node
            // through out, so the button fields are set here as well.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Bottom/BtnNext", OnBtnNextTrigger, out mBtnNext);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Bottom/BtnPrevious", OnBtnPreviousTrigger, out mBtnPrevious);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Bottom/PiecesBar/Bg/PiecesAdd", OnBtnPiecesAddTrigger, out mBtnPiecesAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Bottom/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Bottom/Btn_Upgrade", OnBtnUpgradeTrigger, out mBtnUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Bottom/Btn_Break", OnBtnBreakTrigger, out mBtnBreak);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Bottom/Btn_UpStar", OnBtnUpStarTrigger, out mBtnUpStar);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Bottom/BtnExchange", OnBtnExchangeTrigger, out mBtnExchange);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Bottom/BtnSkillJump", OnBtnSkillJumpTrigger, out mBtnSkillJump);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Bottom/Btn_Upgrade", OnBtnSkillUpgradeTrigger, out mBtnSkillUpgrade);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Bottom/Btn_Insert", OnBtnSkillInsertTrigger, out mBtnSkillInsert);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Bottom/Btn_Exchange", OnBtnSkillExchangeTrigger, out mBtnSkillExchange);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroFavorability/FavorList/FavorAllBtn", OnBtnFavorAllTrigger, out mBtnFavorAll);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroFavorability/FavorList/BtnGive", OnBtnGiveTrigger, out mBtnGive);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Middle/Attribute/IllustrateBtn", OnBtnIllustrateBtnTrigger, out mBtnIllustrateBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/GotoBtn", OnBtnGotoBtnTrigger, out mBtnGotoBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/PropertyPreview/Switch", OnBtnSwitchTrigger, out mBtnSwitch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Middle/Attribute/StarIllustrateBtn", OnBtnStarIllustrateBtnTrigger, out mBtnStarIllustrateBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/Recruit/UIBtnUse", OnBtnRecruitTrigger, out mBtnRecruit);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Bottom/UIBtnGoActivity", OnBtnGoActivityTrigger, out mBtnGoActivity);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/TryOutBtn/UIBtnCommon", OnBtnTryOutTrigger, out mBtnTryOut);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Middle/Group/HeroMainSkillTemplate/Content/ComposeTips", OnBtnMainSkillExtraTrigger, out mBtnMainSkillExtra);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Middle/Attribute/PowerPromotion/IllustrateBtn_Attack", OnBtnIllustrateBtnAttackTrigger, out mBtnIllustrateBtnAttack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Middle/Attribute/HeroEnergy/IllustrateBtn_Defense", OnBtnIllustrateBtnDefenseTrigger, out mBtnIllustrateBtnDefense);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroLevel/Middle/Attribute/SoldierCap/IllustrateBtn_MaxSailors", OnBtnIllustrateBtnMaxSailorsTrigger, out mBtnIllustrateBtnMaxSailors);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Middle/Attribute/SoldierCap/IllustrateBtn_StarMaxSailors", OnBtnIllustrateBtnStarMaxSailorsTrigger, out mBtnIllustrateBtnStarMaxSailors);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Middle/Attribute/HeroAtk/IllustrateBtn_StarAttack", OnBtnIllustrateBtnStarAttackTrigger, out mBtnIllustrateBtnStarAttack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroStar/Middle/Attribute/HeroDef/IllustrateBtn_StarDefense", OnBtnIllustrateBtnStarDefenseTrigger, out mBtnIllustrateBtnStarDefense);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/RightUpper/UIBtnCommon", OnBtnChangeDressTrigger, out mBtnChangeDress);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/BtnShare", OnBtnBtnShareTrigger, out mBtnBtnShare);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/SeasonHeroInfo/TipsBtn", OnBtnSeasonHeroInfoTrigger, out mBtnSeasonHeroInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/RightUpper/UIBtnPromotion", OnBtnPromotionTrigger, out mBtnPromotion);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/RightUpper/BtnRank", OnBtnRankTrigger, out mBtnRank);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkin/Btn/BtnCancel", OnBtnSkinCancelTrigger, out mBtnSkinCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkin/Btn/BtnChoose", OnBtnSkinChooseTrigger, out mBtnSkinChoose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkin/Btn/BtnGet", OnBtnSkinGetTrigger, out mBtnSkinGet);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/HeroSkill/Middle/SkillSet", OnBtnSkillSetTrigger, out mBtnSkillSet);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/btnSticker", OnBtnBtnStickerTrigger, out mBtnBtnSticker);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/MiddleControl/BtnHideUI", OnBtnHideUITrigger, out mBtnHideUI);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/MiddleControl/BtnShowUI", OnBtnShowUITrigger, out mBtnShowUI);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/LeftUpper/HeroSkillAwakening", OnBtnHeroSkillAwakeningTrigger, out mBtnHeroSkillAwakening);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/BuildingProp", OnBtnBuildingPropTrigger, out mBtnBuildingProp);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, root, "Root/Animation/Common/LeftUpper/HeroTalentTrail", OnBtnHeroTalentTrailTrigger, out mBtnHeroTalentTrail);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();

            // The config component is optional, and defaults apply when it is absent.
            UIHeroinfoConfig config = base.GameObject.GetComponent<UIHeroinfoConfig>();

            // Two star widgets: one in the level tab and one in the star tab.
            mUILevelHeroStarUnit = new UIHeroStarUnit(mGoLevelStarRoot);

            mUIHeroStarUnit = new UIHeroStarUnit(mGoUIHeroStarUnit);

            mUIHeroHurting = (UIHeroHurting)WidgetContainer.AddSingle<UIHeroHurting>(mGoHurting);
            mUIHeroName = new UIHeroName(mGoUIHeroName);

            mValueTweenSettings = config != null ? config.valueTweenSettings : new UIHeroinfoConfig.ValueTweenSettings();

            mPageTopResourceIDs = config != null ? config.pageTopResourceIDs : new UIHeroinfoConfig.PageTopResourceIDs();

            // All three material groups bind to BindMaterialItem and so read the same shared
            // lists.
            mImproveMaterialsGroup.AddRefreshBarEvent<HeroImproveMaterial>(BindMaterialItem);
            mBreakMaterialsGroup.AddRefreshBarEvent<HeroImproveMaterial>(BindMaterialItem);
            mSkillUpMatGroup.AddRefreshBarEvent<HeroImproveMaterial>(BindMaterialItem);

            LoopScrollFactory.Create<UIHeroSkinUnit>(mLoopScrollSkin, mGoHeroSkinTemplate, BindHeroSkinItem, null);
            mUICommonAttribute = (UICommonAttribute)WidgetContainer.AddSingle<UICommonAttribute>(mGoUICommonAttribute);

            // Tab clicks go to OnClickTab, and OnCheckHeroTab decides which tabs get the hide
            // style.
            mTabGroup.AddAnyButtonClickEvent(OnClickTab);
            mTabGroup.AddStyleEvent(ButtonStyle.Hide, OnCheckHeroTab, false);

            // The equip part is added now but shown only by the Equip case of ChangeView.
            AddPartImmediately<UIHeroEquipUnit>(mGoHeroEquip);
            // These loaders run after OnAutoLoad because they use nodes it found, such as the
            // skill templates and the battle tags node.
            OnAutoLoadSkill();
            OnAutoLoadSkin();
            OnAutoLoadFavor();
        }

        private bool OnCheckHeroTab(int index, bool tips)
        {
            // The Equip tab needs hero data. Every other index passes.
            return (index != (int)TabIndex.Equip || GetHeroData() != null);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // State from the previous show is reset first: hero list, max preview, middle content
            // and skin view.
            mHeroCfgIDs.Clear();
            mShowMaxLevelHero = false;
            RefreshToggle();
            mIsShare = Data.isShare;
            mShowContentMiddle = true;
            mShowSkinView = false;
            mChatShareHeroInfo = Data.chatShareHeroInfo;
            // A chat share's hero config id wins over Data.heroCfgID.
            mViewHeroCfgID = mChatShareHeroInfo?.heroInfo?.cfgID ?? Data.heroCfgID;
            // Without an explicit list, the list holds the entry hero or, when no id was given,
            // any owned hero. If no hero is owned, it stays empty.
            if (Data.allHeroCfgIDs == null)
            {
                HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
                if (mViewHeroCfgID != 0)
                {//入口为英雄信息
                    mHeroCfgIDs.Add(mViewHeroCfgID);
                }
                else
                {//入口为英雄仓库
                    HeroData firstHero = heroMeta.GetAnyHero();
                    if (firstHero != null)
                    {
                        mHeroCfgIDs.Add(firstHero.cfgID);
                    }
                }
            }
            else
            {
                mHeroCfgIDs.AddRange(Data.allHeroCfgIDs);
            }
            // With no config id, the first listed hero is shown. For example, opening with ids 7
            // and 3 shows 7.
            if (mViewHeroCfgID == 0 && mHeroCfgIDs.Count > 0)
            {
                mViewHeroCfgID = mHeroCfgIDs[0];
            }
            // The bottom button areas, gift buttons and preview switch hide in share mode.
            mGoLevelBottom.SetActive(!mIsShare);
            mGoSkillBottom.SetActive(!mIsShare);
            mGoStartBottom.SetActive(!mIsShare);
            mBtnGive.SetActive(!mIsShare);
            mBtnFavorAll.SetActive(!mIsShare);
            mGoPropertyPreview.SetActive(!mIsShare);

            mUIHeroHurting.Hide();
            // Next and previous show only for more than one hero outside share mode.
            bool haveMultiHero = mHeroCfgIDs.Count > 1 && !mIsShare;
            mBtnPrevious.SetActive(haveMultiHero);
            mBtnNext.SetActive(haveMultiHero);
            mView = Data.tabIndex;
            // Finds the button position of the view from the data, for SwitchTab.
            int tabIndex = new List<int> { (int)TabIndex.Level, (int)TabIndex.Star, (int)TabIndex.Skill, (int)TabIndex.Favor }.IndexOf(mView);
            mTabGroup.RefreshButtonVisible();
            mTabGroup.SwitchTab(tabIndex, true);
            // Called directly with ignoreCheck true, so the view draws even when it equals mView.
            ChangeView(mView, true);
        }

        protected override void OnHidden()
        {
            // Releases the spine and stops the skill countdown before the base hide.
            mUIHeroHurting.Hide();
            mSpineHandler.Release();
            OnHiddenSkill();
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // All handlers are registered with this as owner, so UnregisterEvent removes them with
            // one call. The global any-click listener is removed there separately.
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroLevelUp, OnHeroLevelUp, this);
            EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroBreak, OnHeroBreak, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<ErrorCode, long, long>(TEventType.HeroGiftGive, OnHeroGiftGive, this);
            EventMgr.I.RegisterEvent<long, ErrorCode, int, int>(TEventType.HeroStarUp, OnHeroStarUp, this);
            EventMgr.I.RegisterEvent(TEventType.HeroPieceExchange, OnHeroPieceExchange, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.HeroSkillLevelUp, OnHeroSkillLevelUp, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.HeroFavorLevelReward, OnHeroFavorLevelReward, this);
            EventMgr.I.RegisterEvent<int>(TEventType.HeroSoldierTypeChanged, OnHeroSoldierTypeChanged, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.HeroDressChanged, OnHeroDressChanged, this);
            EventMgr.I.RegisterEvent<Dictionary<int, int>>(TEventType.UsedHeroSkin, OnUsedHeroSkin, this);
            EventMgr.I.RegisterEvent<Dictionary<int, long>>(TEventType.RefreshHeroSkinUI, OnRefreshHeroSkinUI, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            GARBEZO.EventTriggerListener.onClickAny.AddListener(OnClickAny);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            GARBEZO.EventTriggerListener.onClickAny.RemoveListener(OnClickAny);
        }

        private HeroData GetHeroData()
        {
            // In share mode the shared hero data is returned. Otherwise it is the local hero with
            // the view config id, or null when that hero is not owned.
            if (mChatShareHeroInfo?.heroInfo != null)
            {
                return mChatShareHeroInfo.heroInfo;
            }
            return G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mViewHeroCfgID);
        }

        private int GetViewHeroCfgID()
        {
            // Same precedence as GetHeroData: the shared config id comes first.
            return mChatShareHeroInfo?.heroInfo?.cfgID ?? mViewHeroCfgID;
        }

        private void OnHeroSoldierTypeChanged(int heroCfgID)
        {
            // A soldier type change of the shown hero rebuilds the current view.
            if (HeroUtils.IsSameHero(GetViewHeroCfgID(), heroCfgID))
            {
                ChangeView(mView, true);
            }
        }

        /// <summary>
        /// The building bonus button needs hero config, an owned hero group and a building with a
        /// positive total multiplier. It stays gray until the building's hero gift has been bought
        /// at least once.
        /// </summary>
        private void OnRefreshHeroBuildBtn()
        {
            //是否拥有上阵武将使其获得额外比例属性
            CHeroCfg cHero = CHero.I(mViewHeroCfgID);
            if (cHero == null || !G.Player.GetMeta<HeroMeta>().IsHaveHero(cHero.HeroGroup))
            {
                mBtnBuildingProp.SetActive(false);
                return;
            }
            // The building is found from the hero group, and a missing entry gives the default
            // building id.
            var buildCfgID = CBuilding.Instance.HeroId2BuildId.GetValueOrDefault(cHero.HeroGroup);
            //战力数值错误时不显示
            int totalValidMultipleNumber = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(buildCfgID)?.TotalAttrMultiplier ?? 0;
            if (totalValidMultipleNumber <= 0)
            {
                mBtnBuildingProp.SetActive(false);
                return;
            }

            mBtnBuildingProp.SetActive(true);
            //检查是否购买礼包
            var giftId = G.Player.GetMeta<BuildingMeta>().GetBuildingHeroGift(buildCfgID);
            // A gift id of 0 or below counts as not bought.
            bool bHaveBuyGift = giftId > 0 && G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(giftId) > 0;
            UIHelper.SetGray(mBtnBuildingProp, !bHaveBuyGift);
        }

        private void OnRefreshHeroSkinUI(Dictionary<int, long> unlockSkins)
        {
            int heroGroup = HeroUtils.GetHeroGroupIDByCfgID(GetViewHeroCfgID());
            // Each unlocked skin id is mapped through GetHeroCfgIDBySkinID and compared with the
            // shown hero's group id.
            if (unlockSkins.Keys.Any(k => HeroUtils.GetHeroCfgIDBySkinID(k) == heroGroup))
            {
                if (mShowSkinView)
                {
                    RefreshChooseSkinView();
                }
                else
                {
                    ChangeView(mView, true);
                }
            }
        }
        private void OnRefreshPackGiftUI(long giftId)
        {
            // Ignored in share mode. Only the gift tied to this hero's building redraws the level
            // tab and the building button.
            if (mIsShare) return;
            //是否拥有上阵武将使其获得额外比例属性
            CHeroCfg cHero = CHero.I(mViewHeroCfgID);
            if (!G.Player.GetMeta<HeroMeta>().IsHaveHero(cHero.HeroGroup))
            {
                mBtnBuildingProp.SetActive(false);
                return;
            }
            var buildCfgID = CBuilding.Instance.HeroId2BuildId.GetValueOrDefault(cHero.HeroGroup);
            //这里刷新比较精确，只刷新情侣客馆武将页签，需要这里判断
            var giftID = G.Player.GetMeta<BuildingMeta>().GetBuildingHeroGift(buildCfgID);
            // A purchase of any other gift is ignored.
            if (giftID != giftId)
            {
                return;
            }
            RefreshLevelView();
            OnRefreshHeroBuildBtn();
        }

        private void OnClickTab(int index)
        {
            // The Favor case matches enum value 4, so it does not overlap positions 0 to 3.
            switch (index)
            {
                case (int)TabIndex.Favor:
                    ChangeView((int)TabIndex.Favor, true);
                    break;
                case 0:
                    ChangeView((int)TabIndex.Level, true);
                    break;
                case 1:
                    ChangeView((int)TabIndex.Star, true);
                    break;
                case 2:
                    ChangeView((int)TabIndex.Skill, true);
                    break;
                case 3:
                    ChangeView((int)TabIndex.Equip, true);
                    break;
            }
        }

        private void RefreshToggle()
        {
            // The on and off nodes of the preview switch follow mShowMaxLevelHero.
            mGoOn.SetActive(mShowMaxLevelHero);
            mGoOff.SetActive(!mShowMaxLevelHero);
        }

        private void ChangeView(int view, bool ignoreCheck = false)
        {
            // This top part runs on every call: content visibility, the share and sticker buttons
            // and the building button.
            mGoContentMiddle.SetActive(mShowContentMiddle);
            mBtnShowUI.SetActive(!mShowContentMiddle);
            mBtnHideUI.SetActive(mShowContentMiddle);
            mBtnBtnShare.SetActive(!mIsShare && G.Player.GetMeta<HeroMeta>().IsHaveHero(mViewHeroCfgID));
            mBtnBtnSticker.SetActive(!mIsShare && G.Player.GetMeta<HeroStickerMeta>().CheckShowHeroSticker(mViewHeroCfgID));

            OnRefreshHeroBuildBtn();

            // Without ignoreCheck, a call for the current view stops here. The hide and show UI
            // buttons pass false, so they update only the visibility above.
            if (!ignoreCheck && this.mView == view)
            {
                return;
            }
            HeroData data = GetHeroData();
            // The instance id is 0 when the hero is not owned, and the config id then falls back
            // to mViewHeroCfgID.
            mViewHeroID = data?.id ?? 0;
            int cfgID = data?.cfgID ?? mViewHeroCfgID;
            // Red points are bound to the shown hero outside share mode. In share mode each node
            // is bound to RedPointType.None instead.
            if (!mIsShare)
            {
                mGoTabLevel.AddRedPoint(RedPointType.HeroUpgrade, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mGoTabStar.AddRedPoint(RedPointType.HeroStar, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mGoTabSkill.AddRedPoint(RedPointType.HeroSkill, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mGoTabFavor.AddRedPoint(RedPointType.HeroGift, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mGoHeroEquipRed.AddRedPoint(RedPointType.HeroEquipPart, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mBtnHeroTalentTrail.AddRedPoint(RedPointType.HeroTalentTrail, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                if (G.Player.GetMeta<HeroStickerMeta>().CheckShowHeroSticker(mViewHeroCfgID))
                {
                    mBtnBtnSticker.AddRedPoint(RedPointType.HeroStickerHeroUnlock, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                }
            }
            else
            {
                mGoTabLevel.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mGoTabStar.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mGoTabSkill.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mGoTabFavor.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mGoHeroEquipRed.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mBtnBtnSticker.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);
                mBtnHeroTalentTrail.AddRedPoint(RedPointType.None, redPointMode: RedPointMode.Point);

            }
            CHeroCfg cHeroCfg = CHero.I(cfgID);
            if (cHeroCfg != null)
            {
                // The background is chosen by hero quality, and a quality with no mapped key
                // leaves the current image.
                if (HeroConst.HeroQualityTypeBg.TryGetValue((ItemQualityType)cHeroCfg.Quality, out string quaName))
                {
                    UIHelper.SetImageWithDisplayKey(mImageBg, quaName, false);
                }

                // The strength tag shows only when the config has a non-empty value.
                if (!String.IsNullOrEmpty(cHeroCfg.HeroStrengthTag))
                {
                    mGoHeroTag.SetActive(true);
                    mTextTagNum.text = cHeroCfg.HeroStrengthTag;
                }
                else
                {
                    mGoHeroTag.SetActive(false);
                }
            }

            // Hurt info is shown only for the player's own owned hero.
            if (!mIsShare && data != null)
            {
                ShowHeroHurtInfo();
            }
            else
            {
                mUIHeroHurting.Hide();
            }
            // Resetting the power counters makes the first power value of this view appear without
            // a tween.
            ResetPower();
            mGoHeroEvent.SetActive(false);
            mGoSeasonHeroInfo.SetActive(false);
            mGARBEZOTextSpecialEventTips.gameObject.SetActive(false);
            // Every view change closes the skin view.
            ShowChooseSkinView(false);
            // Each case sets mView, shows only its own root, draws the tab and sets the top
            // resource ids for it.
            switch ((TabIndex)view)
            {
                case TabIndex.Favor:
                    this.mView = view;
                    mGoHeroFavor.SetActive(true);
                    mGoHeroLevel.SetActive(false);
                    mGoHeroStar.SetActive(false);
                    mGoHeroSkill.SetActive(false);
                    HidePart<UIHeroEquipUnit>(false);
                    RefreshFavorView();
                    GetComponent<UITopResourceActiveConfig>().SetResIDsAndTryShow(mPageTopResourceIDs.favor);
                    break;
                case TabIndex.Level:
                    this.mView = view;
                    mGoHeroFavor.SetActive(false);
                    mGoHeroLevel.SetActive(true);
                    mGoHeroStar.SetActive(false);
                    mGoHeroSkill.SetActive(false);
                    HidePart<UIHeroEquipUnit>(false);
                    RefreshLevelView();
                    GetComponent<UITopResourceActiveConfig>().SetResIDsAndTryShow(mPageTopResourceIDs.level);
                    break;
                case TabIndex.Star:
                    this.mView = view;
                    mGoHeroFavor.SetActive(false);
                    mGoHeroLevel.SetActive(false);
                    mGoHeroStar.SetActive(true);
                    mGoHeroSkill.SetActive(false);
                    HidePart<UIHeroEquipUnit>(false);
                    RefreshStarView();
                    GetComponent<UITopResourceActiveConfig>().SetResIDsAndTryShow(mPageTopResourceIDs.star);
                    break;
                case TabIndex.Skill:
                    this.mView = view;
                    mGoHeroFavor.SetActive(false);
                    mGoHeroLevel.SetActive(false);
                    mGoHeroStar.SetActive(false);
                    mGoHeroSkill.SetActive(true);
                    HidePart<UIHeroEquipUnit>(false);
                    RefreshSkillView();
                    GetComponent<UITopResourceActiveConfig>().SetResIDsAndTryShow(mPageTopResourceIDs.skill);
                    break;
                case TabIndex.Equip:
                    this.mView = view;
                    mGoHeroFavor.SetActive(false);
                    mGoHeroLevel.SetActive(false);
                    mGoHeroStar.SetActive(false);
                    mGoHeroSkill.SetActive(false);
                    // The equip part is hidden and shown again with fresh data, so its OnShown
                    // reads the current hero id and share state.
                    RefreshHeroEquipView();
                    HidePart<UIHeroEquipUnit>(false);
                    ShowPart<UIHeroEquipUnit>(new UIHeroEquipUnitData()
                    {
                        heroId = mViewHeroID,
                        isShare = mIsShare,
                        chatShareHeroInfo = mChatShareHeroInfo
                    });
                    GetComponent<UITopResourceActiveConfig>().SetResIDsAndTryShow(mPageTopResourceIDs.equip);
                    break;
            }
        }

        private void RefreshHeroEquipView()
        {
            // The equip tab needs only the common data and buttons. The max preview tips and the
            // preview switch stay hidden here.
            RefreshCommon(out mShowHeroData, out mHaveHeroData);
            RefreshCommonBtn(mHaveHeroData);
            mGoMaxViewTips.SetActive(false);
            mGoPropertyPreview.SetActive(false);
        }

        /// <summary>
        /// Sets all four power counters to UNSET_VALUE, so the next RefreshPower and
        /// RefreshStarPower set their text directly.
        /// </summary>
        void ResetPower()
        {
            mAmountExpect = UNSET_VALUE;
            mAmountCur = UNSET_VALUE;
            mAmountExpectStarPower = UNSET_VALUE;
            mAmountCurStarPower = UNSET_VALUE;
        }

        /// <summary>
        /// Gives the data to draw and whether the player owns the hero. An owned hero outside max
        /// preview gets its real data. Otherwise max-level data is built for the config id, with
        /// every favor level below its favorLevel marked claimed. For an owned hero, the real
        /// equips and dress are copied in. It then sets mViewHeroID, the name widget and the spine.
        /// </summary>
        public void RefreshCommon(out HeroData heroData, out bool haveHeroData)
        {
            haveHeroData = true;
            HeroData d = GetHeroData();
            haveHeroData = d != null;
            heroData = d;
            if (mShowMaxLevelHero)
            {
                heroData = null;
            }
            if (heroData == null)
            {
                heroData = HeroUtils.GetMaxHeroData(d?.cfgID ?? mViewHeroCfgID);
                // For example, favorLevel 10 adds keys 0 to 9 as claimed.
                for (int i = 0; i < heroData.favorLevel; ++i)
                {
                    heroData.favorLevelRewards.Add(i, true);
                }
                if (haveHeroData)
                {
                    foreach (KeyValuePair<int, long> kv in d.equips)
                    {
                        heroData.equips.Add(kv.Key, kv.Value);
                    }
                }
            }
            if (haveHeroData)
            {
                // The dress is taken from the owned hero even in max preview, so the preview wears
                // the same skin.
                heroData.dressCfgID = d.dressCfgID;
            }
            mViewHeroID = heroData.id;
            mUIHeroName.Show(heroData.cfgID, heroData.DressID);

            // The previous spine is released before a new one is created for the drawn dress.
            mSpineHandler.Release();
            int skinId = heroData.DressID;
            mSpineHandler = UIHelper.CreateHeroSkinSpine(skinId, mGoHeroSpine, mImagePortrait);
        }

        /// <summary>
        /// Sets the buttons shared by every tab from ownership, share mode and max preview.
        /// Everything starts hidden. An owned hero outside share mode gets promotion unless maxed,
        /// change dress when its group has more than one skin, awakening, and talent trail when
        /// talents exist. The rest handles max preview and heroes that are not owned.
        /// </summary>
        private void RefreshCommonBtn(bool haveHero)
        {
            mGoPropertyPreview.SetActive(haveHero && !mIsShare);
            mGoRecruit.SetActive(false);
            mBtnGotoBtn.SetActive(false);
            mGoNotHave.SetActive(false);
            mGoMaxViewTips.SetActive(false);
            mBtnRank.SetActive(!mIsShare);
            mBtnIllustrateBtn.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnAttack.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnDefense.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnMaxSailors.SetActive(!mShowMaxLevelHero && haveHero);

            mBtnStarIllustrateBtn.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnStarAttack.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnStarDefense.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnIllustrateBtnStarMaxSailors.SetActive(!mShowMaxLevelHero && haveHero);
            mBtnHeroTalentTrail.SetActive(false);

            mBtnTryOut.SetActive(false);
            mBtnHeroSkillAwakening.SetActive(false);
            mShowAwakeningData = null;
            // The config id used for a hero that is not owned: the shared id first, then the view
            // id.
            int cfgID = GetViewHeroCfgID();
            mBtnPromotion.SetActive(false);
            mBtnChangeDress.SetActive(false);
            HeroData heroData = GetHeroData();
            if (haveHero && !mIsShare && heroData != null)
            {
                bool maxPromotion = HeroUtils.IsHeroMaxPromotion(heroData.cfgID);
                mBtnPromotion.SetActive(!maxPromotion);
                int heroGroup = HeroUtils.GetHeroGroupIDByCfgID(heroData.cfgID);
                // Change dress shows only when the hero group has more than one skin.
                if (CHeroSkin.Instance.GroupInfos.TryGetValue(heroGroup, out CListInt32InnerMessage skins))
                {
                    mBtnChangeDress.SetActive(skins.Vals.Count > 1);
                }
                mBtnHeroSkillAwakening.SetActive(CheckCanShowHeroSkillAwakening(heroData));

                var heroCfg = CHero.I(heroData.cfgID);
                if (heroCfg != null && heroCfg.HeroTalent.Count > 0)
                {
                    mBtnHeroTalentTrail.SetActive(true);
                }
            }
            // Max preview of an owned hero shows the tips and skips everything for heroes that are
            // not owned.
            if (mShowMaxLevelHero && haveHero)
            {
                mGoMaxViewTips.SetActive(true);
                return;
            }
            if (!haveHero)
            {
                CHeroCfg itemCfg = CHero.I(cfgID);
                if (itemCfg != null)
                {
                    // With enough pieces, recruit is shown and enabled and nothing else below is
                    // set.
                    if (G.Player.GetMeta<StorageMeta>().CheckItemEnough(itemCfg.PiecesID, itemCfg.PiecesNum))
                    {
                        UIHelper.SetEventEnabled(mBtnRecruit, true);
                        mGoRecruit.SetActive(true);
                        return;
                    }
                }

                // Heroes listed as obtainable from an item get the goto and try-out buttons.
                // Others show the not-have node, unless max preview is on.
                if (CItem.Instance.ObtainHeroToItemIDMap.ContainsKey(cfgID))
                {
                    mBtnGotoBtn.SetActive(!mIsShare);
                    mBtnTryOut.SetActive(!mIsShare);
                }
                else
                {
                    mGoNotHave.SetActive(!mShowMaxLevelHero);
                    mBtnTryOut.SetActive(!mIsShare);
                }
            }
        }

        /// <summary>
        /// Shows the season hero block only when the season marks this hero and its season value is
        /// positive. Otherwise the block stays hidden as ChangeView left it.
        /// </summary>
        void RefreshSeasonHeroInfo()
        {
            int starLevel = 0;
            int starStep = 0;
            int viewHeroCfgID = mViewHeroCfgID;
            HeroData data = GetHeroData();
            if (data != null)
            {
                starLevel = data.starLevel;
                starStep = data.starStep;
                viewHeroCfgID = data.cfgID;
            }

            // The season id and season value come from the share info in share mode, and from the
            // player's metas otherwise.
            var seasonID = mIsShare ? mChatShareHeroInfo.seasonNum : G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            if (!HeroUtils.CheckIsSeasonHero(seasonID, viewHeroCfgID)) return;
            var seasonHeroVal = mIsShare ? mChatShareHeroInfo.seasonHeroVal : G.Player.GetMeta<HeroMeta>().GetSeasonHeroVal(viewHeroCfgID);
            if (seasonHeroVal <= 0) return;
            // A missing star config gives an empty map, so all three values below read 0.
            var starAffix = HeroUtils.GetKvkSeasonHeroStarCfg(seasonID, mViewHeroCfgID, starLevel, starStep)?.AffixInfos ?? new Dictionary<int, int>();
            
            // Soldier type comes from hero data, then from config, then 0.
            var soldierType = data?.SoldierType ?? (CHero.I(mViewHeroCfgID)?.Soldier ?? 0);
            int starPower = starAffix.GetValueOrDefault(911007);
            int starAtkPct = starAffix.GetValueOrDefault(9220000);
            int starAdvancePower = starAffix.GetValueOrDefault(9220010);
            // The power node and the zero-power node show one at a time.
            mGoSeasonHeroPower.SetActive(starPower > 0);
            mGoSeasonHeroPowerZero.SetActive(starPower <= 0);
            mGoSeasonHeroInfo.SetActive(true);
            var seasonCfg = CKvkTemplate.I(seasonID);
            if (seasonCfg != null)
            {
                mTextSeasonHeroTitle.text =
                    LocalizationMgr.Format("Text_Hero_SeasonHero_Title", LocalizationMgr.Get(seasonCfg.SeasonName));
            }

            mTextSeasonStarPower.text = UIHelper.GetAttrShowVal(5018, starPower);
            var starAtkPctStr = starAtkPct > 0 ? UIHelper.GetAttrPctShowVal(starAtkPct, true) : string.Empty;
            // The soldier type is added to a base affix id to pick the name. For example, soldier
            // type 2 turns 9220000 into 9220002.
            var attrName = LocalizationMgr.Get(UIHelper.GetAffixName(9220000 + soldierType)) + starAtkPctStr;
            var starAdvPowerStr = starAdvancePower > 0 ? UIHelper.GetAttrPctShowVal(starAdvancePower, true) : string.Empty;
            var attr = LocalizationMgr.Get(UIHelper.GetAffixName(9220010 + soldierType)) + starAdvPowerStr;
            mTextSeasonHeroDes.text = LocalizationMgr.Format("Text_Hero_SeasonHero_Content", attrName, attr);
        }

        private void RefreshLevelView()
        {
            // Level and attribute texts are drawn from real or max preview data alike.
            RefreshCommon(out HeroData heroData, out bool haveHero);
            RefreshSeasonHeroInfo();
            mTextLevel.text = LocalizationMgr.Format("Text_Title_Level", HeroUtils.GetHeroLevel(heroData));
            NumericValueDictionary attrDic = heroData.HeroNumeric;
            mTextEnergy.text = UIHelper.GetAttrShowVal(1002, attrDic.EnergyCap);
            mTextSoldierCap.text = UIHelper.GetAttrShowVal(1020, attrDic.TroopCapacity);
            long heroEnergyPct = heroData.DefPct;
            long powerPromotionPct = heroData.AtkPct;
            mTextHeroEnergy.text = UIHelper.GetAttrPctShowVal(heroEnergyPct);
            mTextPowerPromotion.text = UIHelper.GetAttrPctShowVal(powerPromotionPct);
            long power = heroData.PowerCap;
            // RefreshPower tweens from the last shown value unless ResetPower has run.
            RefreshPower(power);
            mImproveMaterialIDs.Clear();
            mImproveMaterialNums.Clear();

            // The step argument of the star widget is 0 in both tabs.
            mUILevelHeroStarUnit.Refresh(heroData.starLevel, heroData.starStep, 0);

            // Buttons, the max node and the limit text start hidden, and the branch below shows
            // the one that applies.
            mGoMaxLv.SetActive(false);
            mBtnUpgrade.SetActive(false);
            mBtnBreak.SetActive(false);
            mGoEmployed.SetActive(false);
            mTextLevelLimit.gameObject.SetActive(false);

            // The event description is set for any sell event hero, but the node is visible only
            // when the hero is not owned.
            var heroEvent = CHeroSellEvent.Instance.Group2HeroId.Values.Contains(heroData.cfgID);
            mGoHeroEvent.SetActive(!haveHero && heroEvent);
            if (heroEvent)
            {
                this.mHeroEventDesc.text = CHero.I(heroData.cfgID)?.HeroSellDesc ?? "";
            }

            RefreshCommonBtn(haveHero);
            if (!haveHero)
            {
                mImproveMaterialsGroup.RefreshChildCount(0);
            }
            else
            {
                mGoEmployed.SetActive(false);
                // The branch chooses between: at max level and unable to break, the max node; at
                // the tavern limit, the limit text; able to break, the break button with break
                // materials; otherwise the upgrade button with level-up materials.
                bool canBreak = HeroUtils.HeroCanBreak(heroData.cfgID, heroData.breakLevel, heroData.level);
                if (HeroUtils.IsMaxLevel(heroData.cfgID, heroData.level) && !canBreak)
                {
                    mGoMaxLv.SetActive(!mShowMaxLevelHero);
                    mImproveMaterialsGroup.RefreshChildCount(0);
                }
                else
                {
                    var buildingMeta = G.Player.GetMeta<BuildingMeta>();
                    int tavernHeroLvLimit = buildingMeta.GetCurHeroLvLimit();
                    if (heroData.level >= tavernHeroLvLimit)
                    {
                        // Example: level 30 with limit 30 asks for the tavern level that allows
                        // level 31, and no materials are listed.
                        var tavernLvNeeded = buildingMeta.GetNeededTavernLevelForHeroLvLimit(heroData.level + 1);
                        mTextLevelLimit.text = LocalizationMgr.Format("Text_hero_upgrade_condition", tavernLvNeeded);
                        mTextLevelLimit.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (canBreak)
                        {
                            mBtnBreak.SetActive(true);
                            // The break text shows the level cap after the next break.
                            var limit = HeroUtils.GetHeroLevelUpperLimit(heroData.cfgID, heroData.breakLevel + 1);
                            mTextBreakLevel.text = LocalizationMgr.Format("Text_Max_Level", limit);
                            HeroUtils.GetHeroBreakMaterials(heroData.cfgID, heroData.breakLevel, mImproveMaterialIDs,
                                mImproveMaterialNums);
                            mBreakMaterialsGroup.RefreshChildCount(mImproveMaterialIDs.Count);
                        }
                        else
                        {
                            mBtnUpgrade.SetActive(true);
                            // The power gain comes from a clone raised one level. For example,
                            // 12000 going to 13500 shows 1,500.
                            HeroData nextLevelHeroData = heroData.Clone();
                            nextLevelHeroData.level++;
                            var upgradePower = nextLevelHeroData.PowerCap - heroData.PowerCap;
                            mTextUpgradePower.text = UIHelper.ThreeDigitsCommaSeparated(upgradePower);
                            HeroUtils.GetHeroLevelUpMaterials(heroData.cfgID, heroData.level, mImproveMaterialIDs,
                                mImproveMaterialNums);
                        }
                    }

                    // The count follows the material list, which is empty in the tavern limit
                    // case.
                    mImproveMaterialsGroup.RefreshChildCount(mImproveMaterialIDs.Count);
                }
            }

            // The upgrade and break buttons share the hero upgrade red point.
            if (!mIsShare)
            {
                mBtnUpgrade.AddRedPoint(RedPointType.HeroUpgrade, mViewHeroCfgID, redPointMode: RedPointMode.Point);
                mBtnBreak.AddRedPoint(RedPointType.HeroUpgrade, mViewHeroCfgID, redPointMode: RedPointMode.Point);
            }
        }

        private void RefreshStarView()
        {
            // Unlike the level tab, the buttons are set before the season info here.
            RefreshCommon(out HeroData heroData, out bool haveHero);
            RefreshCommonBtn(haveHero);
            RefreshSeasonHeroInfo();
            NumericValueDictionary attrDic = heroData.HeroNumeric;
            mTextStarEnergy.text = UIHelper.GetAttrShowVal(1002, attrDic.EnergyCap);
            mTextStarSoldierCap.text = UIHelper.GetAttrShowVal(1020, attrDic.TroopCapacity);
            long heroEnergyPct = heroData.DefPct;
            long powerPromotionPct = heroData.AtkPct;
            mTextStarDef.text = UIHelper.GetAttrPctShowVal(heroEnergyPct);
            mTextStarAtk.text = UIHelper.GetAttrPctShowVal(powerPromotionPct);

            mUIHeroStarUnit.Refresh(heroData.starLevel, heroData.starStep, 0);
            int power = (int)heroData.PowerCap;

            // The star power text tweens separately from the level tab power.
            RefreshStarPower(power);

            // Every star node starts hidden. A hero that is not owned ends after the red point
            // with only base stats shown.
            mGoPiecesBar.SetActive(false);
            mBtnExchange.SetActive(false);
            mBtnUpStar.SetActive(false);
            mGoMaxStar.SetActive(false);
            mBtnPiecesAdd.SetActive(false);
            mTextStarAtkAdd.gameObject.SetActive(false);
            mTextStarDefAdd.gameObject.SetActive(false);
            mTextStarEnergyAdd.gameObject.SetActive(false);
            mTextStarSoldierCapAdd.gameObject.SetActive(false);
            mGoStarPowerAdd.SetActive(false);
            mTextStarPowerAdd.gameObject.SetActive(false);

            if (!mIsShare)
            {
                mBtnUpStar.AddRedPoint(RedPointType.HeroStar, mViewHeroCfgID, redPointMode: RedPointMode.Point);
            }

            if (!haveHero)
            {
                return;
            }

            // Positive means a sell event is pending at that star threshold.
            int specialEvent = NextStarSpecialEvent(heroData, out int heroSpecialCfgId);
            if (specialEvent > 0)
            {
                mGARBEZOTextSpecialEventTips.gameObject.SetActive(!mIsShare);
                var sellCfg = CHeroSellEvent.I(heroSpecialCfgId);
                var heroCfg = CHero.I(heroData.cfgID);
                var itemCfg = CItem.I(sellCfg.SellItem);
                mGARBEZOTextSpecialEventTips.text = LocalizationMgr.Format("Text_Hero_Sell_Event_UI_Tips",
                    LocalizationMgr.Get(heroCfg.Name), specialEvent, LocalizationMgr.Get(itemCfg.Name), sellCfg.SellNum);
            }
            else
            {
                mGARBEZOTextSpecialEventTips.gameObject.SetActive(false);
            }

            // At max star only the max node can show. Otherwise the pieces bar and star up button
            // show with the gains of the next step.
            bool isMaxStar = HeroUtils.IsMaxStar(heroData.starLevel, heroData.starStep);
            if (isMaxStar)
            {
                mGoPiecesBar.SetActive(false);
                mBtnExchange.SetActive(false);
                mBtnUpStar.SetActive(false);
                mGoMaxStar.SetActive(!mShowMaxLevelHero);
            }
            else
            {
                mGoPiecesBar.SetActive(true);
                mBtnUpStar.SetActive(true);
                mGoMaxStar.SetActive(false);
                // The next star data is a clone with the next level and step. The affix
                // differences between the two fill the add texts, chosen by attribute id.
                HeroUtils.NextStarLevelStep(heroData.starLevel, heroData.starStep, out int nextStarLevel,
                    out int nextStarStep);
                HeroData nextStarHeroData = heroData.Clone();
                nextStarHeroData.starLevel = nextStarLevel;
                nextStarHeroData.starStep = nextStarStep;
                mAttributeImproveDatas.Clear();
                UIHelper.GetHeroImprovedAffixes(heroData, nextStarHeroData, ref mAttributeImproveDatas);
                foreach (AffixImproveData data in mAttributeImproveDatas)
                {
                    switch (data.attrId)
                    {
                        case 1002:
                            mTextStarEnergyAdd.gameObject.SetActive(true);
                            mTextStarEnergyAdd.text = UIHelper.GetAttrShowVal(data.attrId, data.diff);
                            break;
                        case 1020:
                            mTextStarSoldierCapAdd.gameObject.SetActive(true);
                            mTextStarSoldierCapAdd.text = UIHelper.GetAttrShowVal(data.attrId, data.diff);
                            break;
                        case 2000:
                            mTextStarAtkAdd.gameObject.SetActive(true);
                            mTextStarAtkAdd.text = UIHelper.GetAttrPctShowVal(data.diff);
                            break;
                        case 2001:
                            mTextStarDefAdd.gameObject.SetActive(true);
                            mTextStarDefAdd.text = UIHelper.GetAttrPctShowVal(data.diff);
                            break;
                        case 1007:
                            mGoStarPowerAdd.SetActive(true);
                            mTextStarPowerAdd.gameObject.SetActive(true);
                            mTextStarPowerAdd.text = UIHelper.GetAttrShowVal(data.attrId, data.diff);
                            break;
                    }
                }
                // The dictionary is borrowed for the scope of the using block.
                using (DictionaryPool<int, int>.Get(out var materials))
                {
                    if (HeroUtils.GetHeroStarUpMaterials(heroData.cfgID, heroData.starLevel, heroData.starStep, materials))
                    {
                        // Only the first material is shown, and a default entry with key 0 means
                        // none. The bar fills with owned over needed, so 30 of 60 gives 0.5.
                        var kv = materials.FirstOrDefault();
                        if (kv.Key != 0)
                        {
                            long curItemNum = G.Player.GetMeta<StorageMeta>()
                                .GetItemNum(kv.Key, ItemQualityType.White, true);
                            int limit = kv.Value;
                            mTextPiecesNum.text =
                                ItemUnitHelper.FormatAmountText(limit, AmountShowType.ColorAndBag, kv.Key, 0, false);
                            mImagePiecesBar.fillAmount = (float)curItemNum / limit;
                        }
                    }
                }
            }
            CHeroCfg cHeroCfg = CHero.I(GetViewHeroCfgID());
            if (cHeroCfg != null)
            {
                // The exchange button needs IsExchange and a hero below max star, and the pieces
                // add button needs IsExchange.
                mBtnExchange.SetActive(cHeroCfg.IsExchange && !isMaxStar);
                mBtnPiecesAdd.SetActive(cHeroCfg.IsExchange);
                CItemCfg itemCfg = CItem.I(cHeroCfg.PiecesID);

                UIHelper.SetImageWithDisplayKey(mImageHeroPieceIcon, itemCfg.DKIcon, false);

                UIHelper.SetHeroQualityUniversalIcon(cHeroCfg.Quality, mImageUniversalPieceIcon);
                // The universal piece count shows only for qualities listed in UniversalPieceIDs.
                if (HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)cHeroCfg.Quality, out int universalPieceID))
                {
                    long universalPieceNum = G.Player.GetMeta<StorageMeta>().GetItemNum(universalPieceID,
                        ItemQualityType.White, true);
                    mTextUniversalPieceNum.text = universalPieceNum.ToString();
                }
            }
        }

        /// <summary>
        /// Looks for a skill awakening one star away and stores its popup data in
        /// mShowAwakeningData. Only skills the hero has learned, with level above 0, are checked.
        /// </summary>
        private bool CheckCanShowHeroSkillAwakening(HeroData heroData)
        {
            mShowAwakeningData = null;
            if (heroData == null)
            {
                return false;
            }

            int haveStar = HeroUtils.GetHaveStar(heroData.starLevel, heroData.starStep);
            foreach (int needUnlockSkillCfgID in CHeroSkillInfo.Instance.NeedUnlockStarSkills)
            {
                int skilLevel = heroData.skillLevels.GetValueOrDefault(needUnlockSkillCfgID);
                if (skilLevel <= 0)
                {
                    continue;
                }
                int skillID = HeroUtils.GenHeroSkillID(needUnlockSkillCfgID, skilLevel);
                CHeroSkillCfg cHeroSkillCfg = CHeroSkill.I(skillID);
                if (cHeroSkillCfg == null || cHeroSkillCfg.StarAddProp.Count <= 0)
                {
                    continue;
                }

                // StarAddProp is read in groups of four: needed star, affix id, affix value and
                // pack id. The first group needing exactly one star more than the hero has wins.
                // For example, 4 stars matches a needed star of 5.
                for (int j = 0; j < cHeroSkillCfg.StarAddProp.Count; j += 4)
                {
                    int needStar = cHeroSkillCfg.StarAddProp[j];
                    if (haveStar != needStar - 1)
                    {
                        continue;
                    }

                    mShowAwakeningData = new UIHeroSkillAwakeningData
                    {
                        heroId = heroData.id,
                        skillCfgID = skillID,
                        needStar = needStar,
                        packCfgId = cHeroSkillCfg.StarAddProp[j + 3],
                        affixId = cHeroSkillCfg.StarAddProp[j + 1],
                        affixValue = cHeroSkillCfg.StarAddProp[j + 2],
                    };
                    return true;
                }
            }

            return false;
        }

        private void ShowHeroHurtInfo()
        {
            // Hurt info needs an owned hero id.
            if (mViewHeroID != 0)
            {
                mUIHeroHurting.Show(mViewHeroID);
            }
            else
            {
                mUIHeroHurting.Hide();
            }
        }

        /// <summary>
        /// Finds the hero's sell group, then the first star threshold the hero has not reached. It
        /// returns -1 when there is no group, no thresholds, or all thresholds are reached.
        /// Otherwise it returns that threshold and sets heroSpecialCfgId to the first id of its
        /// event, which stays 0 if none is found.
        /// </summary>
        private int NextStarSpecialEvent(HeroData heroData, out int heroSpecialCfgId)
        {
            heroSpecialCfgId = 0;
            if (!CHeroSellEvent.Instance.Group2HeroId.Values.Contains(heroData.cfgID))
            {
                return -1;
            }
            var sellGroupId = -1;
            foreach (var (groupId, cfgId) in CHeroSellEvent.Instance.Group2HeroId)
            {
                if (cfgId == heroData.cfgID)
                {
                    sellGroupId = groupId;
                    break;
                }
            }

            if (sellGroupId == -1) return -1;

            var star = CHeroSellEvent.Instance.Group2Star.GetValueOrDefault(sellGroupId);
            if (star == null || star.Vals.Count == 0)
            {
                return -1;
            }

            // ^1 is the last threshold, and reaching it means nothing is pending. Example:
            // thresholds 3, 5 and 7 with 4 stars return 5.
            var maxStar = star.Vals[^1];
            if (HeroUtils.IsEnoughStar(maxStar, heroData.starLevel, heroData.starStep))
            {
                return -1;
            }

            var nextStarCondition = 0;
            foreach (var tempStar in star.Vals)
            {
                if (!HeroUtils.IsEnoughStar(tempStar, heroData.starLevel, heroData.starStep))
                {
                    nextStarCondition = tempStar;
                    break;
                }
            }

            if (nextStarCondition <= 0)
            {
                return -1;
            }
            if (CHeroSellEvent.Instance.Group2Star2Ids.TryGetValue(sellGroupId, out var gsi)
                && gsi.Vals.TryGetValue(nextStarCondition, out var sellStarEventId))
            {
                var heros = CHeroSellEvent.Instance.IDs.GetValueOrDefault(sellStarEventId);
                if (heros != null && heros.Vals.Count > 0)
                {
                    heroSpecialCfgId = heros.Vals.First();
                }
            }

            return nextStarCondition;
        }

        private void OnRefreshStarPreviewBar(int index, UIHeroStarPreviewAttr model)
        {
            // Row i shows entry i of the attribute gain list filled by RefreshStarView.
            model.BindData(mAttributeImproveDatas[index]);
        }

        float GetTweenDuration(long from, long to)
        {
            // Duration is the distance divided by valueChangeSpeed, clamped to the configured
            // range. For example, a change of 5000 at speed 1000 gives 5 seconds before clamping.
            return Mathf.Clamp(Mathf.Abs(to - from) / mValueTweenSettings.valueChangeSpeed, mValueTweenSettings.durationMin, mValueTweenSettings.durationMax);
        }

        void RefreshPower(long power)
        {
            long to = power;
            // After a reset, or when the value and target are unchanged, the text is set directly.
            // Otherwise any running tween is killed and a new one runs from the currently shown
            // value, so quick changes continue from where the number is.
            if (mAmountExpect == UNSET_VALUE || (mAmountCur == to && mAmountExpect == to))
            {
                mAmountExpect = mAmountCur = to;
                mTextPower.text = UIHelper.ExchangeValue(to);
                return;
            }
            mTweener?.Kill();
            mAmountExpect = to;
            float duration = GetTweenDuration(mAmountCur, to);
            mTweener = DOTween.To(() => mAmountCur, value =>
            {
                mAmountCur = value;
                mTextPower.text = UIHelper.ExchangeValue(value);
            }, to, duration).SetEase(mValueTweenSettings.ease).OnComplete(() =>
            {
                mTweener = null;
            });
        }

        void RefreshStarPower(long power)
        {
            long to = power;
            // Same flow as RefreshPower, for the star tab counter and text.
            if (mAmountExpectStarPower == UNSET_VALUE || (mAmountCurStarPower == to && mAmountExpectStarPower == to))
            {
                mAmountExpectStarPower = mAmountCurStarPower = to;
                mTextStarPower.text = UIHelper.ExchangeValue(to);
                return;
            }
            mTweenerStarPower?.Kill();
            mAmountExpectStarPower = to;
            float duration = GetTweenDuration(mAmountCurStarPower, to);
            mTweenerStarPower = DOTween.To(() => mAmountCurStarPower, value =>
            {
                mAmountCurStarPower = value;
                mTextStarPower.text = UIHelper.ExchangeValue(value);
            }, to, duration).SetEase(mValueTweenSettings.ease).OnComplete(() =>
            {
                mTweenerStarPower = null;
            });
        }

        /// <summary>
        /// Attribute gains of the next star step, refilled by RefreshStarView.
        /// </summary>
        private List<AffixImproveData> mAttributeImproveDatas = new List<AffixImproveData>();

        private void BindMaterialItem(int index, HeroImproveMaterial materialItem)
        {
            // Index i reads entry i of both lists, so group counts must come from
            // mImproveMaterialIDs.Count.
            int itemCfgID = mImproveMaterialIDs[index];
            int haveNum = mImproveMaterialNums[index];

            materialItem.mItemUnitViewItem.Refresh(itemCfgID, haveNum);
        }

        private void OnHeroLevelUp(long heroID, ErrorCode errorCode, int fromLevel, int toLevel)
        {
            // Only a successful level-up is handled. The tip and effect play for any owned hero,
            // and the level tab redraws only for the shown one.
            if (errorCode)
            {
                HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(heroID);
                if (heroData != null)
                {
                    UIHelper.PopTips("Text_Hero_levelup_Succes");
                    mGoFXHeroLevelUpgrade.Reactivate();
                    if (heroData.cfgID == GetViewHeroCfgID())
                    {
                        RefreshLevelView();
                    }
                }
            }
        }

        private void OnGainHero(ErrorCode errorCode, int heroCfgID, long heroID)
        {
            HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(heroID);
            // A gained hero matching the shown hero redraws the skin view or the current view,
            // since ownership changes what both show.
            if (heroData != null && HeroUtils.IsSameHero(heroData.cfgID, mViewHeroCfgID))
            {
                if (mShowSkinView)
                {
                    RefreshChooseSkinView();
                }
                else
                {
                    ChangeView(mView, true);
                }
            }
        }

        private void OnHeroBreak(long heroID, ErrorCode errorCode, int fromBreakLevel, int toBreakLevel)
        {
            // A successful break redraws the level tab for the shown hero and opens the break
            // result window with the previous break level.
            if (errorCode)
            {
                HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(heroID);
                if (heroData != null)
                {
                    if (heroID == mViewHeroID)
                    {
                        RefreshLevelView();
                    }

                    WndMgr.Show<UIHeroBreak>(new UIHeroBreakData
                        { heroData = heroData, fromBreakLevel = fromBreakLevel });
                }
            }
        }

        private void OnResChanged(int resID, long resCount, string reason)
        {
            // Redraws only the shown tab, and only for resources that tab uses.
            switch ((TabIndex)mView)
            {
                case TabIndex.Favor:
                    break;
                case TabIndex.Level:
                    if (resID == ResID.HERO_EXP || resID == ResID.GOLD)
                    {
                        RefreshLevelView();
                    }

                    break;
                case TabIndex.Star:
                    if (HeroUtils.IsHeroStarUpMaterialID(resID))
                    {
                        RefreshStarView();
                    }

                    break;
                case TabIndex.Skill:
                    if (HeroUtils.IsHeroSkillUpMaterialID(resID))
                    {
                        RefreshSkillView(false);
                    }

                    break;
                case TabIndex.Equip:
                    break;
            }
        }

        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            // Same per-tab filter as OnResChanged, for storage item changes.
            switch ((TabIndex)mView)
            {
                case TabIndex.Favor:
                    break;
                case TabIndex.Level:
                    if (updateItemCfgIDs.Any(itemCfgID => HeroUtils.IsHeroBreakMaterialID(itemCfgID)))
                    {
                        RefreshLevelView();
                    }

                    break;
                case TabIndex.Star:
                    if (updateItemCfgIDs.Any(itemCfgID => HeroUtils.IsHeroStarUpMaterialID(itemCfgID)))
                    {
                        RefreshStarView();
                    }

                    break;
                case TabIndex.Skill:
                    if (updateItemCfgIDs.Any(itemCfgID => HeroUtils.IsHeroSkillUpMaterialID(itemCfgID)))
                    {
                        RefreshSkillView(false);
                    }

                    break;
                case TabIndex.Equip:
                    break;
            }
        }

        private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
        {
            // A successful gift to the shown hero redraws the level tab and the favor bar.
            if (errorCode && mViewHeroID == heroID)
            {
                RefreshLevelView();
                RefreshFavorProgress();
            }
        }
        private void OnHeroStarUp(long heroID, ErrorCode errorCode, int fromStarLsID, int toStarLsID)
        {
            if (errorCode)
            {
                HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(heroID);
                if (heroData != null)
                {
                    // Star ids are split into level and step. Reaching step 6 or more opens the
                    // star up window, and smaller steps only pop a tip.
                    HeroUtils.ID2StarLevelStep(fromStarLsID, out var fromStarLv, out var fromStarStep);
                    HeroUtils.ID2StarLevelStep(toStarLsID, out var toStarLv, out var toStarStep);
                    if (toStarStep >= 6)
                    {
                        WndMgr.Show<UIHeroStarUp>(new UIHeroStarUpData
                        {
                            dataType = UIHeroStarUpData.DataType.HeroStarUp,
                            heroStarUpData = new UIHeroStarUpData.HeroStarUpData
                            {
                                heroData = heroData,
                                fromStarLevel = fromStarLv,
                                fromStarStep = fromStarStep,
                            }
                        });
                    }
                    else
                    {
                        UIHelper.PopTips("Text_Hero_Star_Step_Upgrade_Succeed");
                    }

                    mGoFXHeroaStarUpgrade.Reactivate();
                    // The effect plays for any owned hero, and the star tab redraws only for the
                    // shown one.
                    if (heroData.cfgID == GetViewHeroCfgID())
                    {
                        RefreshStarView();
                    }
                }
            }
        }

        private void OnHeroPieceExchange()
        {
            // A piece exchange changes the piece counts, so the star tab is redrawn.
            RefreshStarView();
        }

        private void OnClickAny(GameObject go, PointerEventData data)
        {
        }

        /// <summary>
        /// Returns a new list of every skin id in the hero's group, empty when the group has none.
        /// </summary>
        List<int> GetAllHeroSkinIDs(int heroCfgID)
        {
            List<int> ret = new List<int>();
            int heroGroup = HeroUtils.GetHeroGroupIDByCfgID(heroCfgID);
            if (CHeroSkin.Instance.GroupInfos.TryGetValue(heroGroup, out CListInt32InnerMessage allSkins))
            {
                ret.AddRange(allSkins.Vals);
            }

            return ret;
        }

        private void OnBtnNextTrigger(GameObject go, PointerEventData data)
        {
            int index = mHeroCfgIDs.IndexOf(GetViewHeroCfgID());
            // Wraps around: the next index is the current one plus one, modulo the count. For
            // example, the last of three goes to 0.
            index = (index + 1) % mHeroCfgIDs.Count;
            mViewHeroCfgID = mHeroCfgIDs[index];
            mTabGroup.RefreshButtonVisible();
            HeroData showHeroData = GetHeroData();
            // In the skin view of an owned hero outside share mode, the skin view is redrawn.
            // Otherwise the active tab is selected again to draw the new hero.
            if (!mIsShare && showHeroData != null && mShowSkinView)
            {
                ShowChooseSkinView(true);
            }
            else
            {
                mTabGroup.SwitchTab(mTabGroup.ActivaIndexGet(), true);
            }

            // Runs after the redraw, so the next power update sets its text directly.
            ResetPower();
        }

        private void OnBtnPreviousTrigger(GameObject go, PointerEventData data)
        {
            int index = mHeroCfgIDs.IndexOf(mViewHeroCfgID);
            // Adding the count before the modulo keeps the index non-negative. For example, 0 of 3
            // goes to 2.
            index = (index - 1 + mHeroCfgIDs.Count) % mHeroCfgIDs.Count;
            mViewHeroCfgID = mHeroCfgIDs[index];
            mTabGroup.RefreshButtonVisible();
            HeroData showHeroData = GetHeroData();
            if (!mIsShare && showHeroData != null && mShowSkinView)
            {
                ShowChooseSkinView(true);
            }
            else
            {
                mTabGroup.SwitchTab(mTabGroup.ActivaIndexGet(), true);
            }

            ResetPower();
        }

        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            // Level-up and break requests report errors through CheckErrorCode, and success
            // arrives through the HeroLevelUp and HeroBreak events.
            var error = G.Player.GetMeta<HeroMeta>().RequestHeroLevelUp(mViewHeroID);
            UIHelper.CheckErrorCode(error, true);
        }

        private void OnBtnBreakTrigger(GameObject go, PointerEventData data)
        {
            var error = G.Player.GetMeta<HeroMeta>().RequestHeroBreak(mViewHeroID);
            UIHelper.CheckErrorCode(error, true);
        }

        private void OnBtnGainTrigger(GameObject go, PointerEventData data)
        {
            // Gain request for the view config id, with errors reported through CheckErrorCode.
            var error = G.Player.GetMeta<HeroMeta>().RequestGainHero(mViewHeroCfgID);
            UIHelper.CheckErrorCode(error, true);
        }

        private void OnBtnGiftListTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroGiftList>(new UIHeroGiftListData
            {
                HeroCfgID = mViewHeroCfgID,
            });
        }

        private void OnBtnPiecesAddTrigger(GameObject go, PointerEventData data)
        {
            CHeroCfg itemCfg = CHero.I(mViewHeroCfgID);
            if (itemCfg != null)
            {
                var holdHeroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mViewHeroCfgID);
                // The obtain window asks for the amount of the first star-up material of the owned
                // hero.
                using (DictionaryPool<int, int>.Get(out var materials))
                {
                    HeroUtils.GetHeroStarUpMaterials(holdHeroData.cfgID, holdHeroData.starLevel, holdHeroData.starStep,
                        materials);
                    var limit = materials.FirstOrDefault().Value;
                    UIHelper.ShowItemObtain(itemCfg.PiecesID, limit, mViewHeroCfgID);
                }
            }
        }

        private void OnBtnExchangeTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowPieceExchange(ExchangeType.HeroPiece, mViewHeroCfgID);
        }

        private void OnBtnUpStarTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Failures pop error tips, and success is handled by OnHeroStarUp.
            var error = G.Player.GetMeta<HeroMeta>().UpHeroStar(mViewHeroID);
            if (!error)
            {
                UIHelper.PopErrCodeTips(error);
            }
        }

        private void OnBtnUpLevelCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnUpStarCloseTrigger(GameObject go, PointerEventData data)
        {
            ChangeView((int)TabIndex.Level);
        }

        private void OnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnBtnIllustrateBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Each power button opens UIHeroPower for the shown hero with a fixed affix id and the
            // share info.
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 11007,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnAttackTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 220000,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnDefenseTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 220010,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnMaxSailorsTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 11020,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnSwitchTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Switches max preview, updates the switch nodes and redraws the current view.
            mShowMaxLevelHero = !mShowMaxLevelHero;
            RefreshToggle();
            ChangeView(mView, true);
        }

        private void OnBtnGotoBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (CHero.I(mViewHeroCfgID) is { } cHero)
            {
                // Opens the obtain window for the hero's pieces with fixed arguments 1 and 0.
                UIHelper.ShowItemObtain(cHero.PiecesID, 1, 0);
            }
        }

        private void OnBtnRecruitTrigger(GameObject go, PointerEventData data)
        {
            var error = G.Player.GetMeta<HeroMeta>().HeroFusion(mViewHeroCfgID);
            // The recruit button is disabled during the request and enabled again only on failure.
            UIHelper.SetEventEnabled(mBtnRecruit, false);
            if (!error)
            {
                UIHelper.SetEventEnabled(mBtnRecruit, true);
                UIHelper.PopErrCodeTips(error);
            }
        }

        private void OnBtnStarIllustrateBtnTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 11007,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnStarDefenseTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 220010,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnStarAttackTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 220000,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnIllustrateBtnStarMaxSailorsTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroPower>(new UIHeroPowerData
            {
                heroID = mViewHeroID,
                affixId = 11020,
                chatShareHeroInfo = mChatShareHeroInfo
            });
        }

        private void OnBtnTryOutTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowHeroTryOut(mViewHeroCfgID);
        }

        private void OnBtnChangeDressTrigger(GameObject go, PointerEventData data)
        {
            ShowChooseSkinView(true);
        }

        private void OnBtnPromotionTrigger(GameObject go, PointerEventData data)
        {
            // Previews the next promotion of the owned or shown config, and does nothing when that
            // config does not exist.
            int curCfgId = GetHeroData()?.cfgID ?? mViewHeroCfgID;
            int nextCfgId = HeroUtils.GetNextPromotionHeroCfgID(curCfgId);
            if (CHero.I(nextCfgId) == null)
            {
                return;
            }
            UIHelper.ShowHeroPreview(nextCfgId, curCfgId);
        }

        private void OnBtnRankTrigger(GameObject go, PointerEventData data)
        {
            // The rank window gets the view config id.
            WndMgr.Show<UIHeroPowerRank>(new UIHeroPowerRankData
            {
                heroCfgID = mViewHeroCfgID,
            });
        }

        private void OnBtnBtnStickerTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroStickers>(new UIHeroStickersData
            {
                heroId = mViewHeroCfgID
            });
        }

        private void OnBtnBtnShareTrigger(GameObject go, PointerEventData data)
        {
            HeroMeta heroMeta = G.Player.GetMeta<HeroMeta>();
            // Sharing needs an owned hero. Each worn item id is mapped to its data from hero meta
            // and sent to chat together with the hero's extra info.
            HeroData heroData = heroMeta.GetHeroWithCfgID(mViewHeroCfgID);
            if (heroData == null)
            {
                return;
            }
            var chatShareEquipDic = new Dictionary<long, HeroEquipData>();

            foreach (long equipID in heroData.equips.Values)
            {
                chatShareEquipDic[equipID] = heroMeta.GetEquipData(equipID);
            }
            HeroExtraInfo info = heroMeta.GetHeroExtraInfo(heroData.cfgID);
            UIHelper.ShareHeroInfoToChat(heroData, chatShareEquipDic, info);
        }

        private void OnBtnHideUITrigger(GameObject go, PointerEventData data)
        {
            // Passes ignoreCheck false, so only the visibility part at the top of ChangeView runs.
            mShowContentMiddle = false;
            ChangeView(mView, false);
        }

        private void OnBtnShowUITrigger(GameObject go, PointerEventData data)
        {
            mShowContentMiddle = true;
            ChangeView(mView, false);
        }

        private void OnBtnSeasonHeroInfoTrigger(GameObject go, PointerEventData data)
        {
            // Falls back to max-level data when the hero is not owned. The season id follows the
            // same share rule as RefreshSeasonHeroInfo.
            HeroData heroData = GetHeroData() ?? HeroUtils.GetMaxHeroData(mViewHeroCfgID);
            WndMgr.Show<UIHeroSeasonTips>(new UIHeroSeasonTipsData
            {
                heroData = heroData,
                seasonID = mIsShare ? mChatShareHeroInfo.seasonNum : G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID,
            });
        }

        private void OnBtnHeroSkillAwakeningTrigger(GameObject go, PointerEventData data)
        {
            // Needs an owned hero and data stored by CheckCanShowHeroSkillAwakening.
            if (mViewHeroID == 0 || mShowAwakeningData == null)
            {
                return;
            }

            WndMgr.Show<UIHeroSkillAwakening>(mShowAwakeningData);
        }

        private void OnBtnHeroTalentTrailTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIHeroTalentTrail>(new UIHeroTalentTrailData()
            {
                heroCfgID = mViewHeroCfgID
            });
        }

        private void OnBtnBuildingPropTrigger(GameObject go, PointerEventData data)
        {
            CHeroCfg cHero = CHero.I(mViewHeroCfgID);
            // The building popup receives the hero group as heroCfgId.
            WndMgr.Show<UIBuildPackPop>(new UIBuildPackData()
            {
                heroCfgId = cHero.HeroGroup
            });
        }

        /// <summary>
        /// Row widget for one upgrade material. BindMaterialItem uses its ItemUnitView to draw the
        /// item and number.
        /// </summary>
        private class HeroImproveMaterial : UIWidget
        {
            public GARBEZOText mTextNum;
            public ItemUnitView mItemUnitViewItem;
            public GARBEZOImage mImageIcon;

            public HeroImproveMaterial()
            {
            }

            public HeroImproveMaterial(GameObject go)
            {
                GameObject = go;
            }

            private void OnAutoLoad()
            {
                mTextNum = mGo.GetComponent<GARBEZOText>("Text");
                mItemUnitViewItem = mGo.GetComponent<ItemUnitView>("");
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Img");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
        }
    }
}
