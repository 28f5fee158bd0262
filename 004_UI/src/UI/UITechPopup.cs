/*
 * A popup that shows one research tech's current level, buff and power beside the next level's
 * values, then picks one of four lower sections from TechMeta's state. A max-level tech shows no
 * arrows or actions. A tech being researched shows a progress bar with cancel, gem, help or
 * speedup buttons, or a finish button once time runs out. A tech not yet started shows its cost
 * rows with research and gem buttons, or its unmet requirements. RefreshView is the one rebuild
 * path: tech events filtered on Data.ResearchID, building and union-help events, and the countdown
 * all lead back to it. Button handlers only call TechMeta or UnionMeta and show error tips; the
 * view redraws only when those events arrive.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace UI
{
    /// <summary>
    /// The node paths used in both OnAutoLoad methods must match node names inside this prefab.
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Research/UITechPopup.prefab", "Window", UILabel.UIResearch)]
    public class UITechPopup : UIBase<UITechPopupData>
    {
        protected GameObject mGoResearchTemplate;
        protected GameObject mGoLevel;
        protected GameObject mGoBuff;
        protected GameObject mGoPower;
        protected GameObject mGoArrowLevel;
        protected GameObject mGoArrowBuff;
        protected GameObject mGoArrowPower;
        protected GameObject mGoCost;
        protected GameObject mGoRequirement;
        protected GameObject mGoUIRequirement;
        protected GameObject mGoResearching;
        protected GameObject mGoUIBtnGemUnlock;
        protected GameObject mGoBtnResearch;
        protected GameObject mGoBtns;
        protected GameObject mGoCostItem;
        protected GameObject mGoKVKResearchTemplate;
        protected GameObject mGoCostTitle;
        protected GameObject mGoCostTitleExtra;
        protected GameObject mGoKvkPureEchoWidget;
        protected GARBEZO.UI.GARBEZOText mTextTitle;
        protected GARBEZO.UI.GARBEZOText mTextFinalLevel;
        protected GARBEZO.UI.GARBEZOText mTextBeforeLevel;
        protected GARBEZO.UI.GARBEZOText mTextAfterLevel;
        protected GARBEZO.UI.GARBEZOText mTextDesc;
        protected GARBEZO.UI.GARBEZOText mTextNameBuff;
        protected GARBEZO.UI.GARBEZOText mTextBeforeBuff;
        protected GARBEZO.UI.GARBEZOText mTextAfterBuff;
        protected GARBEZO.UI.GARBEZOText mTextNamePower;
        protected GARBEZO.UI.GARBEZOText mTextBeforePower;
        protected GARBEZO.UI.GARBEZOText mTextAfterPower;
        protected Slider mSliderResearch;
        protected GARBEZO.UI.GARBEZOText mTextSlider;
        protected ChildGroupController mChildGroupCost;
        protected GameObject mBtnInfo;
        protected GameObject mBtnCancel;
        protected GameObject mBtnHelp;
        protected GameObject mBtnSpeedup;
        protected GameObject mBtnFinish;
        protected GameObject mBtnClose;

        /// <summary>
        /// Hidden on each refresh and shown again only when the tech's level-1 config lists the
        /// current season stage's resource among its upgrade items.
        /// </summary>
        private KvkPureEchoWidget mKvkPureEchoWidget;

        private ResearchTemplate mResearchTemplate;
        private KVKResearchTemplate mKVKResearchTemplate;
        private UIRequirement mRequirement;
        private BtnUpgrade mBtnResearch;
        private UIBtnGemUnlock mBtnGemUnlock;
        /// <summary>
        /// The single tween that moves the progress slider; ReleaseTween kills it before a new one
        /// starts and when the popup hides, so two tweens never drive the slider at once.
        /// </summary>
        private Tweener mSliderTimeTween;
        private long mNeedGoldCost;
        /// <summary>
        /// Read from the popup's own object in OnLoad; OnShown null-checks it before swapping the
        /// top resource list.
        /// </summary>
        private UITopResourceActiveConfig mTopResourceActiveConfig;

        /// <summary>
        /// One row of the cost list, created and filled by the child group controller through
        /// BindItemData.
        /// </summary>
        [UINodeDescribe(typeof(UITechPopup), "Root/Animation/Cost/bg/ChildGroup/CostItem")]
        class CostItem : UIWidget
        {
            private GARBEZO.UI.GARBEZOText mTextCost;
            private GARBEZO.UI.GARBEZOImage mImageIconCost;

            private int mItemID;
            private long mCount;

            public CostItem()
            {

            }

            public CostItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZO.UI.GARBEZOText TextCost { get { return mTextCost; } }
            public GARBEZO.UI.GARBEZOImage ImageIconCost { get { return mImageIconCost; } }

            /// <summary>
            /// Paths are relative to the row's own object; the icon sits under the text node.
            /// </summary>
            private void OnAutoLoad()
            {
                mTextCost = mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Text");
                mImageIconCost = mGo.GetComponent<GARBEZO.UI.GARBEZOImage>("Text/Icon");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Each row listens for resource and storage changes itself, so its owned count stays
            /// current while the popup is open without rebuilding the whole list.
            /// </summary>
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
                EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// The bind item ID is looked up again on every event from the current expedition
            /// season's stage config, and becomes 0 when there is no season template or stage
            /// config. The row redraws when either its own item or that bind item changes, because
            /// the bind item can count toward the amount shown.
            /// </summary>
            private void OnResChanged(int resID, long resCount, string reason)
            {
                int bindItemID = CKVKResearchStageInfo.I(CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)?.SeasonTech ?? 0)?.BindItem ?? 0;
                if (resID == mItemID || resID == bindItemID)
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Same test as OnResChanged, applied to a set of changed item IDs.
            /// </summary>
            private void OnStorageChanged(HashSet<int> itemIDs)
            {
                int bindItemID = CKVKResearchStageInfo.I(CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)?.SeasonTech ?? 0)?.BindItem ?? 0;
                if (itemIDs.Contains(mItemID) || itemIDs.Contains(bindItemID))
                {
                    RefreshView();
                }
            }

            /// <summary>
            /// Makes the row visible if it is hidden, stores the item and required count, then
            /// redraws.
            /// </summary>
            public void SetData(int itemID, long count)
            {
                if (!IsActive)
                {
                    Show();
                }

                mItemID = itemID;
                mCount = count;

                RefreshView();
            }

            /// <summary>
            /// Owned amount = own count, plus the stage's bind item count only when BindItem &gt; 0
            /// and this row's item is the stage's ResourceID. Example: 300 of the resource, 200
            /// bind items and 450 needed gives an owned total of 500, colored as enough; with 600
            /// needed it is colored as short.
            /// </summary>
            private void RefreshView()
            {
                StorageMeta storageMeta = G.Player.GetMeta<StorageMeta>();
                long curCount = storageMeta.GetItemNum(mItemID, alteria.ItemQualityType.White, true);
                long bindCount = 0;

                var KvkResearchStageInfo = CKVKResearchStageInfo.I(CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)?.SeasonTech ?? 0);

                if (KvkResearchStageInfo != null && KvkResearchStageInfo.BindItem > 0 &&
                    KvkResearchStageInfo.ResourceID == mItemID)
                {
                    bindCount = storageMeta.GetItemNum(KvkResearchStageInfo.BindItem, alteria.ItemQualityType.White, true);
                }

                // The owned amount goes through ExchangeValue with 2 as an argument, and the
                // needed amount is shown comma-separated.
                mTextCost.text = LocalizationMgr.Format("Text_Guild_Tech_level", UIHelper.ExchangeValue(curCount + bindCount, 2, false),
                    UIHelper.ThreeDigitsCommaSeparated(mCount));
                UIHelper.SetColorToWhiteOrRed(mTextCost, curCount + bindCount >= mCount);

                CItemCfg itemCfg = CItem.I(mItemID);
                if (itemCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageIconCost, itemCfg.DKIcon, false);
                }
            }
        }

        /// <summary>
        /// Costs of the not-yet-started tech as item ID to count; BindItemData reads the pair at
        /// each row index in enumeration order.
        /// </summary>
        private Dictionary<int, long> mNeedCosts = new Dictionary<int, long>();
        /// <summary>
        /// The prefab's own top resource IDs, copied once in OnLoad so they can be restored after a
        /// group-type-3 tech replaced them.
        /// </summary>
        private List<int> mOriginResIDs = new List<int>();

        /// <summary>
        /// Resolves every node by its full path from the popup root and hooks the six click
        /// buttons, whose objects come back through the out parameters so RefreshView can toggle
        /// them.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoResearchTemplate = GameObject.FindByFullPath("Root/Animation/Top/Template/ResearchTemplate");
            mGoLevel = GameObject.FindByFullPath("Root/Animation/Top/Level");
            mGoBuff = GameObject.FindByFullPath("Root/Animation/Top/Buff");
            mGoPower = GameObject.FindByFullPath("Root/Animation/Top/Power");
            mGoArrowLevel = GameObject.FindByFullPath("Root/Animation/Top/Level/arrow");
            mGoArrowBuff = GameObject.FindByFullPath("Root/Animation/Top/Buff/Value/arrow");
            mGoArrowPower = GameObject.FindByFullPath("Root/Animation/Top/Power/Value/arrow");
            mGoCost = GameObject.FindByFullPath("Root/Animation/Cost");
            mGoRequirement = GameObject.FindByFullPath("Root/Animation/Requirement");
            mGoUIRequirement = GameObject.FindByFullPath("Root/Animation/Requirement/UIRequirement");
            mGoResearching = GameObject.FindByFullPath("Root/Animation/Researching");
            mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Animation/Btns/UIBtnGemUnlock");
            mGoBtnResearch = GameObject.FindByFullPath("Root/Animation/Btns/BtnResearch");
            mGoBtns = GameObject.FindByFullPath("Root/Animation/Btns");
            mGoCostItem = GameObject.FindByFullPath("Root/Animation/Cost/bg/ChildGroup/CostItem");
            mGoKVKResearchTemplate = GameObject.FindByFullPath("Root/Animation/Top/Template/KVKResearchTemplate");
            mGoCostTitle = GameObject.FindByFullPath("Root/Animation/Cost/bg/TxtTitle");
            mGoCostTitleExtra = GameObject.FindByFullPath("Root/Animation/Cost/bg/TxtTitle_Extra");
            mGoKvkPureEchoWidget = GameObject.FindByFullPath("Root/TopPure/KvkPureEchoWidget");
            mTextTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Title/txttitle");
            mTextFinalLevel = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/FinalLevel");
            mTextBeforeLevel = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Level/ValueBefore");
            mTextAfterLevel = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Level/ValueAfter");
            mTextDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/TxtDesc");
            mTextNameBuff = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Buff/Name");
            mTextBeforeBuff = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Buff/Value/ValueBefore");
            mTextAfterBuff = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Buff/Value/ValueAfter");
            mTextNamePower = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Power/Name");
            mTextBeforePower = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Power/Value/ValueBefore");
            mTextAfterPower = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Power/Value/ValueAfter");
            mSliderResearch = GameObject.GetComponent<Slider>("Root/Animation/Researching/ResearchSlider");
            mTextSlider = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Researching/ResearchSlider/Txt");
            mChildGroupCost = GameObject.GetComponent<ChildGroupController>("Root/Animation/Cost/bg/ChildGroup");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Researching/BtnCancel", OnBtnCancelTrigger, out mBtnCancel);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnHelp", OnBtnHelpTrigger, out mBtnHelp);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnSpeedup", OnBtnSpeedupTrigger, out mBtnSpeedup);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnFinish", OnBtnFinishTrigger, out mBtnFinish);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Title/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }

        /// <summary>
        /// OnAutoLoad must run first, since every later step uses the objects it found.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            // BindItemData becomes the row filler the child group calls after RefreshChildCount
            // sets the row count.
            mChildGroupCost.AddRefreshBarEvent<CostItem>(BindItemData);

            mResearchTemplate = (ResearchTemplate)WidgetContainer.AddSingle<ResearchTemplate>(mGoResearchTemplate);
            mKVKResearchTemplate = (KVKResearchTemplate)WidgetContainer.AddSingle<KVKResearchTemplate>(mGoKVKResearchTemplate);
            mKvkPureEchoWidget = (KvkPureEchoWidget)WidgetContainer.AddSingle<KvkPureEchoWidget>(mGoKvkPureEchoWidget);
            mRequirement = (UIRequirement)WidgetContainer.AddSingle<UIRequirement>(mGoUIRequirement);
            mBtnGemUnlock = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemUnlock);
            mBtnResearch = (BtnUpgrade)WidgetContainer.AddSingle<BtnUpgrade>(mGoBtnResearch);
            mBtnResearch.onClick += OnBtnResearchClick;
            mTopResourceActiveConfig = GetComponent<UITopResourceActiveConfig>();
            // Copied before OnShown can swap the list, so the original IDs stay recoverable.
            mOriginResIDs.AddRange(mTopResourceActiveConfig.ShowResIDs);
        }

        /// <summary>
        /// For group-type-3 techs the top bar shows the TopResource list of the current season's
        /// stage config. It falls back to the original IDs when that config is missing or the tech
        /// is in another group. RefreshView then builds the body.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            if (mTopResourceActiveConfig != null)
            {
                int groupType = TechUtils.GetGroupTypeByResearchId(Data.ResearchID);
                int currentScheduleId = CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)?.SeasonTech ?? 0;
                if (groupType == 3)
                {
                    CKVKResearchStageInfoCfg researchCfg = CKVKResearchStageInfo.I(currentScheduleId);
                    if (researchCfg != null)
                    {
                        mTopResourceActiveConfig.SetResIDsAndTryShow(researchCfg.TopResource);
                    }
                    else
                    {
                        mTopResourceActiveConfig.SetResIDsAndTryShow(mOriginResIDs);
                    }
                }
                else
                {
                    mTopResourceActiveConfig.SetResIDsAndTryShow(mOriginResIDs);
                }
            }
            RefreshView();
        }

        /// <summary>
        /// Stops the slider tween and the countdown text so neither keeps running while the popup
        /// is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();

            ReleaseTween();
            UIHelper.StopTiming(mTextSlider);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Tech events are filtered by research ID in their handlers. Building unlock and
            // upgrade events and the union help list event refresh without a filter, because they
            // can change requirements or the help button.
            EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateTechInfo, OnUpdateTechInfo, this);
            EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingLevelChanged, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Start, cancel, finish, info-update and gem-speedup events all redraw only when they
        /// concern the tech on show.
        /// </summary>
        private void OnStartResearchTech(int researchID)
        {
            if (researchID == Data.ResearchID)
            {
                RefreshView();
            }
        }
        private void OnCancelResearchTech(int researchID)
        {
            if (researchID == Data.ResearchID)
            {
                RefreshView();
            }
        }
        private void OnFinishResearchTech(int researchID)
        {
            if (researchID == Data.ResearchID)
            {
                RefreshView();
            }
        }
        private void OnUpdateTechInfo(int researchID)
        {
            if (researchID == Data.ResearchID)
            {
                RefreshView();
            }
        }
        private void OnGemSpeedUpResearchTech(int researchID)
        {
            if (researchID == Data.ResearchID)
            {
                RefreshView();
            }
        }
        /// <summary>
        /// A newly unlocked building may satisfy RequireBuilding, so the view is rebuilt whatever
        /// building changed.
        /// </summary>
        private void OnBuildingUnlocked(int buildingID)
        {
            RefreshView();
        }
        private void OnBuildingLevelChanged(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            RefreshView();
        }

        /// <summary>
        /// The help list decides, through CheckCanSeekUnionHelp, whether the help or the speedup
        /// button shows.
        /// </summary>
        private void OnRefreshUnionHelpList()
        {
            RefreshView();
        }
        
        private void OnResearchSpeedUpTimeChanged(int researchID)
        {
            if (Data.ResearchID == researchID)
            {
                RefreshView();
            }
        }

        /// <summary>
        /// Switches the popup to another tech in place; the next RefreshView reads the new ID
        /// throughout.
        /// </summary>
        public void RefreshData(int researchID)
        {
            Data.ResearchID = researchID;
            RefreshView();
        }

        private void RefreshView()
        {
            // Cleared first so a refresh that returns early or takes a branch without costs does
            // not leave the old tech's costs for BindItemData.
            mNeedCosts.Clear();
            TechMeta techMeta = G.Player.GetMeta<TechMeta>();
            int techLevel = techMeta.GetTechLevel(Data.ResearchID);
            int groupType = TechUtils.GetGroupTypeByResearchId(Data.ResearchID);
            // Group-type-3 techs use the KVK template at the top and other techs use the normal
            // one; exactly one of the two is visible.
            if (groupType == 3)
            {
                mResearchTemplate.Hide();
                mKVKResearchTemplate.Show(Data.ResearchID, false);
            }
            else
            {
                mResearchTemplate.Show(Data.ResearchID, false, false);
                mKVKResearchTemplate.Hide();
            }
            // Every optional section and arrow is hidden first, so each branch below enables only
            // what it needs, and an early return leaves them all hidden.
            mGoCost.SetActive(false);
            mGoRequirement.SetActive(false);
            mGoResearching.SetActive(false);
            mGoBtns.SetActive(false);
            mGoUIBtnGemUnlock.SetActive(false);
            mGoBtnResearch.SetActive(false);
            mBtnHelp.SetActive(false);
            mBtnSpeedup.SetActive(false);
            mBtnFinish.SetActive(false);
            mGoArrowLevel.SetActive(false);
            mTextAfterLevel.gameObject.SetActive(false);
            mGoArrowBuff.SetActive(false);
            mTextAfterBuff.gameObject.SetActive(false);
            mGoArrowPower.SetActive(false);
            mTextAfterPower.gameObject.SetActive(false);

            // Any previous tween and countdown are stopped before the researching branch may start
            // new ones.
            ReleaseTween();
            UIHelper.StopTiming(mTextSlider);

            // This is the config of the current level, except that level 0 has none and reads
            // level 1's. For example, level 0 reads level 1's config, and level 4 reads level 4's.
            // If no config exists the method returns before touching the title, texts or cost
            // title, which keep their earlier values.
            int nextLevel = techLevel == 0 ? 1 : techLevel;
            CResearchCfg researchCfg = CResearch.I(TechUtils.GenTechId(Data.ResearchID, nextLevel));
            if (researchCfg == null)
            {
                return;
            }

            // 科技名称
            CResearchInfo researchInfo = CResearch.Instance.ResearchInfos.GetValueOrDefault(Data.ResearchID);
            if (researchInfo != null)
            {
                mTextTitle.text = researchInfo.ResearchName;
                mTextDesc.text = researchInfo.ResearchDesc;
            }
            // 当前加成
            mTextBeforeLevel.text = LocalizationMgr.Format("Text_building_attribute_info_1", techLevel);
            int attributeID = 0;
            int attributeVal = 0;
            // ResearchParameter holds the attribute ID at index 0 and its value at index 1. At
            // level 0 the attribute name still comes from the level-1 entry, but the shown value
            // is 0.
            if (researchCfg.ResearchParameter.Count > 0)
            {
                attributeID = researchCfg.ResearchParameter[0];
                attributeVal = techLevel > 0 ? researchCfg.ResearchParameter[1] : 0;
            }
            mTextNameBuff.text = UIHelper.GetAffixName(attributeID);
            mTextBeforeBuff.text = UIHelper.GetAffixShowVal(attributeID, attributeVal, true);
            // Power, like the buff, shows as 0 until the first level is learned.
            int addPower = techLevel > 0 ? researchCfg.Power : 0;
            UIHelper.SetIntText(mTextBeforePower, addPower);
            // The affix used for the power label depends on whether the research Type is 3; a null
            // researchInfo makes the comparison false.
            mTextNamePower.text = UIHelper.GetAffixName(researchInfo?.Type == 3 ? 911007 : 11007);
            // Below max level the next-level column is shown and one of three action states is
            // chosen; at max level only the current values remain.
            if (!techMeta.IsTechLevelMax(Data.ResearchID))
            {
                CResearchCfg nextResearchCfg = CResearch.I(TechUtils.GenTechId(Data.ResearchID, techLevel + 1));
                // Returning here skips the cost-title and pure widget updates at the end of the
                // method.
                if (nextResearchCfg == null)
                {
                    return;
                }
                mGoArrowLevel.SetActive(true);
                mTextAfterLevel.gameObject.SetActive(true);
                mTextAfterLevel.text = $"{techLevel + 1}";
                // The next buff text is set only when both parameter entries exist; otherwise the
                // text left by an earlier refresh stays.
                if (nextResearchCfg.ResearchParameter.Count > 1)
                {
                    mTextAfterBuff.text = UIHelper.GetAffixShowVal(nextResearchCfg.ResearchParameter[0], nextResearchCfg.ResearchParameter[1], true);
                }
                mTextAfterBuff.gameObject.SetActive(true);
                mGoArrowBuff.SetActive(true);
                UIHelper.SetIntText(mTextAfterPower, nextResearchCfg.Power);
                mTextAfterPower.gameObject.SetActive(true);
                mGoArrowPower.SetActive(true);

                // GetResearchingIds gives the single ID being researched in this tech's group, so
                // equality means this tech is the one in progress.
                if (techMeta.GetResearchingIds(TechUtils.GetGroupTypeByResearchId(Data.ResearchID)) == Data.ResearchID)
                {
                    mGoBtns.SetActive(true);
                    mGoResearching.SetActive(true);

                    //正在研究中
                    long leftTime = techMeta.GetLeftTime(Data.ResearchID);
                    if (leftTime > 0)
                    {
                        //显示研究中
                        alteria.TechResearchingInfo techResearchingInfo = techMeta.GetTechResearchingInfo(Data.ResearchID);
                        mBtnCancel.SetActive(true);
                        mGoUIBtnGemUnlock.SetActive(true);
                        // Gem price = ceil(per-minute rate × remaining ms / 60000). Example: a
                        // rate of 2 with 90000 ms left gives ceil(3.0) = 3, and 61000 ms gives
                        // ceil(2.03) = 3.
                        long cost = (long)Mathf.Ceil(CConstCfg.Instance.ResearchDiamondPerMinute * leftTime / 60000f);
                        mBtnGemUnlock.ShowGem(cost, OnBtnGemClick);
                        // Help and speedup share one slot: help shows while union help can still
                        // be requested, and speedup shows otherwise.
                        bool canSeekHelp = G.Player.GetMeta<UnionMeta>().CheckCanSeekUnionHelp(alteria.UnionHelpType.Research, Data.ResearchID);
                        mBtnHelp.SetActive(canSeekHelp);
                        mBtnSpeedup.SetActive(!canSeekHelp);
                        HandleProgress(techResearchingInfo.researchStartTime, techResearchingInfo.researchEndTime,
                            techResearchingInfo.researchUpTime);
                    }
                    else
                    {
                        //研究完毕
                        mBtnCancel.SetActive(false);
                        // Time has run out but the level is not yet claimed, so the finish button
                        // replaces cancel and the slider is shown full.
                        mBtnFinish.SetActive(true);
                        mSliderResearch.value = 1;
                        mTextSlider.text = "Text_ToDo_Pop_Soldier_Recruit_Success";
                    }
                }
                else
                {
                    //未开始时
                    //显示消耗
                    mGoCost.SetActive(true);
                    Dictionary<int, long> resCosts = techMeta.GetResearchTechCost(Data.ResearchID);
                    mNeedCosts = resCosts;
                    // Sets the row count; rows are then filled through BindItemData from
                    // mNeedCosts.
                    RefreshCost();


                    // The research button gets both the config's base time and the discounted
                    // time, and the gem price uses only the discounted time.
                    if (techMeta.CheckResearchRequire(Data.ResearchID))
                    {
                        //满足研究要求显示研究按钮
                        mGoBtns.SetActive(true);
                        mGoUIBtnGemUnlock.SetActive(true);
                        long timeSpent = nextResearchCfg.UpgradeTime;
                        long discountTimeSpent = techMeta.GetTechResearchingTime(Data.ResearchID);
                        mBtnResearch.Refresh(timeSpent, discountTimeSpent);
                        long cost = (long)Mathf.Ceil(CConstCfg.Instance.ResearchDiamondPerMinute * discountTimeSpent / 60000f);
                        mBtnGemUnlock.ShowGem(cost, OnBtnGemClick);
                        mGoBtnResearch.SetActive(true);
                    }
                    else
                    {
                        //展示研究需求
                        mGoRequirement.SetActive(true);
                        // A fortress level requirement applies only to group-type-3 techs that
                        // have a KVK research info entry; other techs pass 0.
                        int requireFortressLevel = 0;
                        if (groupType == 3)
                        {
                            var requireInfoCfg = CKVKResearchInfo.I(Data.ResearchID);
                            if (requireInfoCfg != null)
                            {
                                requireFortressLevel = requireInfoCfg.RequireLevel;
                            }
                        }
                        mRequirement.ShowRequirement(nextResearchCfg.RequireBuilding, nextResearchCfg.RequireTech, null, null, requireFortressLevel);
                    }
                }
            }

            // This runs for max-level techs too. The default cost title is replaced by the extra
            // title when the tech has KVK research info whose Stage is 1 or 2 and the matching
            // consume-down value for that stage is non-zero.
            mGoCostTitle.SetActive(true);
            mGoCostTitleExtra.SetActive(false);
            CKVKResearchInfoCfg kvkResearchInfoCfg = CKVKResearchInfo.I(researchCfg.ResearchID);
            if (kvkResearchInfoCfg != null)
            {
                NumericMeta numericMeta = G.Player.GetMeta<NumericMeta>();
                if ((kvkResearchInfoCfg.Stage == 1 && numericMeta.NumericData.Stage1TechConsumeDown != 0) ||
                    (kvkResearchInfoCfg.Stage == 2 && numericMeta.NumericData.Stage2TechConsumeDown != 0))
                {
                    mGoCostTitle.SetActive(false);
                    mGoCostTitleExtra.SetActive(true);
                }
            }

            RefreshTopPure();
        }
        
        /// <summary>
        /// Always checks the level-1 config's UpItemInfos, whatever the current level, against the
        /// current season stage's ResourceID.
        /// </summary>
        private void RefreshTopPure()
        {
            mKvkPureEchoWidget.Hide();
            var cfg = CResearch.I(TechUtils.GenTechId(Data.ResearchID, 1));
            if (cfg != null)
            {
                var kvkResearchStageInfoCfg =
                    CKVKResearchStageInfo.I(CKvkTemplate.I(G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID)
                        ?.SeasonTech ?? 0);
                if (kvkResearchStageInfoCfg != null && cfg.UpItemInfos.ContainsKey(kvkResearchStageInfoCfg.ResourceID))
                {
                    mKvkPureEchoWidget.ShowPure();
                }
            }
        }

        private void RefreshCost()
        {
            mChildGroupCost.RefreshChildCount(mNeedCosts.Count);
        }

        /// <summary>
        /// ElementAtOrDefault walks the dictionary to the index-th pair and yields a default pair
        /// of 0 and 0 when the index is past the end.
        /// </summary>
        private void BindItemData(int index, CostItem model)
        {
            var data = mNeedCosts.ElementAtOrDefault(index);
            model.SetData(data.Key, data.Value);
        }
        // 处理进度
        private void HandleProgress(long startTime, long endTime, long speedupTime)
        {
            // Speedup time shortens the effective end to endTime − speedupTime. Example: start 0,
            // end 600000, speedup 120000, now 300000 gives lastTime 180000 ms, slider
            // (300000+120000)/600000 = 0.7, and a linear tween to 1 over 180 seconds.
            ReleaseTween();
            long nowTime = GameTime.Time;
            long lastTime = endTime - nowTime - speedupTime;
            long realEndTime = endTime - speedupTime;

            // The countdown text targets the shortened end time, with RefreshView passed as a
            // callback and OnUpdateFormat as the text formatter.
            UIHelper.StartTiming(mTextSlider, realEndTime, null, string.Empty, true, RefreshView, OnUpdateFormat);
            if (lastTime > 0)
            {
                mSliderResearch.value = (nowTime + speedupTime - startTime) * 1f / (endTime - startTime);
                // 剩余时间转秒
                float timeLeft = lastTime / 1000f;
                mSliderTimeTween = mSliderResearch.DOValue(1, timeLeft).SetEase(Ease.Linear);
            }
            else
            {
                // When the shortened end has already passed, the slider is shown full and no tween
                // starts.
                mSliderResearch.value = 1;
            }
        }

        /// <summary>
        /// On each countdown update the gem button is re-priced from the remaining time with the
        /// same ceiling formula as RefreshView, so the price drops as research proceeds.
        /// </summary>
        private string OnUpdateFormat(long leftTime)
        {
            long cost = (long)Mathf.Ceil(CConstCfg.Instance.ResearchDiamondPerMinute * leftTime / 60000f);
            mBtnGemUnlock.ShowGem(cost, OnBtnGemClick, null, false);

            return UIHelper.FormatTimeStr(leftTime);
        }

        #region Tween

        /// <summary>
        /// Kill stops the tween where it is; setting the field to null keeps a later call from
        /// killing it a second time.
        /// </summary>
        public void ReleaseTween()
        {
            if (mSliderTimeTween != null)
            {
                mSliderTimeTween.Kill();
                mSliderTimeTween = null;
            }
        }

        #endregion

        #region Click

        /// <summary>
        /// The gem button serves two roles: for the tech being researched it tries to finish at
        /// once, and otherwise it starts research paying with gems (second argument true). Only
        /// errors are handled here; a redraw waits for the matching tech event.
        /// </summary>
        private void OnBtnGemClick()
        {
            TechMeta techMeta = G.Player.GetMeta<TechMeta>();
            if (techMeta.GetResearchingIds(TechUtils.GetGroupTypeByResearchId(Data.ResearchID)) == Data.ResearchID)
            {
                //立即研究中
                ErrorCode err = techMeta.TryFinishResearchTech(Data.ResearchID);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                    return;
                }
            }
            else
            {
                //立即研究
                ErrorCode err = techMeta.StartResearchTech(Data.ResearchID, true);
                if (err != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(err);
                    return;
                }
            }
        }

        /// <summary>
        /// Normal start without gems; success is left to the StartResearchTech event handler to
        /// redraw.
        /// </summary>
        private void OnBtnResearchClick()
        {
            //开始研究
            ErrorCode err = G.Player.GetMeta<TechMeta>().StartResearchTech(Data.ResearchID, false);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }
        }

        /// <summary>
        /// Opens the upgrade preview with TechType.Personal for every tech shown here.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UITechUpgradePreview>(new UITechUpgradePreviewData
            {
                TechType = TechType.Personal,
                ResearchID = Data.ResearchID
            });
        }

        /// <summary>
        /// Cancelling goes through a confirmation box rather than calling TechMeta directly.
        /// </summary>
        private void OnBtnCancelTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowCancelResearchTechBoxTips(Data.ResearchID);
        }

        /// <summary>
        /// The help request names the level being researched (current + 1) and the research end
        /// time, or 0 when no researching info exists; nothing is sent at max level.
        /// </summary>
        private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
        {
            TechMeta techMeta = G.Player.GetMeta<TechMeta>();
            if (techMeta.IsTechLevelMax(Data.ResearchID))
            {
                return;
            }

            int techLevel = techMeta.GetTechLevel(Data.ResearchID);
            alteria.TechResearchingInfo info = techMeta.GetTechResearchingInfo(Data.ResearchID);
            int linkID = techLevel + 1;
            ErrorCode err = G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.Research, Data.ResearchID,
                linkID, info?.researchEndTime ?? 0);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }
        /// <summary>
        /// The speedup popup gets the full research duration (end − start), not the remaining time,
        /// plus the per-minute gem rate; it does nothing when no research info exists.
        /// </summary>
        private void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
        {
            var info = G.Player.GetMeta<TechMeta>().GetTechResearchingInfo(Data.ResearchID);
            if (info == null)
            {
                return;
            }
            WndMgr.Show<UISpeedupPopup>(new UISpeedupData
            {
                SpeedUpType = (int)alteria.SpeedUpType.TechUpgrade,
                TotalTime = info.researchEndTime - info.researchStartTime,
                GemCostPerMinute = CConstCfg.Instance.ResearchDiamondPerMinute,
                ExtraInfo = new alteria.SpeedUpExtraInfo
                {
                    researchID = Data.ResearchID,
                },
            });
        }
        /// <summary>
        /// Claims a finished level; on success the FinishResearchTech event drives the redraw.
        /// </summary>
        private void OnBtnFinishTrigger(GameObject go, PointerEventData data)
        {
            ErrorCode err = G.Player.GetMeta<TechMeta>().FinishResearchTech(Data.ResearchID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
                return;
            }
        }
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        #endregion
    }
}
