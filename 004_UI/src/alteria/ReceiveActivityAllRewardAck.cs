/*
 * Reply message holding an error code and an activity id in protobuf wire format. Encode writes
 * only non-zero fields, Decode zeroes both and then fills whatever tags arrive, and Reset returns
 * the instance to that zero state for reuse.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveActivityAllRewardAck : IResponse
    {
        public System.Int32 errCode { get; set; }

        public System.Int64 activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // Tag 8032 is field 1004 as a varint (1004 << 3 | 0); a zero code is not written, so a
            // success reply can carry only the activity id.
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
        }

        public void Decode(CodedInputStream reader)
        {
            // Both fields are cleared before reading because an absent field means zero; otherwise
            // a reused instance would keep old values.
            errCode = 0;
            activityId = 0L;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 8032:
                        errCode = reader.ReadInt32();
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
        }
    }
}
