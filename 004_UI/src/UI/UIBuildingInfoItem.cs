/*
 * Runs one building's entry in a building list, showing or hiding it and filling in its name or
 * recruit text, level, star count, worker icon, red point, countdown timers and an action bubble.
 * Show(buildingID) stores the ID, subscribes to the shared building events plus one extra group
 * chosen by building kind (hospital, library, barracks or Action), and then calls Refresh. The
 * event handlers re-run either the full Refresh or only the narrower Update methods that the event
 * can change. The timer and bubble widgets are children held in WidgetContainer under three slot
 * keys, and OnHide removes them and drops every subscription owned by this item.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Entity.Player;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Pool;
using UnityEngine.UI;

namespace UI {
	using System;
    [UINodeDescribe(null, "Assets/Res/UI/Prefab/Building/BuildingInfoItemTemplate.prefab")]
    public class UIBuildingInfoItem : UIWidget {
        /// <summary>
        /// Assigned by Show before Refresh or any handler runs. Every query, event filter and help
        /// request reads it, and it is compared against BuildingName values cast to int.
        /// </summary>
        int mBuildingID;
        /// <summary>
        /// Slot keys for WidgetContainer's single-widget add and remove calls. The bubble and
        /// upgrade timer each have their own slot, while slot 2 is shared by the cure, research and
        /// recruit timers. Only one of those three applies to a given building, because each
        /// updater returns early unless the building matches.
        /// </summary>
        const int BUILDING_BUBBLE_ID = 0;
        const int LEVEL_UP_WIDGET_ID = 1;
        const int WORKING_WIDGET_ID = 2;

        GameObject mGoBuildingLevel;
        GameObject mGoLevelUpRoot;
        GameObject mGoBubbleRoot;
        GameObject mGoFunctionRoot;
        GameObject mGoStar;
        GARBEZOImage mImgWorkerIcon;
        GARBEZOText mTextBuildingLevel;
        GARBEZOText mTextBuildingName;
        GARBEZOText mTextRecruit;
        GARBEZOImage mImageInventoryIcon;
        GARBEZOText mGARBEZOTextStarTxt;

        public UIBuildingInfoItem() {
        }

        public UIBuildingInfoItem(GameObject go) {
            GameObject = go;
        }

        /// <summary>
        /// Looks up child objects by their paths under the item's root, so a renamed or moved child
        /// in the prefab breaks these lookups. The fields stay null until OnLoad has run this
        /// method.
        /// </summary>
        void OnAutoLoad() {
            mGoBuildingLevel = mGo.FindByFullPath("BuildingLevel");
            mGoLevelUpRoot = mGo.FindByFullPath("LevelUpRoot");
            mGoBubbleRoot = mGo.FindByFullPath("BubbleRoot");
            mGoFunctionRoot = mGo.FindByFullPath("FunctionRoot");
            mGoStar = mGo.FindByFullPath("Star");
            mImgWorkerIcon = mGo.GetComponent<GARBEZOImage>("worker_bg/ImgWorkerIcon");
            mTextBuildingLevel = mGo.GetComponent<GARBEZOText>("BuildingLevel/TextBuildingLevel");
            mTextBuildingName = mGo.GetComponent<GARBEZOText>("TextBuildingName");
            mTextRecruit = mGo.GetComponent<GARBEZOText>("TextRecruit");
            mImageInventoryIcon = mGo.GetComponent<GARBEZOImage>("TextBuildingName/InventoryIcon");
            mGARBEZOTextStarTxt = mGo.GetComponent<GARBEZOText>("Star/Txt");
        }

        #region 生命周期
        protected override void OnLoad() {
            OnAutoLoad();
        }

        /// <summary>
        /// Base Show comes first, and the ID is stored before registering, because handlers and
        /// Refresh read mBuildingID. Passing this as the owner lets OnHide's single
        /// UnregisterEvent(this) drop every subscription at once.
        /// </summary>
        public void Show(int buildingID) {
            Show();
            mBuildingID = buildingID;
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUnlocked, OnBuildingUnlocked, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUpgradeStarted, OnBuildingUpgradeStarted, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent<int, int, int>(TEventType.BuildingDiscountStageChanged, OnBuildingDiscountStageChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingSpeedUpTimeChanged, OnBuildingSpeedUpTimeChanged, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            // Only one kind-specific group is subscribed. This matches the early returns in the
            // cure, research and recruit updaters and the branch structure of GetBubbleType.
            if (mBuildingID == (int)BuildingName.Hospital) {
                EventMgr.I.RegisterEvent(TEventType.SoldierCureInfoChanged, OnSoldierCureInfoChanged, this);
                EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.HospitalSoldierCountChanged, OnHospitalSoldierCountChanged, this);
            } else if (mBuildingID == (int)BuildingName.Library) {
                EventMgr.I.RegisterEvent<int>(TEventType.StartResearchTech, OnStartResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.CancelResearchTech, OnCancelResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.FinishResearchTech, OnFinishResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.GemSpeedUpResearchTech, OnGemSpeedUpResearchTech, this);
                EventMgr.I.RegisterEvent<int>(TEventType.ResearchSpeedUpTimeChanged, OnResearchSpeedUpTimeChanged, this);
            } else if (UIHelper.IsBarrackBuilding(mBuildingID)) {
                EventMgr.I.RegisterEvent(TEventType.SoldierRecruitInfoChanged, OnSoldierRecruitInfoChanged, this);
                EventMgr.I.RegisterEvent<int, int>(TEventType.SoldierEquipChanged, OnSoldierEquipChanged, this);
            } else if (mBuildingID == (int)BuildingName.Action) {
                EventMgr.I.RegisterEvent<long>(TEventType.UpdateReceiveMichelinDailyRewardTime, OnUpdateReceiveMichelinDailyRewardTime, this);
            }
            // Runs after registration, so the first render uses the new ID.
            Refresh();
        }

        /// <summary>
        /// Clears all three slots and unsubscribes, so a hidden item keeps no timers, bubble or
        /// event callbacks.
        /// </summary>
        protected override void OnHide() {
            WidgetContainer.RemoveSingle<UILevelUpTime>(LEVEL_UP_WIDGET_ID);
            WidgetContainer.RemoveSingle<UILevelUpTime>(WORKING_WIDGET_ID);
            WidgetContainer.RemoveSingle<BuildingBubble>(BUILDING_BUBBLE_ID);
            EventMgr.I.UnregisterEvent(this);
        }
        #endregion

        /// <summary>
        /// The item is active only when the building is unlocked or unlockable. When neither holds,
        /// it is simply hidden and nothing else is updated. For example, a building that is locked
        /// but unlockable becomes active, gets the point red dot, and shows the recruit text with
        /// its name and level hidden. Once unlocked, it shows the name and level instead.
        /// </summary>
        void Refresh() {
            var mgr = G.Player.GetMeta<BuildingMeta>();
            var isUnlocked = mgr.IsBuildingUnlocked(mBuildingID);
            var isUnlockable = mgr.IsBuildingUnlockable(mBuildingID);
            var show = isUnlocked || isUnlockable;
            mGo.SetActive(show);
            mGoStar.SetActive(false);
            if (show) {
                UpdateRedPoint();
                UpdateBubble();
                UpdateLevelUpTiming();
                UpdateCureSoldierTiming();
                UpdateTechResearchTiming();
                UpdateRecruitSoldierTiming();
                var buildingCfg = mgr.GetBuildingCfg(mBuildingID);
                // The worker icon and the inventory icon next to the name both show the head icon
                // of the hero set by the building config's HeroID.
                var heroCfg = CHero.I(buildingCfg.HeroID);
                mImgWorkerIcon.gameObject.SetActive(true);
                UIHelper.SetImageWithDisplayKey(mImgWorkerIcon, heroCfg.DKHeadIcon);
                UIHelper.SetImageWithDisplayKey(mImageInventoryIcon, heroCfg.DKHeadIcon);
                var hasStar = isUnlocked;
                if (hasStar) {
                    // The star count appears only when the building has a first-star entry and the
                    // Action building's level is above 0.
                    if (CBuildingStar.Instance.BuildingFirstStar.ContainsKey(mBuildingID) && mgr.GetBuildingLevel((int)BuildingName.Action) > 0) {
                        mGoStar.SetActive(true);
                        mGARBEZOTextStarTxt.text = mgr.GetBuildingStar(mBuildingID).ToString();
                    }
                    mTextBuildingName.gameObject.SetActive(true);
                    mGoBuildingLevel.gameObject.SetActive(true);
                    mTextRecruit.gameObject.SetActive(false);
                    mTextBuildingLevel.text = mgr.GetBuildingLevel(mBuildingID).ToString();
                    mTextBuildingName.text = buildingCfg.Name;
                    return;
                }
                else {
                    mTextBuildingName.gameObject.SetActive(false);
                    mGoBuildingLevel.gameObject.SetActive(false);
                    mTextRecruit.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Passed to the upgrade timer widget as its end callback. It updates the bubble and red
        /// point, which depend on the finished state, but not the timer itself.
        /// </summary>
        void OnUpgradeFinished() {
            UpdateBubble();
            UpdateRedPoint();
        }
        /// <summary>
        /// End callback for the shared working-slot timers (cure, research and recruit), with the
        /// same bubble and red point update.
        /// </summary>
        void OnWorkingFinished() {
            UpdateBubble();
            UpdateRedPoint();
        }

        /// <summary>
        /// Cases are checked in order. An upgrade in progress with progress at 1 or more gets a
        /// plain point. Otherwise an unlockable building gets a point. Otherwise it shows a count,
        /// or the TextMoldToFree mode when the max-discount upgrade check passes.
        /// </summary>
        void UpdateRedPoint() {
            var mgr = G.Player.GetMeta<BuildingMeta>();
            var upgradingEC = mgr.IsBuildingUpgrading(mBuildingID);
            var upgradingProgress = mgr.GetBuildingUpgradeProgress(mBuildingID);
            if (upgradingEC && upgradingProgress >= 1) {
                RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.Building, mBuildingID, redPointMode: Red.RedPointMode.Point);
            }
            // 1. 新解锁红点
            else if (mgr.IsBuildingUnlockable(mBuildingID)) {
                RedPointComponentHelper.AddRedPoint(mGo, Red.RedPointType.Building, mBuildingID, redPointMode: Red.RedPointMode.Point);
            } else {
                // 4. 金砖折扣升级
                // 2. 资源不足升级
                // 3. 到等级开自由升级
                var canFreeUpgrade = mgr.CheckCanMaxDiscountUpgradeBuilding(mBuildingID);
                RedPointComponentHelper.AddRedPoint<int>(mGo, Red.RedPointType.Building, mBuildingID, canFreeUpgrade ? Red.RedPointMode.TextMoldToFree : Red.RedPointMode.Count);
            }
        }

        /// <summary>
        /// During an upgrade, the target level is the current level plus 1, and speed-up time is
        /// taken off both the end time and the total. For example, start 1000, end 4600 and
        /// speed-up 600 give a real finish of 4000 and a total of 3000. The values are read into
        /// locals before the async continuation, so the widget receives the numbers from this call.
        /// </summary>
        void UpdateLevelUpTiming() {
            var mgr = G.Player.GetMeta<BuildingMeta>();
            if (mgr.IsBuildingUpgrading(mBuildingID)) {
                int levelTo = mgr.GetBuildingLevel(mBuildingID) + 1;
                long startTime = mgr.GetBuildingUpgradeStartTime(mBuildingID);
                long finishTime = mgr.GetBuildingUpgradeEndTime(mBuildingID);
                long actualTotalTime = finishTime - startTime - mgr.GetBuildingSpeedUpTime(mBuildingID);
                long realFinishTime = finishTime - mgr.GetBuildingSpeedUpTime(mBuildingID);
                WidgetContainer.TryAddSingleAsync<UILevelUpTime>(mGoLevelUpRoot.transform, null, LEVEL_UP_WIDGET_ID).ContinueWith((widget) => {
                    widget.SetLevelUpInfo(levelTo, realFinishTime, actualTotalTime, OnUpgradeFinished);
                    // Moves the timer to the first sibling position under the level-up root.
                    widget.SetAsFirstSibling();
                    UIHelper.GetAddComponent<ChangeMaterialDepth>(widget.GameObject);
                });
            } else {
                // With no upgrade running, the slot is emptied, so a finished or cancelled upgrade
                // drops its timer on the next refresh.
                WidgetContainer.RemoveSingle<UILevelUpTime>(LEVEL_UP_WIDGET_ID);
            }
        }

        /// <summary>
        /// Hospital only. The timer shows when the curing list is non-empty and time is left. Its
        /// total runs from the start time to the end time after speed-up. In every other case the
        /// shared working slot is cleared.
        /// </summary>
        void UpdateCureSoldierTiming() {
            if (mBuildingID != (int)BuildingName.Hospital) {
                return;
            }
            var mgr = G.Player.GetMeta<SoldierMeta>();
            var soldierList = mgr.GetHospitalCuringSoldierInfo();
            var info = mgr.GetHospitalInfo();
            // The null and Count checks come before the left-time check, so an empty or missing
            // list clears the slot without reading the remaining time.
            if (soldierList != null && soldierList.Count > 0 && info.GetLeftTime() > 0) {
                long cureFinishTime = info.GetEndTimeAfterSpeedUp();
                long cureTotalTime = cureFinishTime - info.StartTime;
                WidgetContainer.TryAddSingleAsync<UILevelUpTime>(mGoFunctionRoot.transform, null, WORKING_WIDGET_ID).ContinueWith((widget) => {
                    widget.SetCureSoldierInfo(cureFinishTime, cureTotalTime, OnWorkingFinished);
                    UIHelper.GetAddComponent<ChangeMaterialDepth>(widget.GameObject);
                });
            } else {
                WidgetContainer.RemoveSingle<UILevelUpTime>(WORKING_WIDGET_ID);
            }
        }

        /// <summary>
        /// Library only. A researching ID above 0 means a research is running. The finish time is
        /// the end time minus the speed-up time. For example, end 5000, speed-up 500 and start 2000
        /// give a finish of 4500 and a total of 2500.
        /// </summary>
        void UpdateTechResearchTiming() {
            if (mBuildingID != (int)BuildingName.Library) {
                return;
            }
            var mgr = G.Player.GetMeta<TechMeta>();
            var researchingId = mgr.GetLibraryResearchingIds();
            if (researchingId > 0) {
                var researchInfo = mgr.GetTechResearchingInfo(researchingId);
                long researchFinishTime = researchInfo.researchEndTime - researchInfo.researchUpTime;
                long researchTotalTime = researchFinishTime - researchInfo.researchStartTime;
                WidgetContainer.TryAddSingleAsync<UILevelUpTime>(mGoFunctionRoot.transform, null, WORKING_WIDGET_ID).ContinueWith((widget) => {
                    widget.SetTechResearchInfo(researchFinishTime, researchTotalTime, OnWorkingFinished);
                    UIHelper.GetAddComponent<ChangeMaterialDepth>(widget.GameObject);
                });
            } else {
                WidgetContainer.RemoveSingle<UILevelUpTime>(WORKING_WIDGET_ID);
            }
        }

        /// <summary>
        /// Barracks only. A non-null recruit record for the building's soldier type means
        /// recruiting is in progress. Unlike the cure timer, no remaining-time check is made here.
        /// </summary>
        void UpdateRecruitSoldierTiming() {
            if (!UIHelper.IsBarrackBuilding(mBuildingID)) {
                return;
            }
            var soldierType = UIHelper.GetSoldierTypeOfBarrackBuilding(mBuildingID);
            var recruitInfo = G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(soldierType);
            if (recruitInfo != null) {
                long recruitFinishTime = recruitInfo.GetEndTimeAfterSpeedUp();
                long cureTotalTime = recruitFinishTime - recruitInfo.startTime;
                WidgetContainer.TryAddSingleAsync<UILevelUpTime>(mGoFunctionRoot.transform, null, WORKING_WIDGET_ID).ContinueWith((widget) => {
                    widget.SetRecruitSoldierInfo(recruitInfo.id, recruitFinishTime, cureTotalTime, OnWorkingFinished);
                    UIHelper.GetAddComponent<ChangeMaterialDepth>(widget.GameObject);
                });
            } else {
                WidgetContainer.RemoveSingle<UILevelUpTime>(WORKING_WIDGET_ID);
            }
        }


        /// <summary>
        /// An Action unlock refreshes every item whatever its ID, because the star display checks
        /// the Action building's level. Every other ID is filtered through CheckAndRefreshUI.
        /// </summary>
        void OnBuildingUnlocked(int buildingID) {
            // 海派召唤器不归属任何建筑
            if (buildingID == (int)BuildingName.Action){
                Refresh();
            } else {
                CheckAndRefreshUI(buildingID);
            }
            return;
        }

        /// <summary>
        /// Refreshes on the item's own ID. Otherwise it gathers the building IDs that this
        /// building's config and star config refer to, and refreshes if any of them, rebuilt from
        /// its first parsed part and 1, equals the event's ID.
        /// </summary>
        void CheckAndRefreshUI(int buildingID){
            if (buildingID == mBuildingID) {
                Refresh();
            } else {
                // A set merges IDs listed in more than one of the config lists into single
                // entries.
                var idSet = CollectionPool<HashSet<int>, int>.Get();
                var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
                if (cfg.Buildings.Count > 0) {
                    idSet.UnionWith(cfg.Buildings);
                }
                var starCfg = G.Player.GetMeta<BuildingMeta>().GetBuildingStarCfg(mBuildingID);
                if (starCfg != null) {
                    if (starCfg.BuildingLevel.Count > 0) {
                        idSet.UnionWith(starCfg.BuildingLevel);
                    }
                    if (starCfg.BuildingStar.Count > 0) {
                        foreach (var subStarBuildingId in starCfg.BuildingStar) {
                            // Star entries are parsed with ParseStarLevel and rebuilt through
                            // GenID with 1 as the second part before they are added. The other
                            // lists go in as they are and are rebuilt in the loop below.
                            var buildingId = BuildingConst.GenID(BuildingConst.ParseStarLevel(subStarBuildingId).Item1, 1);
                            idSet.Add(buildingId);
                        }                        
                    }
                }

                // Breaks on the first match, so a single event causes at most one Refresh.
                foreach (var id in idSet) {
                    if (BuildingConst.GenID(BuildingConst.ParseID(id).Item1, 1) == buildingID) {
                        Refresh();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only this item's own upgrade start matters, because the timer and red point depend on
        /// its own upgrade state.
        /// </summary>
        void OnBuildingUpgradeStarted(int buildingID) {
            if (buildingID == mBuildingID) {
                Refresh();
            }
        }

        // 直接升级和免费加速升级的判定是一致的
        void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType) {
            // The upgrade type is ignored. A finished upgrade of this building or of any related
            // one triggers a refresh.
            CheckAndRefreshUI(buildingID);
        }

        /// <summary>
        /// The discount values are not read. A change on this building re-runs Refresh, which
        /// includes the max-discount red point check.
        /// </summary>
        void OnBuildingDiscountStageChanged(int buildingID, int newDiscount, int oriDiscount) {
            if (buildingID == mBuildingID) {
                Refresh();
            }
        }

        /// <summary>
        /// Speed-up changes move the real finish time and total, so the timer is rebuilt through
        /// Refresh.
        /// </summary>
        void OnBuildingSpeedUpTimeChanged(int buildingID) {
            if (buildingID == mBuildingID) {
                Refresh();
            }
        }

        /// <summary>
        /// Only the Union function matters here, since GetBubbleType returns None until Union is
        /// unlocked.
        /// </summary>
        void OnFunctionStateChange(int functionID, bool open) {
            if (functionID == (int)FunctionType.Union) {
                UpdateBubble();
            }
        }

        /// <summary>
        /// Changes to the help list can change whether the help checks show a help bubble.
        /// </summary>
        void OnRefreshUnionHelpList() {
            UpdateBubble();
        }

        /// <summary>
        /// Cure changes can alter both the hospital bubble type and whether the cure timer shows.
        /// </summary>
        void OnSoldierCureInfoChanged() {
            UpdateBubble();
            UpdateCureSoldierTiming();
        }

        void OnHospitalSoldierCountChanged(IDictionary<int, int> changed) {
            UpdateBubble();
            UpdateCureSoldierTiming();
        }

        /// <summary>
        /// Starting, cancelling, finishing or speeding up research each rebuild the bubble and the
        /// research timer, since the researching ID or end time may have changed.
        /// </summary>
        void OnStartResearchTech(int researchID) {
            UpdateBubble();
            UpdateTechResearchTiming();
        }

        void OnCancelResearchTech(int researchID) {
            UpdateBubble();
            UpdateTechResearchTiming();
        }

        void OnFinishResearchTech(int researchID) {
            UpdateBubble();
            UpdateTechResearchTiming();
        }

        void OnGemSpeedUpResearchTech(int researchID) {
            UpdateBubble();
            UpdateTechResearchTiming();
        }

        void OnResearchSpeedUpTimeChanged(int researchID) {
            UpdateBubble();
            UpdateTechResearchTiming();
        }

        /// <summary>
        /// Recruit changes can move the barracks bubble between idle, finished and none, and can
        /// add or remove the recruit timer.
        /// </summary>
        void OnSoldierRecruitInfoChanged() {
            UpdateBubble();
            UpdateRecruitSoldierTiming();
        }

        /// <summary>
        /// Equipment upgradability feeds the SoldierRecruitIdle bubble through
        /// CheckCanUpgradeSoldierEquip.
        /// </summary>
        void OnSoldierEquipChanged(int a, int __) {
            UpdateBubble();
        }

        /// <summary>
        /// The daily reward state drives the Action building's bubble.
        /// </summary>
        void OnUpdateReceiveMichelinDailyRewardTime(long _) {
            UpdateBubble();
        }

        /// <summary>
        /// The old bubble is always removed first, so every call rebuilds it from scratch. No
        /// bubble is added unless IsBuildingUnlocked passes and GetBubbleType returns something
        /// other than None.
        /// </summary>
        void UpdateBubble() {
            WidgetContainer.RemoveSingle<BuildingBubble>(BUILDING_BUBBLE_ID);
            var buildingMgr = G.Player.GetMeta<BuildingMeta>();
            var unlockable = buildingMgr.IsBuildingUnlocked(mBuildingID);
            if (!unlockable) {
                return;
            }
            BuildingBubbleType helpBubbleType = GetBubbleType();
            if (helpBubbleType != BuildingBubbleType.None) {
                WidgetContainer.AddSingleAsync<BuildingBubble>(mGoBubbleRoot.transform, null, BUILDING_BUBBLE_ID).ContinueWith((handle) => {
                    // The widget is null-checked because the async add may yield a handle without
                    // a widget, and in that case no bubble appears.
                    handle.Widget?.Show(mBuildingID, helpBubbleType, OnBubbleRequest);
                    if (handle.Widget != null) {
                        UIHelper.GetAddComponent<ChangeMaterialDepth>(handle.Widget.GameObject);
                    }
                });
            }
        }

        /// <summary>
        /// The first match wins. Union must be unlocked, otherwise None. A building upgrade or
        /// star-upgrade help check gives the help bubble for any building, and then the
        /// per-building checks run. For example, a hospital with no pending help request but
        /// soldiers to cure gets CureSoldier. A library that is already researching and has no help
        /// request gets None.
        /// </summary>
        BuildingBubbleType GetBubbleType() {
            // 气泡中不包括解锁可升级的情况，优先级互斥
            // 权重，联盟>医院>兵营>科研中心
            if (!UIHelper.IsUnlock(FunctionType.Union)) {
                return BuildingBubbleType.None;
            }
            if (UIHelper.CheckBuildingUpgradeHelpBubble(mBuildingID) || UIHelper.CheckBuildingStarUpgradeHelpBubble(mBuildingID)) {
                return BuildingBubbleType.UnionHelpRequet;
            }
            if (mBuildingID == (int)BuildingName.Hospital) {
                if (UIHelper.CheckSoldierCureHelpBubble()) {
                    return BuildingBubbleType.UnionHelpRequet;
                }
                if (UIHelper.CheckNeedCureSoldier()) {
                    return BuildingBubbleType.CureSoldier;
                }
            } else if (mBuildingID == (int)BuildingName.Library) {
                if (UIHelper.CheckTechResearchHelpBubble()) {
                    return BuildingBubbleType.UnionHelpRequet;
                }
                var techMeta = G.Player.GetMeta<TechMeta>();
                var researchingId = techMeta.GetLibraryResearchingIds();
                if (researchingId <= 0) {
                    return BuildingBubbleType.ResearchIdle;
                }
            } else if (UIHelper.IsBarrackBuilding(mBuildingID)) {
                var soldierType = UIHelper.GetSoldierTypeOfBarrackBuilding(mBuildingID);
                var soldierMeta = G.Player.GetMeta<SoldierMeta>();
                var recruitInfo = soldierMeta.GetSoldierRecruitInfo(soldierType);
                var equipMeta = G.Player.GetMeta<SoldierEquipMeta>();
                var canLevelUpEquip = equipMeta.CheckCanUpgradeSoldierEquip(soldierType);
                // An idle barracks, or one whose soldier equipment can be upgraded, shows the idle
                // bubble even while recruiting. A finished recruit shows only when neither
                // condition holds and no time is left.
                if (recruitInfo == null || canLevelUpEquip) {
                    return BuildingBubbleType.SoldierRecruitIdle;
                }
                if (recruitInfo.GetLeftTime() <= 0) {
                    return BuildingBubbleType.SoldierRecruitFinished;
                }
            } else if (mBuildingID == (int)BuildingName.Action) {
                var michelinMeta = G.Player.GetMeta<MichelinMeta>();
                if (michelinMeta.CheckHasDailyReward()) {
                    return BuildingBubbleType.MichelinDailyReward;
                }
            }
            return BuildingBubbleType.None;
        }

        /// <summary>
        /// Called when the bubble is tapped. The help checks use mBuildingID, while the upgrade
        /// requests send the buildingID passed in. The help case can send several requests in one
        /// tap, one for each check that passes, and each returned code goes through CheckErrorCode.
        /// </summary>
        void OnBubbleRequest(int buildingID, BuildingBubbleType bubbleType) {
            switch (bubbleType) {
                case BuildingBubbleType.None:
                    break;
                case BuildingBubbleType.UnionHelpRequet: {
                    if (UIHelper.CheckBuildingUpgradeHelpBubble(mBuildingID)) {
                        var buildingMeta = G.Player.GetMeta<BuildingMeta>();
                        var buildingLevel = buildingMeta.GetBuildingLevel(buildingID);
                        var buildingFinishTime = buildingMeta.GetBuildingUpgradeEndTime(buildingID);
                        // Asks for help on the upgrade to the current level plus 1, sending the
                        // upgrade end time.
                        UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.Building, buildingID, buildingLevel + 1, buildingFinishTime, 0L));
                    }

                    if (UIHelper.CheckBuildingStarUpgradeHelpBubble(mBuildingID)) {
                        var buildingMeta = G.Player.GetMeta<BuildingMeta>();
                        var buildingLevel = buildingMeta.GetBuildingLevel(buildingID);
                        var buildingFinishTime = buildingMeta.GetBuildingUpgradeEndTime(buildingID);
                        // The star help request sends the same level-plus-1 and upgrade end time
                        // as the building request, but with the BuildingStar help type.
                        UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.BuildingStar, buildingID, buildingLevel + 1, buildingFinishTime, 0L));
                    }
                    
                    if (mBuildingID == (int)BuildingName.Hospital) {
                        var soldierMeta = G.Player.GetMeta<SoldierMeta>();
                        if (UIHelper.CheckSoldierCureHelpBubble()) {
                            // The cure request sends 0 for the ID and level, and the hospital end
                            // time after speed-up.
                            UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.SoldierCure, 0, 0, soldierMeta.GetHospitalInfo().GetEndTimeAfterSpeedUp(), 0L));
                        }
                    } else if (mBuildingID == (int)BuildingName.Library) {
                        if (UIHelper.CheckTechResearchHelpBubble()) {
                            var techMeta = G.Player.GetMeta<TechMeta>();
                            var researchingID = techMeta.GetLibraryResearchingIds();
                            // The researching ID is checked again before use, because the help
                            // check does not return it. The raw research end time is sent without
                            // subtracting the speed-up time, unlike the timer.
                            if (researchingID > 0) {
                                var research = techMeta.GetTechLevel(researchingID);
                                var researchInfo = techMeta.GetTechResearchingInfo(researchingID);
                                var researchFinishTime = researchInfo.researchEndTime;
                                int lv = research + 1;
                                UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqSeekUnionHelp(alteria.UnionHelpType.Research, researchingID, lv, researchFinishTime, 0L));
                            }
                        }
                    }
                }
                break;
                case BuildingBubbleType.CureSoldier:
                    WndMgr.Show<UISoldierHospital>();
                    break;
                case BuildingBubbleType.ResearchIdle:
                    WndMgr.Show<UITech>();
                    break;
                case BuildingBubbleType.SoldierRecruitIdle: {
                    var soldierType = UIHelper.GetSoldierTypeOfBarrackBuilding(mBuildingID);
                    // The Reason string marks this item and the idle bubble as where the barracks
                    // window was opened from.
                    var data = new UISoldierBarrackData { SoldierType = soldierType, Reason = "UIBuildingInfoItem-RecruitIdle" };
                    WndMgr.Show<UISoldierBarrack>(data);
                }
                break;
                case BuildingBubbleType.SoldierRecruitFinished: {
                    var soldierType = UIHelper.GetSoldierTypeOfBarrackBuilding(mBuildingID);
                    // Collects the finished recruits directly instead of opening a window, and
                    // shows any error code returned.
                    var ec = G.Player.GetMeta<SoldierMeta>().TryFinishRecruitSoldier(soldierType, false);
                    UIHelper.CheckErrorCode(ec);
                }
                break;
                case BuildingBubbleType.MichelinDailyReward:
                    // The daily reward bubble opens the item gain window.
                    WndMgr.Show<UIJinhaiItemGain>();
                    break;
                default:
                    break;
            }
        }
    }
}
