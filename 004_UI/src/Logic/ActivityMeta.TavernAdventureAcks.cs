/*
 * Applies server replies for the tavern adventure activity to the client's per-activity data and
 * then notifies the UI through events. Each ack handler first drops replies that carry a
 * non-success error code or name an unknown activity. It then creates the tavern data object if it
 * is missing, overwrites the fields the reply carries, and fires an event with the activity id.
 * The best-records notification only appends to the list after a full pull has set the pulled
 * flag, and it keeps that list at a configured length.
 */
using System.Collections.Generic;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameEvent;
using Red;
using UI;

namespace Logic
{
	public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
	{
		[MsgHandler(MsgScopeType.Player)]
		private void OnActivityTavernAdventureRefreshAck(ActivityTavernAdventureRefreshAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			ActivityItem activityItem = GetActivityData(ack.activityId);
			if (activityItem == null)
			{
				return;
			}
			
			// Created here so a reply that arrives before any other tavern data still has
			// somewhere to be stored.
			activityItem.tavernAdventureData ??= new ActivityTavernAdventureData();
			activityItem.tavernAdventureData.dayRefreshCount = ack.dayRefreshCount;
			activityItem.tavernAdventureData.refreshCount = ack.refreshCount;
			// The reply holds the complete reward list after a refresh, so the old list is
			// replaced rather than merged.
			activityItem.tavernAdventureData.rewardInfos.Clear();
			activityItem.tavernAdventureData.rewardInfos.AddRange(ack.rewardInfos);
			
			EventMgr.I.FireEvent(TEventType.OnRefreshActivityTavernAdventureUI, ack.activityId);
		}
		
		[MsgHandler(MsgScopeType.Player)]
		private void OnActivityTavernAdventureOpenGlassAck(ActivityTavernAdventureOpenGlassAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			ActivityItem activityItem = GetActivityData(ack.activityId);
			if (activityItem == null)
			{
				return;
			}
			
			activityItem.tavernAdventureData ??= new ActivityTavernAdventureData();
			// Only one slot changes, so the slot is overwritten in place; ack.index must fall
			// within the existing list or the list indexer throws.
			activityItem.tavernAdventureData.rewardInfos[ack.index] = ack.rewardInfo;
			activityItem.tavernAdventureData.openGlassNum = ack.count;
			
			EventMgr.I.FireEvent(TEventType.OnRefreshActivityTavernAdventureGlass, ack.activityId, ack.index);
		}
		
		[MsgHandler(MsgScopeType.Player)]
		private void OnActivityTavernAdventureOpenAllGlassAck(ActivityTavernAdventureOpenAllGlassAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			ActivityItem activityItem = GetActivityData(ack.activityId);
			if (activityItem == null)
			{
				return;
			}
			
			activityItem.tavernAdventureData ??= new ActivityTavernAdventureData();
			activityItem.tavernAdventureData.rewardInfos.Clear();
			activityItem.tavernAdventureData.rewardInfos.AddRange(ack.rewardInfos);
			activityItem.tavernAdventureData.openGlassNum = ack.count;
			
			// Opening all glasses reuses the single-glass event and passes index 0 for the whole
			// set.
			EventMgr.I.FireEvent(TEventType.OnRefreshActivityTavernAdventureGlass, ack.activityId, 0);
		}
		
		[MsgHandler(MsgScopeType.Player)]
		private void OnPullServerActivityTavernAdventureBestRecordsAck(PullServerActivityTavernAdventureBestRecordsAck ack)
		{
			if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				return;
			}

			ActivityItem activityItem = GetActivityData(ack.activityId);
			if (activityItem == null)
			{
				return;
			}
			
			activityItem.tavernAdventureData ??= new ActivityTavernAdventureData();
			// Tells the best-record notification handler that a full list is now present, so later
			// pushed records may be appended to it.
			activityItem.tavernAdventureData.pulled = true;
			activityItem.tavernAdventureData.serverBestRecords.Clear();
			activityItem.tavernAdventureData.serverBestRecords.AddRange(ack.records);
			
			EventMgr.I.FireEvent(TEventType.OnPullServerTavernAdventureBestRecords, ack.activityId);
		}
		
		[MsgHandler(MsgScopeType.Player)]
		private void OnUpdateServerActivityTavernAdventureBestRecordNtf(UpdateServerActivityTavernAdventureBestRecordNtf ntf)
		{
			ActivityItem activityItem = GetActivityData(ntf.activityId);
			if (activityItem == null || activityItem.tavernAdventureData == null)
			{
				return;
			}

			// Before a full pull the list would hold only pushed records, so the push is dropped;
			// the next pull supplies the complete list.
			if (!activityItem.tavernAdventureData.pulled)
			{
				return;
			}

			// Keeps a rolling window: with a cap of 20 and 20 stored records, the earliest entry
			// at index 0 is removed before the append, so the count stays at 20.
			if (activityItem.tavernAdventureData.serverBestRecords.Count >= CConstCfg.Instance.ActvSuperRewardLogCount)
			{
				activityItem.tavernAdventureData.serverBestRecords.RemoveAt(0);
			}
			
			activityItem.tavernAdventureData.serverBestRecords.Add(ntf.record);
			
			EventMgr.I.FireEvent(TEventType.OnPullServerTavernAdventureBestRecords, ntf.activityId);
		}
	}
}
