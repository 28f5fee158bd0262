/*
 * GvG request senders for ActivityMeta. Each public method runs a check routine for the activity
 * id and returns its error code unchanged on failure. On success it sends one request message
 * carrying the activity id, plus any direction or troop list, and returns success. Flagship info
 * and operation logs share the base check, while the other requests each use their own check.
 */
using GameCommon;
using alteria;
using DataModel;

namespace Logic {
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        public ErrorCode ReqPullGvGActivityDetailInfo( long activityID )
        {
            // The detail pull is sent only after its check passes.
            var varCheckRet = CheckCanPullGvGActivityDetailInfo( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }

            var varMsg = new PullGvGActivityDetailInfoReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullGvGFlagshipInfo( long activityID )
        {
            // Uses the shared base check also used for the operation logs.
            var varCheckRet = CheckCanGvGActivityBase( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }

            var varMsg = new PullGvGFlagshipInfoReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullGvGActivityDeployInfo( long activityID )
        {
            // The deploy-info pull is sent only after its check passes.
            var varCheckRet = CheckCanPullGvGActivityDeployInfo( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }
            var varMsg = new PullGvGActivityDeployInfoReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullGvGOperationLogsReq( long activityID )
        {
            var varCheckRet = CheckCanGvGActivityBase( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }
            var varMsg = new PullGvGOperationLogsReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullGvGActivityScheduleInfos( long activityID )
        {
            // The schedule-info pull is sent only after its check passes.
            var varCheckRet = CheckCanPullGvGActivityScheduleInfos( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }
            var varMsg = new PullGvGActivityScheduleInfosReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullGvGActivityMatchUnionRank( long activityID )
        {
            // The match union rank pull is sent only after its check passes.
            var varCheckRet = CheckCanPullGvGActivityMatchUnionRank( activityID );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }

            var varMsg = new PullGvGActivityMatchUnionRankReq { activityID = activityID };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqAdjustGvGFlagshipDir( long activityID, GvGDir dir )
        {
            // The direction is passed to the check as well as to the request.
            var varCheckRet = CheckCanAdjustGvGFlagshipDir( activityID, dir );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }
            var varMsg = new AdjustGvGFlagshipDirReq { activityID = activityID, dir = dir };
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqBatchAdjustGvGTroopsDir( long activityID, System.Collections.Generic.IReadOnlyList<long> troopIDs, GvGDir dir )
        {
            // The check sees the full troop list and the direction before anything is sent.
            var varCheckRet = CheckCanBatchAdjustGvGTroopsDir( activityID, troopIDs, dir );
            if ( varCheckRet != ErrCodeCommon.ErrCodeSuccess )
            {
                return varCheckRet;
            }
            var varMsg = new BatchAdjustGvGTroopsDirReq { activityID = activityID, dir = dir };
            // Troop ids are copied into the message's list after it is created, because the list
            // is filled with AddRange rather than set in the initializer.
            varMsg.troopIds.AddRange(troopIDs );
            SendGameMsg( varMsg );
            return ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
