/*
 * Tracks one timed soldier recruitment job, including time skipped by speed-ups and time spent
 * paused, and encodes it as a protobuf-style message. Remaining time, effective end time and
 * progress all subtract speedUpTime and add back pausedTotalTime, measured against startTime and
 * endTime. Pause and Resume toggle pauseStartTime, where 0 or less means running, and Resume folds
 * the finished pause into pausedTotalTime. While paused, the time queries report long.MaxValue.
 * Encode and Decode handle the fields by field-number tags, leaving out zero and false.
 */
using System;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class SoldierRecruitInfo : IMessage
    {
        /// <summary>
        /// Example: startTime 0, endTime 100, current time 40, speedUpTime 10 and pausedTotalTime 5
        /// give 100 - 40 - 10 + 5 = 55. The result never drops below 0.
        /// </summary>
        public long GetLeftTime()
        {
            return pauseStartTime <= 0 ? Math.Max(0, endTime - GameCommon.GameTime.Time - speedUpTime + pausedTotalTime) : long.MaxValue;
        }
        /// <summary>
        /// End time moved earlier by speed-ups and later by finished pauses; the current pause, if
        /// any, is not counted.
        /// </summary>
        public long GetEndTimeAfterSpeedUp()
        {
            return pauseStartTime <= 0 ? endTime - speedUpTime + pausedTotalTime : long.MaxValue;
        }
        /// <summary>
        /// Planned duration only, unaffected by speed-ups or pauses.
        /// </summary>
        public long GetTotalTime()
        {
            return endTime - startTime;
        }
        /// <summary>
        /// Progress as a fraction in 0..1. With the numbers above, (40 - 0 + 10 - 5) / 100 = 0.45.
        /// While paused, pauseStartTime stands in for the current time, so progress stays frozen.
        /// </summary>
        public float GetPercent()
        {
            if (pauseStartTime <= 0)//当前时间进行中
                return Math.Clamp((GameCommon.GameTime.Time - startTime + speedUpTime - pausedTotalTime) / (float)(endTime - startTime), 0f, 1f);
            else//暂停
                return Math.Clamp((pauseStartTime - startTime + speedUpTime - pausedTotalTime) / (float)(endTime - startTime), 0f, 1f);
        }
        /// <summary>
        /// Returns false when already paused. Only a positive pauseStartTime counts as paused, so a
        /// game time of 0 would not register a pause.
        /// </summary>
        public bool Pause()
        {
            if (pauseStartTime > 0) return false;
            
            pauseStartTime = GameCommon.GameTime.Time;
            
            return true;
        }
        /// <summary>
        /// Adds the pause length to pausedTotalTime and clears pauseStartTime. For example, pausing
        /// at 60 and resuming at 75 adds 15. Returns false when not paused.
        /// </summary>
        public bool Resume()
        {
            if (pauseStartTime <= 0) return false;
            
            pausedTotalTime += GameCommon.GameTime.Time - pauseStartTime;
            
            pauseStartTime = 0;

            return true;
        }
        public int id { get; set; }
        public int count { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public long speedUpTime { get; set; }
        public bool isUpgrade { get; set; }
        public int lowLevelSoldierID { get; set; }
        public long pauseStartTime { get; set; }
        public long pausedTotalTime { get; set; }
        /// <summary>
        /// All fields use varint wire type, so each tag is the field number times 8; for example,
        /// 72 is field 9.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (id != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(id);
            }
            if (count != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(count);
            }
            if (startTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(startTime);
            }
            if (endTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(endTime);
            }
            if (speedUpTime != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(speedUpTime);
            }
            if (isUpgrade != false)
            {
                writer.WriteTag(48);
                writer.WriteBool(isUpgrade);
            }
            if (lowLevelSoldierID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(lowLevelSoldierID);
            }
            if (pauseStartTime != 0)
            {
                writer.WriteTag(64);
                writer.WriteInt64(pauseStartTime);
            }
            if (pausedTotalTime != 0)
            {
                writer.WriteTag(72);
                writer.WriteInt64(pausedTotalTime);
            }
        }
        /// <summary>
        /// Resets every field first so absent tags decode as defaults, then skips any unknown tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            id = 0;
            count = 0;
            startTime = 0;
            endTime = 0;
            speedUpTime = 0;
            isUpgrade = false;
            lowLevelSoldierID = 0;
            pauseStartTime = 0;
            pausedTotalTime = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        id = reader.ReadInt32();
                        break;
                    case 16:
                        count = reader.ReadInt32();
                        break;
                    case 24:
                        startTime = reader.ReadInt64();
                        break;
                    case 32:
                        endTime = reader.ReadInt64();
                        break;
                    case 40:
                        speedUpTime = reader.ReadInt64();
                        break;
                    case 48:
                        isUpgrade = reader.ReadBool();
                        break;
                    case 56:
                        lowLevelSoldierID = reader.ReadInt32();
                        break;
                    case 64:
                        pauseStartTime = reader.ReadInt64();
                        break;
                    case 72:
                        pausedTotalTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            id = 0;
            count = 0;
            startTime = 0;
            endTime = 0;
            speedUpTime = 0;
            isUpgrade = false;
            lowLevelSoldierID = 0;
            pauseStartTime = 0;
            pausedTotalTime = 0;
        }
    }
}
