/*
 * Drives the rescue-dwarves activity: it derives red-point state, per-dwarf display data and the
 * next dwarf to dispatch from the cached dwarfData and the CActvSaveDwarves config group for the
 * activity's content id. Dispatching a dwarf and claiming a special reward each run a local check
 * and send a request. Local state changes only in the matching ack handlers, which set dwarfID or
 * add to receivedSpecialIDs and then fire an event. Every public method and handler here creates
 * dwarfData when it is missing, so the finished, received and special-reward checks always see a
 * non-null object.
 */
namespace Logic
{
    using System;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using UI;

    public sealed partial class ActivityMeta
    {
        // 检查是否显示小红点（任意活动达成条件即显示）
        public bool CheckCanShowDwarfRedPoint(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return false;
            }

            activityItem.dwarfData ??= new ActivityDwarfData();
            var contentId = GetContentId(activityId);
            // Without a config group for the content id, no red point is shown.
            if (!CActvSaveDwarves.Instance.GroupInfos.TryGetValue(contentId, out var list))
                return false;
            // Dwarves are visited in config order and the first qualifying one ends the scan.
            foreach (var dwarfID in list.Vals)
            {
                var finished =  CheckSubActivityFinished(activityId, dwarfID);
                var rewarded = CheckSubActivityReceived(activityId, dwarfID);
                // A finished dwarf whose normal reward is still unclaimed needs attention.
                if (finished && !rewarded)
                {
                    return true;
                }

                // A claimable special reward also counts, even when the normal reward was already
                // taken.
                if (CheckCanReceiveDwarfSpecialReward(activityId, dwarfID))
                {
                    return true;
                }
            }

            return false;
        }
        
        // 检查某个进程是否显示小红点
        public bool CheckCanShowDwarfRedPoint(long activityId, int subId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return false;
            }
            
            activityItem.dwarfData ??= new ActivityDwarfData();
            var finished =  CheckSubActivityFinished(activityId, subId);
            var rewarded = CheckSubActivityReceived(activityId, subId);
            if (finished && !rewarded)
            {
                return true;
            }

            if (CheckCanReceiveDwarfSpecialReward(activityId, subId))
            {
                return true;
            }

            return false;
        }
        
        // 获取矮人活动子活动数据
        public UISubActivityData GetDwarfSubActivityData(long activityId, int subId)
        {
            // The result always carries the ids, so the caller gets a usable object with default
            // flags even when the activity is not cached.
            var subActivityData = new UISubActivityData()
            {
                ActivityId = activityId,
                SubActivityId = subId
            };
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return subActivityData;
            }

            activityItem.dwarfData ??= new ActivityDwarfData();
            var finished = CheckSubActivityFinished(activityId, subId);
            var rewarded = CheckSubActivityReceived(activityId, subId);
            // The battle-pass flag comes from the special-reward ids recorded by the special
            // reward ack, not from the normal received check.
            var battlePassRewarded = activityItem.dwarfData.receivedSpecialIDs.Contains(subId);
            subActivityData.Finished = finished;
            subActivityData.Received = rewarded;
            subActivityData.BattlePassReceived = battlePassRewarded;
            return subActivityData;
        }

        // 获取当前可分发的矮人ID
        public int GetCurrentDwarfID(long activityId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return 0;
            }
            
            activityItem.dwarfData ??= new ActivityDwarfData();
            int dwarfID = 0;
            // Returns the first dwarf in config order that is not finished. It returns 0 when
            // every dwarf is finished or the content id has no group.
            var contentId = GetContentId(activityId);
            if(CActvSaveDwarves.Instance.GroupInfos.TryGetValue(contentId, out var list))
            {
                foreach (var id in list.Vals)
                {
                    if (!CheckSubActivityFinished(activityId, id))
                    {
                        dwarfID = id;
                        break;
                    }
                }
            }

            return dwarfID;
        }

        // 分发矮人
        public ErrorCode CreateDwarfMonster(long activityId, int dwarfID)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }
            
            activityItem.dwarfData ??= new ActivityDwarfData();
            // A positive dwarfID means a dwarf is already dispatched, so a second one is refused.
            if (activityItem.dwarfData.dwarfID > 0)
            {
                return ErrCode.ErrCodeActivityDwarfMonsterAlreadyCreated;
            }

            // Reuses GetCurrentDwarfID: 0 means no unfinished dwarf is left.
            if (GetCurrentDwarfID(activityId) == 0)
            {
                return ErrCode.ErrCodeActivityDwarfMonsterAllFinished;
            }
            var req = new CreateActivityDwarfMonsterReq
            {
                activityId = activityId
            };
            // Success here only means the request was sent; dwarfID is set later by the ack
            // handler.
            SendGameMsg(req);

            return ErrCode.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnCreateActivityDwarfMonsterAck(CreateActivityDwarfMonsterAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
            {
                return;
            }
            
            var activityItem = GetActivityData(ack.activityId);
            if (activityItem == null)
            {
                return;
            }

            activityItem.dwarfData ??= new ActivityDwarfData();
            // Recording the dispatched dwarf makes later calls to CreateDwarfMonster refuse until
            // dwarfID is cleared elsewhere.
            activityItem.dwarfData.dwarfID = ack.dwarfID;
            EventMgr.I.FireEvent(TEventType.OnCreateActivityDwarfMonster, ack.activityId, ack.dwarfID);
        }

        // 检查是否可以领取子活动特殊奖励
        public ErrorCode CheckCanReceiveDwarfSpecialReward(long activityId, int subId)
        {
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }
            
            activityItem.dwarfData ??= new ActivityDwarfData();
            // The checks run in a fixed order: already claimed, then not finished, then missing
            // config, then the skin requirement. The first failure is returned.
            if (activityItem.dwarfData.receivedSpecialIDs.Contains(subId))
            {
                return ErrCode.ErrCodeActivityDwarfSpecialRewardAlreadyReceived;
            }

            if (!CheckSubActivityFinished(activityId, subId))
            {
                return ErrCode.ErrCodeActivityDwarfSpecialRewardNotFinished;
            }

            var cfg = CActvSaveDwarves.I(subId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityDwarfCfgNotFound;
            }

            // A ClaimCondition of 0 or less means no skin is required; otherwise the player must
            // own that skin.
            if (cfg.ClaimCondition > 0 && !this.GetMeta<HeroMeta>().IsHaveSkin(cfg.ClaimCondition))
            {
                return ErrCode.ErrCodeActivityDwarfSpecialRewardClaimConditionNotMet;
            }
            return ErrCode.ErrCodeSuccess;
        }

        // 领取子活动特殊奖励
        public ErrorCode ReceiveDwarfSpecialReward(long activityId, int subId)
        {
            var ret = CheckCanReceiveDwarfSpecialReward(activityId, subId);
            // The request is sent only when the local check passes; otherwise its error code is
            // returned unchanged.
            if (!ret) return ret;
            var req = new ReceiveActivityDwarfSpecialRewardReq
            {
                activityId = activityId,
                subId = subId
            };
            SendGameMsg(req);
            return ErrCode.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnReceiveActivityDwarfSpecialRewardAck(ReceiveActivityDwarfSpecialRewardAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess)
            {
                return;
            }
            
            var activityItem = GetActivityData(ack.activityId);
            if (activityItem == null)
            {
                return;
            }

            activityItem.dwarfData ??= new ActivityDwarfData();
            // Adding the id here is what later makes the already-received check and the
            // battle-pass flag report it as claimed.
            activityItem.dwarfData.receivedSpecialIDs.Add(ack.subId);
            EventMgr.I.FireEvent(TEventType.OnReceiveActivityDwarfSpecialReward, ack.activityId, ack.subId);
        }
    }
}
