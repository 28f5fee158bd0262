/*
 * Shows the garrison rally at a map unit: the stationed members, soldier, player and power totals,
 * the target, and which join, invite, quit, set-up and storm buttons apply to the local player.
 * When shown, and on defend-troop, special-rally or pull-ack events for the same unit, it fetches
 * or receives rally info plus the occupying union ID. SetRallyInfo stores them and redraws through
 * RefreshRallyInfo. The shared troop widget draws the member list and calls back into
 * OnRefreshMemberUnit for row buttons and into the quit, set-up and rule handlers. Button handlers
 * open follow-up windows or send union requests built from the stored mRallyInfo.
 */
using System.Linq;
using GARBEZO;

namespace UI
{
    [GameCommon.Identifier(899014742)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceGarrisonDetailed.prefab", nameof(UILayer.Window), UILabel.NONE)]
    public class UIAllianceGarrisonDetailed : UIBase<UIAllianceGarrisonDetailedData>
    {
        #region  Auto-generated fields declaration
        
        protected UnityEngine.GameObject mGoUIRallyTroopCommmonUnit;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageStormBtnIcon;
        protected UnityEngine.GameObject mBtnUIBtnJoin;
        protected UnityEngine.GameObject mBtnBtnClose;
        protected UnityEngine.GameObject mBtnUIBtnInvite;
        protected UnityEngine.GameObject mBtnStorm;
        
        #endregion
       
	    #region Auto-generated code
	    private void OnAutoLoad()
        {
            mGoUIRallyTroopCommmonUnit = GameObject.FindByFullPath("Root/Animation/UIRallyTroopCommmonUnit");
            mGARBEZOImageStormBtnIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Storm/StormBtnIcon");
            // These buttons fire on pointer down.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/BtnRoot/UIBtnJoin", OnBtnUIBtnJoinTrigger, out mBtnUIBtnJoin);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/BtnRoot/UIBtnInvite", OnBtnUIBtnInviteTrigger, out mBtnUIBtnInvite);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Animation/Storm", OnBtnStormTrigger, out mBtnStorm);
        }
        #endregion

        #region UIBase implement

        /// <summary>
        /// Shared widget built in OnLoad; all member, count, time and target drawing goes through
        /// it.
        /// </summary>
        private UIRallyTroopCommonUnit mRallyTroopUnit;
        /// <summary>
        /// Union holding the unit. OnRefreshMemberUnit treats values at or below zero as not the
        /// player's union, while RefreshBtnVisible treats exactly 0 as open to everyone.
        /// </summary>
        private long mOccupyUnionID;
        /// <summary>
        /// Latest rally info; it can be null, so each button handler checks it before acting.
        /// </summary>
        private alteria.SpecialUnionWarRallyInfo mRallyInfo;

        protected override void OnLoad()
        {
            OnAutoLoad();
            
            // The widget's callbacks are set once per load, before OnShown first fills it.
            mRallyTroopUnit = new UIRallyTroopCommonUnit(mGoUIRallyTroopCommmonUnit);
            mRallyTroopUnit.onClickQuitEvent = OnClickQuitBtn;
            mRallyTroopUnit.onClickSetUpEvent = OnClickSetUpBtn;
            mRallyTroopUnit.onClickRuleEvent = OnBtnBtnRuleTrigger;
            mRallyTroopUnit.onRefreshMemberUnit = OnRefreshMemberUnit;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // GetRallyInfo returns the rally info and the occupying union as one tuple.
            var (rallyInfo, occupyUnionID) = UIRallyHelper.GetRallyInfo(Data.unitType, Data.unitID, Data.mailBox);
            SetRallyInfo(rallyInfo, occupyUnionID);
        }

        private void SetRallyInfo(alteria.SpecialUnionWarRallyInfo rallyInfo, long occupyUnionID)
        {
            mRallyInfo = rallyInfo;
            mOccupyUnionID = occupyUnionID;
            // For unitType 16 with no occupier, the player's own union is used instead. Example:
            // occupyUnionID 0, player union 500 gives mOccupyUnionID 500, so RefreshBtnVisible
            // sees isOther true and isAll false.
            if (mOccupyUnionID <= 0 && Data.unitType == 16)
            {
                mOccupyUnionID = Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID;
            }

            // A null rally info only updates the stored fields; callers that need the empty state
            // call RefreshRallyInfo afterwards.
            if (mRallyInfo != null)
            {
                RefreshRallyInfo();
            }
        }

        private void RefreshRallyInfo()
        {
            // Empty state: clears the member list and hides join and invite, leaving storm and
            // counts as they were.
            if (mRallyInfo == null)
            {
                mRallyTroopUnit.RefreshMember(null, null, Logic.UnionMeta.RallyInvitePlayerType.Garrison);
                mBtnUIBtnJoin.SetActive(false);
                mBtnUIBtnInvite.SetActive(false);
                return;
            }

            var members = mRallyInfo.members.Values.ToList();
            // The comparer is given the leader's player ID before the members are handed to the
            // widget.
            members.Sort(new UnionWarRallyMemberComparer(mRallyInfo.leaderPlayerID));
            mRallyTroopUnit.RefreshMember(members, mRallyInfo.target, Logic.UnionMeta.RallyInvitePlayerType.Garrison);
            mRallyTroopUnit.RefreshRallyTime(null, "Text_Troop_State_1",null);
            RefreshRallyTeamInfo(mRallyInfo);
            RefreshBtnVisible(mRallyInfo);
            mRallyTroopUnit.RefreshTargetInfo(mRallyInfo.target, null, mRallyInfo.targetName, mRallyInfo.isExpd);
        }


        private void OnRefreshMemberUnit(UIRallyDetailedInfoUnit unit, alteria.UnionWarRallyMember data)
        {
            // Rows without a player ID, or refreshes before rally info exists, leave the row's
            // buttons unchanged.
            if(data == null || data.playerID == 0 || mRallyInfo == null)
                return;
            
            var unionMeta = Logic.G.Player?.GetMeta<Logic.UnionMeta>();
            if(unionMeta == null)
                return;
            
            //成员自己
            var isMyself = data.playerID == Logic.G.PlayerID;
            //成员是队长
            var isLeader = mRallyInfo.leaderPlayerID == data.playerID;
            //我是队长
            var isMyselfLeader = mRallyInfo.leaderPlayerID == Logic.G.PlayerID;
            //具备交接权限
            var hasAuthority = unionMeta.CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UnionAuthorityGarrisonHandOver);
            
            //非本盟不可操作
            if(unionMeta.UnionID != mOccupyUnionID || mOccupyUnionID <= 0)
            {
                // When another union holds the unit, or none does, the row gets neither quit nor
                // set-up.
                unit.SetQuitBtnVisible(false);
                unit.SetSetUpVisible(false);
                return;
            }
            
            //队长是成员
            if (isLeader)
            {
                //成员是自己
                if (isMyself)
                {
                    unit.SetQuitBtnVisible(true);
                    unit.SetSetUpVisible(false);
                }
                //成员不是自己
                else
                {
                    unit.SetQuitBtnVisible(false);
                    unit.SetSetUpVisible(hasAuthority);
                }
            }
            //队长不是成员
            else
            {
                //成员是自己
                if (isMyself)
                {
                    // On the player's own row as a non-leader, permission holders see set-up and
                    // others see quit, never both.
                    unit.SetQuitBtnVisible(!hasAuthority);
                    unit.SetSetUpVisible(hasAuthority);
                }
                //成员不是自己
                else
                {
                    unit.SetQuitBtnVisible(false);
                    // Example: the player leads without hand-over permission, so every other
                    // member row shows set-up and no quit.
                    unit.SetSetUpVisible(hasAuthority || isMyselfLeader);
                }
            }
        }

        private void RefreshRallyTeamInfo(alteria.SpecialUnionWarRallyInfo rallyInfo)
        {
            mRallyTroopUnit.RefreshSoldierNum(rallyInfo.TotalSoldierCount, rallyInfo.rallyCapacity);
            // Entries with playerID 0 are not counted, so the player count can be below the number
            // of member entries.
            var memberCount = rallyInfo.members.Values.Count(member => member.playerID > 0);
            mRallyTroopUnit.RefreshPlayerNum(memberCount, rallyInfo.memberCapacity);
            mRallyTroopUnit.RefreshPowerNum(rallyInfo.RallyTotalPower);
        }

        private void RefreshBtnVisible(alteria.SpecialUnionWarRallyInfo rallyInfo)
        {
            //刷新风暴中心按钮
            var showStormBtn = GameCommon.Const.CUnitType.sNeedShowStormType.Contains(mRallyInfo.target.unitType);
            mBtnStorm.SetActive(showStormBtn);
            if (showStormBtn)
            {
                var config = GameCommon.Cfg.CUnitConfigCity.I(mRallyInfo.target.typeID);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageStormBtnIcon,config.RuleTipsBtn);
            }

            // A player with no union sees neither join nor invite, and the minor-hurt count is
            // turned off.
            if (Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID <= 0)
            {
                mBtnUIBtnJoin.SetActive(false);
                mBtnUIBtnInvite.SetActive(false);
                mRallyTroopUnit.RefreshMinorHurtSoldierNum(false, 0);
                return;
            }
            
            var isJoin = rallyInfo.members.ContainsKey(Logic.G.PlayerID);
            var isOther = mOccupyUnionID == Logic.G.Player.GetMeta<Logic.UnionMeta>().UnionID && mOccupyUnionID > 0;
            // isOther means the player's own union holds the unit; isAll means nobody does. Since
            // && binds tighter than ||, join shows for a non-member of the own union's garrison,
            // or always when unoccupied. Example: occupier 0 shows join even to a current member.
            var isAll = mOccupyUnionID == 0;
            //是否达到收容条件
            mBtnUIBtnJoin.SetActive(!isJoin && isOther || isAll);
            //是否具有邀请按钮权限
            var isAuthority = Logic.G.Player.GetMeta<Logic.UnionMeta>()
                .CheckHavePermission(GameCommon.Const.AlliancePermissionEnum.UnionAuthorityGarrisonHandOver);
            // Invite shows on an unoccupied unit, or in the own union's garrison to members and to
            // players with hand-over permission.
            mBtnUIBtnInvite.SetActive(isAll || (isOther && (isJoin || isAuthority)));

            var isCaptaion = rallyInfo.leaderPlayerID == Logic.G.PlayerID;
            // The minor-hurt soldier count shows only to the leader or permission holders of the
            // player's own occupying union.
            mRallyTroopUnit.RefreshMinorHurtSoldierNum(isOther && (isCaptaion || isAuthority), rallyInfo.TotalMinorHurtSoldierCount);
        }
        
        private void OnBtnBtnRuleTrigger()
        {
            UIHelper.ShowRuleTips(7002);
        }
        
        private void OnBtnUIBtnJoinTrigger(UnityEngine.GameObject go,
            UnityEngine.EventSystems.PointerEventData data)
        {
            if (mRallyInfo == null)
                return;
            // Stops when CheckTroopQueue returns false, before any window opens.
            if (!Map.TroopUnitHelper.CheckTroopQueue())
                return;
            // The troop creation window opens only inside HandleProtectStageAttack's callback;
            // IsAttacker comes from this window's data.
            UIRallyHelper.HandleProtectStageAttack(() =>
            {
                WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
                {
                    createData = new UITroopCreateDataMapUnit(mRallyInfo.target)
                    {
                        IsAttacker = Data.isAttacker,
                    }
                });
            });
        }
        
        private void OnClickSetUpBtn(UIRallyDetailedInfoUnit arg1, UnityEngine.GameObject arg2)
        {
            if (mRallyInfo == null)
                return;
            // The bubble is anchored to the tapped row object and targets that row's player.
            WndMgr.Show<UIRallyBubbleBtn>(new UIRallyBubbleBtnData()
            {
                mailbox = Data.mailBox,
                clickRect = arg2,
                arrowDir = global::ArrowDir.Right,
                operatePlayerID = arg1.MemberData.playerID,
                rallyInfo = mRallyInfo,
                unionID = mOccupyUnionID
            });
        }
        
        private void OnBtnBtnCloseTrigger(UnityEngine.GameObject go,
            UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        
        private void OnClickQuitBtn(UIRallyDetailedInfoUnit unit, UnityEngine.GameObject arg2)
        {
            if (mRallyInfo == null)
                return;
            // target is captured now, but mRallyInfo, the leader check and mOccupyUnionID are read
            // only when the player confirms. A refresh in between therefore changes those values.
            var target = mRallyInfo.target;
            UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Garrison_Quit_Pop",() =>
            {
                Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqRecallTroopFromSpecialRally(Data.mailBox,
                    target.unitID, target.unitType, unit.MemberData.troopID, mOccupyUnionID,
                    unit.MemberData.playerID,mRallyInfo.leaderPlayerID == Logic.G.PlayerID);
            });
        }
        
        private void OnBtnUIBtnInviteTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            if (mRallyInfo == null)
                return;
            WndMgr.Show<UIAllianceRallyInvitePop>(new UIAllianceRallyInvitePopData()
            {
                memberPlayerIDs = mRallyInfo.members.Values.Select(m=>m.playerID).ToList(),
                rallyInviteType = Logic.UnionMeta.RallyInvitePlayerType.Garrison,
                id = mRallyInfo.target.unitID,
                confirmAction = (long playerID) =>
                {
                    // mRallyInfo is read when an invite is confirmed, not when the pop-up opened.
                    Logic.G.Player.GetMeta<Logic.UnionMeta>().ReqRallyInviteFromSpecialRally(mRallyInfo.target,
                        playerID);
                },
            });
        
        }
        
        private void OnBtnStormTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
        {
            // Repeats the storm-type check used for button visibility and also returns when the
            // city config is missing.
            if (mRallyInfo == null ||
                !GameCommon.Const.CUnitType.sNeedShowStormType.Contains(mRallyInfo.target.unitType))
                return;
            var config = GameCommon.Cfg.CUnitConfigCity.I(mRallyInfo.target.typeID);
            if(config==null)
                return;
            UIHelper.ShowRuleTips(config.RuleTipsID);
        }
        #endregion
        
        #region event callback
        private void OnUnitDefendTroopIdsChanged(long unitID)
        {
            // Only SetRallyInfo runs here, so a null result leaves what is drawn; the other rally
            // handlers also call RefreshRallyInfo.
            if (unitID == Data.unitID)
            {
                var (rallyInfo, occupyUnionID) = UIRallyHelper.GetRallyInfo(Data.unitType, Data.unitID, Data.mailBox);
                SetRallyInfo(rallyInfo, occupyUnionID);
            }
        }
        
        private void OnPullDefendTroopsAck(alteria.PullDefendTroopsAck ack)
        {
            if (Data.unitType != ack.unitType || Data.unitID != ack.unitID)
                return;
            // The ack's own info and owner union are used without a fetch. The following
            // RefreshRallyInfo draws the empty state when info is null, and otherwise redraws a
            // second time.
            SetRallyInfo(ack.info, ack.ownerUnionID);
            RefreshRallyInfo();
        }
        
        private void OnWonderStatusChanged(long wonderID, alteria.WonderState wonderState)
        {
            // Closes as soon as this unit reports any state other than Battle.
            if(wonderID == Data.unitID && wonderState != alteria.WonderState.Battle)
                CloseSelf();
        }
        
        private void OnSpecialRallyTroopChanged(long unitID, int unitType)
        {
            // Compares the event's unitType, not Data.unitType; events of type 5 for this unit ID
            // are ignored.
            if (unitID == Data.unitID && unitType!= 5)
            {
                var (rallyInfo, occupyUnionID) = UIRallyHelper.GetRallyInfo(Data.unitType, Data.unitID, Data.mailBox);
                SetRallyInfo(rallyInfo, occupyUnionID);
                RefreshRallyInfo();
            }
        }
        #endregion
        
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnUnitDefendTroopIdsChanged, OnUnitDefendTroopIdsChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnWonderStatusChanged, OnWonderStatusChanged, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnPullDefendTroopsAck, OnPullDefendTroopsAck, this);
            GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnSpecialRallyTroopChanged, OnSpecialRallyTroopChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Unregistering by owner drops all four handlers registered with this in
            // RegisterEvent.
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
    }
}
