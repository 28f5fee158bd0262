/*
 * Keeps a player's strength-verify records and last results by battle type, and sends verify
 * requests to the server. After the first pull ack arrives, ReqPullVerifyBattleRecords only fires
 * a UI refresh event instead of sending again. ReqCalcVerifyReplayInfoResultReq sends a troop
 * setup; its ack opens the replay window, hides troop creation and adds the returned record. Both
 * acks fire RefreshTryOutUI after Data changes.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using alteria;
using UI;
using DataModel;

namespace Logic
{
    [Name("strengthVerify")]
    public sealed class StrengthVerifyMeta : PlayerMetaBase<StrengthVerifyData>
    {
        /// <summary>
        /// Set only in the pull ack handler, so each pull call made before that ack arrives sends
        /// another request.
        /// </summary>
        private bool mPullFinished = false;

        public long GetLastDamage(int battleType)
        {
            return Data.lastDamages.GetValueOrDefault(battleType);
        }
        public VerifyBattleRecordInfo GetLastBattleRecordInfo(int battleType)
        {
            return Data.lastBattleRecordDatas.GetValueOrDefault(battleType);
        }

        public List<VerifyBattleRecordInfo> GetRecordInfos(int battleType)
        {
            // records stays null until the first pull ack, so this returns null then as well as
            // for a battle type with no entry.
            return Data.records?.GetValueOrDefault(battleType);
        }

        public ErrorCode ReqCalcVerifyReplayInfoResultReq(int soldierType, int typeId, int shipId,
                                                          IReadOnlyList<long> heroIDs,
                                                          IDictionary<int, int> soldiers)
        {
            var req = new CalcVerifyReplayInfoResultReq()
            {
                shipID = shipId,
                soldierType = soldierType,
                monsterTypeId = typeId
            };
            req.heroIDs.AddRange(heroIDs);
            foreach (var pair in soldiers)
            {
                // Zero or negative counts are dropped, e.g. {1:5, 2:0} sends only {1:5}.
                if (pair.Value > 0)
                {
                    req.soldiers.Add(pair.Key, pair.Value);   
                }
            }
            SendGameMsg(req);
            // Success only means the request was sent; the result arrives in
            // OnCalcVerifyReplayInfoResultAck.
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullVerifyBattleRecords()
        {
            if (mPullFinished)
            {
                EventMgr.I.FireEvent(TEventType.RefreshTryOutUI);
                return ErrCodeCommon.ErrCodeSuccess;
            }
            SendGameMsg(new PullVerifyBattleRecordsReq());
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.INETWORK)]
        void OnPullVerifyBattleRecordsAck(PullVerifyBattleRecordsAck ack)
        {
            if (Data.records == null)
            {
                Data.records = new Dictionary<int, List<VerifyBattleRecordInfo>>();
            }
            // The list is replaced, not merged, so a repeated ack does not duplicate records.
            Data.records.Clear();
            foreach (var record in ack.records)
            {
                Data.AddNewRecord(record);
            }

            mPullFinished = true;
            EventMgr.I.FireEvent(TEventType.RefreshTryOutUI);
        }

        [MsgHandler(MsgScopeType.INETWORK)]
        void OnCalcVerifyReplayInfoResultAck(CalcVerifyReplayInfoResultAck ack)
        {
            // On a failed calculation nothing changes: no window, no record and no refresh event.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            WndMgr.Show<UIExerciseBattleReplay>(new UIExerciseBattleReplayData()
            {
                replayInfos = ack.replayInfos,
                includeTryOut = ack.includeTryOutHero
            });
            WndMgr.Hide<UIMapCreateTroop>();
            GetMeta<TroopMeta>().RemoveTroopSnapshotData(-2);
            Data.AddNewRecord(ack.record);
            EventMgr.I.FireEvent(TEventType.RefreshTryOutUI);
        }
    }
}
