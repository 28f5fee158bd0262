/*
 * Message for one stage of a world trend with an id, start and end times, progress and three
 * flags, encoded as protobuf fields 1 to 7. isPreview, IsOpened and isEnd compare
 * GameCommon.GameTime.Time against startTime and endTime to place the stage before, inside or
 * after its window. received, isNew and rank are neither encoded nor stored in BSON.
 */
using MongoDB.Bson.Serialization.Attributes;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class WorldTrendStageItem : IMessage
    {
        /// <summary>
        /// Decode and Reset do not touch received, isNew or rank, so these values survive when the
        /// same instance is decoded again.
        /// </summary>
        [BsonIgnore]
        public bool received { get; set; }

        [BsonIgnore]
        public bool isNew { get; set; }

        [BsonIgnore]
        public int rank { get; set; }

        /// <summary>
        /// True strictly before startTime; with startTime 100 and endTime 200, time 99 is preview,
        /// 100 to 199 is opened and 200 onward is ended.
        /// </summary>
        [BsonIgnore]
        public bool isPreview => GameCommon.GameTime.Time < startTime;

        /// <summary>
        /// Uses &gt;= so the end instant itself counts as ended, matching IsOpened's exclusive
        /// upper bound.
        /// </summary>
        [BsonIgnore]
        public bool isEnd => GameCommon.GameTime.Time >= endTime;

        /// <summary>
        /// 是否开启
        /// </summary>
        /// <returns></returns>
        public bool IsOpened()
        {
            // Reads the clock once so both bounds are checked against the same instant; the window
            // includes startTime and excludes endTime.
            long time = GameCommon.GameTime.Time;
            return time >= startTime && time < endTime;
        }

        public System.Int32 stageID { get; set; }

        public System.Int64 startTime { get; set; }

        public System.Int64 endTime { get; set; }

        public System.Int64 progress { get; set; }

        public System.Boolean finished { get; set; }

        public System.Boolean functionUnlocked { get; set; }

        public System.Boolean finishTimeEnd { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (stageID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(stageID);
            }
            if (startTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(startTime);
            }
            if (endTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(endTime);
            }
            if (progress != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(progress);
            }
            if (finished != false)
            {
                writer.WriteTag(40);
                writer.WriteBool(finished);
            }
            if (functionUnlocked != false)
            {
                writer.WriteTag(48);
                writer.WriteBool(functionUnlocked);
            }
            if (finishTimeEnd != false)
            {
                writer.WriteTag(56);
                writer.WriteBool(finishTimeEnd);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Only the seven encoded fields are reset, since omitted defaults must read back as
            // zero or false.
            stageID = 0;
            startTime = 0L;
            endTime = 0L;
            progress = 0L;
            finished = false;
            functionUnlocked = false;
            finishTimeEnd = false;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        stageID = reader.ReadInt32();
                        break;
                    case 16:
                        startTime = reader.ReadInt64();
                        break;
                    case 24:
                        endTime = reader.ReadInt64();
                        break;
                    case 32:
                        progress = reader.ReadInt64();
                        break;
                    case 40:
                        finished = reader.ReadBool();
                        break;
                    case 48:
                        functionUnlocked = reader.ReadBool();
                        break;
                    case 56:
                        finishTimeEnd = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            stageID = 0;
            startTime = 0L;
            endTime = 0L;
            progress = 0L;
            finished = false;
            functionUnlocked = false;
            finishTimeEnd = false;
        }
    }
}
