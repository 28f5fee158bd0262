/*
 * Request message carrying an activity id and a sub id as protobuf varint fields 1 and 2; zero
 * values are left off the wire and come back as zero on decode.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names ReceiveActivityRewardAck as the reply type paired with this request.
    /// </summary>
    [ResponseType(nameof(ReceiveActivityRewardAck))]
    public sealed class ReceiveActivityRewardReq : IRequest
    {
        public System.Int64 activityId { get; set; }

        public System.Int32 subId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            if (subId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            activityId = 0L;
            subId = 0;
            uint tag;
            // ReadTag returns 0 once the input is used up, which ends the loop; if a tag repeats,
            // the last value read wins.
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
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityId = 0L;
            subId = 0;
        }
    }
}
