/*
 * Serializes a request with a single activity id in field 1, left out when it is 0. Decode resets
 * it and ignores all other tags through SkipLastField.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Links ReceiveInvadeActivityDefendFreeRewardAck as the response type by name only.
    /// </summary>
    [ResponseTypeAttribute("ReceiveInvadeActivityDefendFreeRewardAck")]
    public sealed class ReceiveInvadeActivityDefendFreeRewardReq : IRequest
    {
        public Int64 activityId { get; set; }

    public void Encode(CodedOutputStream writer)
    {
        if (activityId != 0) {
            writer.WriteTag(8);
            writer.WriteInt64(activityId);
        }
    }

    public void Decode(CodedInputStream reader)
    {
        activityId = 0;
        uint __tag;
        while ((__tag = reader.ReadTag()) != 0) {
            switch (__tag) {
                case 8: {
                    activityId = reader.ReadInt64();
                    break;
                }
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
