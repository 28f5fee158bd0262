/*
 * Shows the popup for one selected map target (a map or expedition unit, an open ocean point, or
 * an intelligence task) and turns the player's choice of action into requests, follow-up windows
 * or troop panels. OnLoad binds the prefab nodes once. OnShown then picks the scene ID, builds
 * mMapSceneHandle and calls RefreshKvkView and RefreshView; the outer class's unit lookups go
 * through that handle, so OnShown must run first. RefreshView hides every optional section and
 * then, by Data.dataSource, fills the name, position, info rows, rewards, description and buttons,
 * with ShowButtons collecting BtnType keys and switching on the matching mAllBtns entries. Click
 * handlers fetch the unit again, check its state and send a request, open another window or go
 * through HandleProtectStageAttack. Registered game events rerun parts of the refresh while the
 * popup is open, and three nested parts add KvK tower, temple and wonder ranking panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Hero;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Map;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;
using Const = GameCommon.Const;

namespace UI
{
    /// <summary>
    /// The attribute ties the class to its prefab, and the base class supplies Data for each show.
    /// Which of Data.unitData, Data.oceanSurfaceData and Data.intelligenceData is read depends on
    /// Data.dataSource. Handlers assume the field that matches the current source is filled, so a
    /// handler that reads unitData must only be reachable through buttons that source can show.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Map/UIMapUnitInfo.prefab")]
    [Identifier(254709511)]
    public class UIMapUnitInfo : UIBase<UIMapUnitInfoData>
    {
        /// <summary>
        /// Node references found by full path in OnAutoLoad. Several of them point at the same
        /// prefab nodes as the mBtn fields further down. mGoBtnMaintain is the one placed into
        /// mAllBtns (key 11) and handed to mMaintainGemCost.
        /// </summary>
        protected GameObject mGoBtnReturn;
        protected GameObject mGoBtnVisit;
        protected GameObject mGoBtnAttack;
        protected GameObject mGoBtnGarrison;
        protected GameObject mGoBtnGarrisonList;
        protected GameObject mGoBtnRegister;
        protected GameObject mGoBtnPrestigeRank;
        protected GameObject mGoBtnTransfer;
        protected GameObject mGoReward;
        protected GameObject mGoInfo;
        protected GameObject mGoUIMapUnitInfoItem;
        /// <summary>
        /// Cell template that LoopScrollFactory clones for the reward strip; BindRewardItemData
        /// fills each copy by index.
        /// </summary>
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoBtnCancelregister;
        protected GameObject mGoRuleInfo;
        protected GameObject mGoTextDesc;
        protected GameObject mGoHeroMask;
        protected GameObject mGoBtnReward;
        /// <summary>
        /// Whole HP block for cities. ShowCityHpInfo shows it for any city, while its child
        /// mGoHpRecoverTime only appears during the own city's regeneration countdown.
        /// </summary>
        protected GameObject mGoHPSlider;
        protected GameObject mGoHpRecoverTime;
        protected GameObject mGoBtnMaintain;
        /// <summary>
        /// Shared text row. ShowCityShieldInfo uses it for the own city's shield line, and the
        /// intelligence path of RefreshView reuses it for the hero talent condition text, so both
        /// paths hide it or overwrite it before use.
        /// </summary>
        protected GameObject mGoTxtShieldDesc;
        protected GameObject mGoBtnShield;
        /// <summary>
        /// Roots of the nested parts added in OnLoad with AddPartImmediately; RefreshKvkView shows
        /// at most one of them for a given unit.
        /// </summary>
        protected GameObject mGoKVKTowerAdd;
        protected GameObject mGoKVKTempleAdd;
        /// <summary>
        /// Expedition monster sections. RefreshView hides them all on each refresh, and only
        /// ShowExpdMonsterInfo turns them back on, so they never carry over to another unit type.
        /// </summary>
        protected GameObject mGoEchoMonster;
        protected GameObject mGoEchoMonsterImg;
        protected GameObject mGoDurationTime;
        protected GameObject mGoEchoMonsterHPSlider;
        protected GameObject mGoEchoGroupThreat;
        protected GameObject mGoUIBloodUnit;
        protected GameObject mGoHeroSkill;
        protected GameObject mGoUIHeroPackRecommend;
        protected GameObject mGoUIHeroSkillReciprocalTreaty;
        /// <summary>
        /// Container for both hero skill widgets. ShowHeroSkillInfo shows it only when at least one
        /// widget reports something to show.
        /// </summary>
        protected GameObject mGoSkillRoot;
        /// <summary>
        /// Talent trial cost strip, filled from mTalentOpenCostDatas and shown only until the trial
        /// is opened.
        /// </summary>
        protected GameObject mGoTalentOpenCost;
        protected GameObject mGoUIItemTemplateTalentCostItem;
        protected GameObject mGoUIMapThroneTemplate;

        protected GARBEZOText mTextName;
        protected GARBEZOText mTextPosition;
        protected ChildGroupController mInfoChildGroupController;
        /// <summary>
        /// Reward strip; its cell count comes from totalCount, set in ShowRewards.
        /// </summary>
        protected LoopHorizontalScrollRect mLoopScrollRewardList;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextHpRecover;
        protected Slider mSliderHPSlider;
        protected GARBEZOText mGARBEZOTextShieldDesc;
        /// <summary>
        /// Cost label inside the scout button, written by ShowButtons each time the Scout key is
        /// collected.
        /// </summary>
        protected GARBEZOText mGARBEZOTextScoutCost;
        /// <summary>
        /// Hero art shown only for wonders; ShowHeroInfo clears its display key before choosing a
        /// hero.
        /// </summary>
        protected EffectDisplay mEffectDisplayHeroSpine;
        protected GARBEZOImage mGARBEZOImageHerorPortrait;
        protected GARBEZOImage mGARBEZOImageEchoLevelIcon;
        protected GARBEZOText mGARBEZOTextEchoLevel;
        protected GARBEZOText mGARBEZOTextEchoPower;
        /// <summary>
        /// Expedition monster lifetime countdown; its end closes the popup.
        /// </summary>
        protected GARBEZOText mGARBEZOTextDurationTime;
        protected GARBEZOText mGARBEZOTextEchoMonsterHP;
        /// <summary>
        /// Crowd plunder countdown inside the threat block; OnHidden stops it together with the
        /// other timers.
        /// </summary>
        protected GARBEZOText mGARBEZOTextTextEchoCrowdRight;
        /// <summary>
        /// Talent cost strip scroller, sized in RefreshView from the number of cost pairs.
        /// </summary>
        protected LoopHorizontalScrollRect mLoopScrollTalentContent;
        /// <summary>
        /// Button objects returned through the out argument of UIHelper.AddListener in OnAutoLoad;
        /// OnLoad keys them into mAllBtns.
        /// </summary>
        protected GameObject mBtnReturn;
        protected GameObject mBtnVisit;
        protected GameObject mBtnAttack;
        protected GameObject mBtnGarrison;
        protected GameObject mBtnGarrisonList;
        protected GameObject mBtnRegister;
        protected GameObject mBtnPrestigeRank;
        protected GameObject mBtnTransfer;
        protected GameObject mBtnCancelregister;
        protected GameObject mBtnRuleInfo;
        protected GameObject mBtnShare;
        protected GameObject mBtnReward;
        protected GameObject mBtnCollect;
        protected GameObject mBtnScout;
        protected GameObject mBtnBtnRally;
        protected GameObject mBtnBtnAssistanceList;
        protected GameObject mBtnBtnAssistance;
        protected GameObject mBtnTrapOpen;
        protected GameObject mBtnTrapEnhance;
        protected GameObject mBtnTrapDemolition;
        protected GameObject mBtnShield;
        protected GameObject mBtnBtnCollect;
        protected GameObject mBtnBtnFlagShipInfo;
        protected GameObject mBtnBtnFlagShipGo;
        protected GameObject mBtnBtnFlagShipTransfer;
        protected GameObject mBtnBtnFlagShipStop;
        protected GameObject mBtnBtnFlagShipSpeedup;
        protected GameObject mBtnBtnFlagShipAtk;
        protected GameObject mBtnBtnSkin;
        protected GameObject mBtnBtnInviteTransfer;
        protected GameObject mBtnBtnGloryList;
        protected GameObject mBtnEchoCrowdBtnInfo;
        protected GameObject mBtnBtnViewTroop;
        protected GameObject mBtnMessage;
        protected GameObject mBtnBtnHeroStar;
        protected GameObject mBtnBtnTrailOpen;
        protected GameObject mBtnBtnTalentInfo;
        /// <summary>
        /// Preview items for the reward strip, set by ShowRewards. Extra activity items take the
        /// first cells and the normal rewards fill the cells after them, as BindRewardItemData
        /// splits the indexes.
        /// </summary>
        private IReadOnlyList<EndowItemData> mRewardDatas;
        private IReadOnlyList<EndowItemData> mExtraRewardDatas;
        /// <summary>
        /// Player of the city shown in the detail rows. ShowDetailInfos resets it to 0 and then
        /// sets it before the async load starts, and the load writes rows only while its result
        /// still matches this ID. The scouted resource row is also read for this player.
        /// </summary>
        private long mPlayerId;
        /// <summary>
        /// Union of the ship or trap being shown. ShowDetailInfos resets it to 0 on every rebuild.
        /// </summary>
        private long mUnionId;
        /// <summary>
        /// Wraps the maintain button. ShowButtons gives it either a gem price with RecoverCityHp or
        /// a union ship build cost with RepairUnionShip, and OnHidden hides it.
        /// </summary>
        private UIBtnGemUnlock mMaintainGemCost;
        /// <summary>
        /// Scene that every lookup runs in: the expedition scene for ExpdUnit data, otherwise the
        /// current scene. A value of 0 means there is no scene, and OnShown then closes the popup.
        /// </summary>
        private long mSceneID;
        /// <summary>
        /// Static and built on first use, so every instance shares it. Maps a label key to the
        /// numeric attribute type that ShowUnionShipInfos reads from a union ship's
        /// TroopNumericData.
        /// </summary>
        private static Dictionary<string, long> sUnionShipTroopAttrInfos = null;
        /// <summary>
        /// Rows of the info list. Each rebuild clears and refills it and then calls
        /// RefreshChildCount, so that BindInfoItemData can index it; the count passed must never
        /// exceed the list length.
        /// </summary>
        private List<UIMapUnitInfoItemData> mInfoItemDatas = new List<UIMapUnitInfoItemData>();
        /// <summary>
        /// Handle to the scene chosen in OnShown, rebuilt on each show. Unit and system lookups in
        /// the outer class go through it, so none of them may run before OnShown.
        /// </summary>
        private MapSceneHandle mMapSceneHandle;
        /// <summary>
        /// Widgets added once in OnLoad through WidgetContainer.AddSingle, each wrapping a prefab
        /// node found in OnAutoLoad.
        /// </summary>
        private UIBloodUnit mBloodUnit;
        private UIHeroSkillUnit mUIHeroSkillUnit;
        private UIHeroSkillUnit mUIHeroSkillReciprocalTreaty;
        private UIHeroPackRecommend mUIHeroPackRecommend;
        /// <summary>
        /// Talent trial costs, one tuple for every two TrialCost entries. RefreshView fills it in
        /// its intelligence path and OnBindTalentItemData reads it by cell index.
        /// </summary>
        private List<(int companionCost, int goldCost)> mTalentOpenCostDatas = new();
        /// <summary>
        /// Button object by key, filled once in OnLoad with keys that match BtnType. ShowButtons
        /// turns every value off and then switches on the keys it collects. Key 21 holds the top
        /// bar collect button, so BtnType.MarkPoint is the key that shows it.
        /// </summary>
        private Dictionary<int, GameObject> mAllBtns = new Dictionary<int, GameObject>();

        /// <summary>
        /// Map unit types as Unit.UnitType holds them, so each takes its GameCommon.Const.CUnitType
        /// value. Where the name differs, the unit is the one whose components this popup reads:
        /// ExpdMonsterComp (EXPD_MONSTER), ExpdThroneComp (EXPD_THRONE), UnionTrapComp
        /// (UNION_TRAP), TroopComp (TROOP), MonsterComp with a level (MONSTER), the rally monster
        /// (RALLY_MONSTER), and the boss that WonderComp.BossUnitId and UnionTrapComp.BossID name
        /// (BOSS). The code gives KvkBarrack no number, so it follows CUnitType.T.KvkThrone, the last
        /// numbered unit type.
        /// </summary>
        private enum eUnitType
        {
            City = Const.CUnitType.CITY,
            KvkTower = Const.CUnitType.KVK_TOWER,
            KvkTemple = Const.CUnitType.KVK_TEMPLE,
            Wonder = Const.CUnitType.WONDER,
            LevelMonster = Const.CUnitType.MONSTER,
            RallyTroop = Const.CUnitType.TROOP,
            OudMonster = Const.CUnitType.BOSS,
            RallyTarget = Const.CUnitType.RALLY_MONSTER,
            ExpdUnionTrap = Const.CUnitType.UNION_TRAP,
            Intelligence = Const.CUnitType.INTELLIGENCE,
            UnionShip = Const.CUnitType.UNION_SHIP,
            ExpdUnionBase = Const.CUnitType.EXPD_UNION_BASE,
            ExpdWonder = Const.CUnitType.EXPD_THRONE,
            ExpdTp = Const.CUnitType.EXPD_TP,
            ExpdMonsterTile = Const.CUnitType.EXPD_MONSTER,
            KvkBarrack = Const.CUnitType.T.KvkThrone + 1,
        }

        /// <summary>
        /// The action buttons, numbered by the keys OnAutoLoad gives them in mAllBtns.
        /// </summary>
        private enum BtnType
        {
            Return = 1,
            Visit = 2,
            Attack = 3,
            Garrison = 4,
            GarrisonList = 5,
            Register = 6,
            Transfer = 8,
            CancelRegister = 9,
            Reward = 10,
            Maintain = 11,
            Collect = 12,
            Scout = 13,
            Rally = 14,
            Assistance = 15,
            AssistanceList = 16,
            TrapOpen = 17,
            TrapDemolition = 18,
            TrapEnhance = 19,
            Shield = 20,
            MarkPoint = 21,
            FlagShip_Info = 22,
            FlagShip_Go = 23,
            FlagShip_transfer = 24,
            FlagShip_Stop = 25,
            FlagShip_Speedup = 26,
            FlagShip_Atk = 27,
            Skin = 28,
            InviteTransfer = 29,
            GloryList = 30,
            ViewTroop = 31,
            Message = 32,
            TrailOpen = 33,
            HeroStarUp = 34,
            TalentInfo = 35,
        }

        /// <summary>
        /// CUnitConfigMonsterCfg.MonsterType. The expedition rally target is the one bound to a
        /// CPackRally pack, so it takes CUnitType.MONSTER_TYPE_RALLY_PACK.
        /// </summary>
        private enum UnitMonsterType
        {
            Expdition = Const.CUnitType.MONSTER_TYPE_RALLY_PACK,
        }

        /// <summary>
        /// Binds each node by its full path in the prefab and hooks a click handler onto each
        /// button, so the paths must match the prefab's hierarchy. Fields read later, in OnLoad and
        /// in the refresh methods, are all set here.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBtnReturn = this.GameObject.FindByFullPath("Root/Btns/btn_return");
            mGoBtnVisit = this.GameObject.FindByFullPath("Root/Btns/btn_visit");
            mGoBtnAttack = this.GameObject.FindByFullPath("Root/Btns/btn_attack");
            mGoBtnGarrison = this.GameObject.FindByFullPath("Root/Btns/btn_garrison");
            mGoBtnGarrisonList = this.GameObject.FindByFullPath("Root/Btns/btn_garrisonList");
            mGoBtnRegister = this.GameObject.FindByFullPath("Root/Btns/btn_register");
            mGoBtnPrestigeRank = this.GameObject.FindByFullPath("Root/Btns/btn_prestigeRank");
            mGoBtnTransfer = this.GameObject.FindByFullPath("Root/Btns/btn_transfer");
            mGoReward = this.GameObject.FindByFullPath("Root/Reward");
            mGoInfo = this.GameObject.FindByFullPath("Root/Info");
            mGoUIMapUnitInfoItem = this.GameObject.FindByFullPath("Root/Info/UIMapUnitInfoItem");
            mGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Reward/RewardList/Viewport/Content/UIItemTemplate");
            mGoBtnCancelregister = this.GameObject.FindByFullPath("Root/Btns/btn_cancelregister");
            mGoRuleInfo = this.GameObject.FindByFullPath("Root/Top/BtnInfo");
            mGoTextDesc = this.GameObject.FindByFullPath("Root/txt");
            mGoHeroMask = this.GameObject.FindByFullPath("HeroMask");
            mGoBtnReward = this.GameObject.FindByFullPath("Root/Btns/btn_reward");
            mGoHPSlider = this.GameObject.FindByFullPath("Root/Top/HPSlider");
            mGoHpRecoverTime = this.GameObject.FindByFullPath("Root/Top/HPSlider/time");
            mGoBtnMaintain = this.GameObject.FindByFullPath("Root/Btns/btn_maintain");
            mGoTxtShieldDesc = this.GameObject.FindByFullPath("Root/txt_desc");
            mGoBtnShield = this.GameObject.FindByFullPath("Root/Btns/btn_shield");
            mGoKVKTowerAdd = this.GameObject.FindByFullPath("KVKTowerAdd");
            mGoKVKTempleAdd = this.GameObject.FindByFullPath("KVKTempleAdd");
            mGoEchoMonster = this.GameObject.FindByFullPath("Root/EchoMonster");
            mGoEchoMonsterImg = this.GameObject.FindByFullPath("Root/Top/EchoMonsterImg");
            mGoDurationTime = this.GameObject.FindByFullPath("Root/Top/DurationTime");
            mGoEchoMonsterHPSlider = this.GameObject.FindByFullPath("Root/Top/EchoMonsterHPSlider");
            mGoEchoGroupThreat = this.GameObject.FindByFullPath("Root/EchoGroupThreat");
            mGoUIBloodUnit = this.GameObject.FindByFullPath("Root/Top/EchoMonsterHPSlider/UIBloodUnit");
            mGoHeroSkill = this.GameObject.FindByFullPath("SkillRoot/SkillList/UIHeroSkillUnit");
            mGoUIHeroPackRecommend = this.GameObject.FindByFullPath("UIHeroPackRecommend");
            mGoUIHeroSkillReciprocalTreaty = this.GameObject.FindByFullPath("SkillRoot/SkillList/UIHeroSkillReciprocalTreaty");
            mGoSkillRoot = this.GameObject.FindByFullPath("SkillRoot");
            mGoTalentOpenCost = this.GameObject.FindByFullPath("Root/TalentOpenCost");
            mGoUIItemTemplateTalentCostItem = this.GameObject.FindByFullPath("Root/TalentOpenCost/Content/Viewport/Content/UIItemTemplate");
            mGoUIMapThroneTemplate = this.GameObject.FindByFullPath("UIMapInfoThroneTemplate");
            mTextName = this.GameObject.GetComponent<GARBEZOText>("Root/Top/TxtName");
            mTextPosition = this.GameObject.GetComponent<GARBEZOText>("Root/Top/TxtPosition");
            mInfoChildGroupController = this.GameObject.GetComponent<ChildGroupController>("Root/Info/Content");
            mLoopScrollRewardList = this.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Reward/RewardList");
            mGARBEZOTextDesc = this.GameObject.GetComponent<GARBEZOText>("Root/txt");
            mGARBEZOTextHpRecover = this.GameObject.GetComponent<GARBEZOText>("Root/Top/HPSlider/time/title");
            mSliderHPSlider = this.GameObject.GetComponent<Slider>("Root/Top/HPSlider");
            mGARBEZOTextShieldDesc = this.GameObject.GetComponent<GARBEZOText>("Root/txt_desc");
            mGARBEZOTextScoutCost = this.GameObject.GetComponent<GARBEZOText>("Root/Btns/btn_scout/Cost/Text");
            mEffectDisplayHeroSpine = this.GameObject.GetComponent<EffectDisplay>("HeroMask/Hero/HeroSpine");
            mGARBEZOImageHerorPortrait = this.GameObject.GetComponent<GARBEZOImage>("HeroMask/Hero/HerorPortrait");
            mGARBEZOImageEchoLevelIcon = this.GameObject.GetComponent<GARBEZOImage>("Root/EchoMonster/EchoMonsterLevel/Icon");
            mGARBEZOTextEchoLevel = this.GameObject.GetComponent<GARBEZOText>("Root/EchoMonster/EchoMonsterLevel/Txt");
            mGARBEZOTextEchoPower = this.GameObject.GetComponent<GARBEZOText>("Root/EchoMonster/EchoMonsterPower/Txt");
            mGARBEZOTextDurationTime = this.GameObject.GetComponent<GARBEZOText>("Root/Top/DurationTime");
            mGARBEZOTextEchoMonsterHP = this.GameObject.GetComponent<GARBEZOText>("Root/Top/EchoMonsterHPSlider/time/title");
            mGARBEZOTextTextEchoCrowdRight = this.GameObject.GetComponent<GARBEZOText>("Root/EchoGroupThreat/Content/UIMapUnitInfoItem/TextRight");
            mLoopScrollTalentContent = this.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/TalentOpenCost/Content");
            // Each call binds a pointer click on the node at that path to its handler and returns
            // the node. btn_maintain gets no listener here; it acts through mMaintainGemCost
            // instead.
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_visit", OnBtnVisitTrigger, out mBtnVisit);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_attack", OnBtnAttackTrigger, out mBtnAttack);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_garrison", OnBtnGarrisonTrigger, out mBtnGarrison);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_garrisonList", OnBtnGarrisonListTrigger, out mBtnGarrisonList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_register", OnBtnRegisterTrigger, out mBtnRegister);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_prestigeRank", OnBtnPrestigeRankTrigger, out mBtnPrestigeRank);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_transfer", OnBtnTransferTrigger, out mBtnTransfer);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_cancelregister", OnBtnCancelregisterTrigger, out mBtnCancelregister);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Top/BtnInfo", OnBtnRuleInfoTrigger, out mBtnRuleInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Top/BtnList/BtnShare", OnBtnShareTrigger, out mBtnShare);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_reward", OnBtnRewardTrigger, out mBtnReward);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_collect", OnBtnCollectTrigger, out mBtnCollect);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_scout", OnBtnScoutTrigger, out mBtnScout);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_rally", OnBtnBtnRallyTrigger, out mBtnBtnRally);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_assistanceList", OnBtnBtnAssistanceListTrigger, out mBtnBtnAssistanceList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_assistance", OnBtnBtnAssistanceTrigger, out mBtnBtnAssistance);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_Open", OnBtnTrapOpenTrigger, out mBtnTrapOpen);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_enhance", OnBtnTrapEnhanceTrigger, out mBtnTrapEnhance);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_demolition", OnBtnTrapDemolitionTrigger, out mBtnTrapDemolition);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_shield", OnBtnShieldTrigger, out mBtnShield);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Top/BtnList/BtnCollect", OnBtnBtnCollectTrigger, out mBtnBtnCollect);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_Info", OnBtnBtnFlagShipInfoTrigger, out mBtnBtnFlagShipInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_Go", OnBtnBtnFlagShipGoTrigger, out mBtnBtnFlagShipGo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_transfer", OnBtnBtnFlagShipTransferTrigger, out mBtnBtnFlagShipTransfer);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_Stop", OnBtnBtnFlagShipStopTrigger, out mBtnBtnFlagShipStop);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_Speedup", OnBtnBtnFlagShipSpeedupTrigger, out mBtnBtnFlagShipSpeedup);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_FlagShip_Atk", OnBtnBtnFlagShipAtkTrigger, out mBtnBtnFlagShipAtk);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_Skin", OnBtnBtnSkinTrigger, out mBtnBtnSkin);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_InviteTransfer", OnBtnBtnInviteTransferTrigger, out mBtnBtnInviteTransfer);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_GloryList", OnBtnBtnGloryListTrigger, out mBtnBtnGloryList);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/EchoGroupThreat/BtnInfo", OnBtnEchoCrowdBtnInfoTrigger, out mBtnEchoCrowdBtnInfo);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_ViewTroop", OnBtnBtnViewTroopTrigger, out mBtnBtnViewTroop);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_Message", OnBtnMessageTrigger, out mBtnMessage);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_HeroStarup", OnBtnBtnHeroStarTrigger, out mBtnBtnHeroStar);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_TrailOpen", OnBtnBtnTrailOpenTrigger, out mBtnBtnTrailOpen);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Btns/btn_TalentInfo", OnBtnBtnTalentInfoTrigger, out mBtnBtnTalentInfo);
        }

        /// <summary>
        /// Runs once when the prefab loads, before any show. OnAutoLoad must fill the fields first,
        /// because the widgets below wrap those nodes and mAllBtns is built from them.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mMaintainGemCost = new UIBtnGemUnlock(mGoBtnMaintain);
            // Info rows are bound by index from mInfoItemDatas whenever RefreshChildCount is
            // called.
            mInfoChildGroupController.AddRefreshBarEvent<UIMapUnitInfoItem>(BindInfoItemData);
            // Reward cells are created from mGoUIItemTemplate and filled by BindRewardItemData.
            // Their number comes from totalCount in ShowRewards.
            LoopScrollFactory.Create(mLoopScrollRewardList, mGoUIItemTemplate, BindRewardItemData, null);
            mBloodUnit = WidgetContainer.AddSingle<UIBloodUnit>(mGoUIBloodUnit);
            mUIHeroSkillUnit = WidgetContainer.AddSingle<UIHeroSkillUnit>(mGoHeroSkill);
            // Clicks on the two skill widgets go to separate handlers: the poisoning skill opens a
            // release window, and the treaty skill asks for confirmation and then sends a request.
            mUIHeroSkillUnit.OnClickHeroSkill = OnBtnHeroSkillTrigger;
            mUIHeroSkillReciprocalTreaty = WidgetContainer.AddSingle<UIHeroSkillUnit>(mGoUIHeroSkillReciprocalTreaty);
            mUIHeroSkillReciprocalTreaty.OnClickHeroSkill = OnBtnHeroSkillReciprocalTreaty;
            mUIHeroPackRecommend = WidgetContainer.AddSingle<UIHeroPackRecommend>(mGoUIHeroPackRecommend);
            // Talent cost cells are bound by OnBindTalentItemData from mTalentOpenCostDatas.
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollTalentContent, mGoUIItemTemplateTalentCostItem, OnBindTalentItemData);
            
            // Keys are the BtnType values as ints. Clear comes first because Dictionary.Add throws
            // on a key that is already present.
            mAllBtns.Clear();
            mAllBtns.Add(1, mBtnReturn);
            mAllBtns.Add(2, mBtnVisit);
            mAllBtns.Add(3, mBtnAttack);
            mAllBtns.Add(4, mBtnGarrison);
            mAllBtns.Add(5, mBtnGarrisonList);
            mAllBtns.Add(6, mBtnRegister);
            mAllBtns.Add(7, mBtnPrestigeRank);
            mAllBtns.Add(8, mBtnTransfer);
            mAllBtns.Add(9, mBtnCancelregister);
            mAllBtns.Add(10, mBtnReward);
            mAllBtns.Add(11, mGoBtnMaintain);
            mAllBtns.Add(12, mBtnCollect);
            mAllBtns.Add(13, mBtnScout);
            mAllBtns.Add(14, mBtnBtnRally);
            mAllBtns.Add(15, mBtnBtnAssistance);
            mAllBtns.Add(16, mBtnBtnAssistanceList);
            mAllBtns.Add(17, mBtnTrapOpen);
            mAllBtns.Add(18, mBtnTrapDemolition);
            mAllBtns.Add(19, mBtnTrapEnhance);
            mAllBtns.Add(20, mBtnShield);
            mAllBtns.Add(21, mBtnBtnCollect);
            mAllBtns.Add(22, mBtnBtnFlagShipInfo);
            mAllBtns.Add(23, mBtnBtnFlagShipGo);
            mAllBtns.Add(24, mBtnBtnFlagShipTransfer);
            mAllBtns.Add(25, mBtnBtnFlagShipStop);
            mAllBtns.Add(26, mBtnBtnFlagShipSpeedup);
            mAllBtns.Add(27, mBtnBtnFlagShipAtk);
            mAllBtns.Add(28, mBtnBtnSkin);
            mAllBtns.Add(29, mBtnBtnInviteTransfer);
            mAllBtns.Add(30, mBtnBtnGloryList);
            mAllBtns.Add(31, mBtnBtnViewTroop);
            mAllBtns.Add(32, mBtnMessage);
            mAllBtns.Add(33, mBtnBtnTrailOpen);
            mAllBtns.Add(34, mBtnBtnHeroStar);
            mAllBtns.Add(35, mBtnBtnTalentInfo);
            // The nested parts are created now and left hidden until RefreshKvkView shows the one
            // that fits the unit.
            AddPartImmediately<UIKVKTempleAdd>(mGoKVKTempleAdd);
            AddPartImmediately<UIKVKTowerAdd>(mGoKVKTowerAdd);
            AddPartImmediately<UIMapInfoThroneTemplate>(mGoUIMapThroneTemplate);
        }

        /// <summary>
        /// Picks the scene before anything reads units. Expedition data needs a running expedition
        /// (ExpdActivityID above 0) and uses its scene, and every other source uses the current
        /// scene. Without a scene the popup closes at once. RefreshKvkView runs before RefreshView
        /// so that the side parts match the unit.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            D.I?.InfoFormat("UIMapUnitInfo OnShown: UnitID={0}", Data.unitData?.unitID ?? 0);
            
            if (Data.dataSource == UIMapUnitInfoData.DataSource.ExpdUnit)
            {
                var expdMeta = G.Player.GetMeta<ExpdMeta>();
                if (expdMeta.ExpdActivityID > 0)
                {
                    mSceneID = expdMeta.ExpdSceneID;
                }
                else
                {
                    CloseSelf();
                    return;
                }
            }
            else
            {
                // A missing current scene gives 0, which the check below treats as no scene.
                mSceneID = G.CurScene?.ID ?? 0;
            }
            
            if (mSceneID == 0)
            {
                CloseSelf();
                return;
            }
            
            // A new handle is built on each show, so a popup reopened in another scene does not
            // keep the old one.
            mMapSceneHandle = new MapSceneHandle(mSceneID);
            RefreshKvkView();
            RefreshView();
        }

        /// <summary>
        /// Stops each countdown text so no timer callback (RefreshView, CloseSelf or the text
        /// clear) fires while the popup is hidden, and hides the gem cost widget.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mMaintainGemCost.Hide();
            mGARBEZOTextHpRecover.StopTiming();
            mGARBEZOTextShieldDesc.StopTiming();
            mGARBEZOTextDurationTime.StopTiming();
            mGARBEZOTextTextEchoCrowdRight.StopTiming();
        }

        /// <summary>
        /// Row binder called by the child group controller. Index stays below the count last passed
        /// to RefreshChildCount, which is always the list's count at that moment.
        /// </summary>
        private void BindInfoItemData(int index, UIMapUnitInfoItem model)
        {
            model.Show(mInfoItemDatas[index]);
        }

        /// <summary>
        /// Cells whose index is below the extra count show extra rewards, with the flag set to
        /// true; the rest are shifted into mRewardDatas. Example: 1 extra and 3 normal items give
        /// totalCount 4, so index 0 shows mExtraRewardDatas[0] and index 2 shows mRewardDatas[2 −
        /// 1] = mRewardDatas[1]. A cell without an ItemUnitView is left as it is.
        /// </summary>
        private void BindRewardItemData(Transform trans, int index)
        {
            var uiItemTemplate = trans.GetComponent<ItemUnitView>();
            if (uiItemTemplate != null)
            {
                var extraRewardCount = mExtraRewardDatas?.Count ?? 0;
                if (index < extraRewardCount)
                {
                    uiItemTemplate.Refresh(mExtraRewardDatas[index], true);
                }
                else
                {
                    var rewardIndex = index - extraRewardCount;
                    uiItemTemplate.Refresh(mRewardDatas[rewardIndex]);
                }
            }
        }

        /// <summary>
        /// Passes one cost pair as the first two Refresh arguments and 0 as the third.
        /// </summary>
        private void OnBindTalentItemData(UIItemTemplate model, int index)
        {
            var (companionCost, goldCost) = mTalentOpenCostDatas[index];
            model.Refresh(companionCost, goldCost, 0);
        }

        /// <summary>
        /// Rebuilds the whole popup from Data. Every optional section is hidden first, so a type
        /// that does not use one never shows leftovers, and then the sections are filled by data
        /// source. Countdown ends and several event handlers call this again while the popup is
        /// open.
        /// </summary>
        private void RefreshView()
        {
            mGoHPSlider.SetActive(false);
            mGoReward.SetActive(false);
            mGoInfo.SetActive(false);
            mGoRuleInfo.SetActive(false);
            mGoTextDesc.SetActive(false);
            mBtnShare.SetActive(false);
            mGoHeroMask.SetActive(false);
            mGoTxtShieldDesc.SetActive(false);
            mGoEchoMonsterImg.SetActive(false);
            mGoEchoMonster.SetActive(false);
            mGoEchoMonsterHPSlider.SetActive(false);
            mGoEchoGroupThreat.SetActive(false);
            mGoDurationTime.SetActive(false);
            mGoSkillRoot.SetActive(false);
            mGoTalentOpenCost.SetActive(false);
            // The recommendation panel is hidden here, and only ShowRecommendPack shows it again,
            // for wonders and union traps.
            mUIHeroPackRecommend.Hide();
            switch (Data.dataSource)
            {
                // Map and expedition units read the live unit; if it has left the scene, the popup
                // closes.
                case UIMapUnitInfoData.DataSource.MapUnit:
                case UIMapUnitInfoData.DataSource.ExpdUnit:
                {
                    var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
                    if (unit == null)
                    {
                        CloseSelf();
                        return;
                    }
                    ShowUnitName();
                    mTextPosition.text = UIHelper.GetUnitShowPosition(mSceneID, unit.Position);
                    // Return and Visit are set from ownership here, but ShowButtons then turns off
                    // every mAllBtns entry and applies its own rules, so its result is what the
                    // player sees.
                    var isSelf = unit.OwnerID == G.PlayerID;
                    mBtnReturn.gameObject.SetActive(isSelf);
                    mBtnVisit.gameObject.SetActive(!isSelf && UIHelper.IsUnlock(Const.FunctionType.Like));
                    mBtnShare.SetActive(true);
                    // ShowDescInfo first hides the description and ShowExpdMonsterInfo may set it
                    // again, so the expedition monster call has to stay after it.
                    ShowDetailInfos();
                    ShowRewards();
                    ShowButtons();
                    ShowRuleBtn();
                    ShowDescInfo();
                    ShowHeroInfo();
                    ShowCityHpInfo();
                    ShowCityShieldInfo();
                    ShowHeroSkillInfo();
                    // The pack choice uses the live unit's type, not the type stored in Data.
                    ShowRecommendPack(unit.UnitType);
                    if (unit.UnitType == (int)eUnitType.ExpdMonsterTile)
                    {
                        ShowExpdMonsterInfo();
                    }
                }
                    break;
                // An ocean point has no unit. The name is a text key, the position shows the
                // stored world x and z converted by UIHelper.MapInt, and only the buttons are
                // rebuilt.
                case UIMapUnitInfoData.DataSource.OceanSurface:
                    mTextName.text = "Text_Map_Unit_Name_Ocean";
                    mTextPosition.text = $"X:{UIHelper.MapInt(Data.oceanSurfaceData.position.x)} Y:{UIHelper.MapInt(Data.oceanSurfaceData.position.z)}";
                    ShowButtons();
                    break;
                // An intelligence task shows its task name and stored position, whether or not it
                // has a monster.
                case UIMapUnitInfoData.DataSource.Intelligence:
                    mTextPosition.text = $"X:{UIHelper.MapInt(Data.intelligenceData.position.x)} Y:{UIHelper.MapInt(Data.intelligenceData.position.z)}";
                    mTextName.text = IntelligenceUtils.GetTaskName(Data.intelligenceData.taskCfgID);
                    // For monster tasks the info list is rebuilt here instead of in
                    // ShowDetailInfos. It gets a power row and, for talent trial monsters, the
                    // condition text and the trial cost strip.
                    if (Data.intelligenceData.isMonster)
                    {
                        mInfoItemDatas.Clear();
                        var monster = mMapSceneHandle.GetUnit(Data.intelligenceData.monsterUnitID);
                        if (monster != null)
                        {
                            var cfg = monster.UnitConfig as CUnitConfigMonsterCfg;
                            if (cfg != null && !string.IsNullOrEmpty(cfg.Desc))
                            {
                                mGoTextDesc.SetActive(true);
                                mGARBEZOTextDesc.text = cfg.Desc;
                            }

                            var monsterComp = monster.GetComponent<MonsterComp>();
                            mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                            {
                                StrLeft = "Text_Power",
                                StrRight = monsterComp.GetCombatPower().ThreeDigitsCommaSeparated()
                            });
                            // Cleared before the talent check so that a task without a talent
                            // never keeps cost pairs from an earlier one.
                            mTalentOpenCostDatas.Clear();
                            var talentCfgID = monsterComp.GetHeroTalentCfgID();
                            if (talentCfgID > 0)
                            {
                                // The shield row is reused for the talent text. The cost strip
                                // starts visible and is hidden again below once the trial is open.
                                mGoTxtShieldDesc.SetActive(true);
                                mGoTalentOpenCost.SetActive(true);
                                var talentCfg = CHeroTalent.I(talentCfgID);
                                if (talentCfg != null)
                                {
                                    // TrialCost is read as consecutive pairs, with the first of
                                    // each pair as the companion cost and the second as the gold
                                    // cost. Example: [a, b, c, d] gives (a, b) and (c, d), two
                                    // cells in the strip.
                                    for (int i = 0; i < talentCfg.TrialCost.Count; i += 2)
                                    {
                                        var companionCost = talentCfg.TrialCost[i];
                                        var goldCost = talentCfg.TrialCost[i + 1];
                                        mTalentOpenCostDatas.Add((companionCost, goldCost));
                                    }

                                    // A hero the player does not own counts from star level 0 and
                                    // step 0, and its name falls back to an empty key.
                                    var hero = G.Player.GetMeta<HeroMeta>().GetHeroDataByTalentTrailID(talentCfgID);
                                    var needStar = talentCfg.NeedsStar;
                                    var haveStar = HeroUtils.GetHaveStar(hero?.starLevel ?? 0, hero?.starStep ?? 0);
                                    var heroName = LocalizationMgr.Get(CHero.I(hero?.cfgID ?? 0)?.Name ?? "");
                                    // Below the needed stars the text states the star requirement;
                                    // at or above it, the text only names the hero.
                                    if (haveStar < needStar)
                                    {
                                        mGARBEZOTextShieldDesc.text = LocalizationMgr.Format(
                                            "Text_Talent_open_condition", heroName, needStar);
                                    }
                                    else
                                    {
                                        mGARBEZOTextShieldDesc.text = LocalizationMgr.Format(
                                            "Text_Talent_open_desc", heroName);
                                    }

                                    // An open trial hides the cost strip, since there is nothing
                                    // left to pay.
                                    var open = G.Player.GetMeta<HeroMeta>().IsOpenHeroTalentTrail(talentCfgID);
                                    mGoTalentOpenCost.SetActive(!open);
                                }
                                // The count is set even when the talent config is missing; the
                                // strip is then empty.
                                mLoopScrollTalentContent.totalCount = mTalentOpenCostDatas.Count;
                                mLoopScrollTalentContent.RefreshCells();
                            }
                        }

                        // The row count matches the list built just above: one power row, or none
                        // when the monster unit is gone.
                        mInfoChildGroupController.RefreshChildCount(mInfoItemDatas.Count);
                        mGoInfo.SetActive(true);
                    }

                    // A task gated by an unfinished unlock task shows that task's description
                    // here, and in ShowButtons it gets no action buttons.
                    var intelligenceCfg = CIntelligenceTask.I(Data.intelligenceData.taskCfgID);
                    if (intelligenceCfg != null)
                    {
                        var unlockTaskID = intelligenceCfg.TaskID;
                        if (unlockTaskID > 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(unlockTaskID))
                        {
                            mGoTextDesc.SetActive(true);
                            var desc = LocalizationMgr.Get(UIHelper.GetTaskDesc(CFunctionUnlockTask.I(unlockTaskID)));
                            mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Exclusive_Unlock_Battle_Tips", desc);
                        }
                    }
                    // Buttons and rewards are rebuilt for every intelligence task, monster or not.
                    ShowButtons();
                    ShowRewards();
                    break;
            }
        }

        /// <summary>
        /// Chooses the side panel for the unit. All three parts are hidden first and at most one is
        /// shown: the tower or temple part by type, the ranking part for a wonder only while a
        /// score activity is found for it, and the temple part for an expedition throne inside a
        /// KvK wonder scene. Every other data source keeps all three hidden.
        /// </summary>
        private void RefreshKvkView()
        {
            switch (Data.dataSource)
            {
                case UIMapUnitInfoData.DataSource.MapUnit:
                {
                    var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
                    if (unit == null)
                    {
                        return;
                    }
                    HidePart<UIKVKTowerAdd>(false);
                    HidePart<UIKVKTempleAdd>(false);
                    HidePart<UIMapInfoThroneTemplate>(false);
                    var activityMeta = G.Player.GetMeta<ActivityMeta>();
                    switch (unit.UnitType)
                    {
                        case (int)eUnitType.KvkTower:
                            ShowPart<UIKVKTowerAdd>(Data);
                            break;
                        case (int)eUnitType.KvkTemple:
                            ShowPart<UIKVKTempleAdd>(Data);
                            break;
                        // If the activity lookup gives 0, no case matches, so the ranking part
                        // stays hidden.
                        case (int)eUnitType.Wonder
                            when activityMeta.GetWonderScoreActivity(Data.unitData.unitID) > 0:
                            ShowPart<UIMapInfoThroneTemplate>(Data);
                            break;
                        // The temple part is reused for an expedition throne, but only when its
                        // ExpdThroneComp reports a KvK wonder scene.
                        case (int)eUnitType.ExpdWonder
                            when unit.GetComponent<ExpdThroneComp>().InKvkWonderScene:
                            ShowPart<UIKVKTempleAdd>(Data);
                            break;
                    }
                    break;
                }
                default:
                    HidePart<UIKVKTowerAdd>(false);
                    HidePart<UIKVKTempleAdd>(false);
                    HidePart<UIMapInfoThroneTemplate>(false);
                    break;
            }
        }

        /// <summary>
        /// Builds the title by unit type. Types with a level format the level and the localized
        /// name with Text_Map_Unit_Name, cities prefix a union nickname, expedition monsters go
        /// through a helper with their crowd flag, and a rally troop title is filled asynchronously
        /// from the owning player's cached info.
        /// </summary>
        private void ShowUnitName()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            switch (unit.UnitType)
            {
                case (int)eUnitType.Wonder:
                    UIHelper.ShowWonderLevelAndName(mTextName, unit.TypeID);
                    break;
                case (int)eUnitType.UnionShip:
                    mTextName.text = LocalizationMgr.Format("Text_Map_Unit_Name", unit.TypeID, LocalizationMgr.Get(unit.Name));
                    break;
                case (int)eUnitType.ExpdUnionTrap:
                    mTextName.text = unit.Name;
                    break;
                case (int)eUnitType.LevelMonster:
                case (int)eUnitType.OudMonster:
                case (int)eUnitType.RallyTarget:
                    // Monster titles take their level from CUnitConfigMonster; with no config, the
                    // title keeps its previous text.
                    var unitConfig = CUnitConfigMonster.I(unit.TypeID);
                    if (unitConfig != null)
                    {
                        mTextName.text = LocalizationMgr.Format("Text_Map_Unit_Name", unitConfig.Level, LocalizationMgr.Get(unit.Name));
                    }
                    break;
                case (int)eUnitType.ExpdMonsterTile:
                {
                    var expdMonster = unit.GetComponent<ExpdMonsterComp>();
                    bool isCrowd = expdMonster.IsCrowd;
                    mTextName.text = UIHelper.GetExpdMonsterName(unit.Name, isCrowd);
                    break;
                }
                case (int)eUnitType.City:
                {
                    var cityComp = unit.GetComponent<CityComp>();
                    if (cityComp != null)
                    {
                        // For the own city the union nickname comes from the local union data
                        // rather than from the city component.
                        if (G.IsSelfCity(unit.ID))
                        {
                            var unionMeta = G.Player.GetMeta<UnionMeta>();
                            mTextName.text = UIHelper.GetUnionWithPlayerName(unionMeta.UnionNickName, unit.Name);
                        }
                        else
                        {
                            mTextName.text = UIHelper.GetUnionWithPlayerName(cityComp.UnionNickName, unit.Name);
                        }
                    }
                    break;
                }
                case (int)eUnitType.KvkTower:
                {
                    var level = unit.GetComponent<KvkTowerComp>().Level;
                    mTextName.text = LocalizationMgr.Format("Text_Map_Unit_Name", level, LocalizationMgr.Get(unit.Name));
                    break;
                }
                case (int)eUnitType.KvkTemple:
                    mTextName.text = unit.Name;
                    break;
                // Fire-and-forget: the title updates when the player cache answers, formatted with
                // Text_Rally_Troop_Name.
                case (int)eUnitType.RallyTroop:
                    UIHelper.ShowPlayerBasicCacheInfoAsync(unit.GetComponent<TroopComp>().PlayerID,
                        mTextName, nameFormat: "Text_Rally_Troop_Name").Forget();
                    break;
                default:
                    mTextName.text = unit.Name;
                    break;
            }
        }

        /// <summary>
        /// Fills the expedition monster sections: the difficulty icon and level from the level
        /// config, max combat power, remaining challenges as a bar and text, the player's remaining
        /// kill rewards from the own union's base, a lifetime countdown and, for crowd monsters,
        /// the plunder countdown.
        /// </summary>
        private void ShowExpdMonsterInfo()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.ExpdMonsterTile)
            {
                return;
            }
            mGoEchoMonsterImg.SetActive(true);
            mGoEchoMonster.SetActive(true);
            mGoEchoMonsterHPSlider.SetActive(true);
            var expdMonster = unit.GetComponent<ExpdMonsterComp>();
            // The level config is read by the monster's level, and its icon and level text are
            // used directly.
            var monsterCfg = CKVKEchoMonsterLevel.I(expdMonster.Level);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageEchoLevelIcon, monsterCfg.DKDifficultyIcon);
            mGARBEZOTextEchoLevel.text = monsterCfg.Level;
            long combatPower = unit.GetComponent<NumericComp>().MaxCombatPower;
            mGARBEZOTextEchoPower.text = combatPower.ThreeDigitsCommaSeparated();
            int challengeTimes = expdMonster.ChallengeTimes;
            int leftChallengeTimes = expdMonster.LeftChallengeCount;
            // Left count first and total second. Example: ChallengeTimes 5 and LeftChallengeCount
            // 2 give Set(2, 5), and the text is formatted with 2 and 5.
            mBloodUnit.Set(expdMonster.LeftChallengeCount, expdMonster.ChallengeTimes);
            mGARBEZOTextEchoMonsterHP.text = LocalizationMgr.Format("Text_EchoMonsterChallengeTimes", leftChallengeTimes, challengeTimes);
            long unionID = G.Player.GetMeta<UnionMeta>().UnionID;
            // The union ID is used as a unit ID here, so the own expedition union base is looked
            // up under the union's own ID. If it is missing, the reward count line stays hidden.
            ExpdUnionBaseComp expdUnionBase = mMapSceneHandle.GetUnit(unionID)?.GetComponent<ExpdUnionBaseComp>();
            if (expdUnionBase != null)
            {
                mGoTextDesc.SetActive(true);
                mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_EchoMonsterSearch_RewardTimes_Des", expdUnionBase.GetPlayerKillMonsterRewardLeftCount(G.PlayerID));
            }

            mGoDurationTime.SetActive(true);
            // The countdown is stopped before the check so that no timer from an earlier refresh
            // survives. A monster already past DestroyTime closes the popup at once; otherwise the
            // popup closes itself when the countdown ends.
            mGARBEZOTextDurationTime.StopTiming();
            long curTime = GameTime.Time;
            if (curTime >= expdMonster.DestroyTime)
            {
                CloseSelf();
                return;
            }
            mGARBEZOTextDurationTime.StartTiming(expdMonster.DestroyTime, onEnd: CloseSelf);
            
            // Crowd monsters may also show the threat block.
            if (expdMonster.IsCrowd)
            {
                mGARBEZOTextTextEchoCrowdRight.StopTiming();
                
                // The crowd's owner ID is looked up as a unit and read as an expedition union
                // base. While CrowdPlunderTime is still ahead, the threat block shows a countdown
                // that blanks its text at the end. A missing base gives 0, so nothing shows.
                long buildingOwnerID = unit.OwnerID;
                var buildingUnit = mMapSceneHandle.GetUnit(buildingOwnerID);
                long crowdPlunderTime = buildingUnit?.GetComponent<ExpdUnionBaseComp>()?.CrowdPlunderTime ?? 0;
                
                if (curTime < crowdPlunderTime)
                {
                    mGoEchoGroupThreat.SetActive(true);
                    mGARBEZOTextTextEchoCrowdRight.StartTiming(crowdPlunderTime, onEnd: () =>
                    {
                        mGARBEZOTextTextEchoCrowdRight.text = "";
                    });
                }
            }
        }

        /// <summary>
        /// Only wonders show hero art. The spine key is cleared first so that a previous hero does
        /// not stay on screen, and the hero ID comes from the wonder season number.
        /// </summary>
        private void ShowHeroInfo()
        {
            mGoHeroMask.SetActive(false);
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            mEffectDisplayHeroSpine.DisplayKey = string.Empty;
            if (unit.UnitType == (int)eUnitType.Wonder)
            {
                mGoHeroMask.SetActive(true);
                var wonderSeasonNum = G.Player.GetMeta<SceneMeta>().WonderSeasonNum;
                var heroId = Const.WonderConst.GetHeroId(wonderSeasonNum);
                UIHelper.ShowHeroSpine(heroId, mEffectDisplayHeroSpine, mGARBEZOImageHerorPortrait);
            }
        }

        /// <summary>
        /// Shows the shield line only for the player's own city while it is in protect stage. A
        /// finish time of 0 or less shows the novice text with no countdown; otherwise a countdown
        /// runs to the finish time and calls RefreshView when it ends. Stopping the timer first
        /// keeps a refresh from leaving two running.
        /// </summary>
        private void ShowCityShieldInfo()
        {
            mGARBEZOTextShieldDesc.StopTiming();
            mGoTxtShieldDesc.SetActive(false);
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City)
            {
                return;
            }
            if (G.CityID != unit.ID)
            {
                return;
            }
            var cityComp = unit.GetComponent<CityComp>();
            if (!cityComp.InProtectStage)
            {
                return;
            }
            mGoTxtShieldDesc.SetActive(true);
            var finishTime = cityComp.ProtectStageFinishTime;
            if (finishTime <= 0)
            {
                mGARBEZOTextShieldDesc.text = "Text_Shielder_In_Novice_Stage";
                return;
            }

            mGARBEZOTextShieldDesc.StartTiming(finishTime, "Text_Shielder_remaining_time_title", onEnd: RefreshView);
        }
        
        /// <summary>
        /// Also called straight from UpdateHeroSkillTriggerInfos events. Skills show only on other
        /// players' cities. The poisoning skill is always refreshed, the treaty skill only when the
        /// city is on the player's own server, and the root shows if either refresh returns true.
        /// </summary>
        private void ShowHeroSkillInfo() {
            var unitID = Data.unitData?.unitID ?? 0;
            if (unitID <= 0) {
                mGoSkillRoot.SetActive(false);
                return;
            }
            var unit = mMapSceneHandle.GetUnit(unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City || unit.PlayerID == G.PlayerID) {
                mGoSkillRoot.SetActive(false);
                return;
            }
            var isShow = mUIHeroSkillUnit.RefreshSkillByInfoID(CConstCfg.Instance.HeroSkillHeatherPoisoning);
            // The compound OR keeps a true result from the poisoning widget even when the treaty
            // widget returns false.
            if (Utils.M.IsSameServer(G.ServerID, unit.ServerID)) {
                isShow |= mUIHeroSkillReciprocalTreaty.RefreshSkillByInfoID(CConstCfg.Instance.SkillReciprocalTreatyID);
            } else {
                mUIHeroSkillReciprocalTreaty.Hide();
            }
            mGoSkillRoot.SetActive(isShow);
        }
        
        /// <summary>
        /// Shows the HP slider for any city, but the regeneration countdown only for the player's
        /// own city while its HP is below HomecityHP and it is not in battle.
        /// </summary>
        private void ShowCityHpInfo()
        {
            mGoHPSlider.SetActive(false);
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City)
            {
                return;
            }
            mGoHPSlider.SetActive(true);
            // The slider takes the raw HP value; its range comes from the prefab.
            mSliderHPSlider.value = unit.GetComponent<CityComp>().HomeCityHp;
            mGARBEZOTextHpRecover.StopTiming();
            mGoHpRecoverTime.SetActive(false);
            // Another player's city stops here, with the slider shown and no countdown.
            if (G.CityID != unit.ID)
            {
                return;
            }
            var cityComp = unit.GetComponent<CityComp>();
            if (cityComp.HomeCityHp >= CConstCfg.Instance.HomecityHP || cityComp.InBattle)
            {
                return;
            }
            // Remaining time is the missing HP times HomecityHPRecoverTime, minus
            // HomeCityHPRecoveTime. Example: HomecityHP 10, HomeCityHp 7, per-point time 600 and
            // HomeCityHPRecoveTime 150 give 3 × 600 − 150 = 1650, so the countdown targets
            // GameTime.Time + 1650 and reruns RefreshView at its end. A result of 0 or less shows
            // no countdown.
            var time = (CConstCfg.Instance.HomecityHP - cityComp.HomeCityHp) * CConstCfg.Instance.HomecityHPRecoverTime - cityComp.HomeCityHPRecoveTime;
            if (time > 0)
            {
                mGoHpRecoverTime.SetActive(true);
                mGARBEZOTextHpRecover.StartTiming(GameTime.Time + time, "Text_Homecity_Maintain_time", onEnd: RefreshView);
            }
        }

        /// <summary>
        /// Wonders show the recommendation panel with argument 2 and union traps with argument 1;
        /// every other type leaves it hidden, as RefreshView left it.
        /// </summary>
        private void ShowRecommendPack(int unitType)
        {
            switch (unitType)
            {
                case (int)eUnitType.Wonder:
                    mUIHeroPackRecommend.Show(2);
                    break;
                case (int)eUnitType.ExpdUnionTrap:
                    mUIHeroPackRecommend.Show(1);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the info rows for a map unit by type and shows the list only if it has rows.
        /// mPlayerId and mUnionId are reset first, so a late async result for an earlier city is
        /// rejected. KvK tower and temple add no rows, because their side parts carry the details.
        /// playEffect reaches only the city rows.
        /// </summary>
        private void ShowDetailInfos(bool playEffect = false)
        {
            mInfoItemDatas.Clear();
            mPlayerId = 0;
            mUnionId = 0;
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            // The owner type picks between the two boss variants below: a wonder's guardian or a
            // union trap's boss.
            var ownerUnitType = Data.unitData.ownerUnitType;
            if (unit != null)
            {
                switch (unit.UnitType)
                {
                    case (int)eUnitType.KvkTower:
                    case (int)eUnitType.KvkTemple:
                        break;
                    case (int)eUnitType.Wonder:
                    {
                        // The first row carries the owner union ID instead of text in its right
                        // column.
                        var wonderComp = unit.GetComponent<WonderComp>();
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = "Text_UnitInfo_Info_1",
                            StrRight = "Text_influence_name_1",
                            UnionID = wonderComp.OwnerUnionId,
                        });
                        // 神迹保卫者 显示 BOSS战力
                        if (!wonderComp.BossKilled && wonderComp.BossUnitId != 0)
                        {
                            // 读取自带的固定BOSS怪
                            int power = CUnitConfigMonster.I(CUnitConfigWonder.I(unit.TypeID).NpcID[0]).Power;
                            mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                            {
                                StrLeft = "Text_Wonder_Info_1",
                                StrRight = power.ThreeDigitsCommaSeparated()
                            });
                        }
                        // 神迹 显示 神迹霸冠buff，
                        var captureEffect = CUnitConfigWonder.I(unit.TypeID)?.CaptureEffect;
                        // Capture effects become label and value pairs through the helper, with a
                        // plus sign, one row each.
                        if (captureEffect != null && captureEffect.Count > 0)
                        {
                            foreach (var (strLeft, strRight) in UIHelper.GetPreviewBuffNameAndValList(captureEffect, needShowAddPlus: true))
                            {
                                mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                                {
                                    StrLeft = strLeft,
                                    StrRight = strRight
                                });
                            }
                        }
                        break;
                    }
                    // Boss monsters get rows only when their owner type is Wonder or
                    // ExpdUnionTrap; any other owner matches no case and adds nothing.
                    case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.Wonder:
                    {
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = "Text_UnitInfo_Info_1",
                            StrRight = "Text_influence_name_1"
                        });
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = "Text_Power",
                            StrRight = unit.GetComponent<NumericComp>().MaxCombatPower.ThreeDigitsCommaSeparated()
                        });
                        ShowMonsterBuffInfos(unit.TypeID);
                        break;
                    }
                    // The trap boss's union comes from the owning trap unit, looked up by
                    // Data.unitData.ownerID.
                    case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.ExpdUnionTrap:
                    {
                        // If the owning trap has gone, no rows are added for the boss.
                        var ownerUnit = mMapSceneHandle.GetUnit(Data.unitData.ownerID);
                        if (ownerUnit == null)
                        {
                            break;
                        }
                        // 龙息之地 显示 工会名 buff
                        ShowUnionTrapInfos(ownerUnit.UnionID, unit.TypeID);
                        break;
                    }
                    // City rows come from the async method. For the own city that branch never
                    // awaits, so its rows are in the list before RefreshChildCount below runs; for
                    // other cities the rows arrive later and refresh the list themselves.
                    case (int)eUnitType.City:
                    {
                        var cityComp = unit.GetComponent<CityComp>();
                        mPlayerId = cityComp.PlayerID;
                        ShowCityDetailInfosAsync(cityComp.PlayerID, playEffect).Forget();
                        break;
                    }
                    // Passing 0 as the type ID leaves out the affix rows, since the trap itself
                    // has no monster config here.
                    case (int)eUnitType.ExpdUnionTrap:
                        mUnionId = unit.UnionID;
                        ShowUnionTrapInfos(mUnionId, 0);
                        break;
                    case (int)eUnitType.LevelMonster:
                    case (int)eUnitType.RallyTarget:
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = "Text_Power",
                            StrRight = unit.GetComponent<NumericComp>().MaxCombatPower.ThreeDigitsCommaSeparated()
                        });
                        ShowMonsterBuffInfos(unit.TypeID);
                        break;
                    // Union ships get the union row plus their attribute rows.
                    case (int)eUnitType.UnionShip:
                        mUnionId = unit.UnionID;
                        ShowUnionShipInfos(unit.UnionID);
                        break;
                    case (int)eUnitType.ExpdTp:
                    {
                        // A portal with no owning union (UnionID 0 or below) shows no rows.
                        if (unit.UnionID <= 0)
                        {
                            break;
                        }
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData
                        {
                            StrLeft = "Text_UnitInfo_Info_1",
                            StrRight = "",
                            UnionID = unit.UnionID,
                        });
                        break;
                    }
                    // The union base shows its union plus territory value and occupied cost,
                    // formatted with comma groups.
                    case (int)eUnitType.ExpdUnionBase:
                    {
                        ExpdUnionBaseComp expdUnionBaseComp = unit.GetComponent<ExpdUnionBaseComp>();
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData
                        {
                            StrLeft = "Text_UnitInfo_Info_1",
                            StrRight = "",
                            UnionID = expdUnionBaseComp.UnionID,
                        });
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData
                        {
                            StrLeft = "Text_ExpedMap_TotalValue",
                            StrRight = expdUnionBaseComp.TerritoryValue.ThreeDigitsCommaSeparated()
                        });
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData
                        {
                            StrLeft = "Text_ExpedMap_TotalCost",
                            StrRight = expdUnionBaseComp.OccupiedCost.ThreeDigitsCommaSeparated()
                        });
                        break;
                    }
                    // A rally troop shows only the union row of the troop.
                    case (int)eUnitType.RallyTroop:
                    {
                        var troopComp = unit.GetComponent<TroopComp>();
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = "Text_UnitInfo_Info_1",
                            StrRight = "",
                            UnionID = troopComp.UnionID,
                        });
                        break;
                    }

                }
            }

            // The list is hidden when no row was added, as happens for KvK towers, temples and
            // cities still waiting on the async load.
            mInfoChildGroupController.RefreshChildCount(mInfoItemDatas.Count);
            mGoInfo.SetActive(mInfoItemDatas.Count > 0);
        }

        /// <summary>
        /// Adds one row per affix in the monster config, using the helper's name and value text for
        /// each key. A missing config or an empty affix list adds nothing.
        /// </summary>
        private void ShowMonsterBuffInfos(int typeID)
        {
            var unitConfig = CUnitConfigMonster.I(typeID);
            if (unitConfig != null && unitConfig.AffixInfos.Count > 0)
            {
                foreach (var affixInfo in unitConfig.AffixInfos)
                {
                    int key = affixInfo.Key;
                    int val = affixInfo.Value;
                    var strLeft = UIHelper.GetAffixName(key);
                    var strRight = UIHelper.GetAffixShowVal(key, val);
                    mInfoItemDatas.Add(new UIMapUnitInfoItemData
                    {
                        StrLeft = strLeft,
                        StrRight = strRight
                    });
                }
            }
        }

        /// <summary>
        /// Adds three rows: union name, power, and resource 1001. For the own city every value
        /// comes from local player data and the list refreshes right away. For other cities it
        /// awaits the player cache; by then the popup may be hidden or showing another unit, and
        /// the check after the await drops the result in those cases.
        /// </summary>
        private async UniTaskVoid ShowCityDetailInfosAsync(long playerId, bool playEffect = false)
        {
            // This branch has no await, so for the own city the rows are added before the method
            // first returns to its caller.
            if (playerId == G.PlayerID)
            {
                var unionName = G.Player.GetMeta<UnionMeta>().UnionName;
                if (string.IsNullOrEmpty(unionName))
                {
                    unionName = "Text_UnitInfo_out_union";
                }

                mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                {
                    StrLeft = "Text_UnitInfo_Info_1",
                    StrRight = unionName
                });

                mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                {
                    StrLeft = "Text_player_power_titel",
                    StrRight = G.Player.GetMeta<NumericMeta>().NumericData.PowerCap.ThreeDigitsCommaSeparated()
                });

                // Only unprotected amount of resource 1001 is read, shown through ExchangeValue
                // with 2.
                var playerGold = G.Player.GetMeta<ResMeta>().GetUnprotectedRes(1001);
                var playerGoldStr = UIHelper.ExchangeValue(playerGold, 2);
                mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                {
                    StrLeft = "Text_Player_Info_My_Gold",
                    StrRight = playerGoldStr
                });
                mInfoChildGroupController.RefreshChildCount(mInfoItemDatas.Count);
                mGoInfo.SetActive(mInfoItemDatas.Count > 0);
            }
            else
            {
             
                // mPlayerId was set before this call started and is reset by each ShowDetailInfos,
                // so comparing against it rejects answers meant for an earlier city.
                var playerCacheInfo = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerId);
                // 因为是异步函数，要判断返回的id与UIMapUnitInfo显示的玩家id是否一致
                if (IsActive && playerCacheInfo != null && playerCacheInfo.playerID == mPlayerId)
                {
                    // An empty union name shows the out-of-union text key instead.
                    var unionName = playerCacheInfo.unionName;
                    if (string.IsNullOrEmpty(unionName))
                    {
                        unionName = "Text_UnitInfo_out_union";
                    }

                    mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                    {
                        StrLeft = "Text_UnitInfo_Info_1",
                        StrRight = unionName,
                    });

                    mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                    {
                        StrLeft = "Text_player_power_titel",
                        StrRight = playerCacheInfo.Power.ThreeDigitsCommaSeparated()
                    });

                    // The value comes from the scene's scout data for this player, not from the
                    // cache.
                    long testPlayerGoldNum = G.Player.GetMeta<SceneMeta>().GetScoutResValue(mPlayerId, 1001);
                    // A value of -1 shows the unknown text key in place of a number.
                    string playerGoldStr = testPlayerGoldNum == -1 ? "Text_System_unknow" : UIHelper.ExchangeValue(testPlayerGoldNum, 2);


                    // PlayEffect is true only when OnScoutSuccess asked for the rebuild.
                    mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                    {
                        StrLeft = "Text_Player_Info_Own_Gold",
                        StrRight = playerGoldStr,
                        PlayEffect = playEffect
                    });

                    // The count is refreshed after all three rows are in the list, so the
                    // controller sees them all at once.
                    mInfoChildGroupController.RefreshChildCount(mInfoItemDatas.Count);
                    mGoInfo.SetActive(mInfoItemDatas.Count > 0);
                }
            }
        }

        /// <summary>
        /// Adds the union row for a trap and, when typeID is above 0, the affix rows of that boss.
        /// </summary>
        private void ShowUnionTrapInfos(long unionID, int typeID)
        {
            mInfoItemDatas.Add(new UIMapUnitInfoItemData()
            {
                StrLeft = "Text_UnitInfo_Info_1",
                StrRight = "",
                UnionID = unionID,
            });

            // Only a boss passes a real type ID; the trap itself passes 0.
            if (typeID > 0)
            {
                ShowMonsterBuffInfos(typeID);
            }
        }


        /// <summary>
        /// Adds the owning union row, then one row for each attribute in sUnionShipTroopAttrInfos
        /// whose value in the ship's TroopNumericData is not 0, formatted by GetAttrPctShowVal. The
        /// table is read in dictionary order.
        /// </summary>
        private void ShowUnionShipInfos(long unionID)
        {
            mInfoItemDatas.Add(new UIMapUnitInfoItemData()
            {
                StrLeft = "Text_UnitInfo_Info_1",
                StrRight = "",
                UnionID = unionID,
            });

            // Built lazily once; each key comes from NumericUtils.GetNewNumericType with the pair
            // given.
            if (sUnionShipTroopAttrInfos == null)
            {
                sUnionShipTroopAttrInfos = new Dictionary<string, long>
                {
                    { "Text_FalgShip_Attr_Title4", NumericUtils.GetNewNumericType(2000L, 2L) },
                    { "Text_FalgShip_Attr_Title5", NumericUtils.GetNewNumericType(2001L, 2L) },
                    { "Text_FalgShip_Attr_Title8", NumericUtils.GetNewNumericType(1021L, 2L) },
                    { "Text_FalgShip_Attr_Title9", NumericUtils.GetNewNumericType(1013L, 2L) },
                };
            }

            // Reads the current unit again, so attribute rows are added only when Data points at a
            // union ship.
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.UnionShip)
            {
                return;
            }
            //船的属性， 与驻防的兵无关
            var mapNumericData = unit.GetComponent<UnionShipComp>()?.TroopNumericData;
            // A ship with no numeric data, or no UnionShipComp, shows only the union row.
            if (mapNumericData != null)
            {
                foreach (var kvp in sUnionShipTroopAttrInfos)
                {
                    // A missing attribute reads as 0 through GetValueOrDefault and gets no row.
                    var val = mapNumericData.attrVals.GetValueOrDefault(kvp.Value);
                    if (val != 0)
                    {
                        var strRight = UIHelper.GetAttrPctShowVal(val);
                        mInfoItemDatas.Add(new UIMapUnitInfoItemData()
                        {
                            StrLeft = kvp.Key,
                            StrRight = strRight,
                        });
                    }
                }
            }
        }

        /// <summary>
        /// The rule button shows only when GetRuleIds finds at least one ID; a null list counts as
        /// empty.
        /// </summary>
        private void ShowRuleBtn()
        {
            var ruleIds = GetRuleIds();
            if (ruleIds == null || ruleIds.Count == 0)
            {
                mGoRuleInfo.SetActive(false);
                return;
            }
            mGoRuleInfo.SetActive(true);
        }

        /// <summary>
        /// Rule tip IDs by the unit type stored in Data, not the live unit. Wonders and monsters
        /// read their configs, traps a fixed single ID, and the expedition types and union ships
        /// TableConst lists. Any other type returns null, which both ShowRuleBtn and
        /// OnBtnRuleInfoTrigger treat as no rules.
        /// </summary>
        IReadOnlyList<int> GetRuleIds()
        {
            IReadOnlyList<int> ruleTipIds = null;
            switch (Data.unitData.unitType)
            {
                case (int)eUnitType.Wonder:
                    ruleTipIds = CUnitConfigWonder.I(Data.unitData.typeID)?.Rule;
                    break;
                case (int)eUnitType.LevelMonster:
                case (int)eUnitType.RallyTarget:
                    ruleTipIds = CUnitConfigMonster.I(Data.unitData.typeID)?.Rule;
                    break;
                case (int)eUnitType.ExpdUnionTrap:
                    // A new list is built on each call, so callers may hold the result.
                    ruleTipIds = new List<int> { 5004 };
                    break;
                case (int)eUnitType.UnionShip:
                    ruleTipIds = Const.TableConst.UnionShipRuleTips;
                    break;
                case (int)eUnitType.ExpdTp:
                    ruleTipIds = Const.TableConst.ExpdTpRuleTips;
                    break;
                case (int)eUnitType.ExpdMonsterTile:
                    ruleTipIds = Const.TableConst.ExpdMonsterTips;
                    break;
                case (int)eUnitType.ExpdUnionBase:
                    ruleTipIds = Const.TableConst.ExpdUnionBaseTips;
                    break;
            }
            return ruleTipIds;
        }

        /// <summary>
        /// Maps the monster config's AttackType to buttons: 2 gives Rally only, 3 gives Attack and
        /// Rally, and any other value gives Attack alone. A missing config adds nothing.
        /// </summary>
        private void ShowIntelligenceMonsterBtn(List<int> showTypes, int monsterTypeID)
        {
            var cfg = CUnitConfigMonster.I(monsterTypeID);
            if (cfg == null) return;
            switch (cfg.AttackType)
            {
                case 2:
                    showTypes.Add((int)BtnType.Rally);
                    break;
                case 3:
                    showTypes.Add((int)BtnType.Attack);
                    showTypes.Add((int)BtnType.Rally);
                    break;
                default:
                    showTypes.Add((int)BtnType.Attack);
                    break;
            }
        }

        /// <summary>
        /// Returns the reward IDs to preview, or null. Intelligence tasks use the parsed monster's
        /// reward. Map units are keyed by Data's stored unit type: echo monsters by their level
        /// config, level and boss monsters by their own config, and rally monsters as described
        /// below.
        /// </summary>
        private List<int> GetRewardIds()
        {
            List<int> rewardIds = null;

            // Intelligence data returns here, since it has no unit ID to look up.
            if (Data.dataSource == UIMapUnitInfoData.DataSource.Intelligence)
            {
                var (isMonster, monsterCfg) = IntelligenceUtils.ParseMonsterInfo(Data.intelligenceData.taskCfgID);
                if (isMonster && monsterCfg != null && monsterCfg.Reward > 0)
                {
                    return new List<int>(){monsterCfg.Reward};
                }
                return null;
            }
            
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return rewardIds;
            }
            
            switch (Data.unitData.unitType)
            {
                // The live unit's ExpdMonsterComp level picks the config, the same one
                // ShowExpdMonsterInfo reads.
                case (int)eUnitType.ExpdMonsterTile:
                {
                    var monsterCfg = CKVKEchoMonsterLevel.I(unit.GetComponent<ExpdMonsterComp>().Level);
                    // With a null config the lifted comparison is false, so no list is made.
                    if (monsterCfg?.Reward > 0)
                        rewardIds = new List<int> { monsterCfg.Reward };
                }
                    break;
                case (int)eUnitType.RallyTarget:
                {
                    var unitConfigMonsterCfg = CUnitConfigMonster.I(Data.unitData.typeID);
                    // An expedition-type rally monster gives nothing unless a city owns it. Then
                    // another player sees the pack's first team reward and the owner sees the
                    // monster's own reward. Other rally monsters use their config reward.
                    if (unitConfigMonsterCfg?.MonsterType == (int)UnitMonsterType.Expdition)
                    {
                        if (Data.unitData.ownerUnitType != (int)eUnitType.City)
                            break;
                        // The pack is found through the monster's CreateSourceBindID, cast to int
                        // for the config lookup.
                        if (Data.unitData.ownerID != G.CityID)
                        {
                            var packReallyCfg = CPackRally.I((int)mMapSceneHandle.GetUnit(Data.unitData.unitID)
                                .GetComponent<MonsterComp>().CreateSourceBindID);
                            rewardIds = new List<int> { packReallyCfg.TeamReward[0] };
                        }
                        else if (unitConfigMonsterCfg?.Reward > 0)
                            rewardIds = new List<int> { unitConfigMonsterCfg.Reward };
                    }
                    else if (unitConfigMonsterCfg?.Reward > 0)
                        rewardIds = new List<int> { unitConfigMonsterCfg.Reward };
                }
                    break;    
                // Level and boss monsters both use their config reward when it is above 0.
                case (int)eUnitType.LevelMonster:
                case (int)eUnitType.OudMonster:
                {
                    var unitConfigMonsterCfg = CUnitConfigMonster.I(Data.unitData.typeID);
                    if (unitConfigMonsterCfg != null && unitConfigMonsterCfg.Reward > 0)
                        rewardIds = new List<int> { unitConfigMonsterCfg.Reward };
                }
                    break;
            }

            return rewardIds;
        }

        /// <summary>
        /// Only rally monsters with a config ask for an activity extra reward ID. The helper may
        /// still return 0, which ShowRewards treats as no extra reward.
        /// </summary>
        private int GetActivityExtraRewardId()
        {
            var extraRewardId = 0;
            if (Data.unitData == null)
            {
                return extraRewardId;
            }
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return extraRewardId;
            }
            if (Data.unitData.unitType == (int)eUnitType.RallyTarget)
            {
                var unitConfigMonsterCfg = CUnitConfigMonster.I(Data.unitData.typeID);
                if (unitConfigMonsterCfg != null)
                {
                    return ActivityUtils.GetActivityRallyMonsterExtraRewardId();
                }
            }
            return extraRewardId;
        }
        
        /// <summary>
        /// The strip shows when there is an extra reward or at least one normal reward. Example:
        /// extra ID 0 with rewardIds null hides it; a non-zero extra ID with rewardIds null still
        /// shows it, holding only the extra items.
        /// </summary>
        private void ShowRewards()
        {
            var showRewards = true;
            var extraRewardId = GetActivityExtraRewardId();
            var rewardIds = GetRewardIds();
            // A non-zero extra ID keeps the strip visible even with no normal rewards.
            if (extraRewardId == 0)
            {
                if (rewardIds == null || rewardIds.Count == 0)
                {
                    showRewards = false;
                }
            }

            mGoReward.SetActive(showRewards);
            if (showRewards)
            {
                int activityRewardCount = 0;
                mExtraRewardDatas = null;
                if (extraRewardId > 0)
                {
                    var extraRewardIds = new List<int> { extraRewardId };
                    // The extra list is cleared above because binding splits indexes at its
                    // count. The normal list is only replaced when it exists now; an old one may
                    // remain, but the total count below limits binding to the current items.
                    mExtraRewardDatas = EndowHelper.GetPreviewEndowItems(extraRewardIds);
                    activityRewardCount = mExtraRewardDatas.Count;
                }

                int rewardCount = 0;
                if (rewardIds?.Count > 0)
                {
                    mRewardDatas = EndowHelper.GetPreviewEndowItems(rewardIds);
                    rewardCount = mRewardDatas.Count;
                }
                
                // Total cells are the extra items plus the normal items; BindRewardItemData splits
                // the indexes at the extra count.
                mLoopScrollRewardList.totalCount = activityRewardCount + rewardCount;
                mLoopScrollRewardList.RefreshCells();
            }
        }
        
        /// <summary>
        /// Collects button keys for a map or expedition unit into showTypes, switching on the unit
        /// type stored in Data. Most branches depend on union membership and relation, and many are
        /// skipped while the player is crossing servers. A key added twice just switches the same
        /// button on again in ShowButtons.
        /// </summary>
        private void GetShowButtonTypes(List<int> showTypes)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            // 如果留言板不为空，都可以看
            var boardComp = unit.GetComponent<MessageBoardComp>();
            // Any unit with a message board gets the Message button, before the type checks and
            // even while crossing.
            if (boardComp != null)
            {
                showTypes.Add((int)BtnType.Message);
            }
            // 跨服期间屏蔽很多按钮
            bool isCrossing = G.Player.GetMeta<SceneMeta>().IsCrossing;
            // The player's union ID; 0 means no union, and several branches below treat it that
            // way.
            long unionId = G.Player.GetMeta<UnionMeta>().UnionID;
            var ownerUnitType = Data.unitData.ownerUnitType;
            switch (Data.unitData.unitType)
            {
                // Case order matters: the guarded case comes first, so a wonder shows nothing
                // beyond Message while crossing.
                case (int)eUnitType.Wonder when isCrossing:
                    break;
                case (int)eUnitType.Wonder:
                {
                    var wonderComp = unit.GetComponent<WonderComp>();
                    var status = wonderComp.WonderStatus;
                    showTypes.Add((int)BtnType.GloryList);
                    showTypes.Add((int)BtnType.Reward);
                    
                    // During sign-up the player's union sees Register or CancelRegister, depending
                    // on whether it has already signed up.
                    if (status == WonderState.SignUp)
                    {
                        if (wonderComp.IsSignUp(unionId))
                        {
                            showTypes.Add((int)BtnType.CancelRegister);
                        }
                        else
                        {
                            showTypes.Add((int)BtnType.Register);
                        }
                    }
                    else if (status == WonderState.Battle)
                    {
                        // In battle, once the boss is dead, attackers and defenders get their own
                        // sets; before that, only signed-up unions can attack or rally against the
                        // boss.
                        if (wonderComp.BossKilled)
                        {
                            //进攻方
                            if (wonderComp.IsAttack(unionId))
                            {
                                showTypes.Add((int)BtnType.Attack);
                                showTypes.Add((int)BtnType.Rally);
                                showTypes.Add((int)BtnType.Scout);
                            }
                            //防守方
                            if (wonderComp.IsDefend(unionId) && UIHelper.IsUnlock(Const.FunctionType.RallyStation))
                            {
                                showTypes.Add((int)BtnType.Garrison);
                                showTypes.Add((int)BtnType.GarrisonList);
                                showTypes.Add((int)BtnType.Rally);
                            }
                        }
                        else if (wonderComp.IsSignUp(unionId))
                        {
                            showTypes.Add((int)BtnType.Attack);
                            showTypes.Add((int)BtnType.Rally);
                        }
                    }

                }
                    break;
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.KvkBarrack:
                case (int)eUnitType.ExpdWonder:
                    // KvK buildings give buttons only to union members during a KvK battle. The
                    // building's BuildingBattleTroopComp says which side the union is on, and
                    // defending also needs the rally station function unlocked.
                    if (unionId == 0 || !mMapSceneHandle.GetSystem<CrossSystem>().InKvkBattle)
                    {
                        break;
                    }
                    var buildingComp = unit.GetComponent<BuildingBattleTroopComp>();
                    if (buildingComp.IsAttack(unionId))
                    {
                        showTypes.Add((int)BtnType.Attack);
                        showTypes.Add((int)BtnType.Rally);
                        showTypes.Add((int)BtnType.Scout);
                    }
                    if (buildingComp.IsDefend(unionId) && UIHelper.IsUnlock(Const.FunctionType.RallyStation))
                    {
                        showTypes.Add((int)BtnType.Garrison);
                        showTypes.Add((int)BtnType.GarrisonList);
                        showTypes.Add((int)BtnType.Rally);
                    }
                    break;
                case (int)eUnitType.City:
                    var cityComp = unit.GetComponent<CityComp>();
                    // The own city gets home actions, with Maintain only while its HP is below
                    // HomecityHP.
                    if (unit.PlayerID == G.PlayerID)
                    {
                        showTypes.Add((int)BtnType.Return);
                        if (cityComp.HomeCityHp < CConstCfg.Instance.HomecityHP)
                        {
                            showTypes.Add((int)BtnType.Maintain);
                        }
                        showTypes.Add((int)BtnType.AssistanceList);

                        if (G.Player.GetMeta<UnionMeta>().HaveUnion)
                        {
                            var classID = G.Player.GetMeta<UnionMeta>().ClassID;
                            // Invite transfer needs a class ID of 4 or more and no crossing.
                            if (!isCrossing && classID >= 4)
                            {
                                showTypes.Add((int)BtnType.InviteTransfer);
                            }
                        }
                        showTypes.Add((int)BtnType.Transfer);
                        // The shield button is left out while the player is invading.
                        if (G.Player.GetMeta<SceneMeta>().IsInvading == false)
                        {
                            showTypes.Add((int)BtnType.Shield);
                        }
                        showTypes.Add((int)BtnType.Skin);
                    }
                    else
                    {
                        if (UIHelper.IsUnlock(Const.FunctionType.Like))
                        {
                            showTypes.Add((int)BtnType.Visit);
                        }
                        if (cityComp.IsHostile(G.PlayerID, G.Player.GetMeta<UnionMeta>().UnionID))
                        {
                            showTypes.Add((int)BtnType.Scout);
                            showTypes.Add((int)BtnType.Rally);
                        }
                        if (cityComp.IsFriendly(G.PlayerID, G.Player.GetMeta<UnionMeta>().UnionID))
                        {
                            showTypes.Add((int)BtnType.AssistanceList);
                            showTypes.Add((int)BtnType.Assistance);
                        }
                    }
                    // Checked after both branches, so every hostile city gets Attack as well.
                    if (unit.GetComponent<CityComp>().IsHostile(G.PlayerID, G.Player.GetMeta<UnionMeta>().UnionID))
                    {
                        showTypes.Add((int)BtnType.Attack);
                    }
                    break;
                // Both boss variants show nothing while crossing, because this guarded case comes
                // before them.
                case (int)eUnitType.OudMonster when isCrossing:
                    break;
                case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.Wonder:
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    var orderCity = mMapSceneHandle.GetUnit(Data.unitData.ownerID)?.GetComponent<WonderComp>();
                    // A wonder's guardian can be attacked only by a union signed up for that
                    // wonder while the wonder is in battle.
                    if (unionMeta.HaveUnion && orderCity?.WonderStatus == WonderState.Battle &&
                        orderCity?.IsSignUp(unionMeta.UnionID) == true)
                    {
                        showTypes.Add((int)BtnType.Attack);
                        showTypes.Add((int)BtnType.Rally);
                    }
                    break;
                }
                // A trap's boss is for its own union only: Rally and Reward.
                case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.ExpdUnionTrap:
                {
                    long unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                    long buildingUnionID = unit.UnionID;
                    if (unionID != 0 && unionID == buildingUnionID)
                    {
                        showTypes.Add((int)BtnType.Rally);
                        showTypes.Add((int)BtnType.Reward);
                    }
                    break;
                }
                case (int)eUnitType.LevelMonster:
                {
                    var monsterComp = unit.GetComponent<MonsterComp>();
                    // Level monsters get buttons by how they were created; a source not listed
                    // gets none.
                    switch (monsterComp.CreateSource)
                    {
                        case MonsterCreateSource.Spawner:
                            if (!isCrossing)
                            {
                                showTypes.Add((int)BtnType.Attack);
                            }
                            break;
                        // An intelligence monster shows buttons only to the player who owns it.
                        case MonsterCreateSource.Intelligence
                            when IntelligenceUtils.IsIntelligenceMonsterOwnPlayer(unit, G.PlayerID):
                            var talentCfgID = monsterComp.GetHeroTalentCfgID();
                            // Trial monsters: too few stars give TalentInfo and HeroStarUp; enough
                            // stars with the trial open give Attack and TalentInfo; enough stars
                            // but not open give TrailOpen and TalentInfo. Example: needs 5 stars
                            // and has 3, so TalentInfo and HeroStarUp. Other intelligence monsters
                            // follow the config's AttackType.
                            if (talentCfgID > 0)
                            {
                                var hero = G.Player.GetMeta<HeroMeta>().GetHeroDataByTalentTrailID(talentCfgID);
                                var needStar = CHeroTalent.I(talentCfgID)?.NeedsStar ?? 0;
                                var haveStar = HeroUtils.GetHaveStar(hero?.starLevel ?? 0, hero?.starStep ?? 0);
                                var isOpen = G.Player.GetMeta<HeroMeta>().IsOpenHeroTalentTrail(talentCfgID);
                                if (haveStar < needStar)
                                {
                                    showTypes.Add((int)BtnType.TalentInfo);
                                    showTypes.Add((int)BtnType.HeroStarUp);
                                }
                                else if (isOpen)
                                {
                                    showTypes.Add((int)BtnType.Attack);

                                    showTypes.Add((int)BtnType.TalentInfo);
                                }
                                else
                                {
                                    showTypes.Add((int)BtnType.TrailOpen);
                                    showTypes.Add((int)BtnType.TalentInfo);
                                }
                            }
                            else
                            {
                                ShowIntelligenceMonsterBtn(showTypes, unit.TypeID);
                            }
                            break;
                        // Activity monsters are hidden while crossing; otherwise they get Attack.
                        case MonsterCreateSource.Activity when isCrossing:
                            break;
                        case MonsterCreateSource.Activity:
                            showTypes.Add((int)BtnType.Attack);
                            break;
                    }
                    break;
                }
                case (int)eUnitType.RallyTarget when isCrossing:
                    break;
                case (int)eUnitType.RallyTarget:
                {
                    // Expedition rally monsters owned by a city give other players no buttons. The
                    // owner gets nothing while the pack's unlock task is unfinished, and Attack
                    // plus Rally once it is done. Any other rally monster gets Rally only.
                    if (CUnitConfigMonster.I(Data.unitData.typeID).MonsterType ==
                        (int)UnitMonsterType.Expdition &&
                        Data.unitData.ownerUnitType == (int)eUnitType.City)
                    {
                        if (unit.OwnerID != G.CityID)
                        {
                            break;
                        }
                        var taskId =
                            CPackRally.I((int)mMapSceneHandle.GetUnit(Data.unitData.unitID).GetComponent<MonsterComp>()
                                .CreateSourceBindID)?.TaskId ?? 0;
                        // A task ID of 0 means the pack needs no task.
                        if (taskId > 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(taskId))
                        {
                            break;
                        }
                        showTypes.Add((int)BtnType.Attack);
                    }

                    showTypes.Add((int)BtnType.Rally);
                    break;
                }
                // Echo monster tiles always get attack, troop view and rally, even while crossing.
                case (int)eUnitType.ExpdMonsterTile:
                    showTypes.Add((int)BtnType.Attack);
                    showTypes.Add((int)BtnType.ViewTroop);
                    showTypes.Add((int)BtnType.Rally);
                    break;
                // The own union's ship gets management buttons and any other ship gets Scout and
                // attack.
                case (int)eUnitType.UnionShip:
                {
                    var unionMeta = G.Player.GetMeta<UnionMeta>();
                    long unionId2 = unionMeta.UnionID;
                    long buildingUnionID2 = unit.UnionID;
                    if (unionId2 != 0 && unionId2 == buildingUnionID2)
                    {
                        // While the ship moves, Speedup is always offered and Stop needs the
                        // building permission.
                        if (unit.GetComponent<MovementComp>().MoveState == MoveState.Moving)
                        {
                            if (unionMeta.CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityBuildingManage))
                            {
                                showTypes.Add((int)BtnType.FlagShip_Stop);
                            }
                            showTypes.Add((int)BtnType.FlagShip_Speedup);
                        }

                        // Maintain reads the ship state from union data, not from the unit.
                        if (unionMeta.ShipState == UnionShipState.Die)
                        {
                            showTypes.Add((int)BtnType.Maintain);
                        }
                        showTypes.Add((int)BtnType.GarrisonList);
                        showTypes.Add((int)BtnType.Garrison);
                        showTypes.Add((int)BtnType.FlagShip_Info);
                    }
                    else
                    {
                        showTypes.Add((int)BtnType.Scout);
                        showTypes.Add((int)BtnType.FlagShip_Atk);
                    }
                }
                    break;
                // A portal can be removed only by its own union, and only when the activity check
                // passes.
                case (int)eUnitType.ExpdTp:
                {
                    if (isCrossing)
                    {
                        break;
                    }
                    var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                    var buildingUnionID = unit.UnionID;
                    // CheckCanRemoveExpdTp returns a code that is used here as a condition, and
                    // OnBtnTrapDemolitionTrigger runs the same check again before removing.
                    if (unionID != 0 && unionID == buildingUnionID &&
                        G.Player.GetMeta<ActivityMeta>().CheckCanRemoveExpdTp(unit.ID))
                    {
                        showTypes.Add((int)BtnType.TrapDemolition);
                    }
                    break;
                }
                case (int)eUnitType.ExpdUnionTrap when isCrossing:
                    break;
                // The own union's trap: Rally while a boss is present, otherwise TrapOpen and,
                // when allowed, TrapDemolition; Enhance and Reward in both cases.
                case (int)eUnitType.ExpdUnionTrap:
                {
                    long unionID = G.Player.GetMeta<UnionMeta>().UnionID;
                    long buildingUnionID = unit.UnionID;
                    if (unionID != 0 && unionID == buildingUnionID)
                    {
                        // A BossID above 0 marks a boss on the trap.
                        var hasTrapBoss = unit.GetComponent<UnionTrapComp>().BossID > 0;
                        if (hasTrapBoss)
                        {
                            showTypes.Add((int)BtnType.Rally);
                        }
                        else
                        {
                            showTypes.Add((int)BtnType.TrapOpen);
                            if (G.Player.GetMeta<UnionMeta>().CheckCanRemoveUnionBuilding(unit.ID))
                            {
                                showTypes.Add((int)BtnType.TrapDemolition);
                            }
                        }
                        showTypes.Add((int)BtnType.TrapEnhance);
                        showTypes.Add((int)BtnType.Reward);
                    }
                    break;
                }
                case (int)eUnitType.RallyTroop:
                {
                    var troop = unit.GetComponent<TroopComp>();
                    // Self and allies can garrison or rally with the troop; enemies can attack,
                    // rally or scout it. Any other relation gets nothing.
                    var relation = UIHelper.GetRelationshipState(troop.PlayerID, troop.UnionID);
                    switch (relation)
                    {
                        case RelationshipState.Self:
                        case RelationshipState.Ally:
                        {
                            showTypes.Add((int)BtnType.Garrison);
                            showTypes.Add((int)BtnType.Rally);
                            showTypes.Add((int)BtnType.GarrisonList);
                        }
                        break;
                        case RelationshipState.Enemy:
                        {
                            showTypes.Add((int)BtnType.Attack);
                            showTypes.Add((int)BtnType.Rally);
                            showTypes.Add((int)BtnType.Scout);
                        }
                        break;
                    }
                }
                    break;
            }
        }

        /// <summary>
        /// Sets the description line from the types stored in Data. A wonder's guardian shows the
        /// intro text only while the wonder is not in battle. Level monsters show the Desc of the
        /// unit looked up by owner ID, when it is set. Expedition rally monsters owned by a city
        /// tell other players whose monster it is and tell the owner which unlock task is still
        /// needed.
        /// </summary>
        private void ShowDescInfo()
        {
            mGoTextDesc.SetActive(false);
            switch (Data.unitData.unitType)
            {
                // A missing wonder leaves the description hidden, as it does during battle.
                case (int)eUnitType.OudMonster when Data.unitData.ownerUnitType == (int)eUnitType.Wonder:
                {
                    var orderCity = mMapSceneHandle.GetUnit(Data.unitData.ownerID);
                    if (orderCity == null || orderCity.GetComponent<WonderComp>().WonderStatus == WonderState.Battle)
                    {
                        break;
                    }
                    mGoTextDesc.SetActive(true);
                    mGARBEZOTextDesc.text = "Text_monster_intro";
                    break;
                }
                case (int)eUnitType.LevelMonster:
                {
                    var monster = mMapSceneHandle.GetUnit(Data.unitData.ownerID);
                    if (monster == null || string.IsNullOrEmpty(monster.UnitConfig.Desc))
                    {
                        break;
                    }
                    mGoTextDesc.SetActive(true);
                    mGARBEZOTextDesc.text = monster.UnitConfig.Desc;
                    break;
                }
                // Other rally monster types leave the description hidden.
                case (int)eUnitType.RallyTarget:
                {
                    if (CUnitConfigMonster.I(Data.unitData.typeID).MonsterType == (int)UnitMonsterType.Expdition &&
                        Data.unitData.ownerUnitType == (int)eUnitType.City)
                    {
                        if (Data.unitData.ownerID != G.CityID)
                        {
                            mGoTextDesc.SetActive(true);
                            var ownerNick = mMapSceneHandle.GetUnit(Data.unitData.ownerID)?.Name ?? "";
                            mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Exclusive_Other_Player_Tips", ownerNick);
                        }
                        else
                        {
                            var taskId = CPackRally
                                .I((int)mMapSceneHandle.GetUnit(Data.unitData.unitID)
                                    .GetComponent<MonsterComp>().CreateSourceBindID)?.TaskId ?? 0;
                            if (taskId > 0 && !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(taskId))
                            {
                                mGoTextDesc.SetActive(true);
                                var desc = LocalizationMgr.Get(UIHelper.GetTaskDesc(CFunctionUnlockTask.I(taskId)));
                                mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Exclusive_Unlock_Battle_Tips", desc);
                            }
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Hides every button, collects the keys to show for the current source, adds the map mark
        /// key, switches on each collected button and prepares the extra content some of them need.
        /// It ends by setting the gray state of Attack and Rally for a shocked player's city.
        /// </summary>
        void ShowButtons()
        {
            // The using declaration disposes the pooled list handle when the method returns, on
            // early returns as well.
            using var pool = ListPool<int>.Get(out var showTypes);
            
            // Every button starts hidden, so only keys collected below end up visible.
            foreach (var btn in mAllBtns.Values)
            {
                btn.SetActive(false);
            }
            switch (Data.dataSource)
            {
                case UIMapUnitInfoData.DataSource.MapUnit:
                case UIMapUnitInfoData.DataSource.ExpdUnit:
                    GetShowButtonTypes(showTypes);
                    break;
                // Ocean points always allow Transfer. Flagship go and transfer also need a union
                // ship, a class ID of 4 or more, and a ship that is not under repair.
                case UIMapUnitInfoData.DataSource.OceanSurface:
                    showTypes.Add((int)BtnType.Transfer);
                    var unionInfo = G.Player.GetMeta<UnionMeta>();
                    var classId = unionInfo.ClassID;
                    // 4,5为种族先锋和狼牙军团，确保只有盟主，副盟主，长老有这两个按钮
                    if (unionInfo.UnionShipId > 0 && classId >= 4 && unionInfo.ShipState != UnionShipState.Repair)
                    {
                        showTypes.Add((int)BtnType.FlagShip_Go);
                        showTypes.Add((int)BtnType.FlagShip_transfer);
                    }
                    break;
                // Tasks that are missing, gated by an unfinished unlock task, or of an unlisted
                // type return early, which leaves every button hidden.
                case UIMapUnitInfoData.DataSource.Intelligence:
                    var taskCfg = CIntelligenceTask.I(Data.intelligenceData.taskCfgID);
                    if (taskCfg == null)
                    {
                        return;
                    }
                    var unlockTaskID = taskCfg.TaskID;
                    if (unlockTaskID > 0 &&
                        !G.Player.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(unlockTaskID))
                    {
                        return;
                    }
                    var type = (IntelligenceTaskType) taskCfg.Type;
                    switch (type)
                    {
                        case IntelligenceTaskType.CollectResource:
                        {
                            showTypes.Add((int)BtnType.Collect);
                        }
                            break;
                        case IntelligenceTaskType.KillPirate:
                        case IntelligenceTaskType.KillMonster:
                        case IntelligenceTaskType.KillActvMonster:
                        case IntelligenceTaskType.KillActvDwarfMonster:
                        case IntelligenceTaskType.HeroVerifyMonster:
                        {
                            // Only tasks that parse to a monster get buttons, chosen by the
                            // monster config's AttackType.
                            var (isMonster, monsterCfg) =
                                IntelligenceUtils.ParseMonsterInfo(Data.intelligenceData.taskCfgID);
                            if (isMonster)
                            {
                                ShowIntelligenceMonsterBtn(showTypes, monsterCfg.ID);
                            }
                        }
                            break;
                        // Same star and trial rules as for level monsters created by intelligence,
                        // read from the task's monster unit.
                        case IntelligenceTaskType.HeroTalentTrail:
                        {
                            var monster = mMapSceneHandle.GetUnit(Data.intelligenceData.monsterUnitID);
                            if (monster == null)
                            {
                                break;
                            }
                            var talentCfgID = monster!.GetComponent<MonsterComp>().GetHeroTalentCfgID();
                            var hero = G.Player.GetMeta<HeroMeta>().GetHeroDataByTalentTrailID(talentCfgID);
                            var needStar = CHeroTalent.I(talentCfgID)?.NeedsStar ?? 0;
                            var haveStar = HeroUtils.GetHaveStar(hero?.starLevel ?? 0, hero?.starStep ?? 0);
                            var isOpen = G.Player.GetMeta<HeroMeta>().IsOpenHeroTalentTrail(talentCfgID);
                            if (haveStar < needStar)
                            {
                                showTypes.Add((int)BtnType.TalentInfo);
                                showTypes.Add((int)BtnType.HeroStarUp);
                            }
                            else if (isOpen)
                            {
                                showTypes.Add((int)BtnType.Attack);

                                showTypes.Add((int)BtnType.TalentInfo);
                            }
                            else
                            {
                                showTypes.Add((int)BtnType.TrailOpen);
                                showTypes.Add((int)BtnType.TalentInfo);
                            }
                            break;
                        }
                        default:
                            return;
                    }
                    break;
            }

            // The map mark button needs the MapMark function and is not offered for expedition
            // unit types or rally troops. Ocean and intelligence data, whose unitData is null,
            // read the type as 0 and still qualify.
            var unitType = Data.unitData?.unitType ?? 0;
            if (UIHelper.IsUnlock(Const.FunctionType.MapMark) && 
                !Const.CUnitType.ExpdUnitTypes.Contains(unitType) && unitType != (int)eUnitType.RallyTroop)
            {
                showTypes.Add((int)BtnType.MarkPoint);
            }
            // Keys with no entry in mAllBtns are skipped by TryGetValue.
            foreach (var type in showTypes)
            {
                if (mAllBtns.TryGetValue(type, out var btn))
                {
                    btn.SetActive(true);
                    switch ((BtnType)type)
                    {
                        // Maintain serves two units: the own city pays gems through RecoverCityHp,
                        // and the union ship pays its level's build cost through RepairUnionShip.
                        case BtnType.Maintain when Data.unitData.unitType == (int)eUnitType.City:
                            mMaintainGemCost.ShowGem(CConstCfg.Instance.HomecityHPRecoverCost, RecoverCityHp);
                            break;
                        // The ship's level config is read with the type ID stored in Data.
                        case BtnType.Maintain when Data.unitData.unitType == (int)eUnitType.UnionShip:
                        {
                            var cfg = CUnionShipLevel.I(Data.unitData.typeID);
                            mMaintainGemCost.Show(1024,
                                cfg.BuildCost, RepairUnionShip);
                            break;
                        }
                        // The scout cost label shows ScoutCostGoldCount through ExchangeValue.
                        case BtnType.Scout:
                            mGARBEZOTextScoutCost.text =
                                UIHelper.ExchangeValue((long)CConstCfg.Instance.ScoutCostGoldCount, 1);
                            ShowScoutCostText();
                            break;
                    }
                }
            }
            // Runs after the buttons are on so the gray state applies to what is visible.
            RefreshShockAttackButton();
        }
        
        /// <summary>
        /// Clears the gray first, then grays Attack and Rally when the map unit is a city whose
        /// stored owner ID matches the player's shock target. The buttons stay clickable; their
        /// handlers check unit.PlayerID again and show a tip.
        /// </summary>
        private void RefreshShockAttackButton()
        {
            UIHelper.SetGray(mBtnAttack, false);
            UIHelper.SetGray(mBtnBtnRally, false);
            // Any source other than MapUnit, or any non-city unit, keeps both buttons ungrayed.
            if (Data.dataSource != UIMapUnitInfoData.DataSource.MapUnit ||
                Data.unitData == null ||
                Data.unitData.unitType != (int)eUnitType.City) return;
            // A shock target ID of 0 means there is no target.
            var id = G.Player.GetMeta<BuffMeta>().GetShockPlayerID();
            if (id == 0 || id != Data.unitData.ownerID) return;
            UIHelper.SetGray(mBtnAttack, true);
            UIHelper.SetGray(mBtnBtnRally, true);
        }

        /// <summary>
        /// Routes Attack for a map or expedition unit by its stored type. Most paths go through
        /// HandleProtectStageAttack, and the specific creators each run their own checks before
        /// opening the troop panel. Unknown types only log an error.
        /// </summary>
        private void HandleMapUnitAttack()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            switch (Data.unitData.unitType)
            {
                // Wonders pass through CreateTroopToWonder, which checks union merge and battle
                // status.
                case (int)eUnitType.Wonder:
                    HandleProtectStageAttack(() => CreateTroopToWonder(isAttacker: true));
                    break;
                // Only a wonder's guardian can be attacked from here; other bosses stop silently.
                case (int)eUnitType.OudMonster:
                    if (Data.unitData.ownerUnitType != (int)eUnitType.Wonder)
                    {
                        break;
                    }
                    // The union merge check blocks the guardian attack before any protect stage
                    // prompt.
                    if (G.Player.GetMeta<ActivityMeta>().InUnionMerge())
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenUnionMerge);
                        break;
                    }
                    HandleProtectStageAttack(OpenCreateTroopPanel);
                    break;
                // KvK buildings and the expedition throne go through CreateTroopToKvkBuilding as
                // attacker.
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.KvkBarrack:
                case (int)eUnitType.ExpdWonder:
                    HandleProtectStageAttack(() => CreateTroopToKvkBuilding(isAttacker: true));
                    break;
                // A city owned by the player's shock target gets a tip instead of a troop panel.
                case (int)eUnitType.City:
                {
                    var shockTargetId = G.Player.GetMeta<BuffMeta>().GetShockPlayerID();
                    if (shockTargetId != 0 && shockTargetId == unit.PlayerID)
                    {
                        UIHelper.PopTips(LocalizationMgr.Format("Text_HeroSkill_UnableToSeekRevenge_Tips", unit.Name));
                    }
                    else
                    {
                        HandleProtectStageAttack(OpenCreateTroopPanel);
                    }
                }
                    break;
                // A level monster owned by an intelligence task already has a troop, so the popup
                // shows the error and closes.
                case (int)eUnitType.LevelMonster:
                    if (Data.unitData.ownerUnitType == (int)eUnitType.Intelligence)
                    {
                        UIHelper.PopErrCodeTips(ErrCode.ErrCodeIntelligenceAlreadyHasTroop);
                        CloseSelf();
                        break;
                    }
                    OpenCreateTroopPanel();
                    break;
                // Echo monsters open the troop panel directly, with no protect stage check.
                case (int)eUnitType.ExpdMonsterTile:
                    OpenCreateTroopPanel();
                    break;
                // Only expedition-type rally monsters can be attacked, and another player's
                // city-owned one gets a tip and closes the popup.
                case (int)eUnitType.RallyTarget:
                {
                    if (CUnitConfigMonster.I(Data.unitData.typeID).MonsterType != (int)UnitMonsterType.Expdition)
                    {
                        break;
                    }
                    if (unit.OwnerUnitType == (int)eUnitType.City && unit.OwnerID != G.CityID)
                    {
                        var ownerID = unit.OwnerID;
                        var ownerNick = mMapSceneHandle.GetUnit(ownerID)?.Name ?? "";
                        UIHelper.PopTips(
                            LocalizationMgr.Format("Text_Exclusive_Rally_Need_Player_Tips", ownerNick));
                        CloseSelf();
                        return;
                    }
                    OpenCreateTroopPanel();
                    break;
                }
                // Rally troops go through CreateTroopToExpdTile, which needs a union and no
                // crossing.
                case (int)eUnitType.RallyTroop:
                    HandleProtectStageAttack(() => CreateTroopToExpdTile(isAttacker: true));
                    break;
                default:
                    D.I?.ErrorFormat($"Unhandled unit type for attack: {Data.unitData.unitType}");
                    break;
            }
        }
        
        /// <summary>
        /// Attack panels always open with the attacker flag set.
        /// </summary>
        private void OpenCreateTroopPanel()
        {
            OpenCreateTroopPanelWithAttacker(isAttacker: true);
        }
        
        /// <summary>
        /// Stops if the troop queue check fails, and passes a max soldier count of 0 otherwise.
        /// </summary>
        private void OpenCreateTroopPanelWithAttacker(bool isAttacker)
        {
            if (!TroopUnitHelper.CheckTroopQueue())
            {
                return;
            }
            OpenCreateTroopPanelWithMaxSoldierCount(0, isAttacker);
        }

        /// <summary>
        /// Builds the troop target from Data and the live unit. Relation starts as Enemy and
        /// becomes Friend for a friendly city, the own union's ship, or a building troop type
        /// defended by the own union. In expedition data the nearest portal ID is added. The target
        /// may then be redirected, as the cases below show. If the unit is gone, the popup closes
        /// and null is returned.
        /// </summary>
        private TargetInfoData GetTargetInfoData()
        {
            var unitData = Data.unitData;
            var relation = TargetRelationType.Enemy;
            var targetUnit = mMapSceneHandle.GetUnit(unitData.unitID);
            if (targetUnit == null)
            {
                CloseSelf();
                return null;
            }

            var unitType = targetUnit.UnitType;
            var skinID = targetUnit?.SkinID ?? 0;

            // The player's union ID is used for every relation test below.
            var unionID = G.Player.GetMeta<UnionMeta>().UnionID;
            switch (unitType)
            {
                case (int)eUnitType.City:
                    if (targetUnit.GetComponent<CityComp>().IsFriendly(G.PlayerID, unionID))
                    {
                        relation = TargetRelationType.Friend;
                    }
                    break;
                case (int)eUnitType.UnionShip:
                    if (targetUnit.GetComponent<UnionShipComp>().UnionID == unionID)
                    {
                        relation = TargetRelationType.Friend;
                    }
                    break;
                // Only types in BuildingTroopTypes are checked for a defending union; every other
                // type stays Enemy.
                default:
                    if (Const.CUnitType.BuildingTroopTypes.Contains(unitType) &&
                        targetUnit.GetComponent<BuildingBattleTroopComp>().DefendUnionId == unionID)
                    {
                        relation = TargetRelationType.Friend;
                    }
                    break;
            }

            // Stays 0 outside expedition data, which callers read as no portal.
            long expdTpUnitID = 0;
            if (Data.dataSource == UIMapUnitInfoData.DataSource.ExpdUnit)
            {
                expdTpUnitID = TroopUnitHelper.GetNearestExpdTpUnitID(mSceneID);
            }
                
            var targetInfoData = new TargetInfoData
            {
                unitType = unitData.unitType,
                typeID = unitData.typeID,
                unitID = unitData.unitID,
                ownerID = unitData.ownerID,
                ownerUnitType = unitData.ownerUnitType,
                ownerTypeID = unitData.ownerTypeID,
                relation = relation,
                skinId = skinID,
                expdTpUnitID = expdTpUnitID,
                mailbox =  targetUnit.MailBox
            };
            
            // Example of the wonder redirect: a wonder of type 30 whose boss unit has type 12
            // becomes unitID = BossUnitId, unitType OudMonster and typeID 12, with ownerUnitType
            // Wonder and ownerTypeID 30.
            switch (unitData.unitType)
            {
                // 如果点击的是神迹unit，那么实际创建troop目标是守护者的medium unit
                case (int)eUnitType.Wonder:
                {
                    var wonderComp = targetUnit.GetComponent<WonderComp>();
                    if (!wonderComp.BossKilled && wonderComp.BossUnitId != 0)
                    {
                        var boss = mMapSceneHandle.GetUnit(wonderComp.BossUnitId);
                        if (boss != null)
                        {
                            targetInfoData.ownerUnitType = targetInfoData.unitType;
                            targetInfoData.ownerTypeID = targetInfoData.typeID;
                            targetInfoData.unitID = wonderComp.BossUnitId;
                            targetInfoData.unitType = (int)eUnitType.OudMonster;
                            targetInfoData.typeID = boss.TypeID;
                        }
                        else
                        {
                            // A boss ID with no unit closes the popup, though the wonder target is
                            // still returned.
                            CloseSelf();
                        }
                    }
                }
                    break;
                // An expedition rally troop is replaced by the unit it targets, including that
                // unit's mailbox, and becomes Friend when the own union defends it.
                case (int)eUnitType.RallyTroop:
                {
                    if (Data.dataSource == UIMapUnitInfoData.DataSource.ExpdUnit)
                    {
                        var rallyTroop = targetUnit.GetComponent<TroopComp>();
                        var target = mMapSceneHandle.GetUnit(rallyTroop.TargetID);
                        if (target != null)
                        {
                            targetInfoData.unitID = target.ID;
                            targetInfoData.unitType = target.UnitType;
                            targetInfoData.typeID = target.TypeID;
                            targetInfoData.mailbox = target.MailBox;
                            if (target.GetComponent<BuildingBattleTroopComp>().DefendUnionId == unionID)
                            {
                                targetInfoData.relation = TargetRelationType.Friend;
                            }
                        }
                    }
                    break;
                }
                // A union trap is replaced by its boss, with the trap recorded as owner.
                case (int)eUnitType.ExpdUnionTrap:
                {
                    var trapUnit = targetUnit.GetComponent<UnionTrapComp>();
                    var bossUnit = mMapSceneHandle.GetUnit(trapUnit.BossID);
                    if (bossUnit != null)
                    {
                        targetInfoData.ownerUnitType = targetInfoData.unitType;
                        targetInfoData.ownerTypeID = targetInfoData.typeID;
                        targetInfoData.unitID = trapUnit.BossID;
                        targetInfoData.unitType = (int)eUnitType.OudMonster;
                        targetInfoData.typeID = bossUnit.TypeID;
                    }
                    else
                    {
                        // If the boss is missing, the popup closes, but the trap target is still
                        // returned.
                        CloseSelf();
                    }
                    break;
                }
            }
            return targetInfoData;
        }

        /// <summary>
        /// Builds the troop creation data, adds recommended heroes for activity monsters and for
        /// monsters bound to a pack owned by the player's city, blocks portal-based troops while
        /// crossing, then opens UIMapCreateTroop and closes the popup.
        /// </summary>
        private void OpenCreateTroopPanelWithMaxSoldierCount(int maxSoldierCount, bool isAttacker)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            
            // Target and power are taken before the panel opens, so the panel never reads the
            // popup's state.
            var targetInfoData = GetTargetInfoData();
            long targetPower = UnitHelper.GetTargetPower(unit);
            UIMapCreateTroopData uiCreateTroopData = new UIMapCreateTroopData
            {
                createData = new UITroopCreateDataMapUnit(targetInfoData)
                {
                    MaxSoldierCount = maxSoldierCount,
                    SceneId = mSceneID,
                    TargetPower = targetPower,
                    IsAttacker = isAttacker,
                }
            };

            // Activity level monsters merge their recommended hero IDs into the set.
            if (unit.UnitType == (int)eUnitType.LevelMonster)
            {
                var monsterComp = unit.GetComponent<MonsterComp>();
                if (monsterComp.CreateSource == MonsterCreateSource.Activity)
                {
                    var heroCfgIds = monsterComp.GetActivityRecommendHeroCfgIds();
                    if (heroCfgIds != null)
                    {
                        uiCreateTroopData.createData.RecommendHeroCfgIds.UnionWith(heroCfgIds);
                    }
                }
            }

            // A troop that would start from an expedition portal cannot be made while crossing.
            if (targetInfoData?.expdTpUnitID > 0 && G.Player.GetMeta<SceneMeta>().IsCrossing)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeAlreadyInCrossing);
                return;
            }

            // Rally troops skip the pack lookup below, since they carry no MonsterComp binding.
            if (unit.UnitType == (int)eUnitType.RallyTroop)
            {
                WndMgr.Show<UIMapCreateTroop>(uiCreateTroopData);
                CloseSelf();
                return;
            }
                
            // When the player's own city owns the unit, its pack config adds a hero and the task
            // ID.
            if (unit.OwnerUnitType == (int)eUnitType.City && unit.OwnerID == G.CityID)
            {
                var packReallyCfg =
                    CPackRally.I((int)unit.GetComponent<MonsterComp>().CreateSourceBindID);
                if (packReallyCfg?.HeroID > 0)
                {
                    uiCreateTroopData.createData.RecommendHeroCfgIds.Add(packReallyCfg.HeroID);
                }

                if (packReallyCfg?.TaskId > 0)
                {
                    uiCreateTroopData.createData.TaskId = packReallyCfg.TaskId;
                }
            }
            WndMgr.Show<UIMapCreateTroop>(uiCreateTroopData);
            CloseSelf();
        }

        /// <summary>
        /// Decides how a hostile action starts. A target city in protect stage only shows a tip. A
        /// protected player gets a confirm box and the action runs on confirm. Otherwise it runs at
        /// once.
        /// </summary>
        private void HandleProtectStageAttack(Action onConfirm)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            // A unit whose CityComp lookup gives null counts as not protected.
            if (unit.GetComponent<CityComp>()?.InProtectStage ?? false)
            {
                UIHelper.PopTips("Text_protect_tips1");
            }
            else if (G.InProtectStage)
            {
                // The action runs only from the box's confirm callback, which may come after the
                // popup has closed.
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title","Text_protect_promotion", () => onConfirm?.Invoke());
            }
            else
            {
                onConfirm?.Invoke();
            }
        }

        /// <summary>
        /// Starts the intelligence task by its task ID, as a rally when isRally is true, then
        /// closes the popup.
        /// </summary>
        private void HandleIntelligenceAttack(bool isRally = false)
        {
            mMapSceneHandle.GetSystem<IntelligenceSystem>().StartTask(Data.intelligenceData.taskID, isRally);
            CloseSelf();
        }

        /// <summary>
        /// Opens the glory list for a wonder with a known config; the popup stays open.
        /// </summary>
        private void OnBtnBtnGloryListTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.Wonder)
            {
                return;
            }

            var wonderCfg = CUnitConfigWonder.I(unit.TypeID);
            if (wonderCfg == null)
            {
                return;
            }

            WndMgr.Show<UIMapWonderGloryList>(new UIMapWonderGloryListData()
            {
                unitID = unit.ID
            });
        }
        
        /// <summary>
        /// Sends the invite for union teleport; the popup stays open.
        /// </summary>
        private void OnBtnBtnInviteTransferTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ReqInviteUnionTeleport();
        }

        /// <summary>
        /// Opens the union ship window only for a player in a union.
        /// </summary>
        private void OnBtnBtnFlagShipInfoTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.HaveUnion)
            {
                WndMgr.Show<UIAllianceShip>();
            }
        }

        
        /// <summary>
        /// Moves the union ship to the clicked ocean point. The player must be in the ship's scene,
        /// the ship must exist here, and it must be neither fighting nor destroyed; each failed
        /// check shows its error and keeps the popup open.
        /// </summary>
        private void OnBtnBtnFlagShipGoTrigger(GameObject go, PointerEventData data)
        {
            var sceneMeta = G.Player.GetMeta<SceneMeta>();
            var unionMeta = G.Player.GetMeta<UnionMeta>();

            // A scene mismatch is reported as a crossing error.
            if (!sceneMeta.IsSceneMatched(unionMeta.UnionShipServerId, unionMeta.UnionShipSceneId))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }
            var unit = mMapSceneHandle.GetUnit(unionMeta.UnionShipId);
            var comp = unit?.GetComponent<UnionShipComp>();
            if (unit == null || comp == null)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnitNotExisted);
                return;
            }

            // A fighting ship cannot change target, and a destroyed ship cannot move.
            if (comp.ShipState == UnionShipState.Fighting)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipBattleNotAllowChangeTarget);
                return;
            }

            if (comp.ShipState == UnionShipState.Die)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipDestroyed);
                return;
            }

            // The request's result goes to CheckErrorCode, and the popup closes whatever the
            // result.
            UIHelper.CheckErrorCode(unionMeta.ReqUnionShipMove(Data.oceanSurfaceData.position));
            CloseSelf();
        }

        /// <summary>
        /// Checks that the ship can teleport, then hands the teleport to the ocean data's callback.
        /// The popup closes only when every check passes.
        /// </summary>
        private void OnBtnBtnFlagShipTransferTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.UnionShipId == 0)
            {
                return;
            }

            if (!G.Player.GetMeta<SceneMeta>().IsSceneMatched(unionMeta.UnionShipServerId, unionMeta.UnionShipSceneId))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }
            var unit = mMapSceneHandle.GetUnit(unionMeta.UnionShipId);
            if (unit == null)
            {
                return;
            }
            var unionShipComp = unit.GetComponent<UnionShipComp>();
            // Assistance troops on board block the teleport.
            if (unionShipComp.HasAssistanceTroop)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipTeleportHasAssistance);
                return;
            }

            var shipState = unionShipComp.ShipState;
            if (shipState == UnionShipState.Fighting)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipTeleportInFighting);
                return;
            }

            // Destroyed and repairing ships share one error code.
            if (shipState == UnionShipState.Die || shipState == UnionShipState.Repair)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipTeleportInDie);
                return;
            }
            // Only ocean data carries the teleport callback.
            if (Data.dataSource == UIMapUnitInfoData.DataSource.OceanSurface)
            {
                Data.oceanSurfaceData.onTeleportShip?.Invoke();
            }
            CloseSelf();
        }

        private void OnBtnBtnFlagShipStopTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqUnionShipStopMove());
            CloseSelf();
        }

        /// <summary>
        /// Speeds up the union ship through the helper; the popup stays open.
        /// </summary>
        private void OnBtnBtnFlagShipSpeedupTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (unionMeta.UnionShipId == 0)
            {
                return;
            }
            TroopUnitHelper.SpeedUpUnionShip(mMapSceneHandle, unionMeta.UnionShipId);

        }
        
        /// <summary>
        /// Attacks another union's ship with the player's own ship. Union and ship are required.
        /// Checks on the ship itself run only when it is found in this scene. The request goes out
        /// after all checks pass, and the popup then closes.
        /// </summary>
        private void OnBtnBtnFlagShipAtkTrigger(GameObject go, PointerEventData data)
        {
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }
            if (unionMeta.UnionShipId == 0)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipNotExisted);
                return;
            }
            // A ship not found in this scene skips the state, distance and protect checks.
            var unit = mMapSceneHandle.GetUnit(unionMeta.UnionShipId);
            if (unit != null)
            {
                var unionShipComp = unit.GetComponent<UnionShipComp>();
                if (unionShipComp.ShipState == UnionShipState.Fighting)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipBattleNotAllowChangeTarget);
                    return;
                }
                if (unionShipComp.ShipState == UnionShipState.Die)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipDestroyed);
                    return;
                }
                // The distance between the own ship and the target's stored position must not
                // exceed TroopPursueDistance.
                if (Vector3.Distance(unit.Position, Data.unitData.position.Pos3) >
                    CConstCfg.Instance.TroopPursueDistance)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipAttackRangeError);
                    return;
                }

                // A ship under protection cannot attack.
                if (unit.GetComponent<ShieldComp>().InProtectStage)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipAttackInProtect);
                    return;
                }
                    
            }
            // The request takes the stored unit ID and type, not the live unit.
            UIHelper.CheckErrorCode(unionMeta.ReqAttackOtherUnionShip(Data.unitData.unitID, Data.unitData.unitType));
            CloseSelf();
        }

        /// <summary>
        /// Enters the home state as a detached task and closes the popup.
        /// </summary>
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            GameApp.I.GetModule<GameStateModule>().EnterHome().Forget();
            CloseSelf();
        }
        /// <summary>
        /// Opens the skin window and closes the popup.
        /// </summary>
        private void OnBtnBtnSkinTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIPlayerSkin>();
            CloseSelf();
        }

        /// <summary>
        /// The visit runs detached and the popup closes at once. VisitAsync is static and reads
        /// only its arguments, so closing the popup does not affect it.
        /// </summary>
        private void OnBtnVisitTrigger(GameObject go, PointerEventData data)
        {
            VisitAsync(mMapSceneHandle, Data.unitData.unitID).Forget();
            CloseSelf();
        }
        
        /// <summary>
        /// Exceptions are logged rather than escaping the fire-and-forget task. A unit with no
        /// player ID is not visited.
        /// </summary>
        private static async UniTaskVoid VisitAsync(MapSceneHandle sceneHandle, long visitUnitID)
        {
            try
            {
                var unit = sceneHandle.GetUnit(visitUnitID);
                // The filter passed to the helper matches only the player read here.
                if (unit != null && unit.PlayerID != 0)
                {
                    var playerID = unit.PlayerID;
                    await UIHelper.GoToVisitPlayerAsync(playerID, visitUnitID, fPlayerID => fPlayerID == playerID);
                }
            }
            catch (Exception e)
            {
                D.I?.Error("visit player error.", e);
            }
        }
        
        /// <summary>
        /// Routes Attack by data source. Ocean points do nothing. An intelligence talent trial must
        /// be open before the task starts.
        /// </summary>
        private void OnBtnAttackTrigger(GameObject go, PointerEventData data)
        {
            switch (Data.dataSource)
            {
                case UIMapUnitInfoData.DataSource.MapUnit:
                case UIMapUnitInfoData.DataSource.ExpdUnit:
                    HandleMapUnitAttack();
                    break;
                case UIMapUnitInfoData.DataSource.OceanSurface:
                    break;
                // Tasks that are not talent trials start right away.
                case UIMapUnitInfoData.DataSource.Intelligence:
                    var taskCfg = CIntelligenceTask.I(Data.intelligenceData.taskCfgID);
                    // When the trial monster is missing, the open check is skipped and the task
                    // starts anyway.
                    if (taskCfg != null && taskCfg.Type == (int)IntelligenceTaskType.HeroTalentTrail)
                    {
                        var monster = mMapSceneHandle.GetUnit(Data.intelligenceData.monsterUnitID);
                        if (monster != null)
                        {
                            var talentCfgID = monster!.GetComponent<MonsterComp>().GetHeroTalentCfgID();
                            if (!G.Player.GetMeta<HeroMeta>().IsOpenHeroTalentTrail(talentCfgID))
                            {
                                UIHelper.PopErrCodeTips(ErrCode.ErrCodeHeroTalentTrailNotOpen);
                                break;
                            }
                        }
                    }
                    HandleIntelligenceAttack();
                    break;
            }
        }

        /// <summary>
        /// Routes Garrison by unit type through HandleProtectStageAttack with the attacker flag
        /// off. The popup closes right after, even while a confirm box waits; its callback runs
        /// later.
        /// </summary>
        private void OnBtnGarrisonTrigger(GameObject go, PointerEventData data)
        {
            if (mMapSceneHandle.GetUnit(Data.unitData.unitID) == null)
            {
                return;
            }
            
            // Types not listed here do nothing, and the popup still closes.
            switch (Data.unitData.unitType)
            {
                case (int)eUnitType.Wonder:
                    HandleProtectStageAttack(() => CreateTroopToWonder(isAttacker: false));
                    break;
                case (int)eUnitType.UnionShip:
                    HandleProtectStageAttack(CreateTroopToUnionShip);
                    break;
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.KvkBarrack:
                case (int)eUnitType.ExpdWonder:
                    HandleProtectStageAttack(() => CreateTroopToKvkBuilding(isAttacker: false));
                    break;
                case (int)eUnitType.RallyTroop:
                    HandleProtectStageAttack(() => CreateTroopToExpdTile(isAttacker: false));
                    break;
            }
            CloseSelf();
        }

        /// <summary>
        /// Opens a wonder troop panel only outside a union merge and while the wonder is in battle;
        /// each failure shows its own error.
        /// </summary>
        private void CreateTroopToWonder(bool isAttacker)
        {
           
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            // The merge check comes first, so a merge error hides the battle status error.
            if (G.Player.GetMeta<ActivityMeta>().InUnionMerge())
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenUnionMerge);
                return;
            }

            // Status is read from the live WonderComp, not from Data.
            if (unit.GetComponent<WonderComp>().WonderStatus != WonderState.Battle)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeTroopWonderBattleStatusError);
                return;
            }
            OpenCreateTroopPanelWithAttacker(isAttacker);
        }

        /// <summary>
        /// A rally troop panel needs a union and no crossing.
        /// </summary>
        private void CreateTroopToExpdTile(bool isAttacker)
        {
            var targetUnit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (targetUnit == null)
            {
                return;
            }

            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }

            // Crossing is checked after union membership, so a player without a union sees that
            // error first.
            if (G.Player.GetMeta<SceneMeta>().IsCrossing)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeAlreadyInCrossing);
                return;
            }
            
            OpenCreateTroopPanelWithAttacker(isAttacker);
        }

        /// <summary>
        /// A KvK building panel needs a union and an active KvK battle.
        /// </summary>
        private void CreateTroopToKvkBuilding(bool isAttacker)
        {
            var targetUnit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (targetUnit == null)
            {
                return;
            }

            var unionMeta = G.Player.GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }

            // The battle flag comes from the scene's CrossSystem.
            if (!mMapSceneHandle.GetSystem<CrossSystem>().InKvkBattle)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeKvkBattleNotInBattle);
                return;
            }
            
            OpenCreateTroopPanelWithAttacker(isAttacker);
        }

        /// <summary>
        /// Garrisoning the union ship needs the ship to be the own union's and close enough to the
        /// own city.
        /// </summary>
        private void CreateTroopToUnionShip()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            var unionId = G.Player.GetMeta<UnionMeta>().UnionID;
            // Another union's ship returns quietly with no tip.
            if (unit.UnionID != unionId)
            {
                return;
            }
            // 判断自己主城与驻守的船的距离，太远无法驻守
            if (Vector3.Distance(G.CityPosition, unit.Position) >
                CConstCfg.Instance.FlagShipGarrisonDistance)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeUnionShipGarrisonRangeError);
                return;
            }
            // Garrison panels open with the attacker flag off.
            OpenCreateTroopPanelWithAttacker(isAttacker: false);
        }

        /// <summary>
        /// Opens the garrison list for the current unit.
        /// </summary>
        private void OnBtnGarrisonListTrigger(GameObject go, PointerEventData data)
        {
            ShowUIAllianceGarrisonDetailed();
        }

        /// <summary>
        /// Shows the garrison list for buildings and ships by their own mailbox. A rally troop
        /// shows the list of the unit it targets, when that unit exists.
        /// </summary>
        private void ShowUIAllianceGarrisonDetailed()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            var unitType = unit.UnitType;
            var mailBox = unit.MailBox;
            switch (unitType)
            {
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.Wonder:
                case (int)eUnitType.UnionShip:
                case (int)eUnitType.KvkBarrack:
                case (int)eUnitType.ExpdWonder:
                    WndMgr.Show<UIAllianceGarrisonDetailed>(new UIAllianceGarrisonDetailedData()
                    {
                        mailBox = mailBox,
                        unitID = unit.ID,
                        unitType = unit.UnitType,
                        isAttacker = false,
                    });
                    break;
                // A missing target shows no list.
                case (int)eUnitType.RallyTroop:
                    var troopComp = unit.GetComponent<TroopComp>();
                    var target = mMapSceneHandle.GetUnit(troopComp.TargetID);
                    if (target != null)
                    {
                        WndMgr.Show<UIAllianceGarrisonDetailed>(new UIAllianceGarrisonDetailedData()
                        {
                            mailBox = target.MailBox,
                            unitID = target.ID,
                            unitType = target.UnitType,
                            isAttacker = false,
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the reward window for a wonder or a trap; a trap's boss opens the trap window on
        /// its reward tab as well.
        /// </summary>
        private void OnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            var ownerUnitType = Data.unitData.ownerUnitType;
            switch (unit.UnitType)
            {
                case (int)eUnitType.Wonder:
                    var wonderComp = unit.GetComponent<WonderComp>();
                    WndMgr.Show<UIMapWonderReward>(new UIMapWonderRewardData()
                    {
                        UnitID = unit.ID,
                        TypeID = unit.TypeID,
                        SeasonNum = wonderComp.SeasonNum
                    });
                    break;
                // Both trap cases open the same tab.
                case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.ExpdUnionTrap:
                    WndMgr.Show<UIAllianceTrap>(new UIAllianceTrapData()
                    {
                        selectedTab = UIAllianceTrap.TabType.Reward
                    });
                    break;
                case (int)eUnitType.ExpdUnionTrap:
                    WndMgr.Show<UIAllianceTrap>(new UIAllianceTrapData()
                    {
                        selectedTab = UIAllianceTrap.TabType.Reward
                    });
                    break;
            }
        }
        
        /// <summary>
        /// A protected city cannot be scouted. In expedition data a rally troop's scout goes to its
        /// target. A protected player first sees a confirm box with the gold cost. The closure
        /// captures the local unit, so it scouts the redirected target.
        /// </summary>
        private void OnBtnScoutTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            // Only cities are checked for protection here.
            if (unit.UnitType == (int)eUnitType.City &&
                unit.GetComponent<CityComp>().InProtectStage)
            {
                UIHelper.PopTips("Text_Unable_Scout");
                return;
            }

            // If the target is missing, the troop itself is scouted.
            if (unit.UnitType == (int)eUnitType.RallyTroop && Data.dataSource == UIMapUnitInfoData.DataSource.ExpdUnit)
            {
                var troop = unit.GetComponent<TroopComp>();
                var target = mMapSceneHandle.GetUnit(troop.TargetID);
                if (target != null)
                {
                    unit = target;
                }
            }

            // While the player is protected, scouting waits for confirmation; otherwise the
            // request goes out at once.
            if (G.InProtectStage)
            {
                var msg = LocalizationMgr.Format("Text_explore_scout_spend",
                    CConstCfg.Instance.ScoutCostGoldCount);
                // The scout request and its error tip run inside the confirm callback.
                UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", msg, () =>
                {
                    var targetPlayerId = unit.PlayerID;
                    var mailbox = unit.MailBox;
                    var ec = G.Player.GetMeta<SceneMeta>().ReqScout(mailbox, targetPlayerId, unit.ID, unit.UnitType);
                    if (!ec)
                    {
                        UIHelper.PopErrCodeTips(ec);
                    }
                });
            }
            else
            {
                var targetPlayerId = unit.PlayerID;
                var mailbox = unit.MailBox;
                var ec = G.Player.GetMeta<SceneMeta>().ReqScout(mailbox, targetPlayerId, unit.ID, unit.UnitType);
                if (!ec)
                {
                    UIHelper.PopErrCodeTips(ec);
                }
            }
        }
        
        /// <summary>
        /// Registers the union for the wonder; the popup closes only when the request succeeds.
        /// </summary>
        private void OnBtnRegisterTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            // A failed code shows its tip and keeps the popup open.
            var ec = G.Player.GetMeta<UnionMeta>().ReqWonderRegister(unit.ID);
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Cancels the wonder registration with the unit's ID and type ID; the popup closes on
        /// success.
        /// </summary>
        private void OnBtnCancelregisterTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            var ec = G.Player.GetMeta<UnionMeta>().ReqCancelWonderRegister(unit.ID, unit.TypeID);
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Only logs for wonders and does nothing for other types.
        /// </summary>
        private void OnBtnPrestigeRankTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            switch (Data.unitData.unitType)
            {
                case (int)eUnitType.Wonder:
                    D.I?.ErrorFormat("don't support prestige rank for {0}", Data.unitData.unitType);
                    break;
            }
        }
        
        /// <summary>
        /// Ocean points hand the city teleport to the ocean data's callback; every other source
        /// opens the item panel limited to teleport items. The popup closes in both cases.
        /// </summary>
        private void OnBtnTransferTrigger(GameObject go, PointerEventData data)
        {
            if (Data.dataSource == UIMapUnitInfoData.DataSource.OceanSurface)
            {
                Data.oceanSurfaceData.onTeleportCity?.Invoke();
            }
            else
            {
                // The item list comes from CConstCfg.Instance.TeleportItemsID.
                var uiItemGroupUseData = new UIItemGroupUsePanelData();
                uiItemGroupUseData.canUseItemCfgIDs.AddRange(CConstCfg.Instance.TeleportItemsID);
                uiItemGroupUseData.tips = LocalizationMgr.Get("Text_Teleport_Item_Tips");
                WndMgr.Show<UIItemGroupUsePanel>(uiItemGroupUseData);
            }
            CloseSelf();
        }
        
        /// <summary>
        /// Opens the item panel limited to shield items, kept open after use, with a function that
        /// gives the current shield end time.
        /// </summary>
        private void OnBtnShieldTrigger(GameObject go, PointerEventData data)
        {
            var uiItemGroupUseData = new UIItemGroupUsePanelData();
            uiItemGroupUseData.canUseItemCfgIDs.AddRange(CConstCfg.Instance.ShieldItemsID);
            // needClosePanel false keeps the panel open after an item is used.
            uiItemGroupUseData.needClosePanel = false;
            uiItemGroupUseData.tips = LocalizationMgr.Get("Text_Shield_Item_Tips");
            // The target is set to 0 with UseItemTargetType.All.
            uiItemGroupUseData.useInfo = new ShopItemUseInfo
            {
                targetID = 0,
                useTarget = UseItemTargetType.All,
                extraInfo = null
            };
            // Returns the own city's protect finish time, or 0 when there is no city or it is not
            // protected, so the panel can show the time left after each use.
            uiItemGroupUseData.endTimeFunc = () =>
            {
                CityComp cityComp = G.City?.GetComponent<CityComp>();
                if (cityComp == null)
                {
                    return 0;
                }

                if (!cityComp.InProtectStage)
                {
                    return 0;
                }

                return cityComp.ProtectStageFinishTime;
            };
            WndMgr.Show<UIItemGroupUsePanel>(uiItemGroupUseData);
            CloseSelf();
        }
        
        private void OnBtnMaintainTrigger(GameObject go, PointerEventData data)
        {
            RecoverCityHp();
        }

        /// <summary>
        /// Starts the trap battle for a union trap; the popup closes on success.
        /// </summary>
        private void OnBtnTrapOpenTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.ExpdUnionTrap)
            {
                return;
            }
            var ec = G.Player.GetMeta<UnionMeta>().ReqUnionTrapStartBattle();
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }
            CloseSelf();
        }
        
        /// <summary>
        /// Opens the trap enhance window for a union trap and closes the popup.
        /// </summary>
        private void OnBtnTrapEnhanceTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.ExpdUnionTrap)
            {
                return;
            }
            WndMgr.Show<UIAllianceTrapEhance>();
            CloseSelf();
        }

        /// <summary>
        /// Removes a union trap or an expedition portal after confirmation. The check runs before
        /// the box, and the removal request runs on confirm. A failed check or request shows its
        /// error and keeps the popup open.
        /// </summary>
        private void OnBtnTrapDemolitionTrigger(GameObject go, PointerEventData data)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            switch (unit.UnitType)
            {
                case (int)eUnitType.ExpdUnionTrap:
                {
                    // Checked before the box so the player is not asked to confirm a removal that
                    // would fail.
                    var errCode = G.Player.GetMeta<UnionMeta>().CheckCanRemoveUnionBuilding(unit.ID);
                    if (!errCode)
                    {
                        UIHelper.PopErrCodeTips(errCode);
                        return;
                    }
                    // The box text includes the rebuild cooldown GuildTrapBuildingCD, formatted by
                    // the helper.
                    var formatText = UIHelper.FormatTimeDDHHMMSS(CConstCfg.Instance.GuildTrapBuildingCD,3,3);
                    var content = LocalizationMgr.Format("Text_Guild_Trap_demolish_tips", formatText);
                    // The closure reuses errCode for the request result.
                    UIHelper.ShowMsgBoxOptions(null, content, () =>
                    {
                        errCode = G.Player.GetMeta<UnionMeta>().ReqRemoveUnionBuilding(unit.ID);
                        if (!errCode)
                        {
                            UIHelper.PopErrCodeTips(errCode);
                            return;
                        }
                        CloseSelf();
                    });
                    break;
                }
                // Portals take the expedition activity ID, read before the box opens.
                case (int)eUnitType.ExpdTp:
                {
                    var errCode = G.Player.GetMeta<ActivityMeta>().CheckCanRemoveExpdTp(unit.ID);
                    if (!errCode)
                    {
                        UIHelper.PopErrCodeTips(errCode);
                        return;
                    }
                    // The activity ID is captured at click time, not at confirm time.
                    var activityID = G.Player.GetMeta<ExpdMeta>().ExpdActivityID;
                    var formatText = UIHelper.FormatTimeStr(CConstCfg.Instance.ExpdPortalRebuildCD);
                    var content = LocalizationMgr.Format("Text_Portal_demolish_tip", formatText);
                    UIHelper.ShowMsgBoxOptions(null, content, () =>
                    {
                        errCode = G.Player.GetMeta<ActivityMeta>().ReqRemoveExpdTp(activityID, unit.ID);
                        if (!errCode)
                        {
                            UIHelper.PopErrCodeTips(errCode);
                            return;
                        }
                        CloseSelf();
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Repairs the union ship only when the current unit is the union's own ship; the popup
        /// closes on success.
        /// </summary>
        private void RepairUnionShip()
        {
            var unitID = Data.unitData.unitID;
            var unit = mMapSceneHandle.GetUnit(unitID);
            var unionMeta = G.Player.GetMeta<UnionMeta>();
            // The unit must still exist, be a union ship, and have the union's ship ID.
            if (unit == null || unit.UnitType != (int)eUnitType.UnionShip || unitID != unionMeta.UnionShipId)
            {
                return;
            }
            
            var ec = unionMeta.ReqRepairUnionShip();
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Recovers HP only for the player's own city below full HP; the popup closes on success.
        /// </summary>
        private void RecoverCityHp()
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City || unit.ID != G.CityID)
            {
                return;
            }
            // A full city shows a specific error instead of sending the request.
            if (unit.GetComponent<CityComp>().HomeCityHp >= CConstCfg.Instance.HomecityHP)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeCityHpIsFull);
                return;
            }
            var ec = G.Player.GetMeta<SceneMeta>().ReqRecoverCityHp();
            if (!ec)
            {
                UIHelper.PopErrCodeTips(ec);
                return;
            }
            CloseSelf();
        }

        /// <summary>
        /// Shows the rule tips from GetRuleIds; no IDs means nothing happens.
        /// </summary>
        private void OnBtnRuleInfoTrigger(GameObject go, PointerEventData data)
        {
            var ruleIds = GetRuleIds();
            if (ruleIds == null || ruleIds.Count == 0)
            {
                return;
            }
            UIHelper.ShowRuleTips(ruleIds);
        }

        /// <summary>
        /// Shares the unit to chat with the scene and server of the handle, when the unit still
        /// exists.
        /// </summary>
        private void OnBtnShareTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mMapSceneHandle.GetUnit(Data.unitData.unitID) == null)
            {
                return;
            }
            UIHelper.ShareEntityToChat(mMapSceneHandle.Scene, Data.unitData.unitID, mMapSceneHandle.ServerID);
        }

        /// <summary>
        /// Starts the intelligence task; other sources do nothing.
        /// </summary>
        private void OnBtnCollectTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (Data.dataSource == UIMapUnitInfoData.DataSource.Intelligence)
            {
                HandleIntelligenceAttack();
            }
        }

        /// <summary>
        /// Routes Rally. It needs the Rally function unlocked and a union. Intelligence tasks start
        /// as a rally. Map units go by type: most pass through HandleProtectStageAttack, a trap's
        /// boss and monsters open the rally panel directly, and a shock target's city gets a tip.
        /// </summary>
        private void OnBtnBtnRallyTrigger(GameObject arg0, PointerEventData arg1)
        {
            // The second argument is passed to the unlock check together with the Rally function.
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Rally, true))
            {
                return;
            }
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }
            
            // Intelligence data returns here and never reaches the unit lookup.
            if (Data.dataSource == UIMapUnitInfoData.DataSource.Intelligence)
            {
                HandleIntelligenceAttack(isRally: true);
                return;
            }
            
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }
            var ownerUnitType = Data.unitData.ownerUnitType;
            var ownerID = Data.unitData.ownerID;
            // Types not listed start no rally.
            switch (Data.unitData.unitType)
            {
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.Wonder:
                case (int)eUnitType.RallyTroop:
                case (int)eUnitType.KvkBarrack:
                case (int)eUnitType.ExpdWonder:
                    HandleProtectStageAttack(OpenRallyPanel);
                    break;
                case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.Wonder:
                    HandleProtectStageAttack(OpenRallyPanel);
                    break;
                // The trap boss skips the protect stage check.
                case (int)eUnitType.OudMonster when ownerUnitType == (int)eUnitType.ExpdUnionTrap:
                    OpenRallyPanel();
                    break;
                case (int)eUnitType.City:
                {
                    var shockTargetId = G.Player.GetMeta<BuffMeta>().GetShockPlayerID();
                    if (shockTargetId != 0 && shockTargetId == unit.PlayerID)
                    {
                        UIHelper.PopTips(LocalizationMgr.Format("Text_HeroSkill_UnableToSeekRevenge_Tips", unit.Name));
                    }
                    else
                    {
                        HandleProtectStageAttack(OpenRallyPanel);
                    }
                }
                    break;
                // Another player's city-owned rally monster gets a tip and the popup stays open.
                case (int)eUnitType.LevelMonster:
                case (int)eUnitType.RallyTarget:
                    if (Data.unitData.unitType == (int)eUnitType.RallyTarget && ownerUnitType == (int)eUnitType.City &&
                        ownerID != G.CityID)
                    {
                        var ownerNick = mMapSceneHandle.GetUnit(ownerID)?.Name ?? "";
                        UIHelper.PopTips(
                            LocalizationMgr.Format("Text_Exclusive_Rally_Need_Player_Tips", ownerNick));
                        break;
                    }
                    OpenRallyPanel();
                    break;
                case (int)eUnitType.ExpdUnionTrap:
                case (int)eUnitType.ExpdMonsterTile:
                    OpenRallyPanel();
                    break;
            }
        }

        /// <summary>
        /// Rally monsters go through CheckRallyMonster, whose confirm callback reads the unit
        /// again, rejects another player's city-owned monster, and opens the rally timer with pack
        /// hero and task. Other targets build the target info, block portal troops while crossing,
        /// and open the rally timer, with the attacker flag set only for an Enemy relation.
        /// </summary>
        private void OpenRallyPanel()
        {
            var targetUnit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (targetUnit == null)
            {
                return;
            }
            // Only rally monsters get the extra check and callback.
            if (targetUnit.UnitType == (int)eUnitType.RallyTarget)
            {
                // Everything after the check runs in sureEvent, so the unit is read again in case
                // it changed.
                UIRallyHelper.CheckRallyMonster(targetUnit.ID, true,
                    sureEvent: () =>
                    {
                        var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
                        if (unit == null)
                        {
                            CloseSelf();
                            return;
                        }

                        // Another player's city-owned monster gets a tip and closes the popup.
                        if (unit.OwnerUnitType == (int)eUnitType.City && unit.OwnerID != G.CityID)
                        {
                            var ownerID = unit.OwnerID;
                            var ownerNick = mMapSceneHandle.GetUnit(ownerID)?.Name ?? "";
                            UIHelper.PopTips(
                                LocalizationMgr.Format("Text_Exclusive_Rally_Need_Player_Tips", ownerNick));
                            CloseSelf();
                            return;
                        }
                        
                        // The rally data is built from GetTargetInfoData at confirm time.
                        var createTroopData = new UIMapCreateTroopData
                        {
                            createData = new UITroopCreateDataMapUnit(GetTargetInfoData())
                            {
                                SceneId = mSceneID
                            }
                        };
                        if (unit.OwnerUnitType == (int) eUnitType.City && unit.OwnerID == G.CityID)
                        {
                            var packReallyCfg =
                                CPackRally.I((int) unit.GetComponent<MonsterComp>().CreateSourceBindID);
                            if (packReallyCfg?.HeroID > 0)
                            {
                                createTroopData.createData.RecommendHeroCfgIds.Add(packReallyCfg.HeroID);
                            }

                            if (packReallyCfg?.TaskId > 0)
                            {
                                createTroopData.createData.TaskId = packReallyCfg.TaskId;
                            }
                        }
                        createTroopData.createData.TargetPower = UnitHelper.GetTargetPower(unit);
                        WndMgr.Show<UIRallyTimePop>(createTroopData);
                        CloseSelf();
                    });
            }
            else
            {
                // The name is read before GetTargetInfoData may close the popup.
                var targetName = targetUnit.Name;
                var targetInfoData = GetTargetInfoData();
                if (targetInfoData == null)
                {
                    CloseSelf();
                    return;
                }
                
                // A portal-based rally is blocked while crossing, and the popup closes.
                if (targetInfoData.expdTpUnitID > 0 && G.Player.GetMeta<SceneMeta>().IsCrossing)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeAlreadyInCrossing);
                    CloseSelf();
                    return;
                }

                // A Friend relation opens the rally as a defender.
                bool isAttacker = targetInfoData.relation == TargetRelationType.Enemy;
                long targetPower = UnitHelper.GetTargetPower(targetUnit);
                WndMgr.Show<UIRallyTimePop>(new UIMapCreateTroopData
                {
                    createData = new UITroopCreateDataMapUnit(targetInfoData)
                    {
                        SceneId = mSceneID,
                        TargetName = targetName,
                        TargetPower = targetPower,
                        IsAttacker = isAttacker,
                    }
                });

                CloseSelf();
            }
        }

        /// <summary>
        /// Opens the reinforcement list for a city by its mailbox and unit ID.
        /// </summary>
        private void OnBtnBtnAssistanceListTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (Data.unitData.unitType != (int)eUnitType.City)
            {
                return;
            }
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            WndMgr.Show<UIAllianceReinforceDetailed>(new UIAllianceReinforceDetailedData()
            {
                mailbox = unit.MailBox,
                cityUnitID = Data.unitData.unitID,
                isAttacker = false,
            });
        }

        /// <summary>
        /// Opens the group info window; the popup stays open.
        /// </summary>
        private void OnBtnEchoCrowdBtnInfoTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIEchoGroupInfo>();
        }
        
        /// <summary>
        /// Checks that the poisoning skill may target this city's player, then opens the release
        /// window with the player, server, union and skill activity IDs.
        /// </summary>
        private void OnBtnHeroSkillTrigger(UIHeroSkillUnit skillUnit) {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City) {
                return;
            }
            // The check takes the city's server, player and union IDs together with the widget's
            // activity ID.
            var code = G.Player.GetMeta<HeroMeta>().CheckCanRandomChooseHeroHurts(
                unit.ServerID, unit.PlayerID, unit.UnionID, skillUnit.ActivityId);
            if (!code) {
                UIHelper.PopErrCodeTips(code);
                return;
            }
            WndMgr.Show<UIHeroSpecialSkillRelease>(new UIHeroSpecialSkillReleaseData() {
                playerID = unit.PlayerID,
                serverID = unit.ServerID,
                unionID = unit.UnionID,
                activityID = skillUnit.ActivityId,
            });
        }
        
        /// <summary>
        /// Uses the treaty skill on a same-server city's player after confirmation, unless the
        /// skill is in cooldown.
        /// </summary>
        private void OnBtnHeroSkillReciprocalTreaty(UIHeroSkillUnit skillUnit) {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null || unit.UnitType != (int)eUnitType.City) {
                return;
            }
            // Cross-server cities return quietly, matching ShowHeroSkillInfo, which hides this
            // widget for them.
            if (!Utils.M.IsSameServer(G.ServerID, unit.ServerID)) {
                return;
            }
            // The skill config is read from the widget's skill level ID.
            var skillCfg = CHeroSkill.I(skillUnit.SkillLevelId);
            if (G.Player.GetMeta<HeroMeta>().CheckSkillInCD(skillCfg.SkillId)) {
                UIHelper.CheckErrorCode(ErrCode.ErrCodeHeroSkillInCD);
                return;
            }
            // The request targets the player by the unit's mailbox server ID and the player ID.
            UIHelper.ShowMsgBoxOptions(null, "Text_ReciprocalTreaty_Skill_Use_tip", () => {
                UIHelper.CheckErrorCode(G.Player.GetMeta<HeroMeta>().ReqUseSpecialSkill(
                    skillUnit.HeroId, skillCfg.SkillId,
                    new SpecialSkillExtraData() {
                        targetPlayer = new EntityMailBox() {
                            serverId = unit.MailBox.serverId,
                            id = unit.PlayerID,
                        }
                    }));
            });
        }

        /// <summary>
        /// Shows the troop of an echo monster tile, with its name and max power, when the tile has
        /// troop info.
        /// </summary>
        private void OnBtnBtnViewTroopTrigger(GameObject arg0, PointerEventData arg1)
        {
            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            TroopInfoData troopInfo = null;
            //应援怪本体 查看部队
            if (unit.UnitType == (int)eUnitType.ExpdMonsterTile)
            {
                // Other unit types, or a tile with no troop info, show nothing.
                troopInfo = unit.GetComponent<ExpdMonsterComp>()?.TroopInfo;
                if (troopInfo != null)
                {
                    bool isCrowd = unit.GetComponent<ExpdMonsterComp>().IsCrowd;
                    string name = UIHelper.GetExpdMonsterName(unit.Name, isCrowd);
                    long maxCombatPower = unit.GetComponent<NumericComp>().MaxCombatPower;
                    WndMgr.Show<UIMapTroopInfo>(new UIMapTroopInfoData
                    {
                        troopInfo = troopInfo,
                        combatPower = maxCombatPower,
                        showType = TroopInfoShowType.Verify,
                        playerName = name,
                    });
                }
            }
        }

        /// <summary>
        /// Opens the assistance troop panel for another player's city. The RallyHelp function must
        /// be unlocked and the city's check must pass; the popup closes after the panel opens.
        /// </summary>
        private void OnBtnBtnAssistanceTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (!UIHelper.IsUnlock(Const.FunctionType.RallyHelp, true))
            {
                return;
            }
            // The player's own city, or a non-city unit, returns quietly.
            if (Data.unitData.unitType != (int)eUnitType.City || G.CityID == Data.unitData.unitID)
            {
                return;
            }

            var unit = mMapSceneHandle.GetUnit(Data.unitData.unitID);
            if (unit == null)
            {
                return;
            }

            var unionMeta = G.Player.GetMeta<UnionMeta>();
            var curUnionID = unionMeta.UnionID;
            var curPlayerID = G.PlayerID;
            // Any code other than success shows its tip and stops.
            var errorCode = unit.GetComponent<CityComp>().CheckCanCreateRallyAssistanceTroop(curPlayerID, curUnionID);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errorCode);
                return;
            }
            OpenCreateTroopPanelWithAttacker(isAttacker: false);
            CloseSelf();
        }

        /// <summary>
        /// Saves the current target as a map mark: a unit summary for map units, a bare position
        /// for ocean points, and for intelligence the task ID as unit ID with type Intelligence.
        /// Expedition data matches no case and opens nothing.
        /// </summary>
        private void OnBtnBtnCollectTrigger(GameObject arg0, PointerEventData arg1)
        {
            int serverID = mMapSceneHandle.ServerID;
            long sceneId = mSceneID;

            switch (Data.dataSource)
            {
                case UIMapUnitInfoData.DataSource.MapUnit:
                    WndMgr.Show<UIMapMarkPopup>(new UIMapMarkPopupData
                    {
                        unitSummary = UnitHelper.UnitSummaryToShort(Data.unitData),
                        sceneID = sceneId,
                        serverID = serverID
                    });
                    break;
                // An ocean mark stores only the position.
                case UIMapUnitInfoData.DataSource.OceanSurface:
                    WndMgr.Show<UIMapMarkPopup>(new UIMapMarkPopupData()
                    {
                        unitSummary = new UnitShortSummary()
                        {
                            position = new Coord()
                            {
                                Pos3 = Data.oceanSurfaceData.position
                            }
                        },
                        sceneID = sceneId,
                        serverID = serverID,
                    });
                    break;
                // The task config ID is stored as the type ID.
                case UIMapUnitInfoData.DataSource.Intelligence:
                    WndMgr.Show<UIMapMarkPopup>(new UIMapMarkPopupData
                    {
                        unitSummary = new UnitShortSummary()
                        {
                            unitID = Data.intelligenceData.taskID,
                            unitType = (int)eUnitType.Intelligence,
                            typeID = Data.intelligenceData.taskCfgID,
                            position = new Coord
                            {
                                Pos3 = Data.intelligenceData.position
                            }
                        },
                        sceneID = sceneId,
                        serverID = serverID
                    });
                    break;
            }
        }

        /// <summary>
        /// Opens the message board for the unit by scene and unit ID, and closes the popup.
        /// </summary>
        private void OnBtnMessageTrigger(GameObject go, PointerEventData data)
        {
            var uiMsgData = new UIMessageData
            {
                unitHandle = new MapUnitHandle(mMapSceneHandle.SceneID, Data.unitData.unitID)
            };
            WndMgr.Show<UIMessage>(uiMsgData);
            CloseSelf();
        }
        
        /// <summary>
        /// Opens the hero info window on tab 1 for the hero group tied to the monster's talent.
        /// </summary>
        private void OnBtnBtnHeroStarTrigger(GameObject go, PointerEventData data)
        {
            var monsterUnit = mMapSceneHandle.GetUnit(Data.intelligenceData.monsterUnitID);
            if (monsterUnit == null)
            {
                return;
            }
            var talentID = monsterUnit!.GetComponent<MonsterComp>().GetHeroTalentCfgID();
            // A talent with no group mapping gives the default value.
            var heroGroupID = CHero.Instance.TalentTrailI2HeroGroup.GetValueOrDefault(talentID);
            WndMgr.Show<UIHeroInfo>(new UIHeroInfoData()
            {
                heroCfgID = heroGroupID,
                tabIndex = 1
            });
        }

        /// <summary>
        /// Opens the talent trial. When it is not yet open and the talent config exists, a confirm
        /// box shows the cost first; otherwise the request goes out directly.
        /// </summary>
        private void OnBtnBtnTrailOpenTrigger(GameObject go, PointerEventData data)
        {
            var monsterUnit = mMapSceneHandle.GetUnit(Data.intelligenceData.monsterUnitID);
            if (monsterUnit == null)
            {
                return;
            }
            var talentID = monsterUnit!.GetComponent<MonsterComp>().GetHeroTalentCfgID();
            // An already open trial skips the box.
            if (!G.Player.GetMeta<HeroMeta>().IsOpenHeroTalentTrail(talentID))
            {
                var cfg = CHeroTalent.I(talentID);
                if (cfg != null)
                {
                    // The first cost pair fills the confirm text: the item name from the first
                    // value and the amount from the second.
                    var companionCost = cfg.TrialCost[0];
                    var goldCost = cfg.TrialCost[1];
                    var itemName = LocalizationMgr.Get(CItem.I(companionCost).Name);
                    var content =
                        LocalizationMgr.Format("Text_Talent_open_tip", itemName, goldCost.ThreeDigitsCommaSeparated());
                    UIHelper.ShowMsgBoxOptions(null, content, () => StartHeroTalentTrail(talentID));
                    return;
                }
            }
            StartHeroTalentTrail(talentID);
        }
        
        /// <summary>
        /// A failed request shows its error; the popup stays open either way.
        /// </summary>
        private void StartHeroTalentTrail(int talentID)
        {
            var errorCode = G.Player.GetMeta<HeroMeta>().ReqStartHeroTalentTrail(talentID);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
        
        /// <summary>
        /// Opens the talent trial window for the hero group of the monster's talent.
        /// </summary>
        private void OnBtnBtnTalentInfoTrigger(GameObject go, PointerEventData data)
        {
            // The monster's unit ID depends on the source, and every other source passes 0.
            var unitID = Data.dataSource switch
            {
                UIMapUnitInfoData.DataSource.MapUnit => Data.unitData.unitID,
                UIMapUnitInfoData.DataSource.Intelligence => Data.intelligenceData.monsterUnitID,
                _ => 0
            };
            var monsterUnit = mMapSceneHandle.GetUnit(unitID);
            if (monsterUnit == null)
            {
                return;
            }
            var talentID = monsterUnit!.GetComponent<MonsterComp>().GetHeroTalentCfgID();
            var heroGroupID = CHero.Instance.TalentTrailI2HeroGroup.GetValueOrDefault(talentID);
            WndMgr.Show<UIHeroTalentTrail>(new UIHeroTalentTrailData()
            {
                heroCfgID = heroGroupID
            });
        }

        /// <summary>
        /// Another unit's HP change is ignored. For the shown unit the HP block and the buttons
        /// update, since Maintain depends on HP.
        /// </summary>
        private void OnHomeCityHPChanged(long unitID, int value)
        {
            if (Data?.unitData?.unitID != unitID)
            {
                return;
            }

            ShowCityHpInfo();
            ShowButtons();
        }

        /// <summary>
        /// Battle state affects only the regeneration countdown, so only the HP block updates.
        /// </summary>
        private void OnHomeInBattleChanged(long unitID, bool value)
        {
            if (Data?.unitData?.unitID != unitID)
            {
                return;
            }

            ShowCityHpInfo();
        }

        /// <summary>
        /// A successful scout of the shown city rebuilds the rows with the effect on the resource
        /// row.
        /// </summary>
        private void OnScoutSuccess(long playerId, long unitID, int unitType, long uniqueID)
        {
            if (Data?.unitData?.unitID != unitID)
            {
                return;
            }
            
            // Other unit types are ignored.
            if (unitType == (int)eUnitType.City)
            {
                ShowDetailInfos(playEffect: true);
            }
        }
        
        /// <summary>
        /// Only changes to resource 1001 update the scout cost label.
        /// </summary>
        private void OnResChanged(int resID, long resCount, string reason)
        {
            if (resID == 1001)
            {
                ShowScoutCostText();
            }
        }
        
        private void ShowScoutCostText()
        {
            if (G.Player.GetMeta<ResMeta>().IsResEnough(1001, CConstCfg.Instance.ScoutCostGoldCount))
            {
                UIHelper.SetColorToWhite(mGARBEZOTextScoutCost);
            }
            else
            {
                UIHelper.SetColorToWhite(mGARBEZOTextScoutCost);
            }
        }

        /// <summary>
        /// A change in the defending union of the shown unit rebuilds the popup.
        /// </summary>
        private void OnBuildingDefendUnionChanged(long unitID, long defendUnionID)
        {
            if (Data.unitData != null && Data.unitData.unitID == unitID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// A status change of the shown wonder rebuilds the popup.
        /// </summary>
        private void OnWonderStatusChanged(long wonderID, WonderState wonderStatus)
        {
            if (Data.unitData != null && Data.unitData.unitID == wonderID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Only KvK towers, temples and expedition thrones refresh on battle state changes.
        /// </summary>
        private void OnKvKBattleStateChanged()
        {
            switch (Data.unitData?.unitType ?? 0)
            {
                case (int)eUnitType.KvkTower:
                case (int)eUnitType.KvkTemple:
                case (int)eUnitType.ExpdWonder:
                    RefreshView();
                    break;
            }
        }

        /// <summary>
        /// A level change of the shown tower rebuilds the popup.
        /// </summary>
        private void OnKvkTowerLevelChanged(long unitID)
        {
            if (Data.unitData?.unitID == unitID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// A state change of the shown ship rebuilds the popup.
        /// </summary>
        private void UnionShipStateChanged(long unitID, UnionShipState last, UnionShipState state)
        {
            if (Data.unitData != null && Data.unitData.unitID == unitID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// The talent ID is not checked; every such event rebuilds the popup.
        /// </summary>
        private void RefreshHeroTalentTrailNpc(int talentID)
        {
            RefreshView();
        }

        /// <summary>
        /// Handlers register with this instance as owner, so UnregisterEvent can remove them all
        /// with one call.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnHomeCityHPChanged, OnHomeCityHPChanged, this);
            EventMgr.I.RegisterEvent<long, bool>(TEventType.OnHomeInBattleChanged, OnHomeInBattleChanged, this);
            EventMgr.I.RegisterEvent<long, long, int, long>(TEventType.OnScoutSuccess, OnScoutSuccess, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<long, WonderState>(TEventType.OnWonderStatusChanged, OnWonderStatusChanged, this);
            EventMgr.I.RegisterEvent<long, UnionShipState, UnionShipState>(TEventType.UnionShipStateChanged, UnionShipStateChanged, this);
            EventMgr.I.RegisterEvent(TEventType.KvKBattleStateChanged, OnKvKBattleStateChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.KvkTowerLevelChanged, OnKvkTowerLevelChanged, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnUnitDefendUnionIDChanged, OnBuildingDefendUnionChanged, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateHeroSkillTriggerInfos, ShowHeroSkillInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.RefreshHeroTalentTrailNpc, RefreshHeroTalentTrailNpc, this);
        }

        /// <summary>
        /// Removes every handler registered with this instance as owner.
        /// </summary>
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        #region UIKVKTowerAdd
        /// <summary>
        /// Side panel for a KvK tower: per-second score, level, attack bonus and an upgrade
        /// countdown with a progress bar. It reads the unit from the current scene rather than the
        /// outer handle, and it refreshes on KvK battle changes, on defend troop changes of its
        /// unit, and when the countdown ends.
        /// </summary>
        [UINodeDescribe(typeof(UIMapUnitInfo), "KVKTowerAdd")]
        private class UIKVKTowerAdd : UIPart<UIMapUnitInfoData>
        {
            protected GARBEZOText mGARBEZOTextTextPower;
            protected GARBEZOText mGARBEZOTextLevelText;
            protected GARBEZOSlider mGARBEZOSliderUpgradeProgress;
            protected GARBEZOText mGARBEZOTextTextCountdown;
            protected GARBEZOText mGARBEZOTextTextScore;

            /// <summary>
            /// Binds the panel's nodes by path relative to the part root.
            /// </summary>
            private void OnAutoLoad()
            {
                mGARBEZOTextTextPower = this.GameObject.GetComponent<GARBEZOText>("Level/TextPower");
                mGARBEZOTextLevelText = this.GameObject.GetComponent<GARBEZOText>("Level/LevelText");
                mGARBEZOSliderUpgradeProgress = this.GameObject.GetComponent<GARBEZOSlider>("Level/UpgradeProgress");
                mGARBEZOTextTextCountdown = this.GameObject.GetComponent<GARBEZOText>("Level/UpgradeProgress/TextCountdown");
                mGARBEZOTextTextScore = this.GameObject.GetComponent<GARBEZOText>("BG/TextScore");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Refresh runs on each show, with the unit stored in the shared Data.
            /// </summary>
            protected override void OnShown()
            {
                base.OnShown();
                Refresh();
            }

            /// <summary>
            /// Stops the countdown so it cannot call Refresh while hidden.
            /// </summary>
            protected override void OnHidden()
            {
                base.OnHidden();
                StopTimer();
            }

            /// <summary>
            /// A missing unit leaves the panel as it was.
            /// </summary>
            private void Refresh()
            {
                var unit = G.CurScene?.GetSystem<UnitSystem>().GetUnit(Data.unitData.unitID);
                if (unit == null)
                {
                    return;
                }
                RefreshScore();
                var kvkTowerComp = unit.GetComponent<KvkTowerComp>();
                RefreshLevel(kvkTowerComp.Level, kvkTowerComp.UpgradeStartTime);
            }

            /// <summary>
            /// The score text uses KVKTowerPointPerSecond.
            /// </summary>
            private void RefreshScore()
            {
                mGARBEZOTextTextScore.text = LocalizationMgr.Format("Text_Kvk_Tower_Score", CConstCfg.Instance.KVKTowerPointPerSecond);
            }

            /// <summary>
            /// Fills the level texts and restarts the progress. AttackPower is divided by 10000
            /// before formatting: 1500 becomes 0.15, shown with 2 decimals.
            /// </summary>
            private void RefreshLevel(int level, long startTime)
            {
                var towerCfg = CKVKTower.I(level);
                mGARBEZOTextLevelText.text = LocalizationMgr.Format("Text_Kvk_Tower_Level", level);
                mGARBEZOTextTextPower.text = LocalizationMgr.Format("Text_Kvk_Tower_Power", UIHelper.FormatPercentage(towerCfg.AttackPower / 10000f, 2));
                // The old timer stops first so that a refresh never leaves two running.
                StopTimer();
                mGARBEZOSliderUpgradeProgress.value = 0;
                // An upgrade in progress counts down to startTime + UpgradeTime and fills the bar
                // from the value the timer passes. Example: UpgradeTime 3600 and a value of 900
                // give 1 − 900 / 3600 = 0.75.
                if (startTime > 0)
                {
                    mGARBEZOTextTextCountdown.StartTiming(startTime + towerCfg.UpgradeTime, onEnd: Refresh, onUpdateFormat: p =>
                    {
                        mGARBEZOSliderUpgradeProgress.value = 1 - Mathf.Clamp01((float)p / towerCfg.UpgradeTime);
                        return UIHelper.FormatTimeStr(p);
                    });
                }
                else
                {
                    // With no upgrade running, the bar is full only at the max level, and the
                    // countdown text is empty.
                    mGARBEZOSliderUpgradeProgress.value = level == CKVKTower.Instance.MaxLevel ? 1 : 0;
                    mGARBEZOTextTextCountdown.text = "";
                }
            }

            private void StopTimer()
            {
                mGARBEZOTextTextCountdown.StopTiming();
            }

            /// <summary>
            /// Battle changes redraw the whole panel.
            /// </summary>
            private void OnKvKBattleStateChanged()
            {
                Refresh();
            }

            /// <summary>
            /// Only changes for this tower's unit ID redraw it.
            /// </summary>
            private void OnUnitDefendTroopIdsChanged(long id)
            {
                if (id == Data.unitData.unitID)
                {
                    Refresh();
                }
            }

            /// <summary>
            /// Registered with the part as owner, so UnregisterEvent removes both handlers.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent(TEventType.KvKBattleStateChanged, OnKvKBattleStateChanged, this);
                EventMgr.I.RegisterEvent<long>(TEventType.OnUnitDefendTroopIdsChanged, OnUnitDefendTroopIdsChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

        }
        #endregion

        #region UIKVKTempleAdd
        /// <summary>
        /// Side panel for a KvK temple, also used for an expedition throne. It shows per-second
        /// scores and the rank widget for the player's cross activity. It registers no events of
        /// its own.
        /// </summary>
        [UINodeDescribe(typeof(UIMapUnitInfo), "KVKTempleAdd")]
        private class UIKVKTempleAdd : UIPart<UIMapUnitInfoData>
        {
            protected GameObject mGoUIKvkRankTemplate;
            protected GARBEZOText mGARBEZOTextTextScore;
            protected GARBEZOText mGARBEZOTextTextScoreLord;
            protected GARBEZOText mGARBEZOTextTextScoreGuild;

            private UIKvkRankTemplate mUIKvkRankTemplate;

            private void OnAutoLoad()
            {
                mGoUIKvkRankTemplate = this.GameObject.FindByFullPath("UIKvkRankTemplate");
                mGARBEZOTextTextScore = this.GameObject.GetComponent<GARBEZOText>("BG/TextScore");
                mGARBEZOTextTextScoreLord = this.GameObject.GetComponent<GARBEZOText>("BG/TextScoreLord");
                mGARBEZOTextTextScoreGuild = this.GameObject.GetComponent<GARBEZOText>("BG/TextScoreGuild");
            }

            /// <summary>
            /// The rank widget wraps its node and is created once.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIKvkRankTemplate = new UIKvkRankTemplate(mGoUIKvkRankTemplate);
            }

            /// <summary>
            /// The rank shown is the one for the activity ID in the scene data.
            /// </summary>
            protected override void OnShown()
            {
                base.OnShown();
                var activityID = G.Player.GetMeta<SceneMeta>().CrossActivityID;
                mUIKvkRankTemplate.ShowRank(activityID);
                RefreshScore();
            }

            /// <summary>
            /// Three scores with comma grouping: the base, leader and guild per-second points.
            /// </summary>
            private void RefreshScore()
            {
                mGARBEZOTextTextScore.text = LocalizationMgr.Format("Text_Kvk_Tower_Score",
                    CConstCfg.Instance.KVKTemplePointPerSecond.ThreeDigitsCommaSeparated());
                mGARBEZOTextTextScoreLord.text = LocalizationMgr.Format("Text_Kvk_Tower_Score_Lord",
                    CConstCfg.Instance.KVKTempleLeaderPointPerSecond.ThreeDigitsCommaSeparated());
                mGARBEZOTextTextScoreGuild.text = LocalizationMgr.Format("Text_Kvk_Tower_Score_Guild",
                    CConstCfg.Instance.KVKTempleGuildPointPerSecond.ThreeDigitsCommaSeparated());
            }

            /// <summary>
            /// Hides the rank widget with the part.
            /// </summary>
            protected override void OnHidden()
            {
                base.OnHidden();
                mUIKvkRankTemplate.Hide();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }
        }

        #endregion
        
        #region UIMapInfoThroneTemplate
        /// <summary>
        /// Wonder score panel. It finds the score activity for the wonder, requests the top entry
        /// of the union and player rank lists, and redraws whenever a rank reply arrives. While
        /// registered it pulls again on every tenth per-second tick.
        /// </summary>
        [UINodeDescribe(typeof(UIMapUnitInfo), "UIMapInfoThroneTemplate")]
        class UIMapInfoThroneTemplate : UIPart<UIMapUnitInfoData>
        {
            protected GameObject mGoUIKvkRankTemplate;
            protected GARBEZOText mGARBEZOTextTextScore;
            protected GARBEZOText mGARBEZOTextTextScoreGuild;
            protected GARBEZOText mGARBEZOTextTxtName1;
            protected GARBEZOText mGARBEZOTextTxtName2;
            protected GARBEZOText mGARBEZOTextTxtScore1;
            protected GARBEZOText mGARBEZOTextTxtScore2;
            protected GARBEZOText mGARBEZOTextTxtOwnGuildScore;
            protected GARBEZOText mGARBEZOTextTxtOwnMyScore;
            protected GameObject mBtnBtn;
            /// <summary>
            /// Score activity of the wonder, found on each show; 0 means none.
            /// </summary>
            private long mActivityID;
            /// <summary>
            /// Rank types to pull, and the ones passed to the full rank view.
            /// </summary>
            private List<int> mRankIds = new List<int>();
            /// <summary>
            /// Rank type of the player list, read back from the dictionaries.
            /// </summary>
            private int mActivityRankId;
            private int mUnionRankType;
            /// <summary>
            /// UpdateInterval and mUpdateTimer throttle GetTopRank. Starting from -1, the first
            /// pull comes on the 11th tick and every 10th tick after that.
            /// </summary>
            int UpdateInterval = 10;
            int mUpdateTimer = -1;
            /// <summary>
            /// Top entry and own entry for each rank type, filled by OnPullRankList.
            /// </summary>
            Dictionary<int, RankSlotItemData> mTopRankDataDic = new Dictionary<int, RankSlotItemData>();
            Dictionary<int, RankSlotItemData> mSelfRankDataDic = new Dictionary<int, RankSlotItemData>();

            private void OnAutoLoad()
            {
                mGoUIKvkRankTemplate = this.GameObject.FindByFullPath("UIKvkRankTemplate");
                mGARBEZOTextTextScore = this.GameObject.GetComponent<GARBEZOText>("BG/TextScore");
                mGARBEZOTextTextScoreGuild = this.GameObject.GetComponent<GARBEZOText>("BG/TextScoreGuild");
                mGARBEZOTextTxtName1 = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Name/txt_name1");
                mGARBEZOTextTxtName2 = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Name/txt_name2");
                mGARBEZOTextTxtScore1 = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Score/txt_score1");
                mGARBEZOTextTxtScore2 = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Score/txt_score2");
                mGARBEZOTextTxtOwnGuildScore = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Rank/txt_OwnGuildScore");
                mGARBEZOTextTxtOwnMyScore = this.GameObject.GetComponent<GARBEZOText>("UIKvkRankTemplate/Rank/txt_OwnMyScore");
                UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "UIKvkRankTemplate/Btn", OnBtnBtnTrigger, out mBtnBtn);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// With wonderScoreData present, the rank IDs come from it and mActivityRankId is
            /// replaced by the player rank type. Without it, only the configured rank ID is pulled
            /// and mUnionRankType stays 0. The dictionaries are cleared before the first pull so
            /// old scores do not show.
            /// </summary>
            protected override void OnShown()
            {
                base.OnShown();
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                mActivityID = activityMeta.GetWonderScoreActivity(Data.unitData.unitID);
                var activityCfg = activityMeta.GetActivityCfg(mActivityID);
                mActivityRankId = activityCfg?.RankID ?? 0;
                // Reset so a wonder without union ranking reads key 0.
                mUnionRankType = 0;
                mRankIds.Clear();
                // No activity means no rank IDs and no requests.
                if (mActivityID > 0)
                {
                    var activityInfo = activityMeta.GetActivityData(mActivityID);
                    if (activityInfo?.wonderScoreData?.basicData != null)
                    {
                        var activityCfgData = activityInfo.wonderScoreData.basicData;
                        mRankIds.Add(activityCfgData.unionRankType);
                        mRankIds.Add(activityCfgData.playerRankType);
                        mUnionRankType = activityCfgData.unionRankType;
                        mActivityRankId = activityCfgData.playerRankType;
                    }
                    else if (mActivityRankId > 0)
                    {
                        // Only the configured rank is pulled here.
                        mRankIds.Add(mActivityRankId);
                    }
                }

                // Cleared before the requests, so replies land in empty dictionaries.
                mTopRankDataDic.Clear();
                mSelfRankDataDic.Clear();
                RefreshScore();
                GetTopRank();
            }

            /// <summary>
            /// The two texts use the wonder garrison per-second scores.
            /// </summary>
            private void RefreshScore()
            {
                mGARBEZOTextTextScore.text = LocalizationMgr.Format("Text_Wonder_Personal_Score_desc",
                    CConstCfg.Instance.WonderGarrisionPersonalScorePerSecond.ThreeDigitsCommaSeparated());
                mGARBEZOTextTextScoreGuild.text = LocalizationMgr.Format("Text_Wonder_Guild_Score_desc",
                    CConstCfg.Instance.WonderGarrisionGuildScorePerSecond.ThreeDigitsCommaSeparated());
            }

            /// <summary>
            /// One request for each rank ID; the replies arrive through OnPullRankList.
            /// </summary>
            private void GetTopRank()
            {
                foreach (var rankId in mRankIds)
                {
                    // The activity ID goes with each request, and the last two arguments are
                    // fixed.
                    G.Player.GetMeta<RankMeta>().ReqPullRankList(rankId, mActivityID, 0, 1);
                }
            }

            /// <summary>
            /// Only the base hide runs; per-second updates stop when the events are unregistered.
            /// </summary>
            protected override void OnHidden()
            {
                base.OnHidden();
            }

            /// <summary>
            /// Placeholder texts and zero scores shown until a reply fills them.
            /// </summary>
            private void ResetView()
            {
                mGARBEZOTextTxtName1.text = "Text_Actv_Guild_Rank_Empty";
                mGARBEZOTextTxtName2.text = "Text_Ranking_empty";
                mGARBEZOTextTxtScore1.text = "0";
                mGARBEZOTextTxtScore2.text = "0";
                mGARBEZOTextTxtOwnGuildScore.text = "0";
                mGARBEZOTextTxtOwnMyScore.text = "0";
            }

            /// <summary>
            /// Starts from placeholders, then fills whichever entries the dictionaries hold for the
            /// union and player rank types.
            /// </summary>
            private void RefreshView()
            {
                ResetView();
                // The union name is filled from the union cache by the entry's ID.
                if (mTopRankDataDic.TryGetValue(mUnionRankType, out var unionData))
                {
                    UIHelper.ShowUnionBasicCacheInfo(unionData.id, mGARBEZOTextTxtName1,
                        null, null, "", null, false, true);
                    mGARBEZOTextTxtScore1.text = unionData.score.ThreeDigitsCommaSeparated();
                }

                // The player name is filled from the player cache by the entry's ID.
                if (mTopRankDataDic.TryGetValue(mActivityRankId, out var playerData))
                {
                    UIHelper.ShowPlayerBasicCacheInfo(playerData.id, mGARBEZOTextTxtName2, null,
                        null, null, "", true, null, "", "", false, true);
                    mGARBEZOTextTxtScore2.text = playerData.score.ThreeDigitsCommaSeparated();
                }
                
                if (mSelfRankDataDic.TryGetValue(mUnionRankType, out var selfUnionData))
                {
                    mGARBEZOTextTxtOwnGuildScore.text = selfUnionData.score.ThreeDigitsCommaSeparated();
                }
                
                if (mSelfRankDataDic.TryGetValue(mActivityRankId, out var selfPlayerData))
                {
                    mGARBEZOTextTxtOwnMyScore.text = selfPlayerData.score.ThreeDigitsCommaSeparated();
                }
            }

            /// <summary>
            /// Each reply is stored under its rank type; only the union and player keys are read
            /// back. An empty list keeps the previous top entry, while the own entry is replaced
            /// every time.
            /// </summary>
            private void OnPullRankList(PullRankListAck ack)
            {
                if (ack.totalRanklist.Count > 0)
                {
                    mTopRankDataDic[ack.key.rankType] = ack.totalRanklist.FirstOrDefault();
                }

                // The own entry is stored even when the reply's list is empty.
                mSelfRankDataDic[ack.key.rankType] = ack.selfRankSlotItemData;
                RefreshView();
            }

            /// <summary>
            /// Called once per second while registered; every tenth call after the first pulls the
            /// ranks again.
            /// </summary>
            private void OnPerSecondUpdate(float deltaTime)
            {
                mUpdateTimer++;
                if (mUpdateTimer < UpdateInterval)
                {
                    return;
                }

                mUpdateTimer = 0;
                GetTopRank();
            }
            
            /// <summary>
            /// Rank replies and the per-second tick both register with this part as owner.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<PullRankListAck>(TEventType.OnPullRankList, OnPullRankList, this);
                FrameUpdateRegistry.RegisterPerSecondUpdate(this, OnPerSecondUpdate);
            }

            /// <summary>
            /// Both the events and the per-second update are removed here.
            /// </summary>
            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
                FrameUpdateRegistry.UnregisterPerSecondUpdate(this);
            }
            
            /// <summary>
            /// Hides the host popup before opening the full rank view with the activity and its
            /// rank IDs.
            /// </summary>
            private void OnBtnBtnTrigger(GameObject arg0, PointerEventData arg1)
            {
                WndMgr.Hide<UIMapUnitInfo>();
                UIHelper.ShowActivityRank(mActivityID, mRankIds);
            }
        }
        #endregion
    }
}
