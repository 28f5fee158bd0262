/*
 * Caches the union's reservation times for trap and pirate openings, and checks a request to
 * change one of them before sending it to the server. UpdateUnionPredetermineInfo replaces the
 * cached info. The hour and minute properties read from that info and give 0 when nothing is
 * cached. ChangeReserveTime runs its checks in a fixed order and returns the first error code that
 * applies. It sends a UnionReserveOpenReq only when every check passes, and it leaves the cache
 * unchanged.
 */
using System;
using GameCommon;
using GARBEZO;
using Cysharp.Threading.Tasks;
using UI;

namespace Logic
{
    public sealed partial class UnionMeta : PlayerMetaBase<DataModel.UnionData>
    {
        /// <summary>
        /// Null until UpdateUnionPredetermineInfo is first called, so an unset reservation reads as
        /// 00:00 through the four properties below.
        /// </summary>
        public alteria.UnionReserveInfo PredetermineData { get; private set; }

        public int TrapHour => PredetermineData?.trapHour ?? 0;
        public int TrapMinute => PredetermineData?.trapMinute ?? 0;

        public int PirateHour => PredetermineData?.pirateHour ?? 0;
        public int PirateMinute => PredetermineData?.pirateMinute ?? 0;

        public void UpdateUnionPredetermineInfo(alteria.UnionReserveInfo predetermineData)
        {
            PredetermineData = predetermineData;
        }

        /// <summary>
        /// Compares against the cached time for the given type. An unknown type returns false.
        /// Example: cached trap 20:30 and a request for 20:30 gives false, while 20:31 gives true.
        /// </summary>
        public bool IsTimeChange(alteria.ReserveOpenType openType, int hour, int minute)
        {
            if(openType == alteria.ReserveOpenType.Trap)
            {
                return TrapHour != hour || TrapMinute != minute;
            }
            else if(openType == alteria.ReserveOpenType.Pirate)
            {
                return PirateHour != hour || PirateMinute != minute;
            }
            return false;
        }

        public GameCommon.ErrorCode ChangeReserveTime(alteria.ReserveOpenType openType, int hour, int minute)
        {
            if (hour < 0 || hour > 23 || minute < 0 || minute > 59)
            {
                return GameCommon.ErrCode.ErrCodeUnionReserveOpenTimeInvalid;
            }

            if (HaveUnion == false)
            {
                return GameCommon.ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            // Members whose ClassID is below 4 are refused before any time checks run.
            if (ClassID < 4)
            {
                return GameCommon.ErrCode.ErrCodeUnionTrapOpenAuthorityDenied;
            }

            // An unknown openType returns false from IsTimeChange, so it is reported here as not
            // changed rather than by the default branch below.
            if (IsTimeChange(openType, hour, minute) == false)
            {
                return GameCommon.ErrCode.ErrCodeUnionReserveTimeNotChange;
            }

            var curTime = GameTime.GetUtcDateTime();
            // The requested time is placed on today's UTC date with zero seconds. Example: at
            // 14:10 UTC, a request for 13:00 gives an openTime earlier than now.
            var openTime = new DateTime(curTime.Year, curTime.Month, curTime.Day, hour, minute, 0);
            var timeCycleMeta = this.GetMeta<TimeCycleMeta>();
            switch (openType)
            {
                case alteria.ReserveOpenType.Trap:
                    {
                        // A time already past today is refused only while all three conditions
                        // hold. Once the trap has opened or the cycle is closed, any valid time
                        // passes.
                        if (IsAlreadyTrapOpened == false && timeCycleMeta.IsTimeCycleOpen(5001)
                            && openTime < curTime)
                        {
                            return GameCommon.ErrCode.ErrCodeUnionReserveTimeInvalid;
                        }
                        break;
                    }
                case alteria.ReserveOpenType.Pirate:
                    {
                        if (IsPirateOpened == false
                            && timeCycleMeta.IsTimeCycleOpen(50003)
                            && openTime < curTime)
                        {
                            return GameCommon.ErrCode.ErrCodeUnionReserveTimeInvalid;
                        }
                        break;
                    }
                default:
                    {
                        return GameCommon.ErrCode.ErrCodeUnionReserveOpenTypeInvalid;
                    }
            }

            var req = new alteria.UnionReserveOpenReq()
            {
                type = openType,
                hour = hour,
                minute = minute,
            };
            // Success here means the request was sent, not that the server accepted it.
            SendGameMsg(req);
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }
    }
}
