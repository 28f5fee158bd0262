/*
 * Shows the alliance trap window with three tab pages: trap state, damage rewards and a ranking.
 * Each page is a nested UIWidget bound to a child node that the window finds by path in OnLoad. On
 * show the window copies the wanted tab from its input data and asks UnionMeta for trap info. When
 * the PullUnionTrapInfo event answers, RefreshView selects that tab, and the tab-click callback
 * shows one page and hides the other two. The info page picks one of four content blocks from the
 * trap's state and runs a countdown on its text. The reward page lists reward tiers and highlights
 * the one matched by the player's damage, while ranking rows are filled by UIRankBase from nodes
 * owned by the rank page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Cinemachine;
using DG.Tweening;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Logic;
using Red;
using Utils;
using Random = UnityEngine.Random;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Facebook.Unity;
using GameCommon.Endow;
using TGS;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The window's data type, UIAllianceTrapData, supplies selectedTab, which OnShown reads to
    /// choose the first page.
    /// </summary>
    [Identifier(1748638064), UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceTrap.prefab", "Window", UILabel.UI_Common_Label_1_1)]
    public class UIAllianceTrap : UIRankBase<UIAllianceTrapData>
    {
        /// <summary>
        /// OnTabClick casts the clicked button index straight to TabType, and RefreshView casts it
        /// back to int for SwitchTab, so these values must follow the button order under the tabs
        /// node.
        /// </summary>
        public enum TabType
        {
            Info = 0,
            Reward = 1,
            Rank = 2,
        }
        
        /// <summary>
        /// Set from the input data on each show and overwritten on every tab click, so a later
        /// trap-info refresh reselects the tab the user is on.
        /// </summary>
        private TabType mCurTabType;
        /// <summary>
        /// The three page widgets are created once in OnLoad and reused for every show of the
        /// window.
        /// </summary>
        private TrapInfo mTrapInfo;
        private TrapReward mTrapReward;
        private TrapRank mTrapRank;

        /// <summary>
        /// Filled by OnAutoLoad from full paths in the prefab; renaming a node in the hierarchy
        /// means updating the matching path there.
        /// </summary>
        protected GameObject mGoPageInfo;
        protected GameObject mGoPageRank;
        protected GameObject mGoPageReward;
        protected GameObject mGoTabInfo;
        protected GameObject mGoTabReward;
        protected GameObject mGoTabRank;
        protected TabGroupController mTabGroup;
        protected GameObject mBtnInfo;
        protected GameObject mBtnReturn;

        public override bool IsInputDataRequired => false;
        
        /// <summary>
        /// OnAutoLoad must run first: the page constructors and InitRankInfo take the nodes it
        /// resolves, and the rank page supplies its scroll list, row template and my-rank node to
        /// the base class.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mTrapInfo = new TrapInfo(mGoPageInfo);
            mTrapReward = new TrapReward(mGoPageReward);
            mTrapRank = new TrapRank(mGoPageRank);
            InitRankInfo(mTrapRank.LoopScrollRank,mTrapRank.GoUIRankTemplate, mTrapRank.GoMyRank,0, null);
            // Subscribed once at load, so every tab press from any show of the window goes through
            // OnTabClick.
            mTabGroup.AddAnyButtonClickEvent(OnTabClick);
        }

        /// <summary>
        /// No page is switched here; the tab is applied only when the trap-info reply raises
        /// PullUnionTrapInfo.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mCurTabType = Data.selectedTab;
            G.Player.GetMeta<UnionMeta>().ReqGetUnionTrapInfo();
            // mRankType belongs to UIRankBase; it is set on every show, before any Rank tab click
            // can call PullRankList.
            mRankType = 20;
        }

        /// <summary>
        /// Hides all three pages so each runs its OnHide; for the info page that stops its
        /// countdown timers.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            mTrapInfo.Hide();
            mTrapReward.Hide();
            mTrapRank.Hide();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Registered with this window as owner, the same key that UnregisterEvent(this)
            // receives.
            EventMgr.I.RegisterEvent(TEventType.PullUnionTrapInfo, OnPullUnionTrapInfo, this);
        }
        
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
        
        
        /// <summary>
        /// Raised after ReqGetUnionTrapInfo; it is the only place in this window that applies the
        /// stored tab.
        /// </summary>
        private void OnPullUnionTrapInfo()
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // The red-point marker is attached to the reward tab on each refresh, whichever tab is
            // selected.
            mGoTabReward.AddRedPoint(RedPointType.UnionTrapReward, redPointMode: RedPointMode.Point);
            // Selects the stored tab in the tab group; page visibility itself is set by
            // OnTabClick.
            mTabGroup.SwitchTab((int)mCurTabType);
        }

        /// <summary>
        /// Each known case shows exactly one page and hides the other two; an index outside the
        /// enum hides all three. Choosing Rank, index 2, also fetches the rank list again each
        /// time.
        /// </summary>
        private void OnTabClick(int index)
        {
            mCurTabType = (TabType)index;
            switch (index)
            {
                case (int)TabType.Info:
                    mTrapInfo.Show();
                    mTrapReward.Hide();
                    mTrapRank.Hide();

                    break;
                case (int)TabType.Reward:
                    mTrapInfo.Hide();
                    mTrapReward.Show();
                    mTrapRank.Hide();

                    break;
                case (int)TabType.Rank:
                    mTrapInfo.Hide();
                    mTrapReward.Hide();
                    mTrapRank.Show();
                    PullRankList();
                    break;
                default:
                    mTrapInfo.Hide();
                    mTrapReward.Hide();
                    mTrapRank.Hide();
                    break;
            }
        }

        /// <summary>
        /// After the base class fills the ranking, the page's empty placeholder is shown only when
        /// mRankItemDatas holds zero entries.
        /// </summary>
        protected override void ShowRankInfo(bool needRefill = true)
        {
            base.ShowRankInfo(needRefill);
            mTrapRank.GoEmpty.SetActive(mRankItemDatas.Count == 0);
        }

        /// <summary>
        /// Opens the rule tips for a fixed rule id.
        /// </summary>
        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(5004);
        }
        
        /// <summary>
        /// Closing the window runs OnHidden, which hides each page in turn.
        /// </summary>
        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Paths are relative to the window's root object; the two buttons are returned through the
        /// out parameters while their click listeners are attached.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoPageInfo = GameObject.FindByFullPath("Root/Animation/PageInfo");
            mGoPageRank = GameObject.FindByFullPath("Root/Animation/PageRank");
            mGoPageReward = GameObject.FindByFullPath("Root/Animation/PageReward");
            mGoTabInfo = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Info");
            mGoTabReward = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Reward");
            mGoTabRank = GameObject.FindByFullPath("Root/Animation/Tabs/tabs/Rank");
            mTabGroup = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs/tabs");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnInfo", OnBtnInfoTrigger, out mBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnTrigger, out mBtnReturn);
        }
        
        
        /// <summary>
        /// Info page: shows the trap level and one of four blocks (research, build, open, battle),
        /// each with its own button, and for three of them a countdown text.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceTrap), "Root/Animation/PageInfo")]
        private class TrapInfo : UIWidget
        {
            private GameObject mGoContentResearch;
            private GameObject mGoContentBattle;
            private GameObject mGoContentBuild;
            private GameObject mGoContentOpen;
            private GARBEZOText mTextTrapLevel;
            private GARBEZOText mTextTimeOpen;
            private GARBEZOText mTextTimeBattle;
            private GARBEZOText mTextTimeBuild;
            private GameObject mBtnTeleport;
            private GameObject mBtnUpgrade;
            private GameObject mBtnResearch;
            private GameObject mBtnBuild;
            private GameObject mBtnOpen;
            private GameObject mBtnBattle;

            public TrapInfo()
            {
            }

            /// <summary>
            /// Binds the widget to the node passed by the window; OnAutoLoad then resolves child
            /// paths relative to mGo.
            /// </summary>
            public TrapInfo(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoContentResearch => mGoContentResearch;
            public GameObject GoContentBattle => mGoContentBattle;
            public GameObject GoContentBuild => mGoContentBuild;
            public GameObject GoContentOpen => mGoContentOpen;
            public GARBEZOText TextTrapLevel => mTextTrapLevel;
            public GARBEZOText TextTimeOpen => mTextTimeOpen;
            public GARBEZOText TextTimeBattle => mTextTimeBattle;
            public GARBEZOText TextTimeBuild => mTextTimeBuild;
            public GameObject BtnTeleport => mBtnTeleport;
            public GameObject BtnUpgrade => mBtnUpgrade;
            public GameObject BtnResearch => mBtnResearch;
            public GameObject BtnBuild => mBtnBuild;
            public GameObject BtnOpen => mBtnOpen;
            public GameObject BtnBattle => mBtnBattle;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// The view is rebuilt on each show, so it always reflects current UnionMeta state.
            /// </summary>
            protected override void OnShow()
            {
                RefreshView();
            }
            
            /// <summary>
            /// Stops all three countdowns so none keeps updating text while the page is hidden.
            /// </summary>
            protected override void OnHide()
            {
                StopTiming();
            }

            protected override void RegisterEvent()
            {
                // Both events trigger a full rebuild; the long value carried by the battle-start
                // event is not used.
                EventMgr.I.RegisterEvent<long>(TEventType.UnionTrapStartBattle, OnUnionTrapStartBattle, this);
                EventMgr.I.RegisterEvent(TEventType.UpdateUnionReserveInfo, OnUpdateUnionReserveInfo, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void OnUnionTrapStartBattle(long value)
            {
                RefreshView();
            }

            private void OnUpdateUnionReserveInfo()
            {
                RefreshView();
            }

            /// <summary>
            /// Starts by stopping timers and hiding all four blocks, then shows the block for the
            /// first state that applies: not unlocked gives research, unlocked but not built gives
            /// build, built and in battle gives battle, anything else gives open. The level text is
            /// set in every state, before these checks.
            /// </summary>
            private void RefreshView()
            {
                // Runs before any block is chosen, so a countdown started for the previous state
                // cannot keep writing after the state changes.
                StopTiming();
                mGoContentResearch.SetActive(false);
                mGoContentBuild.SetActive(false);
                mGoContentOpen.SetActive(false);
                mGoContentBattle.SetActive(false);

                var meta = G.Player.GetMeta<UnionMeta>();
                mTextTrapLevel.text = LocalizationMgr.Format("Text_Title_Level", meta.TrapLv);
                if (!meta.UnlockedTrap)
                {
                    ShowResearch();
                    return;
                }

                if (!meta.IsTrapBuilt)
                {
                    ShowBuild();
                    return;
                }
                // Checked only after the built check, so a trap in battle always shows the battle
                // block, never the open one.
                if (meta.IsInTrapBattle())
                {
                    ShowBattle();
                    return;
                }
                ShowOpen();
            }
            
            /// <summary>
            /// Each of the three timed texts is stopped, whichever state started it.
            /// </summary>
            private void StopTiming()
            {
                UIHelper.StopTiming(mTextTimeOpen);
                UIHelper.StopTiming(mTextTimeBattle);
                UIHelper.StopTiming(mTextTimeBuild);
            }

            private void ShowResearch()
            {
                mGoContentResearch.SetActive(true);
            }
            
            /// <summary>
            /// With a positive build cooldown, the text counts down to TrapLastRemoveTime plus
            /// GuildTrapBuildingCD. For example, a removal time of 1000 and a CD of 3600 end at
            /// 4600, and each tick formats the time left into State_4. endText replaces it when the
            /// countdown ends.
            /// </summary>
            private void ShowBuild()
            {
                mGoContentBuild.SetActive(true);
                var meta = G.Player.GetMeta<UnionMeta>();
                var buildCd = meta.GetTrapBuildCd();
                if (buildCd > 0)
                {
                    var endTime = meta.TrapLastRemoveTime + GameCommon.Cfg.CConstCfg.Instance.GuildTrapBuildingCD;
                    UIHelper.StartTiming(mTextTimeBuild, endTime, endText: "Text_Guild_Trap_btn_tip_2", onUpdateFormat: (leftTime) =>
                    {
                        return LocalizationMgr.Format("Text_Guild_Trap_State_4",UIHelper.GetFormatTime(leftTime));
                    });
                }
                else
                {
                    // With no cooldown the text is set at once to the same key that the countdown
                    // uses as its end text.
                    mTextTimeBuild.text = "Text_Guild_Trap_btn_tip_2";
                }

            }
        
            /// <summary>
            /// Clears the text first, then either counts down an open cooldown and returns, or
            /// counts down to the next automatic start.
            /// </summary>
            private void ShowOpen()
            {
                mGoContentOpen.SetActive(true);
                mTextTimeOpen.text = string.Empty;

                var meta = G.Player.GetMeta<UnionMeta>();
                var cd = meta.GetTrapOpenCd();
                // The cooldown path ends at now plus cd and returns early, so the scheduled-start
                // countdown below is skipped.
                if (cd > 0)
                {
                    UIHelper.StartTiming(mTextTimeOpen, GameTime.Time + cd, endText: string.Empty, onUpdateFormat: (leftTime) =>
                    {
                        return LocalizationMgr.Format("Text_Guild_Trap_State_1",UIHelper.GetFormatTime(leftTime));
                    });
                    return;
                }

                var meta_time = G.Player.GetMeta<TimeCycleMeta>();
                bool is_unkockon = meta_time.IsTimeCycleOpen(5001, 0);
                DateTime time = GameTime.GetUtcDateTime(meta_time.GetStartTime(5001, 0));
                // Keeps only the calendar date of the time cycle's start and replaces the time of
                // day with TrapHour:TrapMinute:00. A start on day D with TrapHour 20 and
                // TrapMinute 30 gives D at 20:30:00.
                long target_timestamp = GameTime.GetUtcTimestamp(new DateTime(time.Year,time.Month,time.Day,meta.TrapHour,meta.TrapMinute,0));
                // When the trap has already opened and the cycle is open, the date comes from the
                // cycle's next fire start instead of its current start, with the same hour and
                // minute.
                if (meta.IsTrapOpened && is_unkockon)
                {
                    DateTime opentime = GameTime.GetUtcDateTime(meta_time.GetNextFireStartTime(5001, -1, 0));
                    target_timestamp = GameTime.GetUtcTimestamp(new DateTime(opentime.Year,opentime.Month,opentime.Day,meta.TrapHour,meta.TrapMinute,0));
                }
                UIHelper.StartTiming(mTextTimeOpen, target_timestamp, endText: string.Empty, onUpdateFormat: (leftTime) =>
                {
                    return LocalizationMgr.Format("Text_Actv_Time_auto_start",UIHelper.GetFormatTime(leftTime));
                });
            }
            
            /// <summary>
            /// The battle ends at TrapBattleStartTime plus GuildTrapOpenDuration; start 5000 and
            /// duration 1800 give 6800, so at time 6000 the text shows 800 left.
            /// </summary>
            private void ShowBattle()
            {
                mGoContentBattle.SetActive(true);
                var meta = G.Player.GetMeta<UnionMeta>();
                var endTime = meta.TrapBattleStartTime + CConstCfg.Instance.GuildTrapOpenDuration;
                
                mTextTimeBattle.text = string.Empty;
                // If the end time has already passed, no timer starts and the text stays empty.
                if (endTime > GameTime.Time)   
                {
                    UIHelper.StartTiming(mTextTimeBattle, endTime, endText: string.Empty, onUpdateFormat: (leftTime) =>
                    {
                        return LocalizationMgr.Format("Text_Guild_Trap_State_3", UIHelper.GetFormatTime(leftTime));
                    });
                }
            }
            /// <summary>
            /// Checks run in order, and each failure shows a tip and stops: cross-server travel, no
            /// trap unit (id 0), union effect 3 not unlocked. Only after all of them pass are both
            /// alliance windows hidden and the world view opened at the trap unit with the guild
            /// teleport item.
            /// </summary>
            private void OnBtnTeleportTrigger(GameObject go, PointerEventData data)
            {
                if (G.Player.GetMeta<SceneMeta>().IsCrossing)
                {
                    UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                    return;
                }
                var meta = G.Player.GetMeta<UnionMeta>();

                var unitId = meta.TrapUnitID;
                if (unitId == 0)
                {
                    UIHelper.PopTips("Text_Guild_Trap_Not_Build");
                    return;
                }

                if (!meta.IsUnlockUnionEffect(3))
                {
                    UIHelper.PopTips("Text_Teleport_guild_Trap_Failed_Tips");
                    return;
                }

                WndMgr.Hide<UIAllianceTrap>();
                WndMgr.Hide<UIAllianceMainPanel>();
                UIHelper.GoToWorldByUnitIDAndTeleportCity(CConstCfg.Instance.GuildTeleportItemID, unitId);
            }
            
            /// <summary>
            /// Opens the enhance window only for a built trap; otherwise it shows the not-built
            /// tip.
            /// </summary>
            private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                if (!meta.IsTrapBuilt)
                {
                    UIHelper.PopTips("Text_Guild_Trap_Not_Build");
                    return;
                }
                WndMgr.Show<UIAllianceTrapEhance>();
            }

            /// <summary>
            /// Opens the alliance tech window focused on the trap research entry from
            /// configuration.
            /// </summary>
            private void OnBtnResearchTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIAllianceTech>(new UIAllianceTechData() { openResearchID = CUnionResearchCfg.Instance.UnionTrapResearchID });
            }

            /// <summary>
            /// CheckCanCreateUnionTrap must return success before placement starts; any other code
            /// is shown as an error tip.
            /// </summary>
            private void OnBtnBuildTrigger(GameObject go, PointerEventData data)
            {
                var code = G.Player.GetMeta<UnionMeta>().CheckCanCreateUnionTrap();
                if (code != ErrCodeCommon.ErrCodeSuccess)
                {
                    UIHelper.PopErrCodeTips(code);
                    return;
                }
                var cityPos = G.Player.GetMeta<SceneMeta>().CityPos;
                int buildUnitCfgId = CUnionResearchCfg.Instance.UnionTrapBuildingID;
                WndMgr.Hide<UIAllianceTrap>();
                WndMgr.Hide<UIAllianceMainPanel>();
                // Placement starts at the player's city position after both windows are hidden.
                // The callback fetches UnionMeta again and sends the create request with the
                // chosen position only on success.
                UIHelper.StartCreateBuilding(cityPos.Pos3, 12, buildUnitCfgId,
                    (bool isSuccess, Vector3 pos) =>
                    {
                        if (isSuccess)
                        {
                            G.Player.GetMeta<UnionMeta>().ReqCreateUnionTrap(pos);
                        }
                        else
                        {
                            UIHelper.PopTips("Text_Unable_Building");
                        }
                    });
                
            }

            /// <summary>
            /// Opens the reservation window with the trap open type, where the start time is set.
            /// </summary>
            private void OnBtnOpenTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIAllianceTimePredetermine>(new UIAllianceTimePredetermineData()
                {
                    openType = ReserveOpenType.Trap,
                });
            }
            
            /// <summary>
            /// Checks IsInTrapBattle at click time rather than relying on which block is visible.
            /// </summary>
            private void OnBtnBattleTrigger(GameObject go, PointerEventData data)
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                if (!meta.IsInTrapBattle())
                {
                    UIHelper.PopTips("Text_Guild_Trap_Not_In_Battle");
                    return;
                }
                
                WndMgr.Hide<UIAllianceTrap>();
                WndMgr.Hide<UIAllianceMainPanel>();
                UIHelper.GoToWorldByUnitIDAndSelectUnit(meta.TrapUnitID);
            }

            /// <summary>
            /// Each path is relative to the page node, and each button gets its click listener as
            /// soon as it is found.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoContentResearch = mGo.FindByFullPath("ContentResearch");
                mGoContentBattle = mGo.FindByFullPath("ContentBattle");
                mGoContentBuild = mGo.FindByFullPath("ContentBuild");
                mGoContentOpen = mGo.FindByFullPath("ContentOpen");
                // The level text sits under the upgrade button, outside the four content blocks,
                // so it stays visible in every state.
                mTextTrapLevel = mGo.GetComponent<GARBEZOText>("BtnUpgrade/txt_level");
                mTextTimeOpen = mGo.GetComponent<GARBEZOText>("ContentOpen/txt_time");
                mTextTimeBattle = mGo.GetComponent<GARBEZOText>("ContentBattle/txt_time");
                mTextTimeBuild = mGo.GetComponent<GARBEZOText>("ContentBuild/txt_desc");
                mBtnTeleport = mGo.FindByFullPath("BtnTeleport");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnTeleport, OnBtnTeleportTrigger, false);
                mBtnUpgrade = mGo.FindByFullPath("BtnUpgrade");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnUpgrade, OnBtnUpgradeTrigger, false);
                mBtnResearch = mGo.FindByFullPath("ContentResearch/BtnResearch");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnResearch, OnBtnResearchTrigger, false);
                mBtnBuild = mGo.FindByFullPath("ContentBuild/BtnBuild");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBuild, OnBtnBuildTrigger, false);
                mBtnOpen = mGo.FindByFullPath("ContentOpen/BtnOpen");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnOpen, OnBtnOpenTrigger, false);
                mBtnBattle = mGo.FindByFullPath("ContentBattle/BtnBattle");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBattle, OnBtnBattleTrigger, false);
            }
        }
        
        /// <summary>
        /// Rank page: holds the scroll list, row template, empty placeholder and my-rank node; the
        /// window's UIRankBase logic fills them and toggles the placeholder in ShowRankInfo.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceTrap), "Root/Animation/PageRank")]
        private class TrapRank : UIWidget
        {
            private GameObject mGoUIRankTemplate;
            private GameObject mGoEmpty;
            private GameObject mGoMyRank;
            private LoopVerticalScrollRect mLoopScrollRank;

            public TrapRank()
            {
            }

            public TrapRank(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIRankTemplate => mGoUIRankTemplate;
            public GameObject GoEmpty => mGoEmpty;
            public GameObject GoMyRank => mGoMyRank;
            public LoopVerticalScrollRect LoopScrollRank => mLoopScrollRank;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void OnShow()
            {
                RefreshView();
            }

            private void RefreshView()
            {
                
            }

            private void OnAutoLoad()
            {
                mGoUIRankTemplate = mGo.FindByFullPath("RankList/Viewport/Content/UIRankTemplate");
                mGoEmpty = mGo.FindByFullPath("Empty");
                mGoMyRank = mGo.FindByFullPath("Down/MyRank");
                mLoopScrollRank = mGo.GetComponent<LoopVerticalScrollRect>("RankList");
            }
        }
        
        /// <summary>
        /// Reward page: shows the player's damage with its reward, the alliance's total damage
        /// against a goal with its extra reward, and a list of every configured damage tier.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceTrap), "Root/Animation/PageReward")]
        private class TrapReward : UIWidget
        {
            /// <summary>
            /// The bind callbacks index into these lists, so each is assigned before the matching
            /// RefreshChildCount.
            /// </summary>
            private IReadOnlyList<EndowItemData> mSelfEndowItemDatas;
            private IReadOnlyList<EndowItemData> mTotalEndowItemDatas;
            /// <summary>
            /// Tier ids that exist in configuration between MinID and MaxID, in ascending order;
            /// rebuilt on each refresh.
            /// </summary>
            private List<int> mTrapRewardIDs = new List<int>();
            /// <summary>
            /// The tier whose RewardID matches the player's reward id. It is overwritten only on a
            /// match, so with no match it keeps its earlier value, which is 0 on first use.
            /// </summary>
            private int mCurTrapRewardID;

            private GameObject mGoUIItemTemplate;
            private GameObject mGoRewardTemplate;
            private Slider mSliderTotalDamage;
            private GARBEZOText mTextTotalDamage;
            private ChildGroupController mChildGroupTotalRwd;
            private LoopVerticalScrollRect mLoopScrollRwdList;
            private GARBEZOText mTextSelfDamage;
            private ChildGroupController mChildGroupSelfRwd;
            private GameObject mBtnClaim;

            public TrapReward()
            {
            }

            public TrapReward(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIItemTemplate => mGoUIItemTemplate;
            public GameObject GoRewardTemplate => mGoRewardTemplate;
            public Slider SliderTotalDamage => mSliderTotalDamage;
            public GARBEZOText TextTotalDamage => mTextTotalDamage;
            public ChildGroupController ChildGroupTotalRwd => mChildGroupTotalRwd;
            public LoopVerticalScrollRect LoopScrollRwdList => mLoopScrollRwdList;
            public GARBEZOText TextSelfDamage => mTextSelfDamage;
            public ChildGroupController ChildGroupSelfRwd => mChildGroupSelfRwd;
            public GameObject BtnClaim => mBtnClaim;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                
                // Each recycled list cell gets a TrapRewarUnit bound through BindUnitData; the two
                // item groups bind their icons through their own callbacks.
                LoopScrollFactory.Create<TrapRewarUnit>(mLoopScrollRwdList, mGoRewardTemplate, BindUnitData);
                mChildGroupTotalRwd.AddRefreshBarEvent<UIItemTemplate>(BindTRwdItemData);
                mChildGroupSelfRwd.AddRefreshBarEvent<UIItemTemplate>(BindSRwdItemData);
            }

            protected override void OnShow()
            {
                RefreshView();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // A claim only changes the claim button, so this event refreshes just that.
                EventMgr.I.RegisterEvent(TEventType.UnionTrapDamageRewardClaimed, OnUnionTrapDamageRewardClaimed, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            private void RefreshView()
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                
                // 刷新个人信息
                UIHelper.SetLongText(mTextSelfDamage, meta.PlayerTrapDamage);
                // cfgId is a reward id chosen from the player's damage; 0 means no tier matched,
                // and the preview then falls back to the lowest tier's reward.
                var cfgId = UnionUtils.GetRewardIDByDamage(meta.PlayerTrapDamage);
                var rewardCfgId = cfgId == 0 ? CTrapReward.I(CTrapReward.Instance.MinID).RewardID : cfgId;
                mSelfEndowItemDatas = EndowHelper.GetPreviewEndowItems(rewardCfgId);
                mChildGroupSelfRwd.RefreshChildCount(mSelfEndowItemDatas.Count);
                
                // 刷新总体奖励
                mTextTotalDamage.text = UIHelper.ThreeDigitsCommaSeparated(meta.TotalTrapDamage) + "/" 
                    + UIHelper.ThreeDigitsCommaSeparated(GameCommon.Cfg.CConstCfg.Instance.GuildTrapExtraRewardGoal);
                // The float cast avoids integer division; a total of 250000 against a goal of
                // 1000000 gives 0.25.
                mSliderTotalDamage.value = (float)meta.TotalTrapDamage 
                    / GameCommon.Cfg.CConstCfg.Instance.GuildTrapExtraRewardGoal;
                mTotalEndowItemDatas = EndowHelper.GetPreviewEndowItems(GameCommon.Cfg.CConstCfg.Instance.GuildTrapExtraRewardID);
                mChildGroupTotalRwd.RefreshChildCount(mTotalEndowItemDatas.Count);
                
                // 刷新奖励档位列表
                mTrapRewardIDs.Clear();
                // Walks every id from MinID to MaxID inclusive and skips gaps where no config
                // exists. The match compares cfgId with each tier's RewardID but stores the tier
                // id i. For example, with tiers 1 to 5 and a player reward id equal to tier 3's,
                // the result is mCurTrapRewardID 3.
                for (int i = CTrapReward.Instance.MinID; i <= CTrapReward.Instance.MaxID; i++)
                {
                    var cfg = CTrapReward.I(i);
                    if (cfg != null)
                    {
                        mTrapRewardIDs.Add(i);
                        if (cfgId == cfg.RewardID)
                        {
                            mCurTrapRewardID = i;
                        }
                    }
                }
                mLoopScrollRwdList.totalCount = mTrapRewardIDs.Count;
                // The position of the current tier in the list; with tier ids 1 to 5 and current
                // tier 3 this is 2.
                var selectedIndex = mTrapRewardIDs.FindIndex(id => id == mCurTrapRewardID);
                // FindIndex returns -1 when no tier matches, which the clamp turns into 0.
                selectedIndex = Mathf.Clamp(selectedIndex, 0, mTrapRewardIDs.Count - 1);
                mLoopScrollRwdList.RefreshCells(selectedIndex);
                
                RefreshClaimBtn();
            }

            /// <summary>
            /// Visibility and clickability come from separate checks, so the button can be shown
            /// but disabled when a reward exists but cannot be claimed yet.
            /// </summary>
            private void RefreshClaimBtn()
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                var haveReward = meta.CheckHaveTrapDamageReward();
                var result = meta.CheckCanClaimTrapDamageReward();
                UIHelper.SetEventEnabled(mBtnClaim, result);
                mBtnClaim.SetActive(haveReward);
            }

            /// <summary>
            /// Every bound cell gets its highlight set explicitly, so a recycled cell cannot keep
            /// the highlight from a row it showed before.
            /// </summary>
            private void BindUnitData(TrapRewarUnit model, int index)
            {
                model.Refresh(mTrapRewardIDs[index]);
                model.SetSelected(mCurTrapRewardID == mTrapRewardIDs[index]);
            }

            private void BindTRwdItemData(int index, UIItemTemplate model)
            {
                model.ItemUnitView.Refresh(mTotalEndowItemDatas[index]);
            }

            private void BindSRwdItemData(int index, UIItemTemplate model)
            {
                model.ItemUnitView.Refresh(mSelfEndowItemDatas[index]);
            }

            private void OnUnionTrapDamageRewardClaimed()
            {
                RefreshClaimBtn();
            }
            
            /// <summary>
            /// A failed request is shown as an error tip; after a successful claim the button is
            /// updated by the claimed event.
            /// </summary>
            private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                var result = meta.ReqUnionTrapDamageReward();
                if (!result)
                {
                    UIHelper.PopErrCodeTips(result);
                }
            }

            private void OnAutoLoad()
            {
                mGoUIItemTemplate = mGo.FindByFullPath("GuildReward/RewardList/View/UIItemTemplate");
                mGoRewardTemplate = mGo.FindByFullPath("RewardList/Viewport/Content/RewardTemplate");
                mSliderTotalDamage = mGo.GetComponent<Slider>("GuildReward/Slider_Count");
                mTextTotalDamage = mGo.GetComponent<GARBEZOText>("GuildReward/Slider_Count/text_count");
                mChildGroupTotalRwd = mGo.GetComponent<ChildGroupController>("GuildReward/RewardList/View/Content");
                mLoopScrollRwdList = mGo.GetComponent<LoopVerticalScrollRect>("RewardList");
                mTextSelfDamage = mGo.GetComponent<GARBEZOText>("MyDmg/txt_dmg");
                mChildGroupSelfRwd = mGo.GetComponent<ChildGroupController>("MyDmg/RewardList/View/Content");
                mBtnClaim = mGo.FindByFullPath("BtnClaim");
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnClaim, OnBtnClaimTrigger, false);
            }
        }

        /// <summary>
        /// One tier row in the reward list: its damage range, its reward items and a background
        /// tinted when it is the player's tier.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceTrap), "Root/Animation/PageReward/RewardList/Viewport/Content/RewardTemplate")]
        private class TrapRewarUnit : UIWidget
        {
            private IReadOnlyList<EndowItemData> mEndowItemDatas;
            private GARBEZOText mTextDamage;
            private ChildGroupController mChildGroupRwd;
            private Image mImageUnitBg;

            public TrapRewarUnit()
            {
            }

            public TrapRewarUnit(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextDamage => mTextDamage;
            public ChildGroupController ChildGroupRwd => mChildGroupRwd;
            public Image ImageUnitBg => mImageUnitBg;
            
            protected override void OnLoad()
            {
                OnAutoLoad();
                mChildGroupRwd.AddRefreshBarEvent<UIItemTemplate>(BindItemData);
            }

            /// <summary>
            /// An id with no config returns at once and leaves the cell showing its previous data.
            /// Otherwise the range text is built from DmgSlotBegin and DmgSlotEnd, and the item
            /// list is stored before the child count changes, because BindItemData indexes into it.
            /// </summary>
            public void Refresh(int trapRewardID)
            {
                var cfg = CTrapReward.I(trapRewardID);
                if (cfg == null) return;
                mTextDamage.text = LocalizationMgr.Format("Text_System_Value_Section",UIHelper.ExchangeValue(cfg.DmgSlotBegin, 1), UIHelper.ExchangeValue(cfg.DmgSlotEnd, 1));
                mEndowItemDatas = EndowHelper.GetPreviewEndowItems(cfg.RewardID);
                mChildGroupRwd.RefreshChildCount(mEndowItemDatas.Count);
            }

            /// <summary>
            /// Green marks the player's current tier; every other row is reset to white.
            /// </summary>
            public void SetSelected(bool selected)
            {
                mImageUnitBg.color = selected ? Color.green : Color.white;
            }
            
            private void BindItemData(int index, UIItemTemplate model)
            {
                model.ItemUnitView.Refresh(mEndowItemDatas[index]);
            }

            /// <summary>
            /// Paths are relative to the row node that the scroll list creates from the template.
            /// </summary>
            private void OnAutoLoad()
            {
                mTextDamage = mGo.GetComponent<GARBEZOText>("txt_dmg");
                mChildGroupRwd = mGo.GetComponent<ChildGroupController>("RewardList/View/Content");
                mImageUnitBg = mGo.GetComponent<Image>("bg");
            }
        }
    }
}
