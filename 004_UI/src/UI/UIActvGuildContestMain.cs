/*
 * Shows a GvG contest activity window with two rows of three road slots. Showing the window reads
 * the activity and config ids from its data, then fills the last opponent's roads and the player's
 * own union roads from the player's ActivityMeta. Slot widget i always stands for sGvGDirList[i],
 * so OnLoad must fill both widget lists in that same road order. Clicking one of the player's own
 * roads changes mSelectedDir, which in turn decides which of the sign, change and change-troop
 * buttons RefreshButtons shows. Button handlers send requests through the metas or open other
 * windows, and two events re-render the window or open the member picker.
 */
namespace UI
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using alteria;
    using GameCommon;
    using GARBEZO.Localization;
    using Cfg = GameCommon.Cfg;
    using GameEvent;
    using Logic;
    using GARBEZO;
    using GARBEZO.UI;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// Window bound to a prefab; its data gives the activity instance id and config id, and every
    /// refresh step below reads state keyed by that instance id.
    /// </summary>
    [Identifier(1726813500)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvGuildContest/UIActvGuildContestMain.prefab", "Window", UILabel.Node)]
    public class UIActvGuildContestMain : UIBase<UIActivityData>
    {
        /// <summary>
        /// Key for every ActivityMeta lookup and request, and the filter that drops RefreshGvGUI
        /// events meant for other activities.
        /// </summary>
        private long mActivityId;
        /// <summary>
        /// Read only in OnShown, to look up the content id.
        /// </summary>
        private int mActivityCfgId;

        /// <summary>
        /// Passed to each slot widget, which uses it as the CGVGBase key for the per-road player
        /// cap.
        /// </summary>
        private int mContentID;

        /// <summary>
        /// Set from the meta in RefreshView and changed locally by OnSelected; nothing here writes
        /// it back to the meta, so a later RefreshView restores the meta's value.
        /// </summary>
        private GvGDir mSelectedDir;

        /// <summary>
        /// Node and text references assigned by OnAutoLoad from fixed prefab paths; button fields
        /// are filled through the out parameters of the listener registration.
        /// </summary>
        protected GameObject mGoBgSelect2;
        protected GameObject mGoBgSelect3;
        protected GameObject mGoRoldList;
        protected GameObject mGoRoad1;
        protected GameObject mGoRoad2;
        protected GameObject mGoRoad3;
        protected GameObject mGoRoad11;
        protected GameObject mGoRoad21;
        protected GameObject mGoRoad31;
        protected GameObject mGoEnemyInfo;
        protected GARBEZOImage mImageBg;
        protected GARBEZOText mTextTitleEnemyInfo;
        protected GARBEZOText mTextEnemyFlagShipLevel2;
        protected GARBEZOText mTextEnemyFlagShipLevel3;
        protected GARBEZOText mTextBtnSignTitle;
        protected GameObject mBtnInvite;
        protected GameObject mBtnClose;
        protected GameObject mBtnSign;
        protected GameObject mBtnChange;
        protected GameObject mBtnLook;
        protected GameObject mBtnChangeTroop;
        protected GameObject mBtnLog;

        /// <summary>
        /// Index order must match sGvGDirList, because the Show methods pair widget i with
        /// direction i and expect at least three entries in each list.
        /// </summary>
        private List<HostileRoadSlotItem> mHostileRoadSlotItems = new();
        private List<SelfUnionRoadSlotItem> mSelfUnionRoadSlotItems = new();

        protected override void OnLoad()
        {
            // Must run first so the road GameObjects exist before widgets are attached to them.
            OnAutoLoad();

            // Clearing before adding keeps each list at exactly three slots if OnLoad runs again.
            mHostileRoadSlotItems.Clear();
            mHostileRoadSlotItems.Add(WidgetContainer.AddSingle<HostileRoadSlotItem>(mGoRoad1));
            mHostileRoadSlotItems.Add(WidgetContainer.AddSingle<HostileRoadSlotItem>(mGoRoad2));
            mHostileRoadSlotItems.Add(WidgetContainer.AddSingle<HostileRoadSlotItem>(mGoRoad3));

            mSelfUnionRoadSlotItems.Clear();
            mSelfUnionRoadSlotItems.Add(WidgetContainer.AddSingle<SelfUnionRoadSlotItem>(mGoRoad11));
            mSelfUnionRoadSlotItems.Add(WidgetContainer.AddSingle<SelfUnionRoadSlotItem>(mGoRoad21));
            mSelfUnionRoadSlotItems.Add(WidgetContainer.AddSingle<SelfUnionRoadSlotItem>(mGoRoad31));

            foreach (var item in mSelfUnionRoadSlotItems)
            {
                // Only the player's own roads are clickable; hostile slots get no handler.
                item.OnClick = OnSelected;
            }
        }

        protected override void OnShown()
        {
            base.OnShown();

            // Ids are re-read on every show, so reopening the window with different data
            // re-renders it for that activity.
            mActivityId = this.Data.ActivityId;
            mActivityCfgId = this.Data.CfgId;
            mContentID = Cfg.CActvOnline.I(mActivityCfgId).ContentID;

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void OnDestroyed()
        {
            // Drops the widget references before base teardown.
            mHostileRoadSlotItems.Clear();
            mSelfUnionRoadSlotItems.Clear();

            base.OnDestroyed();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // Handlers are registered with this window as owner so the single
            // UnregisterEvent(this) call below removes both.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshGvGUI, OnRefreshGvGUI, this);
            EventMgr.I.RegisterEvent<PullGvGActivityUnionSignInfoAck>(TEventType.OnPullGvGActivityUnionSignInfoAck, OnPullGvGActivityUnionSignInfoAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();

            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Re-renders only the own-union slots and buttons; the hostile row and mSelectedDir keep
        /// their current values.
        /// </summary>
        private void OnRefreshGvGUI(long activityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }

            ShowSelfUnionInfo();
            RefreshButtons();
        }

        private void OnPullGvGActivityUnionSignInfoAck(PullGvGActivityUnionSignInfoAck ack)
        {
            // On success opens the member picker and passes the ids already signed up; picking
            // members leads to OnSelectMembers.
            if ((ErrorCode)ack.errCode == ErrCodeCommon.ErrCodeSuccess)
            {
                WndMgr.Show<UIAllianceMemberSelect>(new UIAllianceMemberSelectData()
                {
                    ConfirmAction = OnSelectMembers,
                    ShowType = AllianceMemberShowType.GvG,
                    SignPlayerIDs = ack.signPlayerIDs,
                });
            }
            // Re-enables the invite button whatever the result, undoing the disable done in
            // OnBtnInviteTrigger before the request.
            UIHelper.SetEventEnabled(mBtnInvite, true);
        }

        private void RefreshView()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();

            // Restores the selected road from the meta before any slot is drawn, since both the
            // own slots and the buttons depend on it.
            mSelectedDir = meta.GetSelectGvGDir(mActivityId);

            ShowHostileInfo();
            ShowSelfUnionInfo();
            RefreshButtons();
        }

        /// <summary>
        /// Fixed road order Left, Center, Right; position in this list is the slot index in both
        /// widget lists.
        /// </summary>
        private static List<GvGDir> sGvGDirList = new List<GvGDir> { GvGDir.Left, GvGDir.Center, GvGDir.Right };

        private void ShowHostileInfo()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var unionID = meta.GetGvGHostileUnionID(mActivityId);
            var (troopInfos, flagshipLevel, flagshipDir) = meta.GetGvGHostileLastTroopInfos(mActivityId);

            // The whole enemy block is hidden unless there is an opponent id and at least one road
            // entry.
            if (unionID != 0 && troopInfos != null && troopInfos.Count > 0)
            {
                mGoEnemyInfo.SetActive(true);
                for (int i = 0, cnt = sGvGDirList.Count; i < cnt; ++i)
                {
                    var dirType = sGvGDirList[i];
                    var item = mHostileRoadSlotItems[i];

                    // A road missing from the map gives null, which the widget shows as zero
                    // players and zero power; for example, if only Left has an entry, Center and
                    // Right show 0 out of the cap.
                    var simpleTroopInfos = troopInfos?.GetValueOrDefault((int)dirType);
                    item.Show(mContentID, dirType, simpleTroopInfos, flagshipLevel, flagshipDir);
                }

                // Fills the enemy title with the opponent union's cached info through the given
                // localization format key.
                UIHelper.ShowUnionBasicCacheInfo(unionID, mTextTitleEnemyInfo, nameFormat: "Text_GvG_LastOpponent");
            }
            else
            {
                mGoEnemyInfo.SetActive(false);
            }
        }

        private void ShowSelfUnionInfo()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = meta.GetActivityData(mActivityId);
            // Both activityItem and gvgData may be null, in which case every slot shows zero
            // players, zero power and no own troops.
            var troopInfos = activityItem?.gvgData?.troopInfos;

            for (int i = 0, cnt = sGvGDirList.Count; i < cnt; ++i)
            {
                var dirType = sGvGDirList[i];
                var isSelected = dirType == mSelectedDir;

                var item = mSelfUnionRoadSlotItems[i];
                var simpleTroopInfos = troopInfos?.GetValueOrDefault((int)dirType);
                // Count of the player's own troops sent to this road, used as the number of troop
                // icons in the slot.
                var selfTroopNum = activityItem?.gvgData?.dirCount.GetValueOrDefault((int)dirType) ?? 0;
                item.Show(mContentID, dirType, simpleTroopInfos, isSelected, selfTroopNum);
            }
        }

        private void RefreshButtons()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var gvgData = meta.GetActivityGvGData(mActivityId);
            var (activityStates, _) = meta.GetActivityGvGStates(mActivityId);

            // All four buttons start hidden, so any state other than SignUp leaves them off; the
            // look and log buttons are never toggled.
            mBtnInvite.SetActive(false);
            mBtnSign.SetActive(false);
            mBtnChange.SetActive(false);
            mBtnChangeTroop.SetActive(false);

            if (activityStates == GvGStates.SignUp)
            {
                // The troop cap is one plus the extra battle troops, and the used count is the sum
                // over all roads; for example, extra 2 and dirCount {Left:1, Right:1} gives a cap
                // of 3, a used count of 2, and a title showing 1 remaining out of 3.
                var totalTroopCountMax = (gvgData?.extraBattleTroopCount ?? 0) + 1;
                var totalTroopCount = gvgData?.dirCount.Values.Sum() ?? 0;
                mTextBtnSignTitle.text = LocalizationMgr.Format("Text_GvG_TroopGo", (totalTroopCountMax - totalTroopCount), totalTroopCountMax);

                mBtnInvite.SetActive(true);

                var hasSelfSign = gvgData?.hasSign ?? false;
                // Before the player signs up, only Sign and Invite are offered; after signing up,
                // Change Troop is always offered.
                if (hasSelfSign)
                {
                    mBtnChangeTroop.SetActive(true);
                    // Sign stays available while troops remain, so in the example above 2 < 3
                    // keeps it visible.
                    mBtnSign.SetActive(totalTroopCount < totalTroopCountMax);

                    // gvgData cannot be null here, because hasSign is true only when gvgData
                    // exists.
                    var selectedDirTroopCount = gvgData.dirCount.GetValueOrDefault((int)mSelectedDir);
                    // Change appears only when every troop is placed and the selected road does
                    // not already hold all of them; with a cap of 3, all 3 placed and 1 on the
                    // selected road, it shows, and with all 3 on that road it hides.
                    mBtnChange.SetActive(totalTroopCount >= totalTroopCountMax && selectedDirTroopCount < totalTroopCountMax);
                }
                else
                {
                    mBtnSign.SetActive(true);
                }
            }
        }

        private void OnSelectMembers(List<long> selectIDs)
        {
            // An empty pick sends nothing.
            if (selectIDs.Count == 0)
            {
                return;
            }

            // ToHashSet removes duplicate ids before the request; the result is tested as a
            // boolean and shown as error tips when false.
            var err = G.Player.GetMeta<ActivityMeta>().ReqInvitePlayerJoinGvG(mActivityId, selectIDs.ToHashSet());
            if (!err)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }

        private void OnBtnInviteTrigger(GameObject go, PointerEventData data)
        {
            // Disabled until the sign-info reply arrives, so repeated taps cannot stack pull
            // requests.
            UIHelper.SetEventEnabled(mBtnInvite, false);

            var err = G.Player.GetMeta<ActivityMeta>().ReqPullGvGActivityUnionSignInfo(mActivityId);
            if (!err)
            {
                UIHelper.PopErrCodeTips(err);
                // On an immediate failure no reply will come, so the button is re-enabled here
                // instead.
                UIHelper.SetEventEnabled(mBtnInvite, true);
                return;
            }
        }

        private void OnBtnSignTrigger(GameObject go, PointerEventData data)
        {
            var gvgData = G.Player.GetMeta<ActivityMeta>().GetActivityGvGData(mActivityId);
            if (gvgData == null)
            {
                return;
            }

            // The slot is the smaller of the signed troop count and the extra troop count; for
            // example, 1 signed with extra 2 gives slot 1, and 3 signed with extra 2 gives slot 2.
            var UnlockSlot = System.Math.Min(gvgData.signTroopData.Count, gvgData.extraBattleTroopCount);
            // An empty map means no already-signed troops are passed with their roads.
            CreateTroop(mSelectedDir, UnlockSlot, troopDirs: new());
        }

        private void OnBtnChangeTroopTrigger(GameObject go, PointerEventData data)
        {
            var gvgData = G.Player.GetMeta<ActivityMeta>().GetActivityGvGData(mActivityId);
            if (gvgData == null)
            {
                return;
            }
            // Maps each signed troop id to its current road; if two entries share a troop id, the
            // later one wins.
            var troopDirs = new Dictionary<long, GvGDir>();
            foreach (var item in gvgData.signTroopData.Values)
            {
                troopDirs[item.troopID] = item.dir;
            }

            CreateTroop(mSelectedDir, slot: 0, troopDirs: troopDirs);
        }

        private void CreateTroop(GvGDir dir, int slot, Dictionary<long, GvGDir> troopDirs)
        {
            var troopMeta = G.Player.GetMeta<TroopMeta>();
            // The snapshot request goes out before the create window opens.
            troopMeta.ReqGetTroopSnapshot(mActivityId);

            var gvgData = G.Player.GetMeta<ActivityMeta>().GetActivityGvGData(mActivityId);
            var actvData = new UITroopCreateDataActivityGvG(mActivityId, dir, troopDirs)
            {
                Slot = slot,
            };
            // ExtraData is created only when there is at least one affix; a null gvgData or affix
            // map leaves it unset.
            if (gvgData?.affixInfos?.Count > 0)
            {
                actvData.ExtraData = new TroopCalcNumericExtraData();
                foreach (var kv in gvgData.affixInfos)
                {
                    // Each affix value is cast to int when copied into otherAffixInfos.
                    actvData.ExtraData.otherAffixInfos[kv.Key] = (int)kv.Value;
                }
            }
            WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
            {
                createData = actvData,
            });
        }

        private void OnBtnLogTrigger(GameObject go, PointerEventData data)
        {
            // Opens the union log filtered to GvG entries for this activity.
            WndMgr.Show<UIAllianceLog>(new UIAllianceLogData()
            {
                logType = LogType.GvG,
                activityID = mActivityId,
            });
        }

        private void OnBtnChangeTrigger(GameObject go, PointerEventData data)
        {
            var gvgData = G.Player.GetMeta<ActivityMeta>().GetActivityGvGData(mActivityId);
            if (gvgData == null)
            {
                return;
            }

            // Moves every signed troop to the selected road in one batch request; unlike the other
            // requests, this result is compared against the success code.
            var err = G.Player.GetMeta<ActivityMeta>().ReqBatchAdjustGvGTroopsDir(mActivityId, gvgData.signTroopData.Keys.ToList(), mSelectedDir);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(err);
            }
        }

        /// <summary>
        /// Changing the selected road only updates highlights and buttons, with no request and no
        /// meta write, so the choice is kept only in this window.
        /// </summary>
        private void OnSelected(GvGDir dir)
        {
            mSelectedDir = dir;
            for (int i = 0, cnt = sGvGDirList.Count; i < cnt; ++i)
            {
                var isSelected = sGvGDirList[i] == mSelectedDir;
                mSelfUnionRoadSlotItems[i].SetSelected(isSelected);
            }

            RefreshButtons();
        }

        private void OnBtnLookTrigger(GameObject go, PointerEventData data)
        {
            // Passes the same data object to the deploy window.
            WndMgr.Show<UIActvGuildContestDeploy>(this.Data);
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Binds nodes by absolute prefab paths; a renamed node leaves its field null and breaks
        /// the later Show calls.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoBgSelect2 = GameObject.FindByFullPath("Root/Animation/Content/RoadInfo/Road2/bg_Select");
            mGoBgSelect3 = GameObject.FindByFullPath("Root/Animation/Content/RoadInfo/Road3/bg_Select");
            mGoRoldList = GameObject.FindByFullPath("Root/Animation/Content/EnemyInfo/RoldList");
            mGoRoad1 = GameObject.FindByFullPath("Root/Animation/Content/EnemyInfo/RoldList/Road1");
            mGoRoad2 = GameObject.FindByFullPath("Root/Animation/Content/EnemyInfo/RoldList/Road2");
            mGoRoad3 = GameObject.FindByFullPath("Root/Animation/Content/EnemyInfo/RoldList/Road3");
            mGoRoad11 = GameObject.FindByFullPath("Root/Animation/Content/RoadInfo/Road1");
            mGoRoad21 = GameObject.FindByFullPath("Root/Animation/Content/RoadInfo/Road2");
            mGoRoad31 = GameObject.FindByFullPath("Root/Animation/Content/RoadInfo/Road3");
            mGoEnemyInfo = GameObject.FindByFullPath("Root/Animation/Content/EnemyInfo");
            mImageBg = GameObject.GetComponent<GARBEZOImage>("Root/mask/Bg");
            mTextTitleEnemyInfo = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/EnemyInfo/txt_title");
            mTextEnemyFlagShipLevel2 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/EnemyInfo/RoldList/Road2/EnemyFlagShipLevel");
            mTextEnemyFlagShipLevel3 = GameObject.GetComponent<GARBEZOText>("Root/Animation/Content/EnemyInfo/RoldList/Road3/EnemyFlagShipLevel");
            mTextBtnSignTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Btn/BtnSign/title");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnInvite", OnBtnInviteTrigger, out mBtnInvite);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnClose", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnSign", OnBtnSignTrigger, out mBtnSign);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnChange", OnBtnChangeTrigger, out mBtnChange);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Btn/BtnLook", OnBtnLookTrigger, out mBtnLook);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Content/ChangeTroop", OnBtnChangeTroopTrigger, out mBtnChangeTroop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Content/Content/LogBtn", OnBtnLogTrigger, out mBtnLog);
        }

        /// <summary>
        /// Widget for one opponent road, attached in turn to each of the three enemy road nodes in
        /// OnLoad.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildContestMain), "Root/Animation/Content/EnemyInfo/RoldList/Road1")]
        private class HostileRoadSlotItem : UIWidget
        {
            private GARBEZOText mTextEnemyPlayerNum1;
            private GARBEZOText mTextEnemyPowerNum1;
            private GARBEZOText mTextEnemyFlagShipLevel1;

            public HostileRoadSlotItem()
            {
            }

            public HostileRoadSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GARBEZOText TextEnemyPlayerNum1 => mTextEnemyPlayerNum1;
            public GARBEZOText TextEnemyPowerNum1 => mTextEnemyPowerNum1;
            public GARBEZOText TextEnemyFlagShipLevel1 => mTextEnemyFlagShipLevel1;

            protected override void OnLoad()
            {
                OnAutoLoad();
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

            /// <summary>
            /// Shows players out of the configured road cap and the total power through
            /// ExchangeValue. The flagship level appears only on the flagship's road and only when
            /// it is above zero; for example, with flagshipDir Center and level 5, only the Center
            /// slot shows it. The level text is set even while it is hidden.
            /// </summary>
            public void Show(int cfgID, GvGDir dir, GvGDirSimpleTroopInfos simpleTroopInfo, int flagshipLevel, GvGDir flagshipDir)
            {
                base.Show();

                var playerNumMax = Cfg.CGVGBase.I(cfgID).RoadMaxNumble;
                var playerNum = simpleTroopInfo?.playerNum ?? 0;
                TextEnemyPlayerNum1.text = $"{playerNum}/{playerNumMax}";

                var totalCombatPower = simpleTroopInfo?.totalCombatPower ?? 0;
                TextEnemyPowerNum1.text = UIHelper.ExchangeValue(totalCombatPower, 1);

                TextEnemyFlagShipLevel1.gameObject.SetActive(dir == flagshipDir && flagshipLevel > 0);
                TextEnemyFlagShipLevel1.text = LocalizationMgr.Format("Text_GvG_BattleFlagShipLevel", flagshipLevel);
            }

            private void OnAutoLoad()
            {
                // Lookups are relative to this slot's root, so the same child names work for each
                // road.
                mTextEnemyPlayerNum1 = mGo.GetComponent<GARBEZOText>("EnemyPlayerNum");
                mTextEnemyPowerNum1 = mGo.GetComponent<GARBEZOText>("EnemyPowerNum");
                mTextEnemyFlagShipLevel1 = mGo.GetComponent<GARBEZOText>("EnemyFlagShipLevel");
            }
        }

        /// <summary>
        /// Widget for one of the player's own roads; it remembers its direction so a click can
        /// report it back to the window.
        /// </summary>
        [UINodeDescribe(typeof(UIActvGuildContestMain), "Root/Animation/Content/RoadInfo/Road1")]
        private class SelfUnionRoadSlotItem : UIWidget
        {
            /// <summary>
            /// Set by the window's OnLoad to OnSelected.
            /// </summary>
            public Action<GvGDir> OnClick;

            private GvGDir mDir;

            private GameObject mGoBgSelect1;
            private GARBEZOText mTextPlayerNum1;
            private GARBEZOText mTextPowerNum1;
            private ChildGroupController mChildGroupTroopNum;
            private GameObject mBtnBG;

            public SelfUnionRoadSlotItem()
            {
            }

            public SelfUnionRoadSlotItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoBgSelect1 => mGoBgSelect1;
            public GARBEZOText TextPlayerNum1 => mTextPlayerNum1;
            public GARBEZOText TextPowerNum1 => mTextPowerNum1;
            public ChildGroupController ChildGroupTroopNum => mChildGroupTroopNum;
            public GameObject BtnBG => mBtnBG;

            protected override void OnLoad()
            {
                OnAutoLoad();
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

            public void Show(int cfgID, GvGDir dir, GvGDirSimpleTroopInfos simpleTroopInfo, bool selected, int selfTroopNum)
            {
                base.Show();

                // Stored on every Show so the click handler reports the road this slot was last
                // drawn for.
                mDir = dir;

                var playerNumMax = Cfg.CGVGBase.I(cfgID).RoadMaxNumble;
                var playerNum = simpleTroopInfo?.playerNum ?? 0;
                TextPlayerNum1.text = $"{playerNum}/{playerNumMax}";

                var totalCombatPower = simpleTroopInfo?.totalCombatPower ?? 0;
                mTextPowerNum1.text = UIHelper.ExchangeValue(totalCombatPower, 1);

                mGoBgSelect1.SetActive(selected);

                // Shows one child in the troop group per own troop on this road.
                mChildGroupTroopNum.RefreshChildCount(selfTroopNum);
            }

            /// <summary>
            /// Lets OnSelected move the highlight without redrawing the counts.
            /// </summary>
            public void SetSelected(bool selected)
            {
                mGoBgSelect1.SetActive(selected);
            }

            private void OnBtnBGTrigger(GameObject go, PointerEventData data)
            {
                // Reports the stored road; if no handler is set, nothing happens.
                OnClick?.Invoke(mDir);
            }

            private void OnAutoLoad()
            {
                mGoBgSelect1 = mGo.FindByFullPath("bg_Select");
                mTextPlayerNum1 = mGo.GetComponent<GARBEZOText>("PlayerNum");
                mTextPowerNum1 = mGo.GetComponent<GARBEZOText>("PowerNum");
                mChildGroupTroopNum = mGo.GetComponent<ChildGroupController>("BG/TroopGroup");
                mBtnBG = mGo.FindByFullPath("BG");
                // The listener is registered on the BG node, so a tap anywhere on the slot
                // background selects the road.
                UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnBG, OnBtnBGTrigger, false);
            }
        }
    }
}
