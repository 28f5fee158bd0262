/*
 * Serializes a request carrying only an activity id, written as field 1 when nonzero. Decode
 * resets it to 0 and skips any other tag, so an empty stream decodes to activityId 0.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Names GetUnionTaskAck as the reply type through an unchecked string.
    /// </summary>
    [ResponseTypeAttribute("GetUnionTaskAck")]
    public sealed class GetUnionTaskReq : IRequest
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
