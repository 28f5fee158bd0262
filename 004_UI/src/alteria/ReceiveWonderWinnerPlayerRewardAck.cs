/*
 * Serializes a response of two varint fields, both written only when non-zero: an error code under
 * tag 8032 (field 1004) and an activity id under tag 8 (field 1). Decode zeroes both, then reads
 * tags until the stream gives 0, skipping unknown ones. Reset gives the same zero state.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveWonderWinnerPlayerRewardAck : IResponse
    {
        public int errCode { get; set; }

        public long activityId { get; set; }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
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
                    // The error code is accepted whether it comes before or after the activity id.
                    case 8032:
                        {
                            errCode = reader.ReadInt32();
                        }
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
            activityId = 0;
        }
    }
}
