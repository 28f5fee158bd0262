/*
 * Shows the detail window for one alliance rally: the member list, countdown, soldier, player and
 * power totals, target info, and which of the join, invite, set-off, set-up and scout buttons
 * appear. The rally comes from Data.rallyData or the UnionMeta cache. When neither has it, OnShown
 * requests union war data and OnGetUnionWar fills the window later. Target power comes from three
 * places, all ending in RefreshPower: an async player cache lookup for cities, UIRallyHelper for
 * other targets, or a PullDefendTroopsAck event. Member actions and set-off send UnionMeta
 * requests, and the resulting events either re-run RefreshRallyInfo or close the window.
 */
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Logic;
using alteria;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;
using ErrCode = GameCommon.ErrCode;
using Object = UnityEngine.Object;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceRallyDetailed.prefab", "Window", UILabel.Map)]
    [Identifier(378249655)]
    public class UIAllianceRallyDetailed : UIBase<UIAllianceRallyDetailedData>
    {
        protected GameObject mGoUIRallyTroopCommmonUnit;
        protected GameObject mGoUIBtnSetoff;
        protected GameObject mGoPower;
        protected GARBEZOText mGARBEZOTextPowerNum;
        protected ItemUnitView mItemUnitViewCost;
        protected GameObject mBtnUIBtnJoin;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUIBtnInvite;
        protected GameObject mBtnBtnSetUp;
        protected GameObject mBtnBtnScout;
        
        /// <summary>
        /// Binds the fields to fixed child paths of the prefab and attaches the click handlers.
        /// OnLoad calls this first because every later step uses these references.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIRallyTroopCommmonUnit = GameObjectExtensions.FindByFullPath(GameObject,"Root/Animation/UIRallyTroopCommmonUnit");
            mGoUIBtnSetoff = GameObjectExtensions.FindByFullPath(GameObject,"Root/Animation/BtnRoot/UIBtnSetoff");
            mGoPower = GameObjectExtensions.FindByFullPath(GameObject,"Root/Animation/UIRallyTroopCommmonUnit/Top/Location/Power");
            mGARBEZOTextPowerNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject,"Root/Animation/UIRallyTroopCommmonUnit/Top/Location/Power/PowerNum");
            mItemUnitViewCost = GameObjectExtensions.GetComponent<ItemUnitView>(GameObject,"Root/Animation/UIRallyTroopCommmonUnit/Top/btn_scout/Cost");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnRoot/UIBtnJoin", OnBtnUIBtnJoinTrigger, out mBtnUIBtnJoin);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnRoot/UIBtnInvite", OnBtnUIBtnInviteTrigger, out mBtnUIBtnInvite);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnSetUp", OnBtnBtnSetUpTrigger, out mBtnBtnSetUp);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/UIRallyTroopCommmonUnit/Top/btn_scout", OnBtnBtnScoutTrigger, out mBtnBtnScout);
        }
        
        /// <summary>
        /// Integer target unit type codes for which a power row may be shown. RefreshPower hides
        /// both the power row and the scout button for any type not listed here.
        /// </summary>
        private List<int> ShowPowerTypes = new List<int>() {2, 3, 4, 5, 6, 9, 11, 16, 19, 20, 21, 23};
        /// <summary>
        /// Every code here also appears in ShowPowerTypes. For these types the power value is
        /// replaced by a scout button while mRallyScoutInfo needs scouting and has not been scouted
        /// yet.
        /// </summary>
        private List<int> NeedScoutType = new List<int>() {2, 3, 4, 5, 16, 19, 21};

        private alteria.UnionWarRally mRallyData;
        /// <summary>
        /// Holds the rally's members as a list, ordered by UnionWarRallyMemberComparer built with
        /// the creator's ID. RefreshRallyInfo rebuilds it on each refresh.
        /// </summary>
        private List<alteria.UnionWarRallyMember> mRallyMembers;
        private UIRallyTroopCommonUnit mRallyTroopUnit = null;
        private UIBtnGemUnlock mUIBtnSetOff;
        /// <summary>
        /// Shared scout state (power, unionId, isScouted), written by CheckRallyMemberInfo,
        /// GetCityPower, OnScoutSuccess and OnPullDefendTroopsAck and read by RefreshPower. It is
        /// created once per window instance, and only the close button resets isScouted.
        /// </summary>
        private RallyScoutInfo mRallyScoutInfo = new RallyScoutInfo();

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Wires the troop unit's callbacks: the quit button, the rule button, and a per-member
            // hook that sets button visibility on each row.
            mRallyTroopUnit = new UIRallyTroopCommonUnit(mGoUIRallyTroopCommmonUnit)
            {
                onClickQuitEvent = OnClickQuitBtn,
                onClickRuleEvent = OnBtnBtnRuleTrigger,
                onRefreshMemberUnit = OnRefreshMemberUnit
            };
            mUIBtnSetOff = new UIBtnGemUnlock(mGoUIBtnSetoff);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // A rally passed directly in the window data takes precedence; otherwise it is looked
            // up in the UnionMeta cache by ID.
            mRallyData = Data.rallyData ?? G.Player.GetMeta<UnionMeta>().GetRallyInfo(Data.rallyId);
            if (mRallyData != null)
            {
                CheckRallyMemberInfo();
                RefreshRallyInfo();
            }
            else
            {
                // The reply arrives through OnGetUnionWar, which then runs both the refresh and
                // the power setup.
                G.Player.GetMeta<UnionMeta>().ReqGetUnionWar();
            }
        }

        private void CheckRallyMemberInfo()
        {
            if (mRallyData == null)
            {
                return;
            }
            // For city targets, the power and union come from the owner's player cache
            // asynchronously. Because the task is not awaited, RefreshPower below first runs with
            // whatever mRallyScoutInfo already holds, then runs again when the lookup completes.
            if (mRallyData.target.unitType == (int) UnitType.UnitCity)
            {
                GetCityPower().Forget();
            }
            else
            {
                var (info, unionId) = UIRallyHelper.GetRallyInfo(mRallyData.target.unitType, mRallyData.target.unitID, 
                    mRallyData.target.mailbox);
                // A null info yields a power of 0.
                mRallyScoutInfo.power = info?.RallyTotalPower??0;
                mRallyScoutInfo.unionId = unionId;
            }
            RefreshPower();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
            mUIBtnSetOff.Hide();
        }

        #region 成员点击操作和归属
        /// <summary>
        /// Hides the set-up control on every row. The quit button shows on every row for the
        /// creator, and only on their own row for other members.
        /// </summary>
        private void OnRefreshMemberUnit(UIRallyDetailedInfoUnit unit, alteria.UnionWarRallyMember data)
        {
            unit.SetSetUpVisible(false);
            var ownerId = mRallyData.creatorPlayerID;
            bool amIOwner = G.PlayerID == ownerId;
            unit.SetQuitBtnVisible(amIOwner || data.playerID == G.PlayerID);
        }
        #endregion

        #region 刷新联盟集结信息
        /// <summary>
        /// Re-reads the rally from the UnionMeta cache by Data.rallyId each time, so event handlers
        /// always pick up the latest server state. If the rally is not cached, nothing changes.
        /// </summary>
        private void RefreshRallyInfo()
        {
            var rallyInfo = G.Player.GetMeta<UnionMeta>().GetRallyInfo(Data.rallyId);
            if (rallyInfo == null)
            {
                return;
            }
            mRallyData = rallyInfo; 
            mRallyMembers = rallyInfo.members.Values.ToList();
            mRallyMembers.Sort(new UnionWarRallyMemberComparer(rallyInfo.creatorPlayerID));
            mRallyTroopUnit.RefreshMember(mRallyMembers, rallyInfo.target, 
                UnionMeta.RallyInvitePlayerType.Rally);
            // CloseSelf is handed to the countdown for readyEndTs, along with the localization key
            // for the state text.
            mRallyTroopUnit.RefreshRallyTime(rallyInfo.readyEndTs,"Text_Rally_Team_State", this.CloseSelf);
            RefreshRallyTeamInfo(rallyInfo);
            RefreshBtnVisible(rallyInfo);
            mRallyTroopUnit.RefreshTargetInfo(rallyInfo.target, rallyInfo.expdTpPos,rallyInfo.targetName, rallyInfo.isExpd);
            var ownerId = mRallyData.creatorPlayerID;
            bool amIOwner = G.PlayerID == ownerId;
            mBtnBtnSetUp.SetActive(amIOwner);
            // Only the creator sees the set-up and set-off buttons. Set-off is shown with a cost
            // of one RallySetoffItemID, and OnCheckSetOff gates the click before OnClickSetoff
            // runs.
            if (amIOwner)
            {
                mUIBtnSetOff.Show(CConstCfg.Instance.RallySetoffItemID, 1L, OnClickSetoff,
                    OnCheckSetOff, true);
                // Click events stay disabled while the creator is the only member, for example
                // when the member count is 1.
                UIHelper.SetEventEnabled(mGoUIBtnSetoff, mRallyMembers.Count > 1);
            }
            else
            {
                mUIBtnSetOff.Hide();
            }
        }
        #endregion

        #region 刷新集结队伍信息
        private void RefreshRallyTeamInfo(UnionWarRally rallyInfo)
        {
            long totalSoldierCount = rallyInfo.TotalSoldierCount;//士兵数量数值
            // Current soldier total against the rally's capacity, then the member count against
            // the member capacity.
            mRallyTroopUnit.RefreshSoldierNum(totalSoldierCount, rallyInfo.rallyCapacity);
            mRallyTroopUnit.RefreshPlayerNum(rallyInfo.members.Count, rallyInfo.memberCapacity);
            mRallyTroopUnit.RefreshPowerNum(rallyInfo.RallyTotalPower);
            mRallyTroopUnit.RefreshMinorHurtSoldierNum(false, 0);//联盟集结没有轻伤兵
        }
        #endregion

        /// <summary>
        /// The join button shows only for non-members before readyEndTs, and the invite button only
        /// for members before readyEndTs. Once the ready time has passed, both are hidden.
        /// </summary>
        private void RefreshBtnVisible(UnionWarRally rallyInfo)
        {
            bool isJoined = rallyInfo.members.ContainsKey(G.PlayerID);
            bool isOnJoinTime = rallyInfo.readyEndTs > GameTime.Time;
            mBtnUIBtnJoin.gameObject.SetActive(!isJoined && isOnJoinTime);
            mBtnUIBtnInvite.gameObject.SetActive(isJoined && isOnJoinTime);
            // The gray state is cleared on every refresh so it does not carry over from an earlier
            // target.
            UIHelper.SetGray(mBtnUIBtnJoin, false);
            if (rallyInfo.target?.unitType == (int) UnitType.UnitCity)
            {
                var shockPlayerId = G.Player.GetMeta<BuffMeta>().GetShockPlayerID();
                // Joining is grayed only when the target is a city owned by the player ID from
                // GetShockPlayerID. A value of 0 means there is no such player.
                if (shockPlayerId == 0 || shockPlayerId != rallyInfo.target.ownerID)
                {
                    return;
                }
                UIHelper.SetGray(mBtnUIBtnJoin, true);
            }
        }

        #region 刷新战力

        /// <summary>
        /// Picks one of four outcomes. Types outside ShowPowerTypes hide everything. Types in
        /// ShowPowerTypes but not in NeedScoutType (e.g. 6) show mRallyData.targetPower, or hide
        /// the row if it is 0 or less. NeedScoutType types (e.g. 2) show the scout button with its
        /// cost until scouted. Otherwise the row shows mRallyScoutInfo.power.
        /// </summary>
        void RefreshPower()
        {
            var unitType = mRallyData.target.unitType;
            if (!ShowPowerTypes.Contains(unitType))
            {
                mGoPower.SetActive(false);
                mBtnBtnScout.SetActive(false);
                return;
            }
            if (!NeedScoutType.Contains(unitType))
            {
                if (mRallyData.targetPower <= 0)
                {
                    mGoPower.SetActive(false);
                    mBtnBtnScout.SetActive(false);
                    return;
                }
                mGoPower.SetActive(true);
                mBtnBtnScout.SetActive(false);
                UIHelper.SetLongText(mGARBEZOTextPowerNum, mRallyData.targetPower);
                return;
            }

            if (NeedScoutType.Contains(unitType) && mRallyScoutInfo.NeedScout && !mRallyScoutInfo.isScouted)
            {
                mGoPower.SetActive(false);
                mBtnBtnScout.SetActive(true);
                // Shows the scout cost with the amount taken from ScoutCostGoldCount in the
                // constants config.
                mItemUnitViewCost.Refresh(1001, CConstCfg.Instance.ScoutCostGoldCount); 
                return;
            }
            mGoPower.SetActive(true);
            mBtnBtnScout.SetActive(false);
            UIHelper.SetLongText(mGARBEZOTextPowerNum, mRallyScoutInfo.power);
            return;
        }

        /// <summary>
        /// Awaits the city owner's cached profile, stores that player's power and union ID as the
        /// scout info, then redraws the power row.
        /// </summary>
        async UniTask GetCityPower()
        {
            var info = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(mRallyData.target.ownerID);
            mRallyScoutInfo.power = info.Power;
            mRallyScoutInfo.unionId =  info.UnionInfo.unionID;
            RefreshPower();
        }
        #endregion

        #region 按钮点击

        private void OnBtnBtnRuleTrigger()
        {
            UIHelper.ShowRuleTips(7001);
        }

        /// <summary>
        /// Before opening the troop creation window, rejects the join once readyEndTs has passed
        /// and when CheckTroopQueue fails. The troop is addressed to the rally itself as a
        /// UnitUnionWar target, with the real target passed alongside.
        /// </summary>
        private void OnBtnUIBtnJoinTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mRallyData == null)
            {
                return;
            }

            if (GameTime.Time >= mRallyData.readyEndTs)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeLimitJoinRallyWaitTime);
                return;
            }
            if (!Map.TroopUnitHelper.CheckTroopQueue(true))
            {
                return;
            }

            var key = new UIMapCreateTroopData
            {
                createData = new UITroopCreateDataMapUnit(new TargetInfoData
                {
                    unitType = (int) UnitType.UnitUnionWar,
                    unitID = mRallyData.rallyID,
                }, null, mRallyData.target)
                {
                    // Limits the new troop to the remaining capacity. For example, a capacity of
                    // 100000 with 60000 soldiers already committed allows 40000.
                    MaxSoldierCount = (int) (mRallyData.rallyCapacity - mRallyData.TotalSoldierCount),
                    RecommendSoldierType = mRallyData.recommendSoldierType
                },
                needArriveTs = mRallyData.readyEndTs,
            };
            // For city targets owned by the shock player, only a tip is shown. Cities, resource
            // points and non-boss monsters open the troop window through HandleProtectStageAttack.
            // Scene boss monsters and all other target types open it directly.
            switch (mRallyData.target.unitType)
            {
                case (int) UnitType.UnitCity:
                    var shockPlayerId = G.Player.GetMeta<BuffMeta>().GetShockPlayerID();
                    if (shockPlayerId != 0 && shockPlayerId == mRallyData.target.ownerID)
                    {
                        ShowShockTips(mRallyData.target.ownerID).Forget();
                        return;
                    }
                    break;
                //攻打资源点
                case (int) UnitType.UnitResourcePoint: 
                    break;
                case (int) UnitType.UnitMonster:
                    if (CUnitConfigMonster.I(mRallyData.target.typeID).MonsterType == (int)CombatTroops.Enumerate.MonsterType.SceneBoss)
                    {
                        WndMgr.Show<UIMapCreateTroop>(key);
                        return;
                    }
                    break;
                default:
                    WndMgr.Show<UIMapCreateTroop>(key);
                    return;
            }
            UIRallyHelper.HandleProtectStageAttack(() => { WndMgr.Show<UIMapCreateTroop>(key); });
        }

        /// <summary>
        /// Fetches the owner's cached profile so the tip can include their player name.
        /// </summary>
        async UniTask ShowShockTips(long ownerPlayerID)
        {
            var info = await G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(ownerPlayerID);
            var ownerName = info.playerName;
            UIHelper.PopTips(LocalizationMgr.Format("Text_HeroSkill_UnableToSeekRevenge_Tips", ownerName));
        }

        /// <summary>
        /// Opens the invite popup with the current member IDs. Each confirmed player ID is sent as
        /// a rally invite request.
        /// </summary>
        private void OnBtnUIBtnInviteTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mRallyData == null)
            {
                return;
            }

            if (GameTime.Time >= mRallyData.readyEndTs)
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeLimitJoinRallyWaitTime);
                return;
            }
            UIAllianceRallyInvitePopData popData = new UIAllianceRallyInvitePopData
            {
                memberPlayerIDs= mRallyData.members.Values.Select(m=>m.playerID).ToList(),
                rallyInviteType =  UnionMeta.RallyInvitePlayerType.Rally,
                id =  mRallyData.rallyID
            };
            // Copying the ID into a local ties the callback to this rally even if mRallyData is
            // replaced before the popup confirms.
            var rallyId = mRallyData.rallyID;
            popData.confirmAction = (playerID =>
            {
                G.Player.GetMeta<UnionMeta>().ReqRallyInvite(rallyId,playerID);
            });
            WndMgr.Show<UIAllianceRallyInvitePop>(popData);
        }
        private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            // Clearing the flag makes the next opening ask for scouting again. Other ways of
            // closing the window leave the flag as it is.
            mRallyScoutInfo.isScouted = false;
            CloseSelf();
        }

        private void OnBtnBtnSetUpTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mRallyData == null)
            {
                return;
            }
            // The set-up window reads the rally by ID itself, so only the ID is passed.
            WndMgr.Show<UIAllianceRallyDetailedSetUp>(new UIAllianceRallyDetailedSetUpData()
            {
                rallyId = Data.rallyId
            });
        }
        #endregion

        #region 成员点击操作回调
        //解散集结、退出集结或踢出集结
        private void OnClickQuitBtn(UIRallyDetailedInfoUnit unit, GameObject obj)
        {
            if (mRallyData == null)
            {
                return;
            } 
            if (unit.MemberData != null)
            {
                var memberOwnerId = unit.MemberData.playerID;
                bool isMemberOwner = memberOwnerId == mRallyData.creatorPlayerID;
                var ownerId = mRallyData.creatorPlayerID;
                bool amIOwner = G.PlayerID == ownerId;
                bool myself = unit.MemberData.playerID == G.PlayerID;
                // The creator may act on any row; any other player may act only on their own row.
                if (!amIOwner && !myself)
                {
                    return;
                }

                // Only the creator can reach the creator's row, so this branch disbands the rally.
                // A member on their own row quits, and the creator on someone else's row kicks
                // that member. Each request is sent only after the message box is confirmed.
                if (isMemberOwner)
                {
                    UIHelper.ShowMsgBoxOptions(null
                        , "Text_Rally_Team_Disband"
                        , () =>
                        {
                            UIHelper.CheckErrorCode(G.Player.GetMeta<UnionMeta>().ReqDisbandRally(mRallyData.rallyID),
                                true);
                        });
                   
                }
                else if (myself)
                {
                    UIHelper.ShowMsgBoxOptions(null
                        , "Text_Rally_Team_Quit"
                        , () =>
                        {
                            UIHelper.CheckErrorCode(
                                G.Player.GetMeta<UnionMeta>().ReqRallyQuit(mRallyData.rallyID, G.PlayerID), true);
                        });
                }
                else
                {
                    UIHelper.ShowMsgBoxOptions(null
                        , "Text_Rally_Repatriate_Pop"
                        , () =>
                        {
                            UIHelper.CheckErrorCode(
                                G.Player.GetMeta<UnionMeta>().ReqRallyKickOut(mRallyData.rallyID,
                                    unit.MemberData.playerID), true);
                        });
                }
            }
        }
        #endregion

        #region 设置发车执行时间

        //发车按钮
        private bool OnCheckSetOff()
        {
            // Requires at least two members whose arrivedTs is at or before the current game time.
            // For example, three members with one still travelling gives a count of 2, which
            // passes.
            var rallyInfo = G.Player.GetMeta<UnionMeta>().GetRallyInfo(Data.rallyId);
            if (rallyInfo == null)
            {
                return false;
            }

            var now = GameTime.Time;
            var count = rallyInfo.members.Count(m => m.Value.arrivedTs <= now);
            if (count <= 1)
            {
                UIHelper.PopTips("Text_Btn_Rally_Set_Off_Condition");
                return false;
            }
            return true;
        }

        //发车按钮
        private void OnClickSetoff()
        {
            var error = G.Player.GetMeta<UnionMeta>().ReqRallyImmediateGo(Data.rallyId);
            // The request result converts to bool. On false, the error tip is shown and the window
            // stays open; on success, the window closes.
            if (!(bool)error)
            {
                UIHelper.PopErrCodeTips(error);
            }
            else
            {
                CloseSelf();
            }
        }
        #endregion

        #region 侦查
        //侦查
        private void OnBtnBtnScoutTrigger(GameObject arg0, PointerEventData arg1)
        {
            if (mRallyData == null)
            {
                return;
            }
            // A player ID is sent only for city targets and is 0 for all others. The mailbox
            // combines the target's server and scene with its unit ID.
            var playerId = mRallyData.target.unitType== (int) UnitType.UnitCity 
                ? mRallyData.target.ownerID
                : 0;
            var mailbox = mRallyData.target.mailbox;
            var targetServerMailBox = new EntityUnitMailBox()
            {
                serverId = mailbox.serverId,
                sceneId = mailbox.sceneId,
                id = mRallyData.target.unitID
            };
            UIHelper.CheckErrorCode(G.Player.GetMeta<SceneMeta>().ReqScout(targetServerMailBox, playerId, 
                mRallyData.target.unitID, mRallyData.target.unitType),  true);
        }
        #endregion

        /// <summary>
        /// This and the kick and quit handlers ignore events for other rallies by comparing against
        /// Data.rallyId.
        /// </summary>
        private void OnDisbandRally(long rallyID)
        {
            if (rallyID == Data.rallyId)
            {
                base.CloseSelf();
            }
        }

        private void OnRallyKickOut(long rallyID, long playerID)
        {
            if (rallyID == Data.rallyId)
            {
                RefreshRallyInfo();
            }
        }

        private void OnRallyQuit(long rallyID)
        {
            if (rallyID == Data.rallyId)
            {
                RefreshRallyInfo();
            }
        }

        private void OnRefreshUnionRally()
        {
            RefreshRallyInfo();
        }

        private void OnGetUnionWar(GetUnionWarAck obj)
        {
            // The flag must be read before RefreshRallyInfo assigns mRallyData, so the power setup
            // runs only on the first arrival of data, when OnShown could not do it.
            bool wasMissing = mRallyData == null;
            RefreshRallyInfo();
            if (wasMissing)
            {
                CheckRallyMemberInfo();
            }
        }

        /// <summary>
        /// Acts only on scout results matching this rally's target unit ID and type. Marking the
        /// target scouted switches RefreshPower from the scout button to the power value.
        /// </summary>
        private void OnScoutSuccess(long playerID, long unitID, int unitType, long uniqueID)
        {
            if (mRallyData == null || mRallyData.target.unitID != unitID || mRallyData.target.unitType!=unitType)
            {
                return;
            }
            mRallyScoutInfo.isScouted = true;
            RefreshPower();
        }
        
        /// <summary>
        /// Takes the target's rally power and owner union from the acknowledgement when it matches
        /// this target.
        /// </summary>
        private void OnPullDefendTroopsAck(PullDefendTroopsAck ack)
        {
            if (mRallyData == null || mRallyData.target.unitType!=ack.unitType || mRallyData.target.unitID != ack.unitID)
            {
                return;
            }
            mRallyScoutInfo.power = ack.info.RallyTotalPower;
            mRallyScoutInfo.unionId = ack.ownerUnionID;
            RefreshPower();
        }

        /// <summary>
        /// Every registration is keyed by this window, so the single UnregisterEvent(this) call
        /// below removes all of them.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long>(TEventType.OnDisbandRally, OnDisbandRally, this);
            EventMgr.I.RegisterEvent<long, long>(TEventType.OnRallyKickOut, OnRallyKickOut, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRallyQuit, OnRallyQuit, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionRally, OnRefreshUnionRally, this);
            EventMgr.I.RegisterEvent<GetUnionWarAck>(TEventType.OnGetUnionWar, OnGetUnionWar, this);
            EventMgr.I.RegisterEvent<long, long, int, long>(TEventType.OnScoutSuccess, OnScoutSuccess, this);
            EventMgr.I.RegisterEvent<PullDefendTroopsAck>(TEventType.OnPullDefendTroopsAck, OnPullDefendTroopsAck, this);
        }
        
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }
    }
}
