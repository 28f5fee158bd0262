/*
 * Handles the hero-skill sale activity on the client: red-point checks, claim requests for the
 * personal reward and the record reward, the trial-monster lookup, and the server messages that
 * update these. Each request method runs its matching check and sends its message only if the
 * check succeeds. The ack handlers then set the claim flags or `claimTime` that those same checks
 * read. A record notification appends to a capped record list, and a record belonging to the local
 * player marks the personal reward as finished.
 */
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using UI;

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Each check's `ErrorCode` is used here as a condition, so the red point shows when either
        /// the personal reward or the record reward can be claimed.
        /// </summary>
        public bool CheckCanShowHeroSkillSellRedPoint(long activityId)
        {
            if (CheckCanClaimHeroSkillReward(activityId))
                return true;
            if (CheckCanClaimHeroSkillRecordReward(activityId))
                return true;

            return false;
        }
        /// <summary>
        /// On a failed check the error code is returned and nothing is sent; the claimed flag is
        /// only set later by `OnClaimHeroSkillRewardAck`.
        /// </summary>
        public ErrorCode ReqClaimHeroSkillReward(long activityID)
        {
            var errorCode = CheckCanClaimHeroSkillReward(activityID);
            if (!errorCode)
            {
                return errorCode;
            }

            var req = new alteria.ClaimHeroSkillRewardReq()
            {
                activityId = activityID,
            };
            SendGameMsg(req);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqClaimHeroSkillRecordReward(long activityID)
        {
            var errorCode = CheckCanClaimHeroSkillRecordReward(activityID);
            if (!errorCode)
            {
                return errorCode;
            }

            var req = new alteria.ClaimHeroSkillRecordRewardReq()
            {
                activityId = activityID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanClaimHeroSkillReward(long activityId)
        {
            var activity = GetActivityData(activityId);
            if (activity == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            // Creates the sale data if it is null, so a fresh activity reads as not finished
            // rather than failing on null. The reward needs the finish flag set by the local
            // player's record and must not be claimed yet.
            activity.heroSkillSellData ??= new alteria.ActivityHeroSkillSellData();
            if (!activity.heroSkillSellData.isFinishHeroSkillReward)
            {
                return ErrCode.ActivityHeroSkillSellRewardNotFinish;
            }
            if (activity.heroSkillSellData.isClaimedHeroSkillReward)
            {
                return ErrCode.ActivityHeroSkillSellRewardAlreadyClaimed;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanClaimHeroSkillRecordReward(long activityId)
        {
            var activity = GetActivityData(activityId);
            if (activity == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            activity.heroSkillSellData ??= new alteria.ActivityHeroSkillSellData();
            if (activity.heroSkillSellData.heroSkillRecords.Count == 0)
            {
                return ErrCode.ActivityHeroSkillSellNoRecord;
            }
            // Only the newest record is compared. Example: `claimTime` 100 and last record time
            // 150 make it claimable; once the ack stores a `claimTime` of 150 or more it is
            // already claimed until a newer record arrives.
            var lastRecord = activity.heroSkillSellData.heroSkillRecords[^1];
            if (activity.heroSkillSellData.claimTime >= lastRecord.time)
            {
                return ErrCode.ActivityHeroSkillSellRecordAlreadyClaimed;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqFindHeroSkillTrialMonster(long activityId)
        {
            var activity = GetActivityData(activityId);
            if (activity == null)
            {
                return ErrCode.ActivityDataNotFound;
            }

            // The message carries both the activity instance id and its config id, looked up from
            // that instance.
            var activityCfgId = GetActivityCfgID(activityId);
            var req = new alteria.FindHeroSkillTrialMonsterReq()
            {
                activityId = activityId,
                activityCfgId = activityCfgId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnUpdateServerActivityHeroSkillRecordNtf(alteria.UpdateServerActivityHeroSkillRecordNtf ntf)
        {
            var activity = GetActivityData(ntf.activityId);
            if (activity?.heroSkillSellData == null)
            {
                return;
            }

            var activityCfg = CActvHeroSkillSell.I(GetContentId(ntf.activityId));
            // Without a sale config the cap falls back to 30. Example: at 30 records with a cap of
            // 30, the oldest at index 0 is dropped and the new one appended, leaving 30.
            var msgMax = activityCfg?.MsgMax ?? 30;
            // 为了更大幅度的保证内存使用合理性，超过打印条数的数据直接移除
            if (activity.heroSkillSellData.heroSkillRecords.Count >= msgMax)
            {
                activity.heroSkillSellData.heroSkillRecords.RemoveAt(0);
            }
            activity.heroSkillSellData.heroSkillRecords.Add(ntf.heroSkillRecord);
            // A record from the local player is what makes `CheckCanClaimHeroSkillReward` pass its
            // finish check.
            if (ntf.heroSkillRecord.playerID == G.PlayerID)
            {
                activity.heroSkillSellData.isFinishHeroSkillReward = true;
            }
            EventMgr.I.FireEvent<long>(TEventType.OnUpdateHeroSkillRecords, ntf.activityId);
            EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnClaimHeroSkillRewardAck(alteria.ClaimHeroSkillRewardAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            
            var activity = GetActivityData(ack.activityId);
            if (activity?.heroSkillSellData == null)
            {
                return;
            }

            activity.heroSkillSellData.isClaimedHeroSkillReward = true;
            EventMgr.I.FireEvent<long>(TEventType.OnClaimHeroSkillReward, ack.activityId);
            EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnClaimHeroSkillRecordRewardAck(alteria.ClaimHeroSkillRecordRewardAck ack)
        {
            if(ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            
            var activity = GetActivityData(ack.activityId);
            if (activity?.heroSkillSellData == null)
            {
                return;
            }

            activity.heroSkillSellData.claimTime = ack.claimTime;
            EventMgr.I.FireEvent<long>(TEventType.OnClaimHeroSkillRecordReward, ack.activityId);
            EventMgr.I.FireEvent<Red.RedPointType>(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnFindHeroSkillTrialMonsterAck(alteria.FindHeroSkillTrialMonsterAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // Only the first returned unit is forwarded with the activity id; an empty unit list
            // fires no event.
            var unitSummary = ack.units.FirstOrDefault();
            if (unitSummary == null)
            {
                return;
            }

            EventMgr.I.FireEvent<long, alteria.UnitSummary>(TEventType.OnFindHeroSkillTrialMonster, ack.activityId, unitSummary);
        }
    }    
}
