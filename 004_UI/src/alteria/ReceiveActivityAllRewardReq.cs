/*
 * Request message carrying one activity id as protobuf field 1, with ReceiveActivityAllRewardAck
 * named as its reply type. Decode resets the id first, so a missing field reads as 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType(nameof(ReceiveActivityAllRewardAck))]
    public sealed class ReceiveActivityAllRewardReq : IRequest
    {
        public System.Int64 activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0L;
            uint tag;
            while (0u != (tag = reader.ReadTag()))
            {
                // Tag 8 is field 1 with varint wire type; any other tag is skipped, so extra
                // fields from a newer sender do not break decoding.
                if (8u == tag)
                {
                    activityId = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            activityId = 0L;
        }
    }
}
