/*
 * Reply message with an error code, activity id, stage id and sub id in protobuf wire format.
 * Encode writes each non-zero field in a fixed order, Decode resets all four and then matches tags
 * in whatever order they arrive, and Reset clears the instance for reuse.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveActivityStageRewardAck : IResponse
    {
        public System.Int32 errCode { get; set; }

        public System.Int64 activityId { get; set; }

        public System.Int32 stageId { get; set; }

        public System.Int32 subId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            // Here stageId takes field 2 (tag 16) and subId moves to field 3 (tag 24), unlike
            // ReceiveActivityRewardAck where subId is field 2, so the two replies cannot be read
            // as each other.
            if (stageId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(stageId);
            }
            if (subId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field returns to zero first, since Encode leaves zero values out and an absent
            // tag must mean zero.
            errCode = 0;
            activityId = 0L;
            stageId = 0;
            subId = 0;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 16:
                        stageId = reader.ReadInt32();
                        break;
                    case 24:
                        subId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            activityId = 0L;
            stageId = 0;
            subId = 0;
        }
    }
}
