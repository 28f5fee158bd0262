/*
 * Client logic for the transport (escort) activity. It reads per-content limits, decides red
 * points, validates and sends escort, plunder, revenge and reward requests, and applies the
 * server's replies to the activity's transportData. Each limit combines a numeric player value
 * with a content id through ActivityHotfixUtils, and each remaining count is that limit minus the
 * usage recorded in transportData. Request methods run a check and send only on success, otherwise
 * returning the error code. Ack handlers ignore failures and unknown activities, update
 * transportData, then fire events so windows and red points refresh.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using Map;
using GameCommon.Cfg;
using alteria;
using UI;
using GameEvent;
using Red;
using GameCommon.Activity;

namespace Logic
{
	partial class ActivityMeta
	{
		/// <summary>
		/// These values are read through NumericMeta on every access and are not final limits; the
		/// Get methods below pass them, together with a content id, to ActivityHotfixUtils.
		/// </summary>
		public long EscortLimit => GetMeta<NumericMeta>().NumericData.EscortLimit;
		public long EscortTimesConSume => GetMeta<NumericMeta>().NumericData.EscortTimesConSume;
		public long TransportShipPlundered => GetMeta<NumericMeta>().NumericData.TransportShipPlundered;
		public long ConcurrentEscortTimes => GetMeta<NumericMeta>().NumericData.ConcurrentEscortTimes;


		#region RedPoint

		/// <summary>
		/// Returns true as soon as one transport activity needs a red point and stops checking the
		/// rest.
		/// </summary>
		public bool CheckAllTransportRedPoint()
		{
			var activityIds = GetActivityIdsByType(ActivityKind.Transport);
			foreach (var id in activityIds)
			{
				if (CheckCanShowTransportRedPoint(id))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// There are two reasons for a red point: an escort slot that is free to use, or a finished
		/// escort that is waiting to be claimed. For example, with a concurrency cap of 3 and only
		/// 2 stored slot entries, the first test returns true without scanning any slots.
		/// </summary>
		public bool CheckCanShowTransportRedPoint(long activityId)
		{
			var error =  CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return false;
			}
			
			var contentId = GetContentId(activityId);
			var escortLimit = GetTransportEscortLimit(activityId, contentId);
			
			var activity = GetActivityData(activityId);
			var maxConcurrentEscortTimes = GetTransportConcurrentEscortTimes(contentId);
			//当护送数和次数上限不同的时候
			if ((activity.transportData?.transportInfos?.Count ?? 0) < maxConcurrentEscortTimes)
			{
				return true;
			}

			var now = GameTime.Time;
			// The scan reads keys 0 through cap-1 directly from transportInfos, so the slots are
			// expected to be keyed by slot index starting at 0.
			for (var i = 0; i < GetTransportConcurrentEscortTimes(contentId); i++)
			{
				var transportInfo = activity.transportData.transportInfos[i];
				// An unstarted slot only counts while escorts remain; escortLimit here is the
				// remaining count from GetTransportEscortLimit, not the configured maximum.
				if (transportInfo.startTime <= 0 && escortLimit > 0)
				{
					return true;
				}
				// A started slot whose end time has passed holds a reward to claim.
				if (transportInfo.startTime > 0 && transportInfo.endTime <= now)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Schedules a delayed red-point refresh for each ship still under way, across every
		/// transport activity.
		/// </summary>
		public void InitAllTransportShipRedPoint()
		{	
			var activityIds = GetActivityIdsByType(ActivityKind.Transport);
			foreach (var id in activityIds)
			{
				InitTransportShipRedPoint(id);
			}
		}

		public void InitTransportShipRedPoint(long activityId)
		{
			var error =  CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			var activity = GetActivityData(activityId);
			// If there are no slots, there is nothing to schedule.
			if ((activity.transportData?.transportInfos?.Count ?? 0) <= 0)
			{
				return;
			}

			var now = GameTime.Time;
			foreach (var transportInfo in activity.transportData.transportInfos.Values)
			{
				RefreshTransportShipRedPoint(transportInfo, now);
			}
		}

		/// <summary>
		/// A slot that has not departed (null info or a start time of 0 or less) schedules nothing.
		/// A departed ship with a future end time asks for a red-point refresh at that end time. A
		/// ship whose end time has already passed also schedules nothing here.
		/// </summary>
		public void RefreshTransportShipRedPoint(ActivityTransportInfo transportInfo, long now)
		{
			//未出发
			if ((transportInfo?.startTime ?? 0) <= 0)
			{
				return;
			}
			//已出发
			if (transportInfo.endTime > now)
			{
				EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint,
					RedPointType.ActivityTransportShip, transportInfo.endTime);
			}
		}


		#endregion

		#region check

		/// <summary>
		/// An escort needs a free troop queue. The number of queues is compared with the number of
		/// ships already escorting, and a missing transportData counts as 0. For example, 3 queues
		/// and 3 ships in escort shows the unlock tip and returns false.
		/// </summary>
		public bool CheckEscortTroopQueue(long activityId)
		{
			var troopMeta = G.Player.GetMeta<TroopMeta>();
			var activityData = GetActivityData(activityId);
			if (activityData == null)
			{
				return false;
			}

			if (troopMeta.TroopQueueNum <= (activityData.transportData?.shipId2TransportIndex.Count ?? 0))
			{
				TroopUnitHelper.ShowTroopQueueUnlockTips();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reports whether the hero is already assigned to an escort; false when any link in the
		/// chain is missing.
		/// </summary>
		public bool CheckTransportHeroInTroop(long activityId, long heroId)
		{
			return GetActivityData(activityId)?.transportData?.heroId2TransportIndex?.Contains(heroId) ?? false;
		}

		public bool CheckTransportShipInTroop(long activityId, long shipId)
		{
			return GetActivityData(activityId)?.transportData?.shipId2TransportIndex?.Contains(shipId) ?? false;
		}

		/// <summary>
		/// Returns how many soldiers of this type are committed to escorts, or 0 when nothing is
		/// recorded.
		/// </summary>
		public int GetSoldierNumInTroop(long activityId, int soldierId)
		{
			return GetActivityData(activityId)?.transportData?.soldierUsed?.GetValueOrDefault(soldierId, 0) ?? 0;
		}

		public ActivityTransportInfo GetTransportEscortShipInfo(long activityId, int index)
		{
			return GetActivityData(activityId)?.transportData?.transportInfos?.GetValueOrDefault(index);
		}

		public long GetTransportEscortTimesConSume(int contentId)
		{
			return ActivityHotfixUtils.GetTransportEscortTimesConSume(EscortTimesConSume, contentId);
		}

		/// <summary>
		/// Returns the remaining escorts as the adjusted limit minus escortNum; for example, a
		/// limit of 5 with escortNum 2 returns 3.
		/// </summary>
		public int GetTransportEscortLimit(long activityId, int contentId)
		{
			var escortLimit = ActivityHotfixUtils.GetTransportEscortLimit(EscortLimit, contentId);
			return (int) (escortLimit - (GetActivityData(activityId)?.transportData?.escortNum ?? 0));
		}

		public int GetTransportConcurrentEscortTimes(int contentId)
		{
			return ActivityHotfixUtils.GetTransportConcurrentEscortTimes(ConcurrentEscortTimes, contentId);
		}

		/// <summary>
		/// Returns the remaining plunders the same way, as the adjusted limit minus plunderNum.
		/// </summary>
		public int GetTransportPlunderNum(long activityId, int contentId)
		{
			var plunderedShip = ActivityHotfixUtils.GetTransportShipPlundered(TransportShipPlundered, contentId);
			return (int) (plunderedShip - (GetActivityData(activityId)?.transportData?.plunderNum ?? 0));
		}

		public ErrorCode ReqRevengePlayerIdReq( long activityId, long playerId)
		{
			ErrorCode error = CheckCanRevengePlayer(activityId, playerId);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}
			
			SendGameMsg(new RevengePlayerReq()
			{
				activityId = activityId,
				targetPlayerId = playerId,
			});
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		//index -1 刷新全部
		public ErrorCode ReqRefreshTransportShipReq(long activityId, int index = -1)
		{
			// The index, including -1, is passed unchanged to both the check and the message.
			ErrorCode error = CheckCanRefreshTransportShipReq(activityId, index);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			var msg = new RefreshTransportShipReq()
			{
				activityId = activityId,
				index = index
			};
			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		public ErrorCode ReqEscortTransportShipReq(long activityId, int index, List<long> heroIDs, Dictionary<int,int> soldiers, int shipId)
		{
			// The message is built before the check because CheckCanEscortTransportTroop validates
			// the whole message, heroes and soldiers included.
			var msg = new EscortTransportShipReq()
			{
				activityId = activityId,
				index = index,
				shipID = shipId,
			};
			msg.heroIDs.AddRange(heroIDs);
			foreach (var soldier in soldiers)
			{
				msg.soldiers.Add(soldier.Key, soldier.Value);
			}
			ErrorCode error = CheckCanEscortTransportTroop(msg);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		/// <summary>
		/// When troopIds is null, the request goes out with an empty troop id list.
		/// </summary>
		public ErrorCode ReqCheckPlunderShipReq(long activityId, List<long> troopIds = null)
		{
			var error = CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}
			
			var msg = new CheckPlunderShipReq()
			{
				activityId = activityId,
			};
			if (troopIds != null)
			{
				msg.troopIds.AddRange(troopIds);
			}
			
			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		public ErrorCode ReqRefreshPlunderListReq(long activityId)
		{
			ErrorCode error = CheckCanRefreshPlunderListReq(activityId);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			// The checks have already passed at this point, so the unchecked sender is reused.
			ReqRefreshPlunderListReqWithOutCheck(activityId);
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		public ErrorCode ReqGetEscortRewardReq(long activityId, int index)
		{
			var error = CheckCanGetEscortReward(activityId, index);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			SendGameMsg(new GetEscortRewardReq()
			{
				activityId = activityId,
				index = index,
			});
			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		/// <summary>
		/// Sends the refresh without the activity and cost checks made by
		/// CheckCanRefreshPlunderListReq.
		/// </summary>
		public void ReqRefreshPlunderListReqWithOutCheck(long activityId)
		{
			var msg = new RefreshPlunderListReq()
			{
				activityId = activityId,
			};
			SendGameMsg(msg);
		}
		
		public ErrorCode ReqPlunderShipIdReq(long activityId, long troopId, List<long> heroIDs, Dictionary<int,int> soldiers, int shipId, bool isRevenge)
		{
			
			var msg = new PlunderShipIdReq()
			{
				activityId = activityId,
				troopId = troopId,
				shipID = shipId,
				isRevenge = isRevenge,
			};

			// Unlike the escort request, this check runs before heroes and soldiers are added, so
			// it sees only the ids, the ship and the revenge flag.
			ErrorCode error = CheckCanPlunderShipIdReq(msg);
			if (error != ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}
			
			msg.heroIDs.AddRange(heroIDs);
			foreach (var soldier in soldiers)
			{
				msg.soldiers.Add(soldier.Key, soldier.Value);
			}
			// Activity validity is checked again after the message is filled, before sending.
			error = CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			SendGameMsg(msg);
			return ErrCodeCommon.ErrCodeSuccess;
		}

		#endregion

		#region msg
		[MsgHandler(MsgScopeType.Player)]
		private void OnGetEscortRewardAck(GetEscortRewardAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}
			activity.transportData ??= new ActivityTransportData();
			// Holds the last slot key seen; it is only used when exactly one slot came back, to
			// fire the single-slot event.
			var index = - 1;
			foreach (var info in ack.transportInfos)
			{
				index = info.Key;
				// The indexer needs the returned slot to already exist locally.
				var oldEscortShipInfo = activity.transportData.transportInfos[info.Key];
				ActivityHotfixUtils.RemoveEscortTroopInfo(activity, oldEscortShipInfo.fightInfo);
				activity.transportData.transportInfos[info.Key] = info.Value;
			}
			UI.WndMgr.Hide<UI.UIExpdEscortPop>(false);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
			if (ack.transportInfos.Count == 1)
			{
				EventMgr.I.FireEvent(TEventType.RefreshActivityTransportInfo, activity.activityId, 
					index, ack.transportInfos[index]);
			}
			else
			{
				EventMgr.I.FireEvent(TEventType.RefreshActivityAllTransportInfo, activity.activityId, 
					activity.transportData.transportInfos);
			}
		}
		
		[MsgHandler(MsgScopeType.Player)]
		private void OnPlunderShipIdAck(PlunderShipIdAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}
			activity.transportData ??= new ActivityTransportData();
			activity.transportData.plunderNum = ack.plunderNum;

			EventMgr.I.FireEvent(TEventType.RefreshActivityPlunderNum, activity.activityId);
			
			UI.WndMgr.Hide<UI.UIMapCreateTroop>(false);
			if (ack.replayInfos?.fightInfos.Count > 0)
			{
				UI.WndMgr.Show<UI.UIBattleReplay>(new UIBattleReplayData()
				{
					replayInfos = ack.replayInfos,
					showBackBtn = false,
					showSkip = true,
					checkSkip = false,
					replayType = UIBattleReplayData.ReplayType.Fighting
				});
				// Only the first fight's result decides whether the ship details popup closes and
				// the revenge entry is cleared.
				if (ack.replayInfos.fightInfos[0].battleResult)
				{
					UI.WndMgr.Hide<UI.UIExpdShipDetailsPop>(false);
					if (ack.targetPlayerId > 0)
					{
						activity.transportData.revengePlayerIds.Remove(ack.targetPlayerId);
						EventMgr.I.FireEvent(TEventType.RefreshActivityRemoveRevengePlayer, activity.activityId, ack.targetPlayerId);
					}
				}
			}

			if (ack.troopInfos.Count > 0)
			{
				var changePlayerTroopInfos = new List<ServerActivityTransportPlayerTroopInfo>();
				foreach (var troopInfo in ack.troopInfos)
				{
					// Appends without clearing, so existing candidates stay. The id list and the
					// dictionary are filled together, and the false flag matches the check-reply
					// handler, while the refresh-list handler passes true.
					activity.transportData.plunderMatchTroopIds.Add(troopInfo.troopId);
					activity.transportData.plunderTroopInfos[troopInfo.troopId] = troopInfo;
					changePlayerTroopInfos.Add(troopInfo);
				}
				EventMgr.I.FireEvent(TEventType.RefreshActivityPlunderTroopInfo, activity.activityId, changePlayerTroopInfos, false);
			}
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnEscortTransportShipAck(EscortTransportShipAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}
			UI.WndMgr.Hide<UI.UIMapCreateTroop>(false);
			UI.WndMgr.Hide<UI.UIExpdEscortPop>(false);
			activity.transportData ??= new ActivityTransportData();
			activity.transportData.transportInfos[ack.index] = ack.transportInfo;
			// refresh redpoint
			RefreshTransportShipRedPoint(ack.transportInfo, long.MaxValue);
			// Pairs with RemoveEscortTroopInfo in the reward handler, so a troop is tracked from
			// departure until its reward is claimed.
			ActivityHotfixUtils.AddEscortTroopInfo(activity, ack.transportInfo.fightInfo);
			activity.transportData.escortNum = ack.escortNum;
			EventMgr.I.FireEvent(TEventType.RefreshActivityTransportInfo, activity.activityId, 
				ack.index, ack.transportInfo);

			EventMgr.I.FireEvent(TEventType.RefreshActivityEscortNum, activity.activityId);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
			// Schedules the ship red point for the moment this escort ends.
			EventMgr.I.FireEvent(TEventType.DelayRefreshRedPoint, 
				Red.RedPointType.ActivityTransportShip, ack.transportInfo.endTime);
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnRefreshTransportShipAck(RefreshTransportShipAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			
			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}
			activity.transportData ??= new ActivityTransportData();
			// Holds the last key of the reply. With exactly one slot, a success tip is shown and
			// only that slot is sent; otherwise the full map is sent.
			var index = 0;
			foreach (var transportInfo in ack.transportShipIds)
			{
				index = transportInfo.Key;
				activity.transportData.transportInfos[transportInfo.Key] = transportInfo.Value;
			}

			if (ack.transportShipIds.Count == 1)
			{
				UIHelper.PopTips("Text_KVK_Transport_Refresh_Success");
				EventMgr.I.FireEvent(TEventType.RefreshActivityTransportInfo, activity.activityId, 
					index, ack.transportShipIds[index]);
			}
			else
			{
				EventMgr.I.FireEvent(TEventType.RefreshActivityAllTransportInfo, activity.activityId, 
					activity.transportData.transportInfos);
			}
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnCheckPlunderShipAck(CheckPlunderShipAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}

			// An empty candidate list leaves the previous candidates in place. Otherwise both
			// collections are cleared and refilled together so the id list and the dictionary stay
			// matched.
			if (ack.troopInfos.Count <= 0)
			{
				return;
			}

			activity.transportData ??= new ActivityTransportData();
			activity.transportData.plunderTroopInfos.Clear();
			activity.transportData.plunderMatchTroopIds.Clear();
			var changePlayerTroopInfos = new List<ServerActivityTransportPlayerTroopInfo>();
			foreach (var troopInfo in ack.troopInfos)
			{
				activity.transportData.plunderMatchTroopIds.Add(troopInfo.troopId);
				activity.transportData.plunderTroopInfos[troopInfo.troopId] = troopInfo;
				changePlayerTroopInfos.Add(troopInfo);
			}
			EventMgr.I.FireEvent(TEventType.RefreshActivityPlunderTroopInfo, activity.activityId, changePlayerTroopInfos, false);
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnRefreshPlunderListAck(RefreshPlunderListAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}

			if (ack.troopInfos.Count <= 0)
			{
				return;
			}
			// The success tip is shown only when the reply carries candidates, and before the data
			// is replaced.
			UIHelper.PopTips("Text_KVK_Transport_Refresh_Success");
			activity.transportData ??= new ActivityTransportData();
			activity.transportData.plunderTroopInfos.Clear();
			activity.transportData.plunderMatchTroopIds.Clear();
			var changePlayerTroopInfos = new List<ServerActivityTransportPlayerTroopInfo>();
			foreach (var troopInfo in ack.troopInfos)
			{
				activity.transportData.plunderMatchTroopIds.Add(troopInfo.troopId);
				activity.transportData.plunderTroopInfos[troopInfo.troopId] = troopInfo;
				changePlayerTroopInfos.Add(troopInfo);
			}
			EventMgr.I.FireEvent(TEventType.RefreshActivityPlunderTroopInfo, activity.activityId, changePlayerTroopInfos, true);
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnRevengePlayerAck(RevengePlayerAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			
			var activity = GetActivityData(ack.activityId);
			if (activity == null)
			{
				return;
			}
			
			// Opens the revenge popup with the target's troops and stores nothing locally.
			UI.WndMgr.Show<UIExpdRevengePop>(new UIExpdRevengePopData()
			{
				activityId = ack.activityId,
				playerId = ack.playerId,
				troopInfos = ack.troopInfos
			});
		}

		[MsgHandler(MsgScopeType.Player)]
		private void OnPlunderedShipNtf(PlunderedShipNtf ntf)
		{
			var error = CheckActivityIsValid(ntf.activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}
			var activity = GetActivityData(ntf.activityId);
			activity.transportData ??= new ActivityTransportData();
			activity.transportData.revengePlayerIds[ntf.playerId] = ntf.time;
			activity.transportData.plunderedNums[ntf.playerId] = activity.transportData.plunderedNums.GetValueOrDefault(ntf.playerId, 0) + 1;
			foreach (var info in activity.transportData.transportInfos.Values)
			{
				if (info.troopId == ntf.troopId)
				{
                    info.plunderedInfos[ntf.playerId] = ntf.mailId;
				}
			}
		
		}

		#endregion

		#region local
		
		/// <summary>
		/// A reward can be claimed only from a slot that has started and whose end time has been
		/// reached. A missing slot gives the no-troop error, and an unstarted or still-running slot
		/// gives the not-ended error. As a side effect, transportData is created when it is
		/// missing.
		/// </summary>
		public ErrorCode CheckCanGetEscortReward(long activityId, int index)
		{
			var error = CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}
			var activity = GetActivityData(activityId);
			activity.transportData ??= new ActivityTransportData();
			var transportInfo = activity.transportData.transportInfos.GetValueOrDefault(index);
			if (transportInfo == null)
			{
				return ErrCode.ActivityTransportShipNoTroopId;
			}

			if (transportInfo.startTime <= 0)
			{
				return ErrCode.ActivityTransportEscortShipNotEnd;
			}

			if (transportInfo.endTime > GameTime.Time)
			{
				return ErrCode.ActivityTransportEscortShipNotEnd;
			}

			return ErrCodeCommon.ErrCodeSuccess;
		}
		
		/// <summary>
		/// Refreshing the plunder list needs a valid activity, a config row for its content id, and
		/// enough of item 1002 to pay ShipRefreshCost.
		/// </summary>
		private ErrorCode CheckCanRefreshPlunderListReq(long activityId)
		{
			var error = CheckActivityIsValid(activityId, ActivityKind.Transport);
			if (error !=  ErrCodeCommon.ErrCodeSuccess)
			{
				return error;
			}

			var actvTransportCfgT = CActvTransport.I(GetContentId(activityId));
			if (actvTransportCfgT == null)
			{
				return ErrCode.ErrCodeActivityCfgNotFound;
			}

			error = GetMeta<StorageMeta>().CheckItemEnough(1002, actvTransportCfgT.ShipRefreshCost);
			return error;
		}

		#endregion
	}
}
