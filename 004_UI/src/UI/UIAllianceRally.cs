/*
 * Shows the alliance's rallies that are still gathering as a recycled vertical list, one row per
 * rally. Each row shows the rally's target, leader, member slots, troop totals and a countdown.
 * When shown, the window asks UnionMeta for war data. When the OnGetUnionWar or
 * OnRefreshUnionRally event fires, RefreshRallyList copies the ready rallies into mRallyList,
 * sorts them and resizes the scroll view, which then calls BindTaskRallyUnit for each visible
 * cell. Each UIAllianceRallyUnit row fills a ChildGroupController of UiAllianceRallyMemeberUnit
 * slots from its own sorted member list, and its buttons open the rally detail window or ask to
 * disband or quit.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.EasingCore;

namespace UI
{
    [Identifier(1977270247)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRally.prefab", "Window", UILabel.Window)]
    public class UIAllianceRally : UIBase
    {
        /// <summary>
        /// Written only by RefreshRallyList and read by BindTaskRallyUnit, so a scroll cell's index
        /// is its position in this list. It is reused across refreshes rather than reallocated.
        /// </summary>
        private List<UnionWarRally> mRallyList = new List<UnionWarRally>();
        
        protected GameObject mGoEmptyMemberTips;
        protected GameObject mGoUIAllianceRallyUnit;
        protected LoopVerticalScrollRect mLoopScrollRectRally;
        protected GameObject mBtnRuleBtn;
        protected GameObject mBtnUIBtnAutoJoin;
        protected GameObject mBtnBtnClose;

        private void OnAutoLoad()
        {
            mGoEmptyMemberTips = this.GameObject.FindByFullPath("Root/Animation/Content/EmptyMemberTips");
            mGoUIAllianceRallyUnit = this.GameObject.FindByFullPath("Root/Animation/Content/LoopScrollRect/Viewport/Content/UIAllianceRallyUnit");
            mLoopScrollRectRally = this.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/LoopScrollRect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.GameObject, "Root/Animation/Top/RuleBtn", OnBtnRuleBtnTrigger, out mBtnRuleBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.GameObject, "Root/Animation/UIBtnAutoJoin", OnBtnUIBtnAutoJoinTrigger, out mBtnUIBtnAutoJoin);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.GameObject, "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Binds the row template to the loop scroll view. Cells are recycled, and
            // BindTaskRallyUnit fills whichever cell is showing a given index, so a row widget
            // never keeps the same rally.
            LoopScrollFactory.Create<UIAllianceRallyUnit>(mLoopScrollRectRally, mGoUIAllianceRallyUnit, BindTaskRallyUnit, WidgetContainer);
        }

        #region 窗体显示/隐藏
        protected override void OnShown()
        {
            base.OnShown();
            // Each time the window appears it only requests data and draws nothing itself. The
            // list is rebuilt later, when OnGetUnionWar or OnRefreshUnionRally reaches
            // RefreshRallyList.
            Logic.G.Player.GetMeta<UnionMeta>().ReqGetUnionWar();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }
        #endregion
        
        #region Refresh


        private void RefreshRallyList()
        {
            // The list is cleared first because GetReadyRallyList is handed the existing list to
            // fill. Without the clear, rallies from the last refresh would stay and be duplicated.
            mRallyList.Clear();
            Logic.G.Player.GetMeta<UnionMeta>().GetReadyRallyList(mRallyList);
            // Sorts ascending by creation time, so the oldest rally comes first. For example,
            // createTs values 300, 100 and 200 end up in the order 100, 200, 300.
            mRallyList.Sort((x, y) => x.createTs.CompareTo(y.createTs));

            // totalCount has to be set before RefreshCells so the view knows how many cells exist
            // before it rebinds the visible ones through BindTaskRallyUnit.
            mLoopScrollRectRally.totalCount = mRallyList.Count;
            mLoopScrollRectRally.RefreshCells();
            // The empty tip shows only when no ready rally exists, and it hides again as soon as
            // one arrives.
            mGoEmptyMemberTips.SetActive(mRallyList.Count == 0);
        }


        #endregion

        #region 绑定任务unit

        private void BindTaskRallyUnit(UIAllianceRallyUnit unit, int index)
        {
            // Cells can ask for an index outside the current list, for example after a refresh
            // shrinks it. Such a cell is left as it was instead of throwing.
            if (index < 0 || index >= mRallyList.Count)
            {
                return;
            }

            UnionWarRally rally = mRallyList[index];
            unit.Refresh(rally);
        }



        #endregion
        
        #region event
        private void OnBtnRuleBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            UIHelper.ShowRuleTips(7001);
        }

        private void OnBtnUIBtnAutoJoinTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            WndMgr.Show<UIAllianceRallyJoinPop>();
        }

        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }

        private void OnGetUnionWar(GetUnionWarAck ack)
        {
            RefreshRallyList();
        }

        /// <summary>
        /// Runs when the joinable count changes. The list is redrawn when the resulting
        /// OnGetUnionWar event reaches OnGetUnionWar. RefreshRallyList itself also runs on that
        /// event, so a request inside it could keep triggering further refreshes.
        /// </summary>
        private void OnCanJoinRallyCountChanged(int count)
        {
            //这边请求数据不能放在refresh里面
            Logic.G.Player.GetMeta<UnionMeta>().ReqGetUnionWar();
        }
        #endregion
        #region 事件

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<GetUnionWarAck>(TEventType.OnGetUnionWar, OnGetUnionWar, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(TEventType.OnCanJoinRallyCountChanged, OnCanJoinRallyCountChanged, this);
            // OnRefreshUnionRally redraws straight from UnionMeta's current data without a new
            // request.
            GameEvent.EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionRally, RefreshRallyList, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // All three registrations above pass this as the owner, and this single call is given
            // the same owner to remove them.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        #endregion
        
        /// <summary>
        /// One member slot inside a rally row. It shows a player or a non-player troop, or stays
        /// blank when the slot is unfilled.
        /// </summary>
        class UiAllianceRallyMemeberUnit : UIWidget
        {
            private GameObject mGoUIPlayerAvatar;
            private GameObject mGoSelf;
            private GARBEZO.UI.GARBEZOText mGARBEZOTextName;

            public UiAllianceRallyMemeberUnit()
            {
            }

            public UiAllianceRallyMemeberUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public GameObject GoUIPlayerAvatar
            {
                get { return mGoUIPlayerAvatar; }
            }

            public GameObject GoSelf
            {
                get { return mGoSelf; }
            }

            public GARBEZO.UI.GARBEZOText GARBEZOTextName
            {
                get { return mGARBEZOTextName; }
            }

            /// <summary>
            /// Created in OnLoad, so both Refresh overloads expect OnLoad to have run first.
            /// </summary>
            UIPlayerAvatar mUIPlayerAvatar;

            private void OnAutoLoad()
            {
                mGoUIPlayerAvatar = this.mGo.FindByFullPath("UIPlayerAvatar");
                mGoSelf = this.mGo.FindByFullPath("Self");
                mGARBEZOTextName = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Name");
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                mUIPlayerAvatar = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
            }

            /// <summary>
            /// Called with an id of 0 for slots past the member list. Any id that is zero or
            /// negative blanks the name, avatar and self marker. A positive id marks the slot as
            /// the local player when it matches, and then fills the name and avatar asynchronously
            /// from cached player info.
            /// </summary>
            public void Refresh(long playerID)
            {
                if (playerID <= 0)
                {
                    mGARBEZOTextName.AsyncReqId = 0;
                    mGARBEZOTextName.text = "";
                    mGoUIPlayerAvatar.SetActive(false);
                    mGoSelf.SetActive(false);
                    return;
                }

                mGoSelf.SetActive(playerID == Logic.G.Player.ID);
                mGoUIPlayerAvatar.SetActive(true);
                UIHelper.ShowPlayerBasicCacheInfoAsync(playerID, mGARBEZOTextName, mUIPlayerAvatar).Forget();
            }

            public void Refresh(UnionWarRallyMember rallyMember)
            {
                // Everything is reset first so that each early return below leaves an empty slot.
                // This includes a non-player troop whose config is missing and a player entry
                // whose id is not positive.
                mGARBEZOTextName.AsyncReqId = 0;
                mGARBEZOTextName.text = "";
                mGoUIPlayerAvatar.SetActive(false);
                mGoSelf.SetActive(false);
                //非玩家
                if (rallyMember.troopType != UnitTroopType.Player)
                {
                    // For a non-player troop, the name and head come from the troop config looked
                    // up by shipID. The avatar gets a fixed second argument of 0 here.
                    var monsterCfg = CUnitConfigTroop.I(rallyMember.shipID);
                    if (monsterCfg != null)
                    {
                        mGARBEZOTextName.text = monsterCfg.Name;
                        mGoUIPlayerAvatar.SetActive(true);
                        UIPlayerAvatar.CustomData data =
                            new UIPlayerAvatar.CustomData(monsterCfg.DKHead, 0);
                        mUIPlayerAvatar.Show(data);
                        return;
                    }
                }
                else
                {
                    //玩家
                    long playerId = rallyMember.playerID;
                    if (playerId <= 0)
                    {
                        return;
                    }

                    mGoSelf.SetActive(playerId == Logic.G.Player.ID);
                    mGoUIPlayerAvatar.SetActive(true);
                    UIHelper.ShowPlayerBasicCacheInfoAsync(playerId, mGARBEZOTextName, mUIPlayerAvatar).Forget();
                }
            }
        }


        /// <summary>
        /// One rally row. It shows the target, the leader, a countdown, the power and soldier
        /// totals, and the non-leader members. Its banner button (disband or quit) and the row
        /// itself (details) read mData and mInTroop, which Refresh sets.
        /// </summary>
        class UIAllianceRallyUnit : UIWidget
        {
            private GameObject mGoTargetAvatar;
            private GameObject mTeamLeaderAvatar;
            private GameObject mGoUiAllianceRallyMemeberUnit;
            private GARBEZO.UI.GARBEZOText mTxtState;
            private GARBEZO.UI.GARBEZOText mTextTotalPowerNum;
            private GARBEZO.UI.GARBEZOText mTargetName;
            private GARBEZO.UI.GARBEZOText mTeamName;
            private GARBEZO.UI.GARBEZOText mTargetCoordinate;
            private GARBEZO.UI.GARBEZOText mTargetDistance;
            private GARBEZO.UI.GARBEZOText mTeamPlayerNum;
            private GARBEZO.UI.GARBEZOText mSoldierNum;
            private ChildGroupController mGroupControllerMember;
            private GameObject mBtnBtn;

            public UIAllianceRallyUnit()
            {
            }

            public UIAllianceRallyUnit(GameObject go)
            {
                this.GameObject = go;
            }

            public UnityEngine.GameObject GoTargetAvatar
            {
                get { return mGoTargetAvatar; }
            }

            public UnityEngine.GameObject TeamLeaderAvatar
            {
                get { return mTeamLeaderAvatar; }
            }

            public UnityEngine.GameObject GoUiAllianceRallyMemeberUnit
            {
                get { return mGoUiAllianceRallyMemeberUnit; }
            }

            public GARBEZO.UI.GARBEZOText TxtState
            {
                get { return mTxtState; }
            }

            public GARBEZO.UI.GARBEZOText TextTotalPowerNum
            {
                get { return mTextTotalPowerNum; }
            }

            public GARBEZO.UI.GARBEZOText TargetName
            {
                get { return mTargetName; }
            }

            public GARBEZO.UI.GARBEZOText TeamName
            {
                get { return mTeamName; }
            }

            public GARBEZO.UI.GARBEZOText TargetCoordinate
            {
                get { return mTargetCoordinate; }
            }

            public GARBEZO.UI.GARBEZOText TargetDistance
            {
                get { return mTargetDistance; }
            }

            public GARBEZO.UI.GARBEZOText TeamPlayerNum
            {
                get { return mTeamPlayerNum; }
            }

            public GARBEZO.UI.GARBEZOText SoldierNum
            {
                get { return mSoldierNum; }
            }

            public ChildGroupController GroupControllerMember
            {
                get { return mGroupControllerMember; }
            }

            public UnityEngine.GameObject BtnBtn
            {
                get { return mBtnBtn; }
            }

            private void OnAutoLoad()
            {
                mGoTargetAvatar = this.mGo.FindByFullPath("Content/Avatar");
                mTeamLeaderAvatar = this.mGo.FindByFullPath("Content/Team/UIPlayerAvatar");
                mGoUiAllianceRallyMemeberUnit = this.mGo.FindByFullPath("Content/Team/TeamAvatar/View/Content/UiAllianceRallyMemeberUnit");
                mTxtState = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Banner/TxtState");
                mTextTotalPowerNum = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Banner/Power/TxtNum");
                mTargetName = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Avatar/Name");
                mTeamName = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Team/TeamName");
                mTargetCoordinate = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Avatar/Location/Coordinate");
                mTargetDistance = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Avatar/Location/Distance");
                mTeamPlayerNum = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Team/Player/Num");
                mSoldierNum = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Content/Team/Soldier/Num");
                mGroupControllerMember = this.mGo.GetComponent<ChildGroupController>("Content/Team/TeamAvatar/View/Content");
                // The listener sits on the row's root object, so a press anywhere on the row runs
                // OnBtnUIAllianceRallyUnitTrigger. The banner button gets its own listener below.
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, this.mGo, OnBtnUIAllianceRallyUnitTrigger, false);
                mBtnBtn = this.mGo.FindByFullPath("Banner/Btn");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, mBtnBtn, OnBtnBtnTrigger, false);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
                mTargetAvatar = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(mGoTargetAvatar);
                mLeaderAvatar = (UIPlayerAvatar)this.WidgetContainer.AddSingle<UIPlayerAvatar>(mTeamLeaderAvatar);
                // Registers OnRefreshMemberBar as the fill callback for member slots created by
                // mGroupControllerMember.RefreshChildCount.
                mGroupControllerMember.AddRefreshBarEvent<UiAllianceRallyMemeberUnit>(OnRefreshMemberBar);
            }

            UIPlayerAvatar mTargetAvatar;
            UIPlayerAvatar mLeaderAvatar;
            /// <summary>
            /// Holds the non-leader members in troopID order. It is filled by RefreshTeamMember and
            /// read by index in OnRefreshMemberBar.
            /// </summary>
            List<UnionWarRallyMember> mRallyMembers = new List<UnionWarRallyMember>();
            Vector3 mOwnCityPos;

            public UnionWarRally mData { get; private set; }

            /// <summary>
            /// True when the local player is a member of this rally. It is set in RefreshExitBtn
            /// and checked again before the banner button acts.
            /// </summary>
            bool mInTroop;


            public void Refresh(UnionWarRally rally)
            {
                // mData is stored first because the click handlers read rallyID, creatorPlayerID
                // and target from it after Refresh returns.
                mData = rally;
                // The countdown runs to readyEndTs. When that time has already passed, the row
                // shows the waiting text at once.
                StartTimer(rally.readyEndTs);
                mTextTotalPowerNum.text = UIHelper.ThreeDigitsCommaSeparated(rally.RallyTotalPower);
                RefreshTargetInfo(rally);
                RefreshTeamInfo(rally);
                RefreshTeamMember(rally);
                RefreshExitBtn(rally);
            }



            private void RefreshTargetInfo(UnionWarRally rally)
            {
                // The unit type of the target selects where the name and head come from. Types 2
                // and 7 use the owner's cached player info. Type 9 looks up the config of the
                // owning unit rather than of the target. Type 23 shows a fixed head and a name
                // derived from rally.targetName. Type 21 shows a fixed head and the name of the
                // map tile under the target. The default case uses the target's own config.
                switch (rally.target.unitType)
                {
                    case 2:
                    case 7:
                        UIHelper.ShowPlayerBasicCacheInfo(rally.target.ownerID, mTargetName, mTargetAvatar);
                        break;
                    case 9:
                        var cfg = UIHelper.GetUnitCfg<IUnitConfigBase>(rally.target.ownerUnitType, rally.target.ownerTypeID);
                        if (cfg != null)
                        {
                            mTargetAvatar.Show(new UIPlayerAvatar.CustomData(cfg.DKHead));
                            mTargetName.text = cfg.Name;
                        }

                        break;
                    case 11:
                        var cfg1 = UIHelper.GetUnitCfg<IUnitConfigBase>(rally.target.unitType, rally.target.typeID);
                        if (cfg1 != null)
                        {
                            mTargetAvatar.Show(new UIPlayerAvatar.CustomData(cfg1.DKHead));
                            // Type 11 assumes the config is a CUnitConfigMonsterCfg, and a config
                            // of any other type would throw at this cast. The row's name is the
                            // level text followed by the localized config name.
                            int lv = ((CUnitConfigMonsterCfg)cfg1).Level;
                            mTargetName.text = LocalizationMgr.Format("Text_Player_Lv", lv) +  LocalizationMgr.Get(cfg1.Name);
                        }

                        break;
                    case 23:
                        {
                            mTargetAvatar.Show(new UIPlayerAvatar.CustomData("DK_img_research_monsteravatar"));
                            mTargetName.text = UIHelper.GetExpdMonsterName(rally.targetName, false);
                            break;
                        }
                    case 21:
                        {
                            mTargetAvatar.Show(new UIPlayerAvatar.CustomData("DK_Icon_expd_grid_head"));
                            if (rally.target.targetPos != null)
                            {
                                var metrix = rally.target.targetPos.V3;
                                // The null-conditional chain covers a missing expedition config as
                                // well as a missing tile, and either one leaves the name as an
                                // empty string.
                                var tile = Logic.G.Player.GetMeta<ExpdMeta>().GetExpdConfig()?.GetTile(metrix);
                                mTargetName.text = tile?.Name ?? "";
                            }
                            
                            break;
                        }
                    default:

                        var cfg2 = UIHelper.GetUnitCfg<IUnitConfigBase>(rally.target.unitType, rally.target.typeID);
                        if (cfg2 != null)
                        {
                            mTargetAvatar.Show(new UIPlayerAvatar.CustomData(cfg2.DKHead));
                            // A non-empty targetName sent with the rally wins over the config
                            // name. An empty or null one falls back to cfg2.Name.
                            mTargetName.text = string.IsNullOrEmpty(rally.targetName) ? cfg2.Name : rally.targetName;
                        }
                        break;
                }


                // An expedition teleport position, when present, changes how the coordinate is
                // formatted and what distance is measured. A null targetPos clears both.
                if (rally.target.targetPos != null)
                {
                    mTargetCoordinate.text = UIHelper.GetUnitShowPosition(rally.target.targetPos.V3, rally.expdTpPos != null);
                    mTargetDistance.text = UIHelper.RallyMetreToNauticalMile(rally.target, rally.expdTpPos);
                }
                else
                {
                    mTargetCoordinate.text = "";
                    mTargetDistance.text = "";
                }
            }


            private void RefreshTeamInfo(UnionWarRally rally)
            {
                // The leader's avatar and name are filled asynchronously. The callback then
                // replaces the plain name with the formatted team name, and only when the player
                // info comes back non-null.
                UIHelper.ShowPlayerBasicCacheInfoAsync(rally.creatorPlayerID, mTeamName, mLeaderAvatar, null, null, "", true,
                    p =>
                    {
                        if (p != null)
                        {
                            mTeamName.text = LocalizationMgr.Format("Text_Rally_Team_Name", p.BasicInfo.playerName);
                        }
                    }).Forget();
                var soldierNum = 0;
                // Members whose value is null are skipped. Every other member adds the sum of its
                // soldiers values. For example, soldiers {100, 50} and {200} give 350, which with
                // a rallyCapacity of 1000 shows as 350/1,000.
                foreach (var kv in rally.members)
                {
                    var member = kv.Value;
                    if (member != null)
                    {
                        soldierNum += member.soldiers.Values.Sum();
                    }
                }

                mSoldierNum.text = UIHelper.ThreeDigitsCommaSeparated(soldierNum) + "/" +
                                  UIHelper.ThreeDigitsCommaSeparated(rally.rallyCapacity);
                // The member count includes the leader, unlike the slot list built in
                // RefreshTeamMember.
                mTeamPlayerNum.text = $"{rally.members.Count}/{rally.memberCapacity}";
            }
            

            private void RefreshTeamMember(UnionWarRally rally)
            {
                mRallyMembers.Clear();
                //排除队长
                foreach (var kv in rally.members.Where((kv) => kv.Value.playerID != rally.creatorPlayerID))
                {
                    mRallyMembers.Add(kv.Value);
                }

                // Sorting by troopID gives the slots a fixed order no matter how the members
                // dictionary enumerates.
                mRallyMembers.Sort((x, y) => x.troopID.CompareTo(y.troopID));

                // One slot per capacity place other than the leader. A capacity of 5 with two
                // non-leader members gives four slots: indexes 0 and 1 show members, and 2 and 3
                // are blanked. Mathf.Max stops a capacity of 0 from asking for -1 slots.
                // mRallyMembers is filled before this call so that any slot fill it triggers reads
                // the current list.
                mGroupControllerMember.RefreshChildCount(Mathf.Max(0, rally.memberCapacity - 1));
            }


            private void OnRefreshMemberBar(int index, UiAllianceRallyMemeberUnit unit)
            {
                // Indexes past the member list are unfilled places, so Refresh(0) takes the blank
                // path.
                if (index >= mRallyMembers.Count)
                {
                    unit.Refresh(0);
                    return;
                }

                unit.Refresh(mRallyMembers[index]);
            }

            private void StopTimer()
            {
                UIHelper.StopTiming(mTxtState);
            }

            private void StartTimer(long endTime)
            {
                // Any countdown already attached to mTxtState is stopped first. A recycled row
                // would otherwise keep ticking toward the previous rally's end time.
                StopTimer();
                if (endTime <= GameTime.Time)
                {
                    mTxtState.text = "Text_Rally_Wait_Teammate";
                    return;
                }

                // Once the countdown finishes, the completion callback swaps in the waiting text.
                // On each tick, the formatter returns the localized state prefix followed by the
                // formatted remaining time.
                UIHelper.StartTiming(mTxtState, endTime, null, null, true, () =>
                {
                    mTxtState.text = "Text_Rally_Wait_Teammate";
                }, (time) =>
                {
                    var showTime = UIHelper.GetFormatTime(time, true, true, true);
                    return LocalizationMgr.Get("Text_Rally_Team_State") + showTime;
                }, false, 1f, null, 1);
            }

            private void RefreshExitBtn(UnionWarRally rall)
            {
                //自己是否在这个集结部队内
                mInTroop = false;
                long ownPlayerID = Logic.G.PlayerID;
                // The loop breaks at the first match, so mInTroop is true as soon as any member
                // carries the local player's id. The exit button is shown only in that case.
                foreach (var keyValuePair in rall.members.Where((kv) => kv.Value.playerID == ownPlayerID))
                {
                    mInTroop = true;
                    break;
                }

                mBtnBtn.SetActive(mInTroop);
            }

            protected override void OnHide()
            {
                // Stops the row's countdown when the row is hidden, so no timer keeps updating
                // mTxtState.
                StopTimer();
            }

            private void OnBtnBtnTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
            {
                if (mInTroop)
                {
                    // The leader gets a disband confirmation and every other member a quit
                    // confirmation. In both cases the request goes out only from the confirm
                    // callback, using the rallyID stored in mData.
                    if (Logic.G.PlayerID == mData.creatorPlayerID)
                    {
                        UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Team_Disband",
                            () =>
                            {
                                Logic.G.Player.GetMeta<UnionMeta>().ReqDisbandRally(mData.rallyID);
                            });
                    }
                    else
                    {
                        UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Team_Quit",
                            () =>
                            {
                                Logic.G.Player.GetMeta<UnionMeta>().ReqRallyQuit(mData.rallyID, Logic.G.PlayerID);
                            });
                    }
                }
            }
            /// <summary>
            /// Opens the rally detail window for this row's rally.
            /// </summary>
            private void OnBtnUIAllianceRallyUnitTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
            {
                // For targets whose unit type is in TroopExpdTargetTypes, the expedition season
                // config id must be present and positive. Otherwise a tip is shown and the detail
                // window stays closed.
                if (CUnitType.TroopExpdTargetTypes.Contains(mData.target.unitType))
                {
                    var cfgId = Logic.G.Player?.GetMeta<ExpdMeta>()?.ExpdSeasonCfgID;
                    if (cfgId == null || cfgId.Value <= 0)
                    {
                        UIHelper.PopTips("Text_KVK_Rally_Level_Not_Reached");
                        return;
                    }
                }

                WndMgr.Show<UIAllianceRallyDetailed>(new UIAllianceRallyDetailedData() { rallyId = mData.rallyID });

            }
        }
        
    }
}
