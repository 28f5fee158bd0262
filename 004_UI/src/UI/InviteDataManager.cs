/*
 * Queues pending rally invitations and union join invitations for the alliance invite message
 * window, which this singleton opens through WndMgr. Rally invites come from two OpenInviteData
 * overloads, one for rally records, with extra filters for automatic rallies, and one for bare
 * targets. Each rally invite is stamped with the player's current union ID. UpdateIsDisbandData
 * marks invites whose rally UnionMeta no longer knows, and CheckShowInviteData drops invites from
 * another union before reopening the window. OnDestroy empties both lists.
 */
using System.Collections.Generic;
using Logic;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using TMPro;
using UnityEngine.UI;
using alteria;
using UnityEngine;
using GARBEZO.Localization;
using System.Linq;
using GARBEZO;

namespace UI
{
    public class InviteDataManager : Singleton<InviteDataManager>
    {
        public class RallyInviteData
        {
            public long playerID;
            public long rallyID;
            public TargetInfoData target; //集结目标信息
            public bool isAutoRally;
            /// <summary>
            /// Set by UpdateIsDisbandData and never reset there, so an invite stays disbanded once
            /// marked.
            /// </summary>
            public bool isDisband; //集结是否解散
            public long rallyEndTime;
            /// <summary>
            /// Union the player belonged to when the invite was queued; CheckShowInviteData removes
            /// invites whose stamp differs from the current union.
            /// </summary>
            public long unionID;
        }

        public class UnionInviteData
        {
            public string unionName;
            public bool payInvite; //如果是付费邀请，按钮文字为 && 优惠按钮出现
            public long unionId;
        }

        public readonly List<RallyInviteData> RallyInviteDatas = new List<RallyInviteData>();
        public readonly List<UnionInviteData> UnionInviteDatas = new List<UnionInviteData>();

        /// <summary>
        /// Game time of the last refusal, 0 for none; while GameTime.Time minus this is under
        /// RallyAutoJoinNoPromptTime, automatic rally invites are dropped.
        /// </summary>
        public long lastRefuseTime = 0;

        protected override void OnDestroy()
        {
            RallyInviteDatas.Clear();
            UnionInviteDatas.Clear();
        }

        public void OpenUnionInviteData(List<long> unionIds, bool payInvite = false)
        {
            // Nothing is queued until the union feature is unlocked.
            if (!UIHelper.IsUnlock(Const.FunctionType.Union))
            {
                return;
            }

            // The union list is replaced rather than appended, so it holds exactly the IDs of this
            // call, all sharing one payInvite flag; an empty list hides the window.
            UnionInviteDatas.Clear();
            foreach (var unionId in unionIds)
            {
                UnionInviteData unionInviteData = new UnionInviteData
                {
                    unionId = unionId,
                    payInvite = payInvite,
                };
                UnionInviteDatas.Add(unionInviteData);
            }

            UIMainAllianceInviteMsg uiMainAllianceInviteMsg = WndMgr.Get<UIMainAllianceInviteMsg>();
            if (UnionInviteDatas.Count > 0)
            {
                // An already active window is left as it is instead of being shown again.
                if (uiMainAllianceInviteMsg != null && uiMainAllianceInviteMsg.IsActive)
                {
                    return;
                }

                WndMgr.Show<UIMainAllianceInviteMsg>();
            }
            else
            {
                WndMgr.Hide<UIMainAllianceInviteMsg>();
            }
        }

        public void ClearUnionInviteData()
        {
            UnionInviteDatas.Clear();
        }

        public void OpenInviteData(long playerID, long rallyID, bool isAuto, UnionWarRally rally)
        {
            if (!UIHelper.IsUnlock(Const.FunctionType.Rally))
            {
                return;
            }

            // Automatic invites pass five filters in turn: a recent refusal, the player's own
            // rally, the AutoRallyInvite second-confirm setting, distance from the city, and
            // having no free ship; manual invites skip all of them.
            if (isAuto)
            {
                if (lastRefuseTime > 0 && GameTime.Time - lastRefuseTime < CConstCfg.Instance.RallyAutoJoinNoPromptTime)
                    return;

                if (playerID == G.PlayerID)
                    return;

                if (PanelTabRecord.GetSecondConfirm((int)OpenSecondEnum.AutoRallyInvite))
                    return;

                // A missing rally or position measures from Vector3.zero, so the check then uses
                // the city's distance from the origin.
                if (Vector3.Distance(rally?.rallyPos?.V3 ?? Vector3.zero, G.CityPosition) > CConstCfg.Instance.RallyAutoJoinPlayerDistance)
                    return;

                // If the player or ShipMeta is null the lifted comparison is false and the invite
                // is kept; only a definite false drops it.
                if (G.Player?.GetMeta<ShipMeta>()?.HaveFreeShip == false)
                    return;
            }

            var target = rally?.target;
            var rallyEndTime = rally?.readyEndTs ?? 0;
            var inviteData = new RallyInviteData
            {
                playerID = playerID,
                rallyID = rallyID,
                isAutoRally = isAuto,
                target = target,
                rallyEndTime = rallyEndTime,
                unionID = G.Player.GetMeta<UnionMeta>().UnionID,
            };
            // Each call appends, including a repeat for the same rallyID.
            RallyInviteDatas.Add(inviteData);
            var uiMainAllianceInviteMsg = WndMgr.Get<UIMainAllianceInviteMsg>();
            if (uiMainAllianceInviteMsg != null && uiMainAllianceInviteMsg.IsActive)
            {
                return;
            }

            if (RallyInviteDatas.Count > 0)
            {
                WndMgr.Show<UIMainAllianceInviteMsg>();
            }
        }

        public void OpenInviteData(long playerID, TargetInfoData target)
        {
            switch (target.unitType)
            {
                // Type 2 needs the RallyHelp unlock and writes playerID into the caller's target
                // object as its ownerID; types 5 and 9 need RallyStation; any other type is queued
                // with no unlock check.
                case 2:
                    {
                        if (!UIHelper.IsUnlock(Const.FunctionType.RallyHelp))
                        {
                            return;
                        }
                        target.ownerID = playerID;
                    }
                    break;
                case 5:
                case 9:
                    {
                        if (!UIHelper.IsUnlock(Const.FunctionType.RallyStation))
                        {
                            return;
                        }
                    }
                    break;
            }
            // These invites keep rallyID 0, so UpdateIsDisbandData never marks them disbanded.
            var inviteData = new RallyInviteData
            {
                playerID = playerID,
                target = target,
            };
            inviteData.unionID = G.Player.GetMeta<UnionMeta>().UnionID;
            RallyInviteDatas.Add(inviteData);
            var uiMainAllianceInviteMsg = WndMgr.Get<UIMainAllianceInviteMsg>();
            if (uiMainAllianceInviteMsg != null && uiMainAllianceInviteMsg.IsActive)
            {
                return;
            }

            if (RallyInviteDatas.Count > 0)
            {
                WndMgr.Show<UIMainAllianceInviteMsg>();
            }
        }

        public void UpdateIsDisbandData()
        {
            foreach (var inviteData in RallyInviteDatas)
            {
                // Only rally-backed invites not yet marked are checked; a null from GetRallyInfo
                // means the rally is gone.
                if (inviteData.rallyID > 0 && !inviteData.isDisband)
                {
                    inviteData.isDisband = G.Player.GetMeta<UnionMeta>().GetRallyInfo(inviteData.rallyID) == null;
                }
            }
        }

        public void CheckShowInviteData()
        {
            if (RallyInviteDatas.Count > 0)
            {
                var ownUnionID = G.Player.GetMeta<UnionMeta>().UnionID;
                // Without a union, meaning an ID of 0 or less, every rally invite is discarded.
                if (ownUnionID <= 0)
                {
                    RallyInviteDatas.Clear();
                    return;
                }
                RallyInviteDatas.RemoveAll(p => p.unionID != ownUnionID);

                if (RallyInviteDatas.Count > 0)
                {
                    WndMgr.Show<UIMainAllianceInviteMsg>();
                }
            }
        }
    }
}
