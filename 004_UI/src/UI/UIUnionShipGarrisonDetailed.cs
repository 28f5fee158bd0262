/*
 * Shows the garrison troops defending a stronghold and lets members manage them. OnShown sends a
 * pull request for Data's unit. The reply arrives as a PullDefendTroopsAck event, which is dropped
 * unless its unit type and ID match Data; otherwise it stores the rally info and owner alliance
 * and redraws the window. The shared UIRallyTroopCommonUnit draws the member list and calls back
 * here for each row's quit and set-up buttons, and for quit, set-up and rule clicks. mRallyInfo
 * stays null until the first matching reply, so the refresh paths depend on that reply.
 */
using System;
using System.Linq;
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;


namespace UI
{
    /// <summary>
    /// 据点驻防详细信息界面
    /// </summary>
    [Identifier(-1143722190)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIUnionShipGarrisonDetailed.prefab", "Window", UILabel.LowerLeftLabel)]
    public class UIUnionShipGarrisonDetailed : UIBase<UIAllianceGarrisonDetailedData>
    {
        #region member attribute

        /// <summary>
        /// 集结部队组件
        /// </summary>
        protected GameObject mGoUIRallyTroopCommmonUnit;
        protected GameObject mBtnUIBtnJoin; //参加
        protected GameObject mBtnUIBtnInvite; //邀请
        protected GameObject mBtnBtnClose; //关闭按钮

        /// <summary>
        /// 组件
        /// </summary>
        private UIRallyTroopCommonUnit mRallyTroopUnit;

        /// <summary>
        /// The owning alliance from the last defend-troops reply; 0 while none is known.
        /// </summary>
        private long mOccupyUnionID;

        /// <summary>
        /// Latest garrison info from the reply; null until the first matching PullDefendTroopsAck.
        /// </summary>
        private SpecialUnionWarRallyInfo mRallyInfo;

        #endregion

        /// <summary>
        /// 自动绑定变量
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRallyTroopCommmonUnit = mGo.FindByFullPath("Root/Animation/UIRallyTroopCommmonUnit");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/BtnRoot/UIBtnJoin", OnBtnUIBtnJoinTrigger, out mBtnUIBtnJoin);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/BtnRoot/UIBtnInvite", OnBtnUIBtnInviteTrigger, out mBtnUIBtnInvite);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject,
                "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mRallyTroopUnit = new UIRallyTroopCommonUnit(mGoUIRallyTroopCommmonUnit);
            // Row clicks and per-row refresh are routed back to this window, which holds the rally
            // info and owner alliance they need.
            mRallyTroopUnit.onClickQuitEvent = OnClickQuitBtn;
            mRallyTroopUnit.onClickSetUpEvent = OnClickSetUpBtn;
            mRallyTroopUnit.onClickRuleEvent = OnBtnBtnRuleTrigger;
            mRallyTroopUnit.onRefreshMemberUnit = OnRefreshMemberUnit;
        }

        protected override void OnShown()
        {
            base.OnShown();
            // This only sends the request; the view fills in when OnPullDefendTroopsAck handles
            // the reply.
            Logic.G.Player.GetMeta<UnionMeta>().ReqPullDefendTroops(Data.unitType, Data.mailBox);
        }

        private void RefreshRallyInfo()
        {
            var memebers = mRallyInfo.members.Values.ToList();
            
            // Members are copied out of the dictionary and sorted with a comparer built from the
            // leader's ID before they are handed to the list.
            memebers.Sort(new UnionWarRallyMemberComparer(mRallyInfo.leaderPlayerID));

            mRallyTroopUnit.RefreshMember(memebers, mRallyInfo.target, UnionMeta.RallyInvitePlayerType.Garrison);
            mRallyTroopUnit.RefreshRallyTime(null, "Text_Troop_State_1");
            RefreshRallyTeamInfo(mRallyInfo);
            RefreshBtnVisible(mRallyInfo);
            mRallyTroopUnit.RefreshTargetInfo(mRallyInfo.target, null, "");
        }

        /// <summary>
        /// Sets a row's two buttons from whether the row is the viewer, whether the row is the
        /// leader, and whether the viewer leads or holds the hand-over permission. For example, a
        /// plain member with the permission sees set-up but not quit on their own row.
        /// </summary>
        private void OnRefreshMemberUnit(UIRallyDetailedInfoUnit unit, UnionWarRallyMember data)
        {
            var bIsSelfPlayer = data.playerID == Logic.G.PlayerID;
            var bIsLeader = mRallyInfo.leaderPlayerID == data.playerID;
            var bIsOwnerLeader = mRallyInfo.leaderPlayerID == Logic.G.PlayerID;
            var bHasPermission = Logic.G.Player.GetMeta<UnionMeta>()
                .CheckHavePermission(AlliancePermissionEnum.UnionAuthorityGarrisonHandOver);

            // Rows get no buttons unless the viewer belongs to the alliance that owns the
            // stronghold; an owner ID of 0 or less also hides them.
            if (Logic.G.Player.GetMeta<UnionMeta>().UnionID != mOccupyUnionID || mOccupyUnionID <= 0)
            {
                unit.SetQuitBtnVisible(false);
                unit.SetSetUpVisible(false);
            }
            else
            {
                if (bIsLeader)
                {
                    if (bIsSelfPlayer)
                    {
                        // The leader's own row offers only quit.
                        unit.SetQuitBtnVisible(true);
                        unit.SetSetUpVisible(false);
                    }
                    else
                    {
                        unit.SetQuitBtnVisible(false);
                        unit.SetSetUpVisible(bHasPermission);
                    }
                }
                else
                {
                    if (bIsSelfPlayer)
                    {
                        // A member with the permission sees set-up instead of quit on their own
                        // row.
                        unit.SetQuitBtnVisible(!bHasPermission);
                        unit.SetSetUpVisible(bHasPermission);
                    }
                    else
                    {
                        unit.SetQuitBtnVisible(false);
                        // Other members' rows get set-up when the viewer has the permission or
                        // leads the garrison.
                        unit.SetSetUpVisible(bHasPermission||bIsOwnerLeader);
                    }
                }
            }
        }

        private void RefreshRallyTeamInfo(SpecialUnionWarRallyInfo rallyInfo)
        {
            mRallyTroopUnit.RefreshSoldierNum(rallyInfo.TotalSoldierCount, rallyInfo.rallyCapacity);
            mRallyTroopUnit.RefreshPlayerNum(rallyInfo.members.Count, rallyInfo.memberCapacity);
            mRallyTroopUnit.RefreshPowerNum(rallyInfo.RallyTotalPower);
        }

        private void RefreshBtnVisible(SpecialUnionWarRallyInfo rallyInfo)
        {
            // A player in no alliance sees neither button and no minor-hurt count.
            if (Logic.G.Player.GetMeta<UnionMeta>().UnionID <= 0)
            {
                mBtnUIBtnJoin.SetActive(false);
                mBtnUIBtnInvite.gameObject.SetActive(false);
                mRallyTroopUnit.RefreshMinorHurtSoldierNum(false);
                return;
            }

            var bSelfAlreadyJoined = rallyInfo.members.ContainsKey(Logic.G.PlayerID);
            //据点没有所属公会
            var bUnownedCity = mOccupyUnionID == 0;
            //据点属于自己公会
            var bOwnedCity = mOccupyUnionID == Logic.G.Player.GetMeta<UnionMeta>().UnionID && mOccupyUnionID > 0;

            // && binds tighter than ||, so join shows on any unowned stronghold, or on the
            // viewer's own one when they have not joined yet.
            mBtnUIBtnJoin.SetActive(!bSelfAlreadyJoined && bOwnedCity || bUnownedCity);

            var bHasInvitePermission = Logic.G.Player.GetMeta<UnionMeta>()
                .CheckHavePermission(AlliancePermissionEnum.UnionAuthorityGarrisonHandOver);
            // Invite shows on an unowned stronghold, or on the viewer's own one when they have
            // joined or hold the permission.
            mBtnUIBtnInvite.gameObject.SetActive(bUnownedCity || (bOwnedCity && (bSelfAlreadyJoined ||
                                                 bHasInvitePermission)));

            bool bIsOwnerLeader = mRallyInfo.leaderPlayerID == Logic.G.PlayerID;
            // The minor-hurt count is shown only on the viewer's own stronghold, and only to the
            // leader or a permission holder.
            mRallyTroopUnit.RefreshMinorHurtSoldierNum((bOwnedCity && (bIsOwnerLeader||bHasInvitePermission)),
                rallyInfo.TotalMinorHurtSoldierCount);
        }

        //帮助规则
        private void OnBtnBtnRuleTrigger()
        {
            UIHelper.ShowRuleTips(7002);
        }

        private void OnClickQuitBtn(UIRallyDetailedInfoUnit unit, GameObject arg2)
        {
            // The target is read at click time; the owner ID and leader check are read when the
            // dialog is confirmed, so a reply arriving in between changes them.
            var target = mRallyInfo.target;

            UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Garrison_Quit_Pop", () =>
            {
                Logic.G.Player.GetMeta<UnionMeta>().ReqRecallTroopFromSpecialRally(Data.mailBox, target.unitID,
                    target.unitType, unit.MemberData.troopID, mOccupyUnionID, unit.MemberData.playerID,
                    mRallyInfo.leaderPlayerID == Logic.G.PlayerID);
            });
        }

        private void OnClickSetUpBtn(UIRallyDetailedInfoUnit arg1, GameObject arg2)
        {
            // Opens the action bubble beside the clicked button, carrying the member's player ID
            // and the rally, owner alliance and mailbox the bubble acts on.
            WndMgr.Show<UIRallyBubbleBtn>(new UIRallyBubbleBtnData()
            {
                clickRect = arg2,
                arrowDir = ArrowDir.Right,
                operatePlayerID = arg1.MemberData.playerID,
                rallyInfo = mRallyInfo,
                unionID = mOccupyUnionID,
                mailbox = Data.mailBox,
            });
        }

        private void OnBtnUIBtnJoinTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnBtnUIBtnInviteTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
        }

        private void OnPullDefendTroopsAck(PullDefendTroopsAck ack)
        {
            // A reply for another unit is ignored and leaves the current view unchanged.
            if (Data.unitType != ack.unitType || Data.unitID != ack.unitID)
            {
                return;
            }

            mRallyInfo = ack.info;
            mOccupyUnionID = ack.ownerUnionID;
            RefreshRallyInfo();
        }

        #region Event

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<PullDefendTroopsAck>(TEventType.OnPullDefendTroopsAck, OnPullDefendTroopsAck, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion
    }
}
