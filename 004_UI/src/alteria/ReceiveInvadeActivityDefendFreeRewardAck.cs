/*
 * Serializes a response holding an error code and an activity id. Encode writes tag 8032 first,
 * then field 1, leaving out zeros, and Decode restores omitted fields as 0 by resetting before its
 * read loop.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class ReceiveInvadeActivityDefendFreeRewardAck : IResponse
    {
        public Int32 errCode { get; set; }
        public Int64 activityId { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (errCode != 0) {
            writer.WriteTag(8032);
            writer.WriteInt32(errCode);
        }
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        errCode = 0;
        activityId = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
                default:
                    // The error code is taken from the default branch when the tag is 8032.
                    // Anything else unknown is passed to SkipLastField.
                    if (__tag == 8032) {
                        errCode = reader.ReadInt32();
                    } else {
                        reader.SkipLastField();
                    }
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
