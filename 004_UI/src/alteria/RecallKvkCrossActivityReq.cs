/*
 * Serializes a request carrying one activity id as field 1, written only when nonzero. Decode
 * zeroes it, then keeps the last tag-8 value it sees.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The string must match the reply class name exactly, since it is not compiler-checked.
    /// </summary>
    [ResponseTypeAttribute("RecallKvkCrossActivityAck")]
    public sealed class RecallKvkCrossActivityReq : IRequest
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
