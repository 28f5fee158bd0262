/*
 * Client-side union rally handling: a cache of rallies keyed by rally ID (mRallies), the number of
 * rallies the player can join, auto-rally settings, and the trap and pirate reserve times.
 * OnGetUnionWarAck rebuilds the whole cache, and later acks and server notifications patch single
 * rallies or members. Each public Req method first runs a matching local check against the cached
 * state. It sends the request only when that check returns success and otherwise returns the error
 * code without sending. Ack handlers drop any non-success reply, update the cache and fire
 * GameEvent events for the UI. The mPulledUnionWar flag records whether the full list has arrived,
 * and UpdateCanRallyCount requests the list the first time the count becomes positive before that.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using GameCommon;
using GameCommon.Cfg;
using System;
using DataModel;
using alteria;
using Red;
using UI;
using Utils;
using static Utils.M;
using Const = GameCommon.Const;

namespace Logic
{
	public sealed partial class UnionMeta : PlayerMetaBase<UnionData>
	{
		/// <summary>
		/// Server push of a reserve time. A type other than Trap or Pirate leaves PredetermineData
		/// unchanged, but UpdateUnionReserveInfo still fires.
		/// </summary>
		[MsgHandler(MsgScopeType.Lobby)]
		private void OnUnionReserveOpenNtf(UnionReserveOpenNtf ntf)
		{
			switch (ntf.type)
			{
				case ReserveOpenType.Trap:
					PredetermineData.trapHour = ntf.hour;
					PredetermineData.trapMinute = ntf.minute;
					break;
				case ReserveOpenType.Pirate:
					PredetermineData.pirateHour = ntf.hour;
					PredetermineData.pirateMinute = ntf.minute;
					break;
			}
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateUnionReserveInfo);
		}

		/// <summary>
		/// Reply to this client's own reserve request. It updates the same fields as the
		/// notification above and also shows a success tip. A failed reply returns with no event
		/// and no tip.
		/// </summary>
		[MsgHandler(MsgScopeType.Lobby)]
		private void OnUnionReserveOpenAck(UnionReserveOpenAck ack)
		{
			if ((ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			switch (ack.type)
			{
				case ReserveOpenType.Trap:
					PredetermineData.trapHour = ack.hour;
					PredetermineData.trapMinute = ack.minute;
					break;
				case ReserveOpenType.Pirate:
					PredetermineData.pirateHour = ack.hour;
					PredetermineData.pirateMinute = ack.minute;
					break;
			}
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.UpdateUnionReserveInfo);
			UIHelper.PopTips("Text_Time_Setting_Change_success");
		}

		public int AssistanceCount { get; set; }
		
		public long AutoRallyStartTime { get; set; }

		/// <summary>
		/// True only when a start time has been set (positive) and start plus RallyAutoJoinTime is
		/// still later than GameTime.Time. Example: start 1000, join time 600: at now 1500, 1600
		/// &gt; 1500 means open; at now 1600 it is closed.
		/// </summary>
		public bool IsAutoRallyOpen => AutoRallyStartTime > 0 && AutoRallyStartTime + CConstCfg.Instance.RallyAutoJoinTime > GameTime.Time;

		/// <summary>
		/// Limits the reply to RallyRecommendPlayerNum online members.
		/// </summary>
		public void ReqPullRallyOnlineMemberIds()
		{
			ReqPullUnionOnlineMembers(CConstCfg.Instance.RallyRecommendPlayerNum);
		}

		/// <summary>
		/// Nothing is sent without a union. The reply arrives in OnPullUnionOnlineMembersAck below.
		/// </summary>
		public void ReqPullUnionOnlineMembers(int maxNum = 0)
		{
			if (!HaveUnion)
			{
				return;
			}
			var req = new PullUnionOnlineMembersReq { maxNum = maxNum };
			SendGameMsg(req);
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnPullUnionOnlineMembersAck(PullUnionOnlineMembersAck ack)
		{
			// No error code is checked here; the ID list is forwarded to listeners as received.
			GameEvent.EventMgr.I.FireEvent<List<long>>(GameEvent.TEventType.OnPullUnionOnlinePlayerIds, ack.onlinePlayerIds);
		}

		/// <summary>
		/// The reply is handled by OnGetUnionWarAck, which replaces the whole rally cache.
		/// </summary>
		public void ReqGetUnionWar()
		{
			if (!HaveUnion)
			{
				return;
			}
			var req = new GetUnionWarReq { };
			SendGameMsg(req);
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnGetUnionWarAck(GetUnionWarAck ack)
		{
			// The flag is set before UpdateCanRallyCount runs below. That method calls
			// ReqGetUnionWar while the flag is false, so setting it later would send another list
			// request from inside its own reply.
			mPulledUnionWar = true;
			// This is a full replace. Rallies missing from the ack are dropped, and if an ID
			// repeats, the later entry wins.
			mRallies.Clear();
			var readyCount = 0;
			var sceneMeta = GetMeta<SceneMeta>();
			foreach (var r in ack.rallyList)
			{
				mRallies[r.rallyID] = r;
				// Only rallies on the server matching the current scene count toward the joinable
				// count. Example: three rallies, two on the current scene server, makes
				// canJoinRallyCount 2.
				if (sceneMeta.IsSceneServerMatched(r.rallyServerID))
				{
					readyCount++;
				}
			}
			AutoRallyStartTime = ack.autoRallyStartTime;
			// The auto-rally target types are replaced with the server's list, not merged.
			TargetTypes.Clear();
			TargetTypes.AddRange(ack.targetTypes);
			UpdateCanRallyCount(readyCount);
			// The invite manager is refreshed only after the cache has been rebuilt, so it sees
			// the new rally set.
			Singleton<InviteDataManager>.Instance.UpdateIsDisbandData();
			GameEvent.EventMgr.I.FireEvent<GetUnionWarAck>(GameEvent.TEventType.OnGetUnionWar, ack);
		}

		/// <summary>
		/// A success return only means the request was sent. The real result comes back in
		/// OnDisbandRallyAck, which removes the rally from the cache.
		/// </summary>
		public GameCommon.ErrorCode ReqDisbandRally(long rallyId)
		{
			var err = CheckCanDisbandRally(rallyId);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new DisbandRallyReq { rallyID = rallyId };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Checks run in order, and the first failure is returned. Only the creator may disband,
		/// and only while the rally is in the Ready state.
		/// </summary>
		private ErrorCode CheckCanDisbandRally(long rallyId)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (rally.creatorPlayerID != G.PlayerID)
			{
				return ErrCode.ErrCodeUnionRallyNotCreator;
			}
			if (rally.state != RallyState.RallyStateReady)
			{
				return ErrCode.ErrCodeUnionRallyStateNotReady;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnDisbandRallyAck(DisbandRallyAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			// The cached rally and any invites recorded for it are removed together, before
			// listeners are told.
			mRallies.Remove(ack.rallyID);
			RemoveRallyInvite(RallyInvitePlayerType.Rally, ack.rallyID);
			GameEvent.EventMgr.I.FireEvent<long>(GameEvent.TEventType.OnDisbandRally, ack.rallyID);
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshUnionRally);
		}

		/// <summary>
		/// Joining closes once GameTime.Time reaches readyEndTs (&gt;=, so exactly at the end is
		/// already too late). A rally with 5 members and memberCapacity 5 reports full.
		/// </summary>
		public ErrorCode CheckCanJoinRally(long rallyId)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (GameTime.Time >= rally.readyEndTs)
			{
				return ErrCode.ErrCodeLimitJoinRallyWaitTime;
			}
			if (rally.members.ContainsKey(Player.ID))
			{
				return ErrCode.ErrCodeUnionRallyPlayerAlreadyJoined;
			}
			if (rally.members.Count >= rally.memberCapacity)
			{
				return ErrCode.ErrCodeUnionRallyTroopPlayerFull;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		public GameCommon.ErrorCode ReqRallyImmediateGo(long rallyId)
		{
			var err = CheckCanRallyImmediateGo(rallyId);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RallyImmediatelyGoReq { rallyID = rallyId };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		private ErrorCode CheckCanRallyImmediateGo(long rallyId)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (rally.creatorPlayerID != G.PlayerID)
			{
				return ErrCode.ErrCodeUnionRallyNotCreator;
			}
			// One RallySetoffItemID item is required. The storage check's result converts to both
			// a bool and an ErrorCode, and it is returned as-is when it fails.
			var err = GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.RallySetoffItemID, 1);
			if (!err)
			{
				return err;
			}
			var now = GameTime.Time;
			// This counts members whose arrivedTs is not later than now, and at least two must
			// have arrived. Example: only the creator has arrived, giving 1, so the request is
			// rejected.
			var arrived = rally.members.Count(m => m.Value.arrivedTs <= now);
			if (arrived <= 1)
			{
				return ErrCode.ErrCodeUnionRallyNotEnoughMemberArrived;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyImmediateGoAck(RallyImmediatelyGoAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
		}

		public GameCommon.ErrorCode ReqRallyKickOut(long rallyId, long targetPlayerID)
		{
			var err = CheckCanRallyKickOut(rallyId, targetPlayerID);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RallyKickOutReq { rallyID = rallyId, targetPlayerID = targetPlayerID };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Only the creator may kick, never themself, only while the rally is Ready, and only a
		/// player currently in the rally's member map.
		/// </summary>
		private ErrorCode CheckCanRallyKickOut(long rallyId, long targetPlayerID)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (rally.creatorPlayerID != G.PlayerID)
			{
				return ErrCode.ErrCodeUnionRallyNotCreator;
			}
			if (targetPlayerID == rally.creatorPlayerID)
			{
				return ErrCode.ErrCodeUnionRallyKickOutCreator;
			}
			if (rally.state != RallyState.RallyStateReady)
			{
				return ErrCode.ErrCodeUnionRallyStateNotReady;
			}
			if (!rally.members.ContainsKey(targetPlayerID))
			{
				return ErrCode.ErrCodeUnionRallyTroopNotExisted;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyKickOutAck(RallyKickOutAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			// An ack for a rally no longer in the cache changes nothing and fires no events.
			if (!mRallies.ContainsKey(ack.rallyID))
			{
				return;
			}
			mRallies[ack.rallyID].members.Remove(ack.targetPlayerID);
			GameEvent.EventMgr.I.FireEvent<long, long>(GameEvent.TEventType.OnRallyKickOut, ack.rallyID, ack.targetPlayerID);
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshUnionRally);
		}

		public GameCommon.ErrorCode ReqRallyQuit(long rallyId, long playerID)
		{
			var err = CheckCanRallyQuit(rallyId, playerID);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RallyQuitReq { rallyID = rallyId, selfPlayerID = playerID };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// The rally-level checks apply only after the war list has been pulled. Before that, the
		/// quit is sent with only union membership checked, because the cache cannot yet hold the
		/// rally.
		/// </summary>
		private ErrorCode CheckCanRallyQuit(long rallyId, long playerID)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mPulledUnionWar)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (rally.state != RallyState.RallyStateReady)
			{
				return ErrCode.ErrCodeUnionRallyStateNotReady;
			}
			if (!rally.members.ContainsKey(playerID))
			{
				return ErrCode.ErrCodeUnionRallyTroopNotExisted;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyQuitAck(RallyQuitAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			if (mRallies.TryGetValue(ack.rallyID, out var rally))
			{
				// Only the local player's own member entry is removed. The events below fire even
				// when the rally is not cached.
				rally.members.Remove(G.PlayerID);
			}
			GameEvent.EventMgr.I.FireEvent<long>(GameEvent.TEventType.OnRallyQuit, ack.rallyID);
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshUnionRally);
		}

		public GameCommon.ErrorCode ReqRallyUpdateReadyFinishInfo(long rallyId, bool numFullReadyFinished)
		{
			var err = CheckCanRallyUpdateReadyFinishInfo(rallyId);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RallyUpdateReadyFinishInfoReq { rallyID = rallyId, numFullReadyFinished = numFullReadyFinished };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// The caller must be the creator, and the rally must still be Ready. The state is checked
		/// before the creator.
		/// </summary>
		private ErrorCode CheckCanRallyUpdateReadyFinishInfo(long rallyId)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (rally.state != RallyState.RallyStateReady)
			{
				return ErrCode.ErrCodeUnionRallyStateNotReady;
			}
			if (rally.creatorPlayerID != G.PlayerID)
			{
				return ErrCode.ErrCodeUnionRallyNotCreator;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyUpdateReadyFinishInfoAck(RallyUpdateReadyFinishInfoAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			// The cached flag is updated only if the rally is present, but the receipt event fires
			// either way so the UI always gets the server's value.
			var rally = mRallies.GetValueOrDefault(ack.rallyID);
			if (rally != null)
			{
				rally.numFullReadyFinished = ack.numFullReadyFinished;
			}
			GameEvent.EventMgr.I.FireEvent<long, bool>(GameEvent.TEventType.RallyUpdateReadyFinishInfoReceipt, ack.rallyID, ack.numFullReadyFinished);
		}

		/// <summary>
		/// An empty target list is rejected whether enable is true or false. The server's reply
		/// replaces AutoRallyStartTime and TargetTypes in OnRallyAutoUpdateAck.
		/// </summary>
		public GameCommon.ErrorCode ReqRallyAutoUpdateReq(List<AutoRallyTargetType> targetTypes, bool enable)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (targetTypes.Count == 0)
			{
				return ErrCode.ErrCodeUnionRallyAutoTargetTypeEmpty;
			}
			var req = new RallyAutoUpdateReq { enable = enable };
			req.targetTypes.AddRange(targetTypes);
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyAutoUpdateAck(RallyAutoUpdateAck ack)
		{
			// No error code is checked; the server's start time and target types always overwrite
			// local state, and the receipt carries the updated values.
			AutoRallyStartTime = ack.autoRallyStartTime;
			TargetTypes.Clear();
			TargetTypes.AddRange(ack.targetTypes);
			GameEvent.EventMgr.I.FireEvent<long, List<AutoRallyTargetType>>(GameEvent.TEventType.RallyAutoUpdateSettingReceipt, AutoRallyStartTime, TargetTypes);
		}

		public GameCommon.ErrorCode ReqRallyInvite(long rallyId, long targetPlayerId)
		{
			var err = CheckCanRallyInvite(rallyId, targetPlayerId);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RallyInviteReq { rallyID = rallyId, targetPlayerId = targetPlayerId, playerID = GetMeta<BasicMeta>().UID };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// The caller, identified by BasicMeta UID, must already be a member of the rally, not
		/// necessarily its creator; otherwise ErrCodeUnionRallyNotCreator is returned. Inviting
		/// closes at readyEndTs, as joining does.
		/// </summary>
		private ErrorCode CheckCanRallyInvite(long rallyId, long targetPlayerID)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			if (!mRallies.TryGetValue(rallyId, out var rally))
			{
				return ErrCode.ErrCodeUnionRallyIDNotExisted;
			}
			if (GameTime.Time >= rally.readyEndTs)
			{
				return ErrCode.ErrCodeLimitJoinRallyWaitTime;
			}
			if (!rally.members.ContainsKey(GetMeta<BasicMeta>().UID))
			{
				return ErrCode.ErrCodeUnionRallyNotCreator;
			}
			if (rally.members.ContainsKey(targetPlayerID))
			{
				return ErrCode.ErrCodeUnionRallyPlayerAlreadyJoined;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyInviteAck(RallyInviteAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			if (!mRallies.ContainsKey(ack.rallyID))
			{
				return;
			}
			// The invite is recorded under the Rally type, keyed by the rally ID, only for rallies
			// still cached.
			AddInviteData(RallyInvitePlayerType.Rally, ack.rallyID, ack.targetPlayerId);
			GameEvent.EventMgr.I.FireEvent<long, long>(GameEvent.TEventType.OnRallyInvite, ack.rallyID, ack.targetPlayerId);
		}

		/// <summary>
		/// The only local check is union membership, and there is no cache lookup, because the
		/// target is passed as TargetInfoData rather than as a cached rally ID.
		/// </summary>
		public GameCommon.ErrorCode ReqRallyInviteFromSpecialRally(TargetInfoData target, long targetPlayerId)
		{
			if (!HaveUnion)
			{
				return ErrCode.ErrCodePlayerHasNotJoinedUnion;
			}
			var req = new SpecialRallyInviteReq { target = target, targetPlayerID = targetPlayerId };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnSpecialRallyInviteAck(SpecialRallyInviteAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			// City targets are recorded as Assist invites and garrison targets as Garrison
			// invites, both keyed by the target unit ID. Other unit types record nothing.
			switch ((UnitType)ack.target.unitType)
			{
				case UnitType.UnitCity:
					AddInviteData(RallyInvitePlayerType.Assist, ack.target.unitID, ack.targetPlayerID);
					break;
				case UnitType.UnitGarrison:
					AddInviteData(RallyInvitePlayerType.Garrison, ack.target.unitID, ack.targetPlayerID);
					break;
			}
		}

		public GameCommon.ErrorCode ReqRecallTroopFromSpecialRally(EntityUnitMailBox mailBox, long unitID, int unitType, long troopID, long unionID, long playerID, bool isLeader)
		{
			// recallAll is passed as false, so the city-only restriction in the check never
			// applies to this request.
			var err = CheckCanRecallTroopFromSpecialRally(mailBox, unitType, unionID, playerID, false, isLeader);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new RecallTroopFromSpecialRallyReq { mailbox = mailBox, unitID = unitID, unitType = unitType, troopID = troopID, playerID = playerID, unionID = unionID, isLeader = isLeader };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// Order matters. A null mailbox fails first. recallAll is allowed only for cities.
		/// Recalling the local player's own troop succeeds without any union check. Recalling
		/// another player's troop requires the same union plus either isLeader or the
		/// GarrisonHandOver permission. Example: another member of the same union, isLeader false,
		/// no permission, returns ErrCodeUnionAuthorityDenied.
		/// </summary>
		public GameCommon.ErrorCode CheckCanRecallTroopFromSpecialRally(EntityUnitMailBox mailbox, int unitType, long unionID, long playerID, bool recallAll = false, bool isLeader = false)
		{
			if (mailbox == null)
			{
				return ErrCodeCommon.ErrCodeInvalidMailbox;
			}
			if (recallAll && unitType != (int)UnitType.UnitCity)
			{
				return ErrCode.ErrCodeRecallTroopNotSupportUnitType;
			}
			if (Player.ID == playerID)
			{
				return ErrCodeCommon.ErrCodeSuccess;
			}
			else if (!HaveUnion || UnionID != unionID)
			{
				return ErrCode.ErrCodeUnionAuthorityDenied;
			}
			else if (!isLeader && !CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityGarrisonHandOver))
			{
				return ErrCode.ErrCodeUnionAuthorityDenied;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRecallTroopFromSpecialRallyAck(RecallTroopFromSpecialRallyAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			GameEvent.EventMgr.I.FireEvent<long, int>(GameEvent.TEventType.OnSpecialRallyTroopChanged, ack.unitID, ack.unitType);
		}

		public GameCommon.ErrorCode ReqTransferRallyTroopLeader(EntityUnitMailBox mailbox, long unitID, int unitType, long troopID, long unionID, long playerID, bool isleader)
		{
			var err = CheckCanTransferRallyTroopLeader(mailbox, unitType, unionID, playerID, isleader);
			if (err != ErrCodeCommon.ErrCodeSuccess)
			{
				return err;
			}
			var req = new TransferRallyTroopLeaderReq
			{
				mailbox = mailbox,
				unitID = unitID,
				unitType = unitType,
				troopID = troopID,
				playerID = playerID,
				unionID = unionID,
				isLeader = isleader
			};

			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// This applies the same union and permission rules as the recall check, with no exception
		/// for the player's own troop and no unit-type limit.
		/// </summary>
		public GameCommon.ErrorCode CheckCanTransferRallyTroopLeader(EntityUnitMailBox mailbox, int unitType, long unionID, long playerID, bool isLeader)
		{
			if (mailbox == null)
			{
				return ErrCodeCommon.ErrCodeInvalidMailbox;
			}
			else if (!HaveUnion || UnionID != unionID)
			{
				return ErrCode.ErrCodeUnionAuthorityDenied;
			}
			else if (!isLeader && !CheckHavePermission(Const.AlliancePermissionEnum.UnionAuthorityGarrisonHandOver))
			{
				return ErrCode.ErrCodeUnionAuthorityDenied;
			}
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnTransferRallyTroopLeaderAck(TransferRallyTroopLeaderAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			GameEvent.EventMgr.I.FireEvent<long, int>(GameEvent.TEventType.OnSpecialRallyTroopChanged, ack.unitID, ack.unitType);
		}

		/// <summary>
		/// Sent without any local check. The whole ack is forwarded to listeners on success.
		/// </summary>
		public ErrorCode ReqPullPlayerAssistanceListInfo(long cityUnitID)
		{
			var req = new PullRallyPlayerAssistanceListReq { cityUnitID = cityUnitID };
			SendGameMsg(req);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnPullRallyPlayerAssistanceListAck(PullRallyPlayerAssistanceListAck ack)
		{
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnPullRallyPlayerAssistanceListAck, ack);
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnUpdateRallyCountAndCreateTipNtf(UpdateRallyCountAndCreateTipNtf ntf)
		{
			// In crossing mode only the cross-server count is used; otherwise the cross-server
			// rallies are subtracted. Example: count 5, crossRallyCount 2 gives 2 when crossing
			// and 3 otherwise.
			var count = ntf.count;
			if (GetMeta<SceneMeta>().IsCrossing)
			{
				count = ntf.crossRallyCount;
			}
			else
			{
				count -= ntf.crossRallyCount;
			}
			UpdateCanRallyCount(count);
			// The creation tip is shown only for rallies started by other players and aimed at the
			// server matching the current scene.
			if (ntf.showTips && ntf.playerID != Player.ID)
			{
				var serverId = ntf.targetServerID;
				if (GetMeta<SceneMeta>().IsSceneServerMatched(serverId))
				{
					GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnCreateRallyTipNtf, ntf.tipParams);
				}
			}
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRallyBeInvitedNtf(RallyBeInvitedNtf ntf)
		{
			// An auto-rally invite adds its rally to the cache when it is unknown, so later join
			// checks can find it. An entry already cached is not overwritten.
			if (ntf.isAutoRally && ntf.rallyInfo != null && !mRallies.ContainsKey(ntf.rallyID))
			{
				mRallies[ntf.rallyID] = ntf.rallyInfo;
			}
			// A missing rallyInfo gives server ID 0, and the invite opens only if
			// IsSceneServerMatched accepts that ID.
			var serverId = ntf.rallyInfo?.rallyServerID ?? 0;
			if (GetMeta<SceneMeta>().IsSceneServerMatched(serverId))
			{
				Singleton<InviteDataManager>.Instance.OpenInviteData(ntf.invitePlayerID, ntf.rallyID, ntf.isAutoRally, ntf.rallyInfo);
			}
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnSpecialRallyBeInvitedNtf(SpecialRallyBeInvitedNtf ntf)
		{
			// Same server filter as above, using the target mailbox's server, or 0 when the
			// mailbox is null.
			var serverId = ntf.target.mailbox?.serverId ?? 0;
			if (GetMeta<SceneMeta>().IsSceneServerMatched(serverId))
			{
				Singleton<InviteDataManager>.Instance.OpenInviteData(ntf.invitePlayerID, ntf.target);
			}
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnUpdateUnionRallyMemberNtf(UpdateUnionRallyMemberNtf ntf)
		{
			// Member updates for rallies not in the cache are ignored; otherwise the member entry
			// is inserted or replaced by player ID.
			if (!mRallies.ContainsKey(ntf.rallyID))
			{
				return;
			}
			var playerId = ntf.member.playerID;
			mRallies[ntf.rallyID].members[playerId] = ntf.member;
			GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshUnionRally);
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnRemoveUnionRallyMemberNtf(RemoveUnionRallyMemberNtf ntf)
		{
			if (!mRallies.ContainsKey(ntf.rallyID))
			{
				return;
			}
			var playerId = ntf.removePlayerID;
			// The refresh event fires only when a member was actually removed.
			if (mRallies[ntf.rallyID].members.ContainsKey(playerId))
			{
				mRallies[ntf.rallyID].members.Remove(playerId);
				GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnRefreshUnionRally);
			}
		}

		[MsgHandler(MsgScopeType.Lobby)]
		private void OnUpdateRallyAssistancePlayerInfoNtf(UpdateRallyAssistancePlayerInfoNtf ntf)
		{
			// The assistance count is updated on every notification; the tip appears only when the
			// server asks for it.
			UpdateAssistanceCount(ntf.assistanceCount);
			if (ntf.showTip)
			{
				GameEvent.EventMgr.I.FireEvent<string>(GameEvent.TEventType.OnShowRallyAssistanceTip, ntf.assistancePlayerName);
			}
		}

		/// <summary>
		/// When the count has not changed, this returns with no events and no list request. The
		/// first positive count before the list is pulled triggers ReqGetUnionWar, whose ack calls
		/// back here with its own recount. Example: stored 0, not yet pulled, count 2 sends the
		/// request, stores 2 and fires both events.
		/// </summary>
		private void UpdateCanRallyCount(int count)
		{
			if (count == Data.canJoinRallyCount)
			{
				return;
			}
			if (!mPulledUnionWar && count > 0)
			{
				ReqGetUnionWar();
			}
			Data.canJoinRallyCount = count;
			GameEvent.EventMgr.I.FireEvent<int>(GameEvent.TEventType.OnCanJoinRallyCountChanged, count);
			GameEvent.EventMgr.I.FireEvent<RedPointType>(GameEvent.TEventType.RefreshRedPoint, RedPointType.UnionRally);
		}

		/// <summary>
		/// Unlike UpdateCanRallyCount, this always stores the value and fires both events, even
		/// when the count is unchanged.
		/// </summary>
		public void UpdateAssistanceCount(int count)
		{
			AssistanceCount = count;
			GameEvent.EventMgr.I.FireEvent<int>(GameEvent.TEventType.OnRallyAssistanceCountChanged, count);
			GameEvent.EventMgr.I.FireEvent<RedPointType>(GameEvent.TEventType.RefreshRedPoint, RedPointType.Assistance);
		}

		/// <summary>
		/// Appends to the caller's list without clearing it. Only rallies on the same server as the
		/// current scene are added.
		/// </summary>
		public void GetReadyRallyList(List<UnionWarRally> rallies)
		{
			var serverId = GetMeta<SceneMeta>().GetSceneServerId();
			foreach (var r in mRallies.Values)
			{
				if (M.IsSameServer(r.rallyServerID, serverId))
				{
					rallies.Add(r);
				}
			}
		}

		/// <summary>
		/// Returns the cached rally, or null when the ID is not in the cache.
		/// </summary>
		public UnionWarRally GetRallyInfo(long rallyID)
		{
			return mRallies.GetValueOrDefault(rallyID);
		}
	}
}
