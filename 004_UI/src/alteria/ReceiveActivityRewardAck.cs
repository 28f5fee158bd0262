/*
 * Reply message with an error code, an activity id and a sub id, in protobuf wire format. Encode
 * omits zero values; Decode clears all three and assigns them from tags 8032, 8 and 16 in any
 * order, skipping unknown tags, and Reset returns the same zero state for reuse.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveActivityRewardAck : IResponse
    {
        public System.Int32 errCode { get; set; }

        public System.Int64 activityId { get; set; }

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
            // Tag 16 is field 2 as a varint (2 << 3 | 0); a sub id of 0 is never sent and decodes
            // back as 0.
            if (subId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Resetting first makes omitted fields read as zero instead of keeping values from an
            // earlier decode.
            errCode = 0;
            activityId = 0L;
            subId = 0;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 16:
                        subId = reader.ReadInt32();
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
            subId = 0;
        }
    }
}
