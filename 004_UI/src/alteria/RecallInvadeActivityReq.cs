/*
 * Serializes a request whose only content is an activity id in field 1, omitted when 0. Decode
 * resets the id first and skips every tag other than 8.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// RecallInvadeActivityAck is tied to this request only by this string.
    /// </summary>
    [ResponseTypeAttribute("RecallInvadeActivityAck")]
    public sealed class RecallInvadeActivityReq : IRequest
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
