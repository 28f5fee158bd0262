/*
 * Serializes a request carrying only an activity id, as a field 1 (tag 8) varint that is omitted
 * when zero. It also names the response type that answers it. Decode resets the id to 0 before
 * reading, so an empty input yields 0.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    [ResponseType("ReceiveWonderWinnerPlayerRewardAck")]
    public sealed class ReceiveWonderWinnerPlayerRewardReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityId = 0;

            uint tagOrKey;
            while ((tagOrKey = reader.ReadTag()) != 0)
            {
                switch (tagOrKey)
                {
                    case 8:
                        {
                            activityId = reader.ReadInt64();
                        }
                        break;
                    // Any other tag is skipped, so extra fields in the input are ignored.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            activityId = 0;
        }
    }
}
