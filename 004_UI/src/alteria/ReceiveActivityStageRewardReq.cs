/*
 * Request message carrying an activity id, stage id and sub id as protobuf varint fields 1, 2 and
 * 3. Only non-zero values are written; Decode zeroes all three before reading, so omitted ones
 * come back as 0, and unknown tags are skipped.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Pairs this request with ReceiveActivityStageRewardAck, which uses the same field numbers for
    /// the three ids.
    /// </summary>
    [ResponseType(nameof(ReceiveActivityStageRewardAck))]
    public sealed class ReceiveActivityStageRewardReq : IRequest
    {
        public System.Int64 activityId { get; set; }

        public System.Int32 stageId { get; set; }

        public System.Int32 subId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            if (stageId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(stageId);
            }
            // Tag 24 is 3 << 3 | 0, field 3 as a varint; the request and its reply both use this
            // number for subId.
            if (subId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0L;
            stageId = 0;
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
            activityId = 0L;
            stageId = 0;
            subId = 0;
        }
    }
}
